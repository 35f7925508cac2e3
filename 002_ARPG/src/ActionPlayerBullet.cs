/*
 * Moves a projectile fired by a player, applies its AttackData to enemies it touches and plays its
 * explosion effects. fire must be called after creation to set the data, speed and lifetime.
 * Update then moves the projectile until a hit or the timer stops it, and destroys it on expiry.
 * On expiry it explodes with effect3 only if no explosion has happened yet.
 */
using UnityEngine;
using ARPG.Action;
using Dorbetor;


public class ActionPlayerBullet : MonoBehaviour {
	bool nohit = true;
	Vector3 vec;
	float timer;
	ActionMain main;
	ActionPlayer player;
	ActionPlayer.AttackData data;
	MagicParam skill;
	DataManager dtm;
	bool exploded = false;
	bool local = false;

	// Use this for initialization
	void Awake () {
		nohit = true;
		// Fallback lifetime of 10 s, used until fire sets one from the range.
		timer = ActionMain.Time_realtimeSinceStartup + 10.0f;
		main = ActionMain.getInstance() as ActionMain;
		dtm = DataManager.get();
	}

	void Start() {
		gameObject.layer = 14;
	}
	
	// Update is called once per frame
	void Update () {
		if (nohit)
			transform.position += vec * main.getDeltaTime();
		
		if (ActionMain.Time_realtimeSinceStartup > timer)
		{
			if (skill.effect3 > 0)
				explode(skill.effect3);
			
			Destroy(gameObject);
		}
	}

	public void fire(ActionPlayer.AttackData d, Vector3 v, ActionPlayer ap, float range)
	{
		data = d;
		local = d.player.isLocalPlayer();
		skill = d.skill;
		player = ap;
		// skill.data acts as the speed. With range 10 and data 5, the projectile moves 5 units per
		// second and lives 2 s.
		vec = v * skill.data;
		timer = ActionMain.Time_realtimeSinceStartup + (range / skill.data);
		if (vec.y < 0.0f)
			vec.y = 0.0f;
		// Trigger events need a collider and a rigidbody. Gravity is off so that all movement
		// comes from vec.
		if (rigidbody == null)
		{
			SphereCollider sc = gameObject.AddComponent<SphereCollider>();
			sc.isTrigger = true;
			Rigidbody rb = gameObject.AddComponent<Rigidbody>();
			rb.useGravity = false;
		}
	}
	
	void explode(int e)
	{
		// Once set, exploded also blocks the effect3 explosion at expiry after a hit, even when
		// the hit effect e is 0.
		if (exploded)
			return;

		exploded = true;
		if (e > 0)
		{
			GameObject obj = dtm.PlayLoadedEffect(e, null, transform.position, transform.rotation, null, true) as GameObject;
			if (local && skill.type == 3)
			{
				obj.AddComponent<ActionBombExplode>().set(data);
			}
		}
	}

	void OnTriggerEnter(Collider c)
	{
		GameObject obj = c.gameObject;
		int ly = obj.layer;
		bool	flg = false;

		Vector3 my_pos = transform.position;

		if (ly == 9 || ly == 17)
		{
			if (local)
			{
				Vector3 v = (c.transform.position - my_pos).normalized;
				v.y = 0;
				data.vec = v;
				data.collider = c;
				Log.landatia(" ActionPlayerBullet.OnTriggerEnter");
				ActionEnemy e = c.GetComponent<ActionEnemy>() as ActionEnemy;
				
				if (e == null)
				{
					EnemyCollision ec = c.GetComponent<EnemyCollision>() as EnemyCollision;
					if (ec != null)
					{
						e = ec.getEnemyBaseObject().GetComponent<ActionEnemy>() as ActionEnemy;
					}
				}
				if (e != null)
					e.get_damaged(data);

			}
			explode(skill.effect2);
			// Type 2 keeps flying after a hit and can explode again. Other types stop moving, and
			// setting timer to now ends them on a later Update.
			if (skill.type != 2)
				flg = true;
			else
				exploded = false;
		}
		else if (ly == 0)
		{
			// A hit on layer 0 stops the projectile without a hit explosion.
			flg = true;
		}
		if (flg)
		{
			nohit = false;
			timer = ActionMain.Time_realtimeSinceStartup;
		}

	}
}
