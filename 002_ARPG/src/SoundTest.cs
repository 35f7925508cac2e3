/*
 * Plays one sound effect through SoundManager and logs it each time any key is pressed.
 */
using UnityEngine;

public class SoundTest : MonoBehaviour {
	private void Start() {
	}
	private void Update() {
		// サウンドテスト
		if (Input.anyKeyDown) {
			Dorbetor.Log.i("Play Sound.");
			SoundManager.GetInstance().Play(SoundManager.KEY_SE, SoundManager.VOL_SE, "Sound/SE/act_get01", 1f, 1f, false, SoundManager.PlayMode.Normal, 0f);
		}
	}
}
