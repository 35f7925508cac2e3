using UnityEngine;

/// <summary>
/// Warp zone effect placed by ActionMain.setWarpZone: tagged "WarpZone" so players find it, it
/// leads to stage, and it closes (is destroyed) when its timer runs out; zeroEnemy marks a zone
/// opened by clearing every enemy.
/// </summary>
public class WarpZone : MonoBehaviour
{
	public float timer;
	public int stage;
	public bool zeroEnemy;

	void Awake ()
	{
		gameObject.tag = "WarpZone";
	}

	public void setTimer (float t, int stg)
	{
		timer = t;
		stage = stg;
	}

	public void setZeroEnemy (bool z)
	{
		zeroEnemy = z;
	}

	void Update ()
	{
		if (timer <= 0f) return;
		timer -= Time.deltaTime;
		if (timer <= 0f) {
			Destroy (gameObject);
		}
	}
}
