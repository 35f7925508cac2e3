/*
 * Starts as a coroutine that boots and waits for boot to finish, logs in, then polls each frame
 * until login completes before requesting the player state.
 */
using UnityEngine;
using System.Collections;

public class TEST : MonoBehaviour {
	void Awake() {
	}
	IEnumerator Start () {
		Boot.Init();

		while (!Boot.isFinishedBoot()) {
			yield return (object)0;
		}
		MonoSingleton<RequestManager>.GetInstance().Login((res) => {
			return;
		});
		while (!MonoSingleton<RequestManager>.GetInstance().debug_isLogin()) {
			yield return (object)0;
		}
		MonoSingleton<RequestManager>.GetInstance().RequestPlayerState(false, true);
	}
}
