/*
 * Builds a battle-side enemy record from one server SSvEnemy by copying its fields one for one in
 * the constructor. Only a few values change form on the way: boss becomes the Rank enum, the
 * collider size becomes a Vector3, and __de and __ai are stored as down_effect_id and
 * collision_type. The down effect and the attack list are left for other code to fill after
 * construction.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ARPG.Action
{
	/// <summary>
	/// Enemy definition for battle: the server's SSvEnemy with the down effect id (__de) resolved
	/// to its EffectParam, the collider size as a Vector3, and the enemy's attacks gathered by
	/// DataManager.
	/// </summary>
	public class EnemyParam
	{
		/// <summary>
		/// Rank values come from the integer the server sends in boss, with Normal as 0 and Boss as
		/// 1.
		/// </summary>
		public enum Rank
		{
			Normal = 0,
			Boss = 1,
		}

		public int id;
		public string data;
		public float scale;
		public int ai;
		public int attack_select;
		public int hp;
		public float counter;
		public float move;
		public float turn;
		public int guard_lv;
		public int fire_lv;
		public int def;
		public int mdef;
		public float shield;
		public float mshield;
		public float distance;
		public float start_dist;
		public int yoroke;
		public int hate;
		public int down_damage;
		public float down_time;
		public float damage_time;
		public int attw;
		public int atts;
		public float attnc;
		public float attwc;
		public float attsc;
		public float stiff_rate;
		public float stiff_time;
		public float poison_rate;
		public float poison_time;
		public string anim_walk;
		public string anim_guard;
		public string anim_damaged;
		public string anim_dead;
		public Vector3 collider_size;
		public float collider_center_z;
		public float model_offset_y;
		public float skill_down_rate;
		public float move_anim_distance;
		public Rank boss;
		public float wander;
		public int find_angle;
		public float miss_time;
		public int counter_prob;
		public string anim_idle;
		public string anim_find;
		public string anim_down;
		public string anim_stiff;
		/// <summary>ActionEnemy.CollisionType, from the server's __ai.</summary>
		public int collision_type;
		public float hpb_vpos;
		public int attr;
		public float def_sword;
		public float def_hammer;
		public float def_stick;

		/// <summary>
		/// Stays null after construction, because the constructor keeps only down_effect_id.
		/// </summary>
		public EffectParam down_effect;
		/// <summary>
		/// Starts as an empty list and is never null, so attacks can be appended without a null
		/// check.
		/// </summary>
		public List<EnemyAttackParam> attack = new List<EnemyAttackParam> ();

		/// <summary>
		/// Readonly and internal, so it is fixed at construction and visible only inside this
		/// assembly.
		/// </summary>
		internal readonly int down_effect_id;

		/// <summary>
		/// s must not be null, because the first read of s.id would throw a NullReferenceException.
		/// </summary>
		public EnemyParam (SSvEnemy s)
		{
			id = s.id;
			data = s.data;
			scale = s.scale;
			ai = s.ai;
			attack_select = s.attack_select;
			hp = s.hp;
			counter = s.counter;
			move = s.move;
			turn = s.turn;
			guard_lv = s.guard_lv;
			fire_lv = s.fire_lv;
			def = s.def;
			mdef = s.mdef;
			shield = s.shield;
			mshield = s.mshield;
			distance = s.distance;
			start_dist = s.start_dist;
			yoroke = s.yoroke;
			hate = s.hate;
			down_damage = s.down_damage;
			down_time = s.down_time;
			damage_time = s.damage_time;
			attw = s.attw;
			atts = s.atts;
			attnc = s.attnc;
			attwc = s.attwc;
			attsc = s.attsc;
			stiff_rate = s.stiff_rate;
			stiff_time = s.stiff_time;
			poison_rate = s.poison_rate;
			poison_time = s.poison_time;
			anim_walk = s.anim_walk;
			anim_guard = s.anim_guard;
			anim_damaged = s.anim_damaged;
			anim_dead = s.anim_dead;
			// When the server omits collider_size, the field keeps its default Vector3 of (0, 0,
			// 0).
			if (s.collider_size != null)
				collider_size = new Vector3 (s.collider_size.x, s.collider_size.y, s.collider_size.z);
			collider_center_z = s.collider_center_z;
			model_offset_y = s.model_offset_y;
			skill_down_rate = s.skill_down_rate;
			move_anim_distance = s.move_anim_distance;
			// The cast does not check the range, so a server value of 2 gives a Rank with no named
			// member rather than an error.
			boss = (Rank)s.boss;
			wander = s.wander;
			find_angle = s.find_angle;
			miss_time = s.miss_time;
			down_effect_id = s.__de;
			counter_prob = s.counter_prob;
			anim_idle = s.anim_idle;
			anim_find = s.anim_find;
			anim_down = s.anim_down;
			anim_stiff = s.anim_stiff;
			collision_type = s.__ai;
			hpb_vpos = s.hpb_vpos;
			attr = s.attr;
			def_sword = s.def_sword;
			def_hammer = s.def_hammer;
			def_stick = s.def_stick;
		}
	}
}
