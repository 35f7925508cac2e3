using ARPG.Action.Define;

namespace ARPG.Action
{
	/// <summary>
	/// Enemy attack for battle: the server's SSvEnemyAttack with its effects (__effect, one per
	/// EffectType slot) and the enemy it generates (__g) resolved to objects.
	/// </summary>
	public class EnemyAttackParam
	{
		/// <summary>Effect slots of an attack, in the order of the server's __effect list.</summary>
		public enum EffectType
		{
			PRE,
			MAIN,
			POST,
			BULLET,
			BULLET_EXP,
			SIZE,
		}

		/// <summary>One effect of an attack: what is played, where, and after what delay.</summary>
		public class EffectData
		{
			public EffectParam effect;
			public string origin;
			public float delay;
			internal readonly int effect_id;

			public EffectData (SSvEnemyAttackEffect s)
			{
				origin = s.origin;
				delay = s.delay;
				effect_id = s.__e;
			}
		}

		public int id;
		public int next_id;
		public int hp;
		public int style;
		public int nocoli;
		public string anime;
		public string pre_anim;
		public float pre_time;
		public string stiff_anim;
		public float stiff_time;
		public float interval;
		public float distance;
		public float dist_near;
		public int power;
		public int mpower;
		public StatusTrouble status;
		public int stat_rate;
		public int type;
		public int attribute;
		public float[] time;
		public int[] collision;
		public float b_speed;
		public float b_homing;
		public float b_vy;
		public float b_ay;
		public int b_num;
		public int b_ang;
		public int penetrable;
		public EnemyParam gen;

		internal readonly EffectData[] effects;
		internal readonly int gen_id;

		public EnemyAttackParam (SSvEnemyAttack s)
		{
			id = s.id;
			next_id = s.next_id;
			hp = s.hp;
			style = s.style;
			nocoli = s.nocoli;
			anime = s.anime;
			pre_anim = s.pre_anim;
			pre_time = s.pre_time;
			stiff_anim = s.stiff_anim;
			stiff_time = s.stiff_time;
			interval = s.interval;
			distance = s.distance;
			dist_near = s.dist_near;
			power = s.power;
			mpower = s.mpower;
			status = (StatusTrouble)s.status;
			stat_rate = s.stat_rate;
			type = s.type;
			attribute = s.attribute;
			time = s.time;
			collision = s.collision;
			b_speed = s.b_speed;
			b_homing = s.b_homing;
			b_vy = s.b_vy;
			b_ay = s.b_ay;
			b_num = s.b_num;
			b_ang = s.b_ang;
			penetrable = s.penetrable;
			gen_id = s.__g;
			int n = s.__effect == null ? 0 : s.__effect.Length;
			effects = new EffectData[n];
			for (int i = 0; i < n; ++i) {
				effects [i] = s.__effect [i] == null ? null : new EffectData (s.__effect [i]);
			}
		}

		/// <summary>The effect in slot t, or null when the attack has none there.</summary>
		public EffectData effect (EffectType t)
		{
			int i = (int)t;
			return i >= 0 && i < effects.Length ? effects [i] : null;
		}
	}
}
