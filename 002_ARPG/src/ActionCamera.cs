using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Battle camera on the main camera object: follows the local player from behind at a fixed
/// distance and height, turns by drag or toward a point, holds the locked-on enemy, shakes when
/// the player is hit, and maps world and screen points into the HUD's 2D space (y -1..1, x scaled
/// by the aspect).
/// </summary>
public class ActionCamera : MonoBehaviour
{
	const float DISTANCE = 6f;
	const float HEIGHT = 3f;
	const float DRAG_SPEED = 180f;

	static ActionCamera instance;

	public GameObject lockonEnemy;
	public ActionEnemy lockonEnemyScript;

	Camera cam;
	Transform player;
	float yaw;
	bool dragging;
	float shake_time;
	float shake_pow;
	float shake_fade;
	ActionSettings.Input input_mode;
	bool button_held;

	public static ActionCamera getInstance ()
	{
		return instance;
	}

	void Awake ()
	{
		instance = this;
		cam = GetComponent<Camera> ();
	}

	void OnDestroy ()
	{
		if (instance == this) instance = null;
	}

	public Camera getCamera ()
	{
		return cam;
	}

	/// <summary>Starts following the player object.</summary>
	public void startPlayer (GameObject p)
	{
		player = p.transform;
		yaw = player.rotation.eulerAngles.y;
		follow ();
	}

	public void setInputMode (ActionSettings.Input m)
	{
		input_mode = m;
	}

	/// <summary>Forgets the followed player and the lock-on.</summary>
	public void clear ()
	{
		player = null;
		clearLockon (false);
	}

	public void requestLockon (GameObject enemy, bool on)
	{
		if (!on || enemy == null) {
			clearLockon (false);
			return;
		}
		lockonEnemy = enemy;
		lockonEnemyScript = enemy.GetComponent<ActionEnemy> ();
	}

	public void clearLockon (bool all)
	{
		lockonEnemy = null;
		lockonEnemyScript = null;
	}

	/// <summary>
	/// The nearest living enemy within dist of the player (within angle degrees of the player's
	/// facing when angle is not negative); it becomes the lock-on when setLockon is true.
	/// </summary>
	public GameObject searchLockOn2 (float dist, bool keep, float angle, bool alive, bool setLockon)
	{
		ActionMain m = ActionMain.getInstance ();
		if (m == null || player == null) return null;
		if (keep && lockonEnemy != null) return lockonEnemy;
		GameObject best = null;
		float min = dist;
		List<ActionEnemy> es = m.getEnemies (-1);
		foreach (ActionEnemy e in es) {
			if (e == null || (alive && !e.isAlive ())) continue;
			Vector3 v = e.transform.position - player.position;
			v.y = 0f;
			float d = v.magnitude;
			if (d > min) continue;
			if (angle >= 0f && d > 0.01f && Vector3.Angle (player.forward, v) > angle) continue;
			min = d;
			best = e.gameObject;
		}
		if (setLockon && best != null) requestLockon (best, true);
		return best;
	}

	public float getDistance (Vector3 pos)
	{
		return Vector3.Distance (transform.position, pos);
	}

	/// <summary>World point to HUD 2D space.</summary>
	public Vector3 worldTo2d (Vector3 pos)
	{
		Vector3 v = cam.WorldToViewportPoint (pos);
		return new Vector3 ((v.x * 2f - 1f) * cam.aspect, v.y * 2f - 1f, v.z);
	}

	/// <summary>Screen pixel point to HUD 2D space.</summary>
	public Vector2 screenTo2d (Vector2 pos)
	{
		float w = Screen.width > 0 ? Screen.width : 1;
		float h = Screen.height > 0 ? Screen.height : 1;
		return new Vector2 ((pos.x / w * 2f - 1f) * (w / h), pos.y / h * 2f - 1f);
	}

	/// <summary>Shakes the camera for time seconds with strength pow, fading over fade seconds.</summary>
	public void Damaged (float time, float pow, float fade)
	{
		shake_time = time;
		shake_pow = pow;
		shake_fade = fade;
	}

	public void dragStart ()
	{
		dragging = true;
	}

	public void dragCamera (Vector2 delta)
	{
		if (!dragging) return;
		float w = Screen.width > 0 ? Screen.width : 1;
		yaw += delta.x / w * DRAG_SPEED;
	}

	public void dragEnd ()
	{
		dragging = false;
	}

	/// <summary>Camera button (Action2D.Button.Camera): held, the camera turns behind the player.</summary>
	public void buttonDown (int n)
	{
		button_held = true;
	}

	public void buttonUp (int n)
	{
		button_held = false;
	}

	/// <summary>Turns the camera so that point p is ahead, seen from the player.</summary>
	public void tutorialReset (Vector3 p)
	{
		if (player == null) return;
		Vector3 v = p - player.position;
		yaw = Mathf.Atan2 (v.x, v.z) * Mathf.Rad2Deg;
		follow ();
	}

	/// <summary>Turns the camera toward the open warp zone.</summary>
	public void lookWarpZone (bool on)
	{
		if (!on) return;
		GameObject w = GameObject.FindGameObjectWithTag ("WarpZone");
		if (w != null) tutorialReset (w.transform.position);
	}

	/// <summary>Per-frame camera input step, run by the local player.</summary>
	public void controlUpdate ()
	{
		if (player == null) return;
		if (button_held) {
			yaw = player.rotation.eulerAngles.y;
		} else if (lockonEnemy != null && input_mode != ActionSettings.Input.Swipe) {
			Vector3 v = lockonEnemy.transform.position - player.position;
			yaw = Mathf.Atan2 (v.x, v.z) * Mathf.Rad2Deg;
		}
	}

	void LateUpdate ()
	{
		if (lockonEnemy == null) lockonEnemyScript = null;
		follow ();
	}

	void follow ()
	{
		if (player == null) return;
		Quaternion r = Quaternion.Euler (0f, yaw, 0f);
		Vector3 pos = player.position - r * Vector3.forward * DISTANCE + Vector3.up * HEIGHT;
		if (shake_time > 0f || shake_fade > 0f) {
			float p = shake_pow;
			if (shake_time > 0f) {
				shake_time -= Time.deltaTime;
			} else {
				shake_fade -= Time.deltaTime;
				p *= Mathf.Max (shake_fade, 0f);
			}
			pos += Random.insideUnitSphere * p;
		}
		transform.position = pos;
		transform.LookAt (player.position + Vector3.up * (HEIGHT * 0.5f));
	}
}
