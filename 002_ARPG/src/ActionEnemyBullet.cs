/*
 * Moves an enemy projectile by a velocity step each frame. The projectile can home toward the
 * player and fall under gravity, and it raycasts ahead so it stops where it would hit. nohit is
 * true while the bullet is in flight. fire must run before Update, because it sets the target,
 * velocity and lifetime. A hit or the end of its lifetime plays the explosion effect once and
 * destroys the object.
 */
using UnityEngine;

public class ActionEnemyBullet : MonoBehaviour {
	const float target_height = 1;
	private float speed = 0.2f;
	private float homing = 0.015f;
	private Transform target = null;
	private bool nohit = false;
	private float dist;
	private Vector3 vec;
	private float timer;
	private float gravity;
	private bool exploded;
	private ARPG.Action.EnemyAttackParam matk;
	private ActionEnemy.AttackData adata;
	void Awake()
	{
		nohit = true;
	}
	void Start()
	{
		if (ActionMain.getInstance() == null) {
			Destroy(this);
		}
		dist = 9999;
	}
	void OnTriggerEnter(Collider c)
	{
		// Triggers only count while the bullet is still in flight.
		if (nohit == false)
			return;
		GameObject g = c.gameObject;
		string tag = g.tag;
		Vector3 p = transform.position;
		if (tag == "Player") {
			c.SendMessage ("getDamaged", adata);
			explode (p);
			nohit = false;
			// Setting the timer to now makes Update destroy the bullet on the next frame.
			timer = ActionMain.Time_realtimeSinceStartup;
		}
		int layer = g.layer;
		if (layer == 0) {
			explode (p);
			nohit = false;
			timer = ActionMain.Time_realtimeSinceStartup;
		}
	}
	void Update()
	{
		if ( ActionMain.getInstance().isPaused() ) {
			return;
		}
		if (nohit == true) {
			Vector3 p = transform.position;
			Vector3 pp = p + vec;
			Ray ray = new Ray(p, vec);
			RaycastHit hit = new RaycastHit();
			// Only this frame's step is cast, against layer 11. Hits tagged Enemy are ignored, so
			// bullets pass through enemies.
			if (Physics.Raycast (ray, out hit, vec.magnitude, 1 << 11)) {
				string tag = hit.collider.gameObject.tag;
				if (tag != "Enemy") {
					nohit = false;
					pp = hit.point;
					if (tag == "Player") {
						hit.collider.gameObject.SendMessage("getDamaged", adata);
					}
				}
			} else if(pp.y < 0) {
				nohit = false;
				pp.y = 0;
			}
			if (!nohit) {
				explode(pp);
				timer = ActionMain.Time_realtimeSinceStartup;
			}
			transform.position = pp;
			
			// Aims 1 unit above the target. Homing switches off for good once the distance stops
			// shrinking, so a bullet that overshoots flies on rather than circling. Each frame the
			// Lerp moves the velocity a fraction `homing` of the way toward a direct path at full
			// speed.
			if (homing > 0) {
				Vector3 t = target.position;
				t.y += 1;
				Vector3 v = t - pp;
				float d = v.magnitude;
				if (d < dist) {
					dist = d;
				} else {
					homing = 0;
				}
				vec = Vector3.Lerp (vec, v.normalized * speed, homing);
			}
			// Gravity is subtracted once per frame, not scaled by frame time.
			vec.y -= gravity;
			transform.rotation = Quaternion.LookRotation(vec);
		}
		// The timer is the lifetime set in fire, or now after a hit. explode ignores repeat calls.
		if (timer < ActionMain.Time_realtimeSinceStartup) {
			explode(transform.position);
			Destroy(gameObject);
		}
	}
	void explode(Vector3 p)
	{
		if (exploded)
			return;
		exploded = true;
		ARPG.Action.EnemyAttackParam.EffectData ed = matk.effect(ARPG.Action.EnemyAttackParam.EffectType.BULLET_EXP);
				if (ed != null) {
						ARPG.Action.DataManager.get ().PlayEffect (ed.effect.id, p, default(Quaternion), null);
				}
	}
	/// <summary>
	/// vn is the horizontal heading scaled by speed per frame. Its y is replaced by b_vy.
	/// </summary>
	public void fire(Vector3 vn, GameObject player, ARPG.Action.EnemyAttackParam d, ActionEnemy.AttackData ad, float t)
	{
		matk = d;
		adata = ad;
		target = player.transform;
		speed = d.b_speed;
		vec = vn * speed;
		vec.y = d.b_vy;
		homing = d.b_homing;
		gravity = d.b_ay;
		timer = t + ActionMain.Time_realtimeSinceStartup;
	}
	/// <summary>
	/// If the direction to the player is within about 20 degrees of the bullet's facing (dot
	/// product 0.94 or more), it fires at the player. Otherwise it fires straight ahead.
	/// </summary>
	public void fire(GameObject player, ARPG.Action.EnemyAttackParam d, ActionEnemy.AttackData ad, float t)
	{
		Vector3 tt = player.transform.position;
		tt.y += 1;
		Vector3 v = (tt - transform.position).normalized;
		Vector3 vv = Utility.rotateVector(Vector3.forward, transform.rotation);
		float dd = Vector3.Dot (v, vv);
		if (dd < 0.94f) {
			v = vv;
		}
		fire(v, player, d, ad, t);
	}
}
