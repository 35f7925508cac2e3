// Stand-in for UnityEngine.Behaviour (Unity engine, not available here): a component that can be enabled/disabled (OnEnable/OnDisable).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (destroyed || go == null || !go.activeInHierarchy || !awoken) return;
				if (value) EngineHost.SendEnable(this);
				else EngineHost.SendDisable(this);
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && !destroyed && go != null && go.activeInHierarchy; } }

		internal bool enableSent;   // OnEnable was sent and no OnDisable since
		internal void SetEnabledSilently(bool value) { isEnabled = value; }
	}
}
