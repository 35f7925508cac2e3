// Stand-in for NGUI's UIPlaySound (NGUI, not available here): plays its clip when the object is clicked (through NGUITools.PlaySound, silent here).
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;
	public float pitch = 1f;

	void OnClick() { if (enabled) NGUITools.PlaySound(audioClip, volume, pitch); }
}
