using UnityEngine;

namespace ARPG.Action
{
	/// <summary>
	/// A timed status with its effect shown on a parent transform: set starts it for a time and
	/// plays the effect, update ends it (reset) when the time is up, reset removes the effect.
	/// </summary>
	public class StatusParameter
	{
		Transform parent;
		float end_time;
		bool active;
		GameObject effect;
		bool effect_shown = true;

		public StatusParameter (Transform p)
		{
			parent = p;
		}

		public void setParent (Transform p)
		{
			parent = p;
		}

		public bool Active {
			get {
				return active;
			}
		}

		/// <summary>Runs for t seconds from now, showing effect id e (0 for none).</summary>
		public void set (float t, int e)
		{
			active = true;
			end_time = ActionMain.Time_realtimeSinceStartup + t;
			removeEffect ();
			if (e > 0 && parent != null) {
				DataManager.get ().PlayEffect (e, parent, Vector3.zero, Quaternion.identity, (GameObject o, GameObject pre) => {
					effect = o;
					if (effect != null) effect.SetActive (effect_shown);
				});
			}
		}

		public virtual void update (float tm)
		{
			if (active && tm >= end_time) {
				reset ();
			}
		}

		public virtual void reset ()
		{
			active = false;
			removeEffect ();
		}

		/// <summary>Shows or hides the effect while the status lasts.</summary>
		public void showEffect (bool on)
		{
			effect_shown = on;
			if (effect != null) effect.SetActive (on);
		}

		void removeEffect ()
		{
			if (effect != null) {
				Object.Destroy (effect);
				effect = null;
			}
		}
	}
}
