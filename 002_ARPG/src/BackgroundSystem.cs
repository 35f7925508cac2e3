using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// App-wide receiver of system notices. Init creates the one object (kept across scenes); a low-memory
/// notice arrives as the message OnLowMemory and runs every callback added with addOnLowMemory.
/// </summary>
public class BackgroundSystem : MonoBehaviour {
	private static BackgroundSystem sInstance = null;

	private List<Action> mOnLowMemory = new List<Action>();

	public static void Init() {
		if (sInstance != null) return;
		GameObject go = new GameObject("BackgroundSystem");
		DontDestroyOnLoad(go);
		sInstance = go.AddComponent<BackgroundSystem>();
	}

	public static BackgroundSystem instance() {
		return sInstance;
	}

	public void addOnLowMemory(Action cb) {
		if (!mOnLowMemory.Contains(cb)) mOnLowMemory.Add(cb);
	}

	private void OnLowMemory() {
		Dorbetor.Log.w("BackgroundSystem: low memory");
		foreach (Action cb in mOnLowMemory.ToArray()) {
			cb();
		}
	}

	private void OnDestroy() {
		if (sInstance == this) sInstance = null;
	}
}
