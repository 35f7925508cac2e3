/*
 * Keeps the GameObject this is attached to alive across scene loads.
 */
using UnityEngine;

internal class DontDestroyOnLoadObject : MonoBehaviour {
	public DontDestroyOnLoadObject() {
	}
	

	// 初期化
	private void Awake() {
		DontDestroyOnLoad(this.gameObject);
	}

}
