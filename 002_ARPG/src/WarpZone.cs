using UnityEngine;

/// <summary>
/// Warp zone effect placed by ActionMain.setWarpZone: tagged "WarpZone" so players find it, it
/// leads on from stage: the player of this client who walks into it on that stage warps (a fade
/// of timer seconds out and in, then ActionMain.warp to the next stage); zeroEnemy marks a zone
/// opened by clearing every enemy.
/// </summary>
public class WarpZone : MonoBehaviour
{
	const float range = 1.5f;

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
		// the warp leaves the stage (the player's stage is -1 until the next one starts), so it runs once
		ActionMain main = ActionMain.getInstance ();
		ActionPlayer p = main == null ? null : main.getActionPlayer ();
		if (p != null && p.isValid (stage) && Vector3.Distance (p.transform.position, transform.position) < range) {
			p.warp (timer, timer);
		}
	}
}
