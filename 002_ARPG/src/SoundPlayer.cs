using UnityEngine;

/// <summary>
/// Plays its clip as a voice (SoundManager voice channel and volume) when its object is clicked.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
	public AudioClip clip;

	void OnClick()
	{
		if (clip != null) {
			SoundManager.GetInstance().Play(SoundManager.KEY_VOICE, SoundManager.VOL_VOICE, clip, 1f, 1f, false, SoundManager.PlayMode.Force, 0f);
		}
	}
}
