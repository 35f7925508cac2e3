using UnityEngine;

/// <summary>
/// Destroys its GameObject once timer seconds have passed (set right after AddComponent).
/// </summary>
public class ActionTimerObject : MonoBehaviour
{
	public float timer;

	void Update ()
	{
		timer -= Time.deltaTime;
		if (timer <= 0f) {
			Destroy (gameObject);
		}
	}
}
