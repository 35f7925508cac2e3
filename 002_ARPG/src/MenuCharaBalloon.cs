using UnityEngine;

/// <summary>
/// Speech balloon of a menu character (the fairy, the user-info guide): SetVoice shows the line in
/// its label ("Label").
/// </summary>
public class MenuCharaBalloon : MonoBehaviour {
	public void SetVoice(string voice) {
		transform.BrutalFind("Label").GetComponent<UILabel>().text = voice;
		gameObject.SetActive(true);
	}
}
