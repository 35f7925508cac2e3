using UnityEngine;

/// <summary>
/// Screen fade used by the warp: fades to the colour over the first time, back over the second,
/// then removes itself. FadeNow is true while any fade runs.
/// </summary>
public class FadeOutIn : MonoBehaviour
{
	public static bool FadeNow;

	float out_time;
	float in_time;
	float elapsed;
	Color color = Color.white;

	void Awake ()
	{
		FadeNow = true;
	}

	public void setTime (float o, float i)
	{
		out_time = o;
		in_time = i;
		elapsed = 0f;
	}

	public void setColor (Color c)
	{
		color = c;
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		if (elapsed < out_time) {
			color.a = elapsed / out_time;
		} else if (elapsed < out_time + in_time) {
			color.a = 1f - (elapsed - out_time) / in_time;
		} else {
			color.a = 0f;
			FadeNow = false;
			Destroy (gameObject);
		}
	}

	void OnDestroy ()
	{
		FadeNow = false;
	}
}
