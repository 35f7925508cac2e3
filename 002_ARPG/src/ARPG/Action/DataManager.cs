using System.Collections.Generic;
using UnityEngine;

namespace ARPG.Action
{
	/// <summary>
	/// Battle master data (skills, effects, enemy attacks, enemies) as sent by the server, looked
	/// up by id, and effect playback by effect id through ResourceManager.
	/// The four tables arrive in any order, so the links between them (attack effects, generated
	/// enemies, down effects, each enemy's attacks) are made again after every table.
	/// </summary>
	public class DataManager
	{
		/// <summary>
		/// The attacks of enemy E are the attacks whose id divided by this is E's id
		/// (enemy 12 owns attacks 1200 to 1299).
		/// </summary>
		const int ATTACK_ID_BASE = 100;

		static DataManager instance;

		Dictionary<int, MagicParam> magic = new Dictionary<int, MagicParam> ();
		Dictionary<int, EffectParam> effect = new Dictionary<int, EffectParam> ();
		Dictionary<int, EnemyAttackParam> enemy_attack = new Dictionary<int, EnemyAttackParam> ();
		Dictionary<int, EnemyParam> enemy = new Dictionary<int, EnemyParam> ();
		bool magic_loaded, effect_loaded, attack_loaded, enemy_loaded;

		public static DataManager get ()
		{
			if (instance == null) {
				instance = new DataManager ();
			}
			return instance;
		}

		/// <summary>Empties every table before a new load.</summary>
		public void init ()
		{
			magic.Clear ();
			effect.Clear ();
			enemy_attack.Clear ();
			enemy.Clear ();
			magic_loaded = effect_loaded = attack_loaded = enemy_loaded = false;
		}

		public void init (IEnumerable<SSvSkill> list)
		{
			magic.Clear ();
			if (list != null) {
				foreach (SSvSkill s in list) {
					magic [s.id] = new MagicParam (s);
				}
			}
			magic_loaded = true;
		}

		public void init (IEnumerable<SSvEffectParam> list)
		{
			effect.Clear ();
			if (list != null) {
				foreach (SSvEffectParam s in list) {
					effect [s.id] = new EffectParam (s);
				}
			}
			EffectParam.size = effect.Count;
			effect_loaded = true;
			link ();
		}

		public void init (IEnumerable<SSvEnemyAttack> list)
		{
			enemy_attack.Clear ();
			if (list != null) {
				foreach (SSvEnemyAttack s in list) {
					enemy_attack [s.id] = new EnemyAttackParam (s);
				}
			}
			attack_loaded = true;
			link ();
		}

		public void init (IEnumerable<SSvEnemy> list)
		{
			enemy.Clear ();
			if (list != null) {
				foreach (SSvEnemy s in list) {
					enemy [s.id] = new EnemyParam (s);
				}
			}
			enemy_loaded = true;
			link ();
		}

		void link ()
		{
			foreach (EnemyParam e in enemy.Values) {
				e.down_effect = Effect (e.down_effect_id);
				e.attack.Clear ();
			}
			List<int> ids = new List<int> (enemy_attack.Keys);
			ids.Sort ();
			foreach (int id in ids) {
				EnemyAttackParam a = enemy_attack [id];
				a.gen = Enemy (a.gen_id);
				foreach (EnemyAttackParam.EffectData d in a.effects) {
					if (d != null) {
						d.effect = Effect (d.effect_id);
					}
				}
				EnemyParam owner = Enemy (id / ATTACK_ID_BASE);
				if (owner != null) {
					owner.attack.Add (a);
				}
			}
		}

		/// <summary>True once all four tables have arrived since the last init().</summary>
		public bool isLoaded ()
		{
			return magic_loaded && effect_loaded && attack_loaded && enemy_loaded;
		}

		public MagicParam Magic (int id)
		{
			MagicParam p;
			return magic.TryGetValue (id, out p) ? p : null;
		}

		public EffectParam Effect (int id)
		{
			EffectParam p;
			return effect.TryGetValue (id, out p) ? p : null;
		}

		public EnemyParam Enemy (int id)
		{
			EnemyParam p;
			return enemy.TryGetValue (id, out p) ? p : null;
		}

		/// <summary>Loads the effect's asset ahead of use; cb gets (null, prefab) when it is there.</summary>
		public void LoadEffect (int id, ResourceManager.LoadCallback cb = null)
		{
			EffectParam p = Effect (id);
			if (p == null) {
				Dorbetor.Log.e ("DataManager.LoadEffect unknown effect " + id);
				return;
			}
			ResourceManager.get ().Load (p.file, cb);
		}

		/// <summary>
		/// Plays effect id under parent (or at pos/rot in the world when parent is null) for the
		/// effect's time; the asset is loaded first when needed, and cb gets the instance.
		/// </summary>
		public void PlayEffect (int id, Transform parent, Vector3 pos = new Vector3 (), Quaternion rot = new Quaternion (), ResourceManager.LoadCallback cb = null, bool active = true)
		{
			EffectParam p = Effect (id);
			if (p == null) {
				Dorbetor.Log.e ("DataManager.PlayEffect unknown effect " + id);
				return;
			}
			ResourceManager.get ().Play (p.file, parent, pos, rot, cb, active, p.time);
		}

		public void PlayEffect (int id, Vector3 pos, Quaternion rot = new Quaternion (), ResourceManager.LoadCallback cb = null)
		{
			PlayEffect (id, null, pos, rot, cb, true);
		}

		public void PlayEffect (int id, Transform parent, bool active, ResourceManager.LoadCallback cb = null)
		{
			PlayEffect (id, parent, Vector3.zero, Quaternion.identity, cb, active);
		}

		/// <summary>Plays an effect whose asset is already loaded, at once; null when it is not.</summary>
		public GameObject PlayLoadedEffect (int id, Transform parent, Vector3 pos, Quaternion rot, ResourceManager.LoadCallback cb = null, bool active = true)
		{
			EffectParam p = Effect (id);
			if (p == null) {
				Dorbetor.Log.e ("DataManager.PlayLoadedEffect unknown effect " + id);
				return null;
			}
			ResourceManager rm = ResourceManager.get ();
			GameObject obj = rm.PlayLoaded (p.file, parent, pos, rot, active, p.time);
			if (obj != null && cb != null) {
				cb (obj, rm.getPrefab (p.file));
			}
			return obj;
		}

		/// <summary>Plays a loaded effect under parent for time seconds instead of the effect's own time.</summary>
		public GameObject PlayLoadedEffect (int id, Transform parent, float time)
		{
			EffectParam p = Effect (id);
			if (p == null) {
				Dorbetor.Log.e ("DataManager.PlayLoadedEffect unknown effect " + id);
				return null;
			}
			return ResourceManager.get ().PlayLoaded (p.file, parent, Vector3.zero, Quaternion.identity, true, time);
		}

		public GameObject getEffectPrefab (int id)
		{
			EffectParam p = Effect (id);
			return p == null ? null : ResourceManager.get ().getPrefab (p.file);
		}
	}
}
