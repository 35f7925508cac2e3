using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs queued work once per frame until it is done. Making a Worker queues it; its run is called
/// every frame until it returns true. Destroy drops all pending work.
/// </summary>
public class AutoWork : MonoBehaviour {
	public abstract class Worker {
		protected Worker() {
			AutoWork.Add(this);
		}
		public abstract bool run();
	}

	private static AutoWork sInstance = null;

	private List<Worker> mWorkers = new List<Worker>();

	private static void Add(Worker w) {
		if (sInstance == null) {
			GameObject go = new GameObject("AutoWork");
			DontDestroyOnLoad(go);
			sInstance = go.AddComponent<AutoWork>();
		}
		sInstance.mWorkers.Add(w);
	}

	public static void Destroy() {
		if (sInstance != null) {
			sInstance.mWorkers.Clear();
			Object.Destroy(sInstance.gameObject);
		}
		sInstance = null;
	}

	private void Update() {
		for (int i = 0; i < mWorkers.Count; ) {
			if (mWorkers[i].run()) {
				mWorkers.RemoveAt(i);
			} else {
				++i;
			}
		}
	}
}
