/*
 * Runs Boot.Init when this object awakes.
 */
using UnityEngine;

public class DebugBoot : MonoBehaviour {
	void Awake() {
		Boot.Init();
	}

	private void Strat() {
		Destroy(gameObject);
	}
}
