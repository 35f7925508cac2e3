/*
 * Handles the player's status effects and debug keys, and holds the nested data and helper types
 * that ActionPlayer uses. Buffs and status troubles run locally first and are then sent to the
 * other clients through Photon RPCs. DevParam reads tuning values from GameParam by index into the
 * devparam object that the rest of the class reads through ActionPlayer.devparam. DamageParameter
 * combines an EquipParameter with the player's current up and down modifiers to compute incoming
 * damage, a rolling "down" check and random add-on skills. WaitSkill, LockOn and MoveArrow keep
 * per-player state for skill recovery, touch lock-on and the move indicator.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayerAttack = GameData.PlayerAttack;
using ARPG.Action;
using ARPG.Action.Define;
using ARPG.Action.Utility;

public partial class ActionPlayer : Photon.MonoBehaviour {
	//===========================================================================
	// ステータス
	//===========================================================================
	void setStatusUp(StatusUp st, float time, float val, float val2, string name) {
		// When the local player buffs itself, its own name is replaced by an empty string, and
		// that cleared name is what showBuff and the remote copies receive.
		if (isMyPlayer() && name == PlayerName) name = string.Empty;
		// The effect runs here directly and goes only to PhotonTargets.Others, so each client runs
		// setStatusUpRPC once.
		setStatusUpRPC((int)st, time, val, val2, name);
		rpc.RPC("setStatusUpRPC", PhotonTargets.Others, new object[] { (int)st, time, val, val2, name });
	}
	[RPC]
	void setStatusUpRPC(int st, float time, float val, float val2, string name) {
		// Updates are dropped during a meeting and before the player has started;
		// setStatusTroubleRPC checks only start_meeting.
		if (start_meeting) return;
		if (!started) return;
		pstatus.set((StatusUp)st, time, val, val2);
		if (isMyPlayer()) {
			// Only the owning client shows the buff popup, and the value is truncated for display,
			// e.g. 1.5 shows as 1.
			act2d.showBuff((StatusUp)st, (int)val, name);
		}
	}
	void setStatusTrouble(StatusTrouble st) {
		// An active TCancel buff stops the trouble before any RPC is sent, so no client applies
		// it.
		if (pstatus.Up.TCancel) return;
		int ist = (int)st;
		setStatusTroubleRPC(ist);
		rpc.RPC("setStatusTroubleRPC", PhotonTargets.Others, new object[] { ist });
	}
	[RPC]
	void setStatusTroubleRPC(int ist) {
		if (start_meeting) return;
		StatusTrouble st = (StatusTrouble)ist;
		// StatusTrouble values are 1-based into the devparam tables: value 1 reads st_time[0] and
		// st_val[0]. Value 0, negatives, or anything past either array's length are ignored.
		int idx = ist - 1;
		if (idx < 0 || idx >= devparam.st_time.Length || idx >= devparam.st_val.Length) return;
		pstatus.set(st, devparam.st_time[idx], devparam.st_val[idx]);
		act2d.setPlayerStatusIcon((int)st, user_id);
		if (st == StatusTrouble.Stiff) {
			animPlay(animc.stiff, false);
		}
	}
	/// <summary>
	/// Runs only locally, with no RPC. It clears the icon with -1 and returns a stiffened player to
	/// idle.
	/// </summary>
	void endStatusTrouble(StatusTrouble st) {
		act2d.setPlayerStatusIcon(-1, user_id);
		if (st == StatusTrouble.Stiff) {
			animPlay(animc.idle, false);
		}
		Dorbetor.Log.d(st.ToString());
	}
	void damagePoison() {
		// Poison ticks only for the local player; the damage is the poison value truncated, e.g.
		// 12.7 deals 12, and a value of 0 deals nothing.
		if (isLocalPlayer() && pstatus.Down.Poison > 0f) {
			int dmg = (int)pstatus.Down.Poison;
			otherDamaged(dmg);
		}
	}
	public void debugDeath() {
		setSP(sp_max, false);
	}
	[RPC]
	void setMeetingRoomValueRPC(int id, int atk, int sup, int heal) {
		// Ignored when there is no game, or once anyone has cleared, so later RPCs cannot change
		// the result values.
		if (game == null) return;
		if (game.AnyoneCleared) return;
		// The stored values are overwritten, not added to.
		ActionSettings.Result.PlayerInfo info = game.getResult().getPlayerInfo(id);
		info.damage = atk;
		info.support = sup;
		info.heal = heal;
		Dorbetor.Log.d("MeetingRoomValue[" + PlayerName + "] atk" + atk + " sup" + sup + " heal" + heal);
	}
	void updateDebugCommand() {
		// Every command needs DebugShift held; most also need their key released this frame, but
		// DebugM uses GetButton and so repeats every frame while held.
		bool shift = Input.GetButton("DebugShift");
		if (is_ghost) {
			bool g = Input.GetButtonUp("DebugG");
			if (shift && g) otherDamaged(99999, true);
		}
		bool m = Input.GetButton("DebugM");
		if (shift && m) {
			resetHpMp();
			setSP(sp_max, false);
			game.setMuteki();
		}
		if (isMyPlayer()) {
			bool e = Input.GetButtonUp("DebugE");
			if (shift && e) {
				// Calls debugKill on every enemy in enemies.
				foreach (ActionEnemy enemy in enemies) {
					enemy.debugKill();
				}
			}
		}
		if (isMyPlayer()) {
			bool d = Input.GetButtonUp("DebugD");
			if (shift && d) otherDamaged(99999, true);
		}
		if (isMyPlayer()) {
			bool w = Input.GetKeyUp(KeyCode.W);
			if (shift && w) {
				// Moves to the first object tagged WarpZone, or to the world origin when there is
				// none.
				GameObject warp = GameObject.FindGameObjectWithTag("WarpZone");
				if (warp != null) {
					transform.position = warp.transform.position;
				} else {
					transform.position = Vector3.zero;
				}
			}
		}
		if (is_player) {
			bool i = Input.GetButtonUp("DebugI");
			if (shift && i) useMagic(401101, 0, 0);
		}
	}
	public bool isInputDirection() {
		if (vk == null) return false;
		// A 0.1 dead zone ignores small stick drift; with no vk there is never directional input.
		return vk.getDirection().magnitude > 0.1f;
	}
	bool isMine() {
		// Also true when the owner is no longer active, so a client that remains still drives this
		// object.
		return photonView.isMine || !photonView.isOwnerActive;
	}
	public bool isEnableLockOn() {
		// Lock-on is allowed only while the attacking state's numeric value is 0 or 1.
		return (int)attacking <= 1;
	}
	void OnApplicationPause(bool pause) {
		// On pause, a CPU-controlled object is handed off with transferOwner and -1.
		if (pause && game != null && is_cpu) {
			game.transferOwner(photonView, -1);
		}
	}

	/// <summary>
	/// Tracks skill recovery as a value that rises from 0 to 1. add is 1 / mp, so at speed 1 and
	/// num 1 it takes mp calls to recover; for example, mp 4 adds 0.25 per call and finishes after
	/// four.
	/// </summary>
	public class WaitSkill {
		bool disabled;
		float time;
		float speed;
		float val;
		float add;
		public WaitSkill(MagicParam d) {
			add = 1f / d.mp;
		}
		//スキル発動不能時間を設定
		//1.0 := １スキル発動後１MP回復するまで
		//0.0 := 再使用可能
		public void start(float t, float s, bool force = false) {
			// A forced start changes only the deadline and speed and keeps disabled and val, so it
			// can retune a recovery already in progress.
			if (!force) {
				if (disabled) return;
				disabled = true;
				val = 0f;		// 0 から回復開始
			}
			// t is a duration stored as an absolute deadline; a t of 0 or less means no deadline,
			// so speed s stays in effect.
			time = t > 0f ? ActionMain.Time_realtimeSinceStartup + t : 0f;
			speed = s;
		}
		//スキルの回復
		public float recover(bool full, float num) {
			if (!disabled) return 0f;
			//時間計測
			if (time > 0f && ActionMain.Time_realtimeSinceStartup > time) {
				// Once the deadline has passed, recovery drops back to normal speed 1.
				speed = 1f;
			}
			//回復
			val += full ? 1f : add * speed * num;
			//価値に応じて回復終了
			if (val >= 0.999f) {
				disabled = false;
				val = 1.0f;		// 1.0 で停止
			}
			// Returns 0 while idle; otherwise returns the current progress, which is 1 on the call
			// that finishes.
			return val;
		}
		public bool Disabled { get { return disabled; } }
	}
	public class DevParam {
		/// <summary>
		/// Reads every value synchronously from GameParam. It also writes the static
		/// ActionPlayer.HitStopTime, so building a DevParam changes that global.
		/// </summary>
		public DevParam(LoadedCallback cb) {
			AssetbundleLoader al = AssetbundleLoader.getInstance();
			c2 = GameParam.getFloat(2);
			soul_delay = GameParam.getFloat(3);
			escape_speed = GameParam.getFloat(7);
			skilltbl = new int[3];
			skilltbl[0] = GameParam.getInt(11);
			skilltbl[1] = GameParam.getInt(12);
			skilltbl[2] = GameParam.getInt(13);			
			soul_effect = GameParam.getInt(14);
			// Hitストップ時間
			ActionPlayer.HitStopTime = GameParam.getFloat(15);
			sp_start = GameParam.getInt(18);
			sp_max = GameParam.getInt(19);
			sp_attack = GameParam.getInt(20);
			sp_skill = GameParam.getInt(21);
			sp_damage = GameParam.getInt(22);
			ghost_dist = GameParam.getFloat(24);
			ghost_pd = GameParam.getFloat(25);
			ghost_sd = GameParam.getFloat(26);
			ghost_hp = GameParam.getFloat(27);
			force_damage = GameParam.getFloat(28);
			force_maxcombo = GameParam.getFloat(29);
			ghost_interval = GameParam.getFloat(30);
			ghost_random = GameParam.getFloat(31);
			
			ghost_penalty = GameParam.getFloat(60);

			// Both arrays are indexed by StatusTrouble value minus 1 in setStatusTroubleRPC.
			st_time = new float[5];
			st_time[0] = GameParam.getFloat(33);
			st_time[1] = GameParam.getFloat(34);
			st_time[2] = GameParam.getFloat(35);
			st_time[3] = GameParam.getFloat(36);
			st_time[4] = GameParam.getFloat(37);
			st_val = new float[5];
			st_val[0] = GameParam.getFloat(38);
			st_val[3] = GameParam.getFloat(39);
			addon_stiff_time = GameParam.getFloat(46);
			addon_poison_time = GameParam.getFloat(47);
			addon_poison_data = GameParam.getFloat(48);

			status_up_limit = new StatusUpLimit();
			// Limits are stored as fractions: a GameParam value of 50 becomes 0.5.
			status_up_limit.patk = GameParam.getFloat(66) / 100f;
			status_up_limit.pdef = GameParam.getFloat(67) / 100f;
			status_up_limit.matk = GameParam.getFloat(68) / 100f;
			status_up_limit.mdef = GameParam.getFloat(69) / 100f;
			status_up_limit.skill = GameParam.getFloat(70) / 100f;
			status_up_limit.critical = GameParam.getFloat(71) / 100f;
			status_up_limit.atksp = GameParam.getFloat(72) / 100f;
			status_up_limit.stiff_rate = GameParam.getFloat(73) / 100f;
			status_up_limit.hpratk = GameParam.getFloat(74) / 100f;
			status_up_limit.item = GameParam.getFloat(75) / 100f;

			hammar_move_spd = GameParam.getFloat(81);
			down_calc_time = GameParam.getFloat(82);
			down_damage_rate = GameParam.getFloat(83);
			attack_stiff = GameParam.getFloat(86);
			escape_stiff = GameParam.getFloat(87);
		}
		public int[] skill { get { return skilltbl; } }

		public float c2;

		int[] skilltbl;

		public int soul_effect;

		public int   sp_start;
		public int   sp_max;
		public int   sp_attack;
		public int   sp_skill;
		public int   sp_damage;
		public float soul_delay;
		public float ghost_dist;
		public float ghost_pd;
		public float ghost_sd;
		public float ghost_hp;
		public float force_damage;
		public float force_maxcombo;
		public float ghost_interval;
		public float ghost_random;
		public float ghost_penalty;
		
		public float[] st_time;
		public float[] st_val;
		public float hammar_move_spd;
		public float down_calc_time;
		public float down_damage_rate;
		public float attack_stiff;
		public float escape_stiff;
		public float escape_speed;
		public float addon_stiff_time;
		public float addon_poison_time;
		public float addon_poison_data;
		public StatusUpLimit status_up_limit;

		public class StatusUpLimit {
			public float patk;
			public float matk;
			public float pdef;
			public float mdef;
			public float skill;
			public float critical;
			public float atksp;
			public float stiff_rate;
			public float hpratk;
			public float item;
		}
		public delegate void LoadedCallback();
	}
	public partial class AttackSkillTbl {
		public Sequence[] seq;
		public float pow;
		public List<float> time;
		public List<float> force;

		public float speed;
		public float move_time;
		/// <summary>
		/// Holds MoveType values as a plain int.
		/// </summary>
		public int move_type;
		public enum MoveType { ROCKON_CANCEL = 1, ONLY_TARGET = 2 }	// move_type: 1 はロックオン解除 (ActionPlayer.4)
		public Vector3 scale;
		public float[] camera;
	}

	public class Addon {
		public int type;
		public int val;
	}

	public class EquipParameter {
		public int user_id;
		public bool is_npc;
		public int hp;
		public float atk;
		public float def;
		public float matk;
		public float mdef;
		public float tatk;
		public float[] pr_atk;
		public float[] pr_def;
		public float critical;
		public float critical_val;
		public float shield;
		public float c3;
		public float c4;
		public int[] skill;
		public int w_std_id;
		public int w_sub_type;
		public int w_rarity;
		public int w_attribute;
		public int teq_effect;
		public List<SSvSpDungeon> sp_duns;
		public float auto_guard;
		public float t_recover;
		public float stiff_rate;
		public float poison_rate;
		public float stiff_resist;
		public float poison_resist;
		public float add_hp;
		public float add_skill;
		public float add_fire;		// 装備属性付加確率（火）
		public float add_water;		// 装備属性付加確率（水）
		public float add_storm;		// 装備属性付加確率（雷）
		public float add_holy;		// 装備属性付加確率（光）
		public float add_dark;		// 装備属性付加確率（闇）
		public float add_boost;		// 特殊攻撃： 必殺技強化出現確率
		public float add_potion;		// 特殊攻撃： ポーション効果上昇確率
		public int evade_death;		// 死亡回避
		public float add_critical;	// 特殊攻撃： クリティカル確率増加
		public float add_buff;		// 特殊攻撃： 状態異常発動確率増加
		public float add_heal;		// 特殊攻撃： 状態異常回復確率増加

		public ItemData[] items;
		
		public string fileCutin { 
			get {
				// Built from the weapon id, e.g. w_std_id 1203 gives "card_c_1203".
				return "card_c_" + w_std_id;
			}
		}
		/// <summary>
		/// Returns the power of the first entry matching the dungeon, or 1 when the list is null or
		/// has no match.
		/// </summary>
		public float spDunRate(int dungeon_id) {
			if (sp_duns == null) return 1f;
			foreach(var dunset in sp_duns) {
				if (dunset.dungeon_id == dungeon_id) {
					return dunset.power;
				}
			}
			return 1f;
		}
		/// <summary>
		/// Converts server records one-to-one in order. pr_atk, pr_def and skill are array
		/// references shared with the source, while sp_duns is copied into a new list.
		/// </summary>
		public static List<EquipParameter> ssvActionEquipConv(SSvActionEquip[] actionEqList) {
			List<EquipParameter> ret = new List<EquipParameter>();
			for(var i = 0; i < actionEqList.Length; ++i) {
				var p = new EquipParameter();
				var eq = actionEqList[i];
				p.user_id = eq.user_id;
				p.is_npc = (eq.is_npc != 0) ? true : false;
				p.hp = eq.hp;
				p.atk = eq.atk;
				p.def = eq.def;
				p.matk = eq.matk;
				p.mdef = eq.mdef;
				p.tatk = eq.tatk;
				p.critical = eq.critical;
				p.critical_val = eq.critical_val;
				p.shield = eq.shield;
				p.c3 = eq.c3;
				p.c4 = eq.c4;
				p.w_std_id = eq.w_std_id;
				p.w_sub_type = eq.w_sub_type;
				p.w_rarity = eq.w_rarity;
				p.w_attribute = eq.w_attribute;
				p.teq_effect = eq.teq_effect;
				p.pr_atk = eq.pr_atk;
				p.pr_def = eq.pr_def;
				p.skill = eq.skill;
				p.sp_duns = new List<SSvSpDungeon>(eq.sp_duns);
				p.auto_guard = eq.auto_guard;
				p.t_recover = eq.t_recover;
				p.stiff_rate = eq.stiff_rate;
				p.poison_rate =eq.poison_rate;
				p.stiff_resist = eq.stiff_resist;
				p.poison_resist = eq.poison_resist;
				p.add_hp = eq.add_hp;
				p.add_skill = eq.add_skill;
				p.add_fire = eq.add_fire;
				p.add_water = eq.add_water;
				p.add_storm = eq.add_storm;
				p.add_holy = eq.add_holy;
				p.add_dark = eq.add_dark;
				p.add_boost = eq.add_boost;
				p.add_potion = eq.add_potion;
				p.evade_death = eq.evade_death;
				p.add_critical = eq.add_critical;
				p.add_buff = eq.add_buff;
				p.add_heal = eq.add_heal;
				var items = ItemData.ssvDeckItemConv(eq.items);
				// Pads the item list with empty id-0 entries to at least three; longer lists are
				// kept whole.
				for (int j = items.Count; j < 3; ++j) items.Add(new ItemData(0, 0, string.Empty));
				p.items = items.ToArray();
				ret.Add(p);
			}
			return ret;
		}
	}
	public class ItemData {
		public int id;
		public int num;
		public ItemData() {}
		public ItemData(int i, int n, string m) {
			this.id = i;
			this.num = n;
			this.name = m;
		}
		/// <summary>
		/// This initializer runs for both constructors; ssvDeckItemConv and the three-argument
		/// constructor overwrite it.
		/// </summary>
		public string name = "スプラッシュポータルⅣ";

		public static List<ItemData> ssvDeckItemConv(SSvDeckItem[] items) {
			List<ItemData> ret = new List<ItemData>();
			for(var i = 0; i < items.Length; ++i) {
				var p = new ItemData();
				p.id = items[i].id;
				p.num = items[i].num;
				p.name = items[i].name;
				ret.Add(p);
			}
			return ret;
		}
	}

	public class DamageParameter {
		public DamageParameter(EquipParameter data, bool ghost, PlayerStatus st, int dun, ActionPlayer pl) {
			player = pl;
			up = st.Up;
			down = st.Down;
			p = data;
			sp_rate = p.spDunRate(dun);
			// The ghost rates apply only to a ghost that is not an NPC; every other player keeps a
			// multiplier of 1.
			mGhostAtkRate = ghost && !pl.mIsNpc ? ActionPlayer.devparam.ghost_pd : 1.0f;
			mGhostMatkRate = ghost && !pl.mIsNpc ? ActionPlayer.devparam.ghost_sd : 1.0f;

			weapon_sub_type = p.w_sub_type;
			int atk_attr = p.w_attribute;
			soul_effect = p.teq_effect;
			// A teq_effect of 0 is replaced by the fixed fallback 182.
			if (soul_effect == 0) soul_effect = 182;
			atk_attr_mask = atk_attr;
			damage = new List<Damage>();
			// The down threshold is a share of max HP, e.g. hp 1000 and rate 0.3 give 300.
			down_damage = (int)(data.hp * ActionPlayer.devparam.down_damage_rate);
			down_time = ActionPlayer.devparam.down_calc_time;

			// 追加打撃パラメータ作成
			List<EnemyStatus.Parameter> enemyStatus = new List<EnemyStatus.Parameter>();
			if (data.stiff_rate > 0f) enemyStatus.Add(new EnemyStatus.Parameter(StatusTrouble.Stiff, data.stiff_rate, ActionPlayer.devparam.addon_stiff_time));
			if (data.poison_rate > 0f) enemyStatus.Add(new EnemyStatus.Parameter(StatusTrouble.Poison, data.poison_rate, ActionPlayer.devparam.addon_poison_time, ActionPlayer.devparam.addon_poison_data));
			// enemy_status stays null when neither the stiff rate nor the poison rate is positive.
			if (enemyStatus.Count > 0) enemy_status = enemyStatus.ToArray();

			//追加スキル
			initAddonSkill();

			//魔法情報
			for (var i = 0; i < p.skill.Length; ++i) {
				magic_param[i] = DataManager.get().Magic(p.skill[i]);
			}
		}

		public int   weapon_id { get { return p.w_std_id; } }
		public int   weapon_type { get { return weapon_sub_type; } }
		public int[] skill { get { return p.skill; } }
		public MagicParam[] magic { get { return magic_param; } }
		public ActionPlayer.ItemData[] item { get { return p.items; } }
		public string soulCharacter { get { return p.fileCutin; } }
		public int soulEffect { get { return soul_effect; } }
		/// <summary>
		/// Equip attack times the PAtk buff times the ghost rate, e.g. 100 × 1.2 × 0.5 = 60.
		/// </summary>
		public float PPA { get { return p.atk * up.PAtk * mGhostAtkRate; } }
		public float PMA { get { return p.matk * up.MAtk * mGhostMatkRate; } }
		/// <summary>
		/// Uses the sum of both attack buffs times 0.25, so with both at 1 it is tatk × 0.5.
		/// </summary>
		public float PKA { get { return p.tatk * (up.PAtk + up.MAtk) * 0.25f; } }
		/// <summary>
		/// A positive Critical buff replaces the equipment's critical rate instead of adding to it.
		/// </summary>
		public float cr { get { return up.Critical > 0 ? up.Critical : p.critical; } }
		public float cb { get { return p.critical_val; } }
		public int   rarity { get { return p.w_rarity; } }
		public int   atk_attr_type { get { return p.w_attribute; } }
		public int   atk_attr_mask;
		private int  weapon_sub_type;
		private int  soul_effect;
		public float special { get { return sp_rate; } }
		public bool  isDown() { return isdown; }

		public EnemyStatus.Parameter[] AddOnEnemyStatus { get { return enemy_status; } }
		/// <summary>
		/// Returned as a multiplier, e.g. a t_recover of 0.2 gives 1.2.
		/// </summary>
		public float AddOnSPRecover { get{ return 1f + p.t_recover; } }
		public float AddOnStatusResist(StatusTrouble st) {
			// Resistance becomes a multiplier: a resist of 0.3 gives 0.7, and troubles other than
			// stiff and poison give 1.
			float resist = st == StatusTrouble.Stiff ? p.stiff_resist : st == StatusTrouble.Poison ? p.poison_resist : 0f;
			return 1f - resist;
		}
		public float AddOnHPRecover { get { return p.add_hp; } }
		public float AddOnSkillRecover{ get{ return 1f + p.add_skill; } }

		/// <summary>
		/// auto_guard is compared with a fresh Random.value on each call, so 0.25 guards about a
		/// quarter of the time.
		/// </summary>
		public bool isAutoGuard() { return Random.value < p.auto_guard; }
		public int[] getDamageValue(ActionEnemy.AttackData atk) {
			Dorbetor.Log.d("■■■■　計算玩家的傷害 ■■■■");
			/*
			属　性（火）1： Fire,
			属　性（水）2： Water,
			属　性（雷）3： Thunder,
			属　性（光）4： Light,
			属　性（闇）5： Dark
			属　性（無）6： Normal
			*/
			int atk_attr = atk.m_attribute;

			// Attributes outside 0..6 fall back to 6, so pr_def needs at least seven entries.
			if (atk_attr < 0 || 6 < atk_attr)
				atk_attr = 6;

			float pratk_val = p.pr_def[atk_attr];
			Dorbetor.Log.d("属性 " + atk_attr + " 属性倍率 " + pratk_val);

			float cut_rate = 1f - p.shield;
			Dorbetor.Log.d("物理:　敵人攻撃力" + atk.m_power + " 盾係數" + cut_rate + " C3" + p.c3 + " 玩家防禦力" + p.def + " up" + up.PDef + " down" + down.PDef);
			// Example: power 200 with shield 0.25 is 150, divided by c3 1.5 is 100; against def 80
			// with both modifiers at 1, frc_dmg is 20, and with pratk_val 1.5, pratk_dmg is 30.
			float ene_atk = (atk.m_power * cut_rate) / p.c3;
			float pl_def = p.def * up.PDef * down.PDef;		// 玩家防禦力に装備効果を足す

			float frc_dmg = Mathf.Max(0.0f, (ene_atk - pl_def));

			float pratk_dmg = Mathf.Max(0.0f, ((ene_atk - pl_def) * pratk_val));

			Dorbetor.Log.d("物理傷害量 沒有属性倍率:" + frc_dmg + " 有属性倍率:" + pratk_dmg);

			Dorbetor.Log.d("特殊:　敵人攻撃力" + atk.m_mpower + " C4" + p.c4 + "玩家防禦力" + p.mdef + " up" + up.MDef + " down" + down.MDef);
			float ene_mpower = (atk.m_mpower * cut_rate) / p.c4;
			float pl_mdef = p.mdef * up.MDef * down.MDef;	// 玩家防禦力に装備効果を足す

			float frc_mdmg = Mathf.Max(0.0f, (ene_mpower - pl_mdef));
			float pr_mdmg = Mathf.Max(0.0f, ((ene_mpower - pl_mdef) * pratk_val));
			Dorbetor.Log.d("特殊傷害量 沒有属性倍率:" + frc_mdmg + " 有属性倍率:" + pr_mdmg);

			// Both totals are floored at 1, so every hit deals at least 1 before the attribute
			// difference.
			float add = Mathf.Max(1.0f, frc_dmg + frc_mdmg);
			Dorbetor.Log.d("属性修正前的傷害量 " + add);

			float pr_add = Mathf.Max(1.0f, pratk_dmg + pr_mdmg);
			Dorbetor.Log.d("属性修正後的傷害量 " + pr_add);

			// With the example above and no magic part, ary holds 30, 10 and 0; the third entry is
			// the magic part after the attribute factor, without the floor of 1.
			float pr_gev = pr_add - add;
			Dorbetor.Log.d("属性修正增加和減少 " + pr_gev);
			Dorbetor.Log.d("■■■■■■■■");
			int[] ary = new int[] { (int)pr_add, (int)pr_gev, (int)pr_mdmg };

			// Updates the isdown flag that isDown() returns until the next hit.
			isdown = calcDownDamage((int)pr_add);
			return ary;
		}

		public bool isAddonBoost() { return Random.value < p.add_boost; }
		public float getAddonPortion() { return p.add_potion; }
		public bool isAddonEvadeDeath() { 
			// evade_death is a counter on the EquipParameter that each successful evasion uses up.
			var ret = p.evade_death > 0; 
			if (ret) --p.evade_death;
			return ret;
		}
		public float getAddonCritical() { return p.add_critical; }
		public float getAddonBuff() { return p.add_buff; }
		public float getAddonHeal() { return p.add_heal; }

		//大ダメージスタン
		bool calcDownDamage(int val) {
			float time = ActionMain.Time_realtimeSinceStartup;
			damage.Add(new Damage(val, time));
			int v = 0;
			// Hits exactly at the window edge are kept because the comparison is strict.
			float t = time - down_time;
			List<Damage> del = new List<Damage>();
			foreach (Damage d in damage) {
				if (d.time < t) {
					del.Add(d);
					continue;
				}
				v += d.val;
			}
			// Removal happens after the loop because changing a List during foreach throws.
			foreach (Damage d in del) damage.Remove(d);
			return (v > down_damage);
		}

		//追加スキル
		void initAddonSkill() {
			// Each element uses its own skill id as the key, so Add never meets a duplicate key.
			Dictionary<int, float> dic = new Dictionary<int, float>();
			setAddonSkill(p.add_fire, 400101, dic);
			setAddonSkill(p.add_water, 400201, dic);
			setAddonSkill(p.add_storm, 400301, dic);
			setAddonSkill(p.add_holy, 400401, dic);
			setAddonSkill(p.add_dark, 400501, dic);
			addon_num = dic.Count;
			if (addon_num > 0) {
				addon_skill = new int[addon_num];
				addon_rate = new float[addon_num];
				int i = 0;
				foreach (KeyValuePair<int, float> kvp in dic) {
					addon_skill[i] = kvp.Key;
					addon_rate[i] = kvp.Value;
					++i;
				}
			}
		}
		void setAddonSkill(float prob, int id, Dictionary<int, float> d) {
			if (prob > 0f) {
				d.Add(id, prob);
				// Each enabled skill has its effect loaded with loadSkillEffect while the
				// constructor runs.
				player.loadSkillEffect(id, 2);
			}
		}
		/// <summary>
		/// Round-robin: addon_last moves forward one step on every call, whatever the outcome. The
		/// loop tries each skill once in cyclic order against its own rate, takes the first success
		/// and returns -1 if none succeeds. For example, with three skills and addon_last 2, it
		/// tries 2, 0, 1, and the next call starts at 0.
		/// </summary>
		public int getAddonSkill() {
			if (addon_num == 0) return -1;
			int id = -1;
			int s = addon_last;
			addon_last = (addon_last + 1) % addon_num;
			for (int i=0; i<addon_num; ++i) {
				if (Random.value < addon_rate[s]) {
					id = addon_skill[s];
					break;
				}
				s = (s + 1) % addon_num;
			}
			return id;
		}

		ActionPlayer player;
		ActionPlayer.EquipParameter p;
		MagicParam[] magic_param = new MagicParam[4];
		PlayerStatus.ParamUp up;
		PlayerStatus.ParamDown down;
		float mGhostAtkRate = 1f;
		float mGhostMatkRate = 1f;

		float sp_rate;

		EnemyStatus.Parameter[] enemy_status;
		
		List<Damage> damage;
		int down_damage;
		float down_time;
		bool isdown;

		int[] addon_skill;
		float[] addon_rate;
		int addon_last;
		int addon_num;

		class Damage {
			public int val;
			public float time;
			public Damage(int v, float t) { val = v; time = t; }
		}
	}

	/*
	 * ロックオン（対象決定に±判定で１フレーム掛かってしまう件）
	 *	アクション処理のステートに"ロックオン"用のものを追加してステート処理の頭でロックオン決定するという
	 *	のが実際動くものを作成するための本当のやり方だと思うが、ここでやっているのは簡易版。
	 *	
	 * 動作不正となる場合
	 *	・停止時等、処理を回さない
	 *	・onPlayCutin()により、クールタイムを超えてしまう
	 * 
	 */
	public class LockOn {
		public LockOn(Camera cam, ActionCamera acam) {
			c = cam;
			ac = acam;
		}
		/// <summary>
		/// One lock-on gesture runs start, then update for each touched object, then finish; start
		/// records the camera's current lock-on target.
		/// </summary>
		public void start() {
			target = ac.lockonEnemy;
			request = null;

			debug = 0;
			debug_txt = string.Empty;
			
			++count;
		}
		public void update(GameObject obj) {
			if (obj != null) {
				// The first touched object becomes the request, and after that only the existing
				// target can replace it.
				if (request == null || obj == target) request = obj;

				debug++;
				debug_txt += string.Format("lockon {0}\n", obj.name);
			}
		}
		public GameObject finish(TouchData td, bool move) {
			// When nothing was requested, the old target is returned unchanged.
			var lo = target;	// 既存のターゲットは残しておく

			if (request != null) {
				// If the swipe line crosses the current target on screen, the current target wins
				// over another object that was touched.
				if ((target != null) && (target != request) && crossTarget(td))
					request = target;		// 一度ターゲットしたオブジェクトが含ま

				ac.requestLockon(request, true);
				lo = request;
				request = null;
			}
			debug = 0;
			debug_txt = string.Empty;
			return lo;
		}
	
		/// <summary>
		/// Treats the swipe as an infinite line PQ and the target as a screen segment AB from its
		/// feet up to its collider height. The cross products for A and B have opposite signs only
		/// when they lie on opposite sides of the line; a point lying exactly on the line does not
		/// count.
		/// </summary>
		bool crossTarget(TouchData td) {
			// 直線PQと線分ABの交点を計算
			bool cross = false;
	
			var p = td.startPos;
			var q = td.endPos;
	
			var P = new Vector2(p.x, p.y);
			var Q = new Vector2(q.x, q.y);
	
			var w = target.transform.position;
			var t = c.WorldToScreenPoint(w);
			// The target must have an ActionEnemy component for its collider height.
			w.y += target.GetComponent<ActionEnemy>().getColliderHeight();
			var b = c.WorldToScreenPoint(w);
	
			var A = new Vector2(t.x, t.y);		// t :敵の足下座標
			var B = new Vector2(b.x, b.y);		// b :敵の胴体座標
	
			float vx1, vy1;
	
			vx1 = P.x - Q.x;
			vy1 = P.y - Q.y;
	
			if ((vx1 * (A.y - P.y) + vy1 * (P.x - A.x)) * (vx1 * (B.y - P.y) + vy1 * (P.x - B.x)) < 0f)
				 cross = true;
	
			return cross;
		}
	
		Camera c;
		ActionCamera ac;
	
		GameObject target = null;
		GameObject request = null;
		int  debug = 0;
		string debug_txt = string.Empty;
		int count = 0;
	}

	public class MoveArrow {
		public const float brake_dist = 2.0f;		// この値以下までフェードアウト
		
		public MoveArrow(Transform _t, float speed) {
			dtm = DataManager.get();
			// Both effects are loaded up front because start and move only play effects that are
			// already loaded.
			dtm.LoadEffect(12, null);	//矢印
			dtm.LoadEffect(13, null);	//円

			max = brake = false;
			brake_info = brake_dist + speed * 60f * 0.6f;

			t = _t;
		}
		public void start() {
			// Destroys any earlier arrow and circle first; while virtual_key is true, nothing new
			// is spawned.
			end();
			if (virtual_key) return;
			circle = dtm.PlayLoadedEffect(13, null, Vector3.zero, default(Quaternion), null, true);
			t_circle = circle.transform;
		}
		public void move() {
			if (virtual_key) return;
			if (circle != null) {
				circle.transform.GetChild(0).GetComponent<Animation>().Play("eff_move_circle_00_B");
			}
			arrow = dtm.PlayLoadedEffect(12, null, Vector3.zero, default(Quaternion), null, true);
			
			t_arrow = arrow.transform;

			scale = 1.0f;
			moving = false;
			braking = false;
			var a = arrow.transform.GetChild(0);
			var an = a.GetComponent<Animation>();
			an.Play();

			anim = an;
			moving = true;
		}
		public void end() {
			if (arrow != null) {
				GameObject.Destroy(arrow);
			}
			if (circle != null) {
				GameObject.Destroy(circle);
			}
		}
		public void update(Vector3 v, float dist) {
			if (circle != null) t_circle.position = t.position;
			if (arrow != null) {
				t_arrow.position = t.position;

				// Atan2(x, z) gives the heading from +z about the y axis, converted to degrees,
				// e.g. v (1,0,0) gives 90°.
				var r = Mathf.Atan2(v.x, v.z);
				t_arrow.rotation = Quaternion.Euler(0, 180/Mathf.PI * r, 0);
	
				//移動している間は延ばす
				scale = moving ? scale * 0.9f + v.magnitude * 2.0f : 1f;
				t_arrow.localScale = new Vector3(1, 1, scale);
				// The brake animation plays only once per arrow, because braking stays set
				// afterwards.
				if (anim != null && !braking && brake) {
					braking = true;
					anim.Play("eff_move_arrow_00_B");
				}
			}
		}
		/// <summary>
		/// Defaults to true, which makes start and move do nothing until it is set to false.
		/// </summary>
		public bool virtual_key = true;

		float brake_info;

		DataManager dtm;
		GameObject arrow;
		GameObject circle;
		
		bool max;
		bool brake;
		
		Transform t_arrow;
		Transform t_circle;
		Transform t;

		float scale;
		bool moving;
		bool braking;
		Animation anim;
	}
	public class AttackTbl {
		public string anim;
		public float pow;
		public float jpow;
		public List<int> coli;
		public List<float> time;
		
		public ActionPlayer.ComboTbl combo;

		/// <summary>
		/// Copies one attack row; the coli and time lists are the source's own list objects, and
		/// the combo timings are built with the given speed.
		/// </summary>
		public AttackTbl(PlayerAttack.Attack p, float speed) {
			anim = p.anim;
			pow = p.power;
			jpow = p.justPower;
			coli = p.collision;
			time = p.hitTime;
			combo = new ActionPlayer.ComboTbl(p.blendTime, p.justTime, p.justSpan, p.comboSpan, speed);
		}
	}
}
