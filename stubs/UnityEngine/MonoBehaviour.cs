// Stand-in for UnityEngine.MonoBehaviour (Unity engine, not available here): script base; coroutines and Invoke timers run by EngineHost's frame loop.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result;
			if (!EngineHost.CallMethod(this, methodName, value, value != null, out result)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator routine = result as IEnumerator;
			return routine != null ? EngineHost.StartCoroutine(this, routine, methodName) : null;
		}
		public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, methodName, null, null); }
		public void StopCoroutine(IEnumerator routine) { if (routine != null) EngineHost.StopCoroutines(this, null, routine, null); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) EngineHost.StopCoroutines(this, null, null, routine); }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this, null, null, null); }

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineHost.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return EngineHost.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
