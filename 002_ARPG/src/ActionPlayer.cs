/*
 * Drives one networked ARPG character that can be the local player, a remote copy, or a "ghost"
 * that the host runs as a CPU. Awake sets up per-instance helpers. setUserInfoRPC, called locally
 * through initPlayer and sent buffered to the other clients, records identity and starts two
 * coroutines. initParameter runs only on the local copy: it builds the DamageParameter from
 * equipment and broadcasts it as JSON, and initParameterRPC rebuilds the same data on other
 * clients. initModel waits for the model, dparam and equip data before it builds attack tables,
 * skills and items. The static tables must be filled through setInitData before initAttack runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ARPG.Action;
using ARPG.Action.Utility;
using Lot;
using RoomLib;

using AniName = ARPG.Action.AttackTable.AniName;

public partial class ActionPlayer : Photon.MonoBehaviour {
	private const float walk_distance = 4.0f;
	private const int move_layer_mask = 34304;
	private const int move_layer_mask_stage = 33792;
	private const float INTERVAL = 1f;

	/// <summary>
	/// Shared across all instances, and Awake pre-increments it, so the first player gets id 1, the
	/// next gets 2, and so on.
	/// </summary>
	private static int unique_count = 0;
	int unique_id;
	public int UniqueId { get { return unique_id; } }
	int attack_unique_id;
	public int AttackUniqueId { get { return attack_unique_id; } }
	public static float HitStopTime;
	private MoveArrow move_arrow;
	private ActionMain game;
	private GameObject model;
	private Camera cam;
	private ActionCamera acam;
	private LineRenderer line;
	private bool touch, flick_move, input_move;
	Animation anim;
	private CapsuleCollider bcol;
	private Vector3 move_target, move_target_dir, target_point;
	private Vector3 pos_xz;
	private float pos_y;
	private float v_y;
	private float r_y;
	private float attack_speed;
	private float move_speed;
	private TouchData td;
	private bool moving, running, attack_cancel, jumping;
	private bool damaged;
	private bool escaping;
	private bool escape_attack;
	private int hp, hp_max;
	private int sp, sp_max;
	float no_damage;
	bool valid;
	Quaternion rotation;
	Vector3 move_vec;
	private float move_dist = 20f;
	/// <summary>
	/// Stays negative until a stage is assigned, and isRestoreInit relies on that.
	/// </summary>
	int stage = -1;
	private float escape_spd = 1.0f;
	private float delta_time = INTERVAL;
	public bool Disconnected { get { return disconnected; } }
	/// <summary>
	/// A value of -1 means "not a CPU"; initPlayer derives is_cpu from ghost_id &gt;= 0, and
	/// getGhostId hands out 0 to 2.
	/// </summary>
	private int ghost_id = -1;
	private bool[] cpuMagic = new bool[3];
	/// <summary>
	/// Stay at -1 unless initModel assigns a weapon-specific magic id, and initSkill tests
	/// wand_attack &gt; 0.
	/// </summary>
	private int move_anim = -1, wand_attack = -1, expansion = -1;
	private float search_distance = 10f;
	bool synch, started;
	private delegate void UpdateFunc();
	private UpdateFunc update_func;
	private bool is_myplayer, is_cpu, is_ghost = false, is_player, restrored;
	GameObject owner;
	ActionPlayer owner_scr;
	PhotonPlayer mPhotonPlayerOwner;
	bool cleared, meeting;
	bool exited = false;
	bool disconnected = false;
	private string player_name;
	int player_actor_score;
	string player_icon;
	int player_level;
	List<ActionEnemy> enemies;
	int attack_id, combo_count, combo_max;
	bool max_combo;
	ComboInfo combo_info;
	int attack_amount ;
	int support_count;
	int heal_amount;
	public int WeaponType {
		get { return weapon_type; }
	}
	public string getEquipParameter() {
		return equip_json;
	}
	DataManager dtm;
	PlayerAnimCommon animc;
	AttackCollision acol;
	AttackData adata;
	int weapon_type;
	string equip_json;
	private bool loading, wait_continue;
	string user_id;
	Vector3 mStartPos = Vector3.zero;
	Vector3 last_pos;
	VirtualKey2 vk;
	public bool KeyDisabled { get { return vk_disabled; } set { vk_disabled = value; } }
	bool virtual_key, vk_disabled;
	ActionSettings.Input input_mode;
	int dungeon_id;
	MagicEffect meff;
	Action2D act2d;
	float magic_time;
	bool mIsFriend, mIsNpc;
	CpuSkillSelector cpu_skill;
	public PlayerStatus getStatus() {
		return pstatus;
	}
	PlayerStatus pstatus;
	PlayerSE se;
	RPCWrapper rpc;
	public string PlayerName { get { return player_name; } }
	private Attacking attacking;
	private CollisionState collision_state;
	private NavMeshAgent agent;
	private int deb_id = 1, attr_id = 68;
	private Transform cpu_target;
	public WaitSkill[] waitSkill;

	private static DevParam m_devparam = null;
	/// <summary>
	/// The first read builds the DevParam once, and every later read reuses the cached instance.
	/// </summary>
	private static DevParam devparam { get { loadDevParam(); return m_devparam; } }
	public static void loadDevParam() {
		if(m_devparam != null) {
			return;
		}
		m_devparam = new DevParam(loadDevParam);
	}
	DamageParameter dparam;
	LockOn lockon;
	AttackTbl[] attack_tbl;
	Dictionary<int, AttackSkillTbl> attack_stbl;
	/// <summary>
	/// Uses the dictionary indexer, so an id missing from attack_stbl throws KeyNotFoundException
	/// instead of returning null.
	/// </summary>
	public AttackSkillTbl getAttackSkill(int id) {
		return attack_stbl[id];
	}
	AttackEffect ate;
	private static Dictionary<int, GameData.PlayerAttack> commonData;
	private static Dictionary<int, SkillAttack> askillData;
	List<string> renderers;
	private static int retryFittingRoomS = 0;
	private static bool errorFittingRoomS = false;
	private int retryFittingRoom = 0;
	private bool errorFittingRoom = false;
	private float attack_distance;
	private bool rannyuu;
	private int first_update;
	private int gimmic_loaded;
	private bool mGimmicReady;
	private float agent_next_time;
	private int mNoGroundCount;
	private float move_distance;
	private string escape_anim_name;
	private bool mIsEscapeStop;
	private Vector3 escape_v;
	private bool delayed_skill;
	private AttackSkillTbl attack_skill;
	private Vector3 addVec;
	private bool attack_no_move;
	private ActionEnemy attack_enemy;
	private float escape_ok_time;
	private bool update_magic_now;
	private GameObject mNowLockedEnemy;
	private bool mKeepLockedEnemy;
	private bool mIgnoreColli;
	private bool anim_dont_change;
	private bool anim_played;
	private bool freeze;
	private bool start_meeting;
	private bool cam_ctrl;
	/// <summary>
	/// Invokes the RPC body directly, so the hit effect plays only on this client.
	/// </summary>
	public void PlayHitEffect(Vector3 p) {
		PlayHitRPC(p);
	}
	[RPC]
	void PlayHitRPC(Vector3 p) {
		if(!valid) {
			return;
		}
		if(game.isPlayingDemo()) {
			return;
		}
		if(ate == null) {
			return;
		}
		ate.PlayHit(p);
	}
	[RPC]
	void PlayLocusRPC(int flg) {
		if(ate == null) {
			return;
		}
		// Any nonzero flag turns the locus effect on, and 0 turns it off.
		ate.PlayLocus(flg == 0 ? false : true);
	}
	[RPC]
	void PlayMaxComboRPC(int flg, int n) {
		if(!valid) {
			return;
		}
		if(game.isPlayingDemo()) {
			return;
		}
		if(!model.activeSelf) {
			return;
		}
		// A nonzero flag anchors the max-combo effect to this player's transform, and 0 passes
		// null.
		Transform t = flg != 0 ? transform : null;
		ate.PlayMaxCombo(t, n);
	}
	private void setVirtualKey() {
		input_mode = ActionSettings.InputMode;
		acam.setInputMode(input_mode);
		// Every input mode except Swipe uses the on-screen virtual key, and the move arrow is
		// reset so it picks up the new mode.
		virtual_key = (input_mode == ActionSettings.Input.Swipe) ? false : true;
		if(act2d != null) {
			act2d.activateVirtualKey(virtual_key);
		}
		if(move_arrow != null) {
			move_arrow.virtual_key = virtual_key;
			move_arrow.end();
		}
	}
	public string getUserId() {
		return user_id;
	}
	public GameObject getModel() {
		return model;
	}
	public bool isLoading() {
		return loading;
	}
	public Vector3 getMoveVector() {
		// While damaged, the player reports no movement, whatever move_vec still holds.
		return damaged ? Vector3.zero : move_vec;
	}
	public bool isMoving() {
		return damaged ? false : move_vec.magnitude > 0.001f;
	}
	public bool isAttacking() {
		return attacking != Attacking.None;
	}
	bool isValidEnemy(ActionEnemy e) {
		return e != null && e.isAlive();
	}
	public void setCpu() {
		// Runs the conversion locally first, then asks every other client to do the same.
		setCpuRPC();
		rpc.RPC("setCpuRPC", PhotonTargets.Others);
	}
	[RPC]
	void setCpuRPC() {
		// A player who is in a meeting is removed instead of being converted.
		if(start_meeting || meeting) {
			exitRPC();
			return;
		}
		is_player = false;
		// Only the host simulates the CPU; other clients keep a passive ghost whose collider is
		// disabled.
		is_cpu = game.isHost();
		is_ghost = true;
		if(act2d != null) {
			act2d.setGhost(user_id, true);
		}
		if(is_cpu) {
			ghost_id = getGhostId();
			if(cpu_target == null) {
				create_cpu_target();
			}
			if(owner == null) {
				owner = game.getPlayer();
				owner_scr = game.getActionPlayer();
			}
			set_update(update_cpu_ready);
			GetComponent<CapsuleCollider>().enabled = true;
			Dorbetor.Log.d("setCpuRPC as cpu " + PlayerName);
		}
		else {
			set_update(update_network_ready);
			anim_stop();
			GetComponent<CapsuleCollider>().enabled = false;
			Dorbetor.Log.d("setCpuRPC as ghost " + PlayerName);
		}
		// A player converted while at zero HP goes through lateContinue right away.
		if(hp <= 0) {
			lateContinue();
		}
	}
	[RPC]
	void setPlayerRPC() {
	}
	/// <summary>
	/// Returns the lowest of 0, 1 and 2 that no listed player holds. For example, if the ghost ids
	/// in use are 0 and 2, it returns 1; if all three are taken, it falls back to 0.
	/// </summary>
	int getGhostId() {
		List<int> l = new List<int>();
		l.Add(0); l.Add(1); l.Add(2);
		List<ActionPlayer> players = game.getPlayers();
		foreach(ActionPlayer a in players) {
			if(a == null) {
				continue;
			}
			if(l.Contains(a.ghost_id)) {
				l.Remove(a.ghost_id);
			}
		}
		return l.Count > 0 ? l[0] : 0;
	}
	void exitRPC() {
		exited = true;
		act2d.exit(user_id);
		// Turning the component off stops its Unity update callbacks.
		enabled = false;
	}
	void setSoulEffectTexture (GameObject obj, GameObject pre) {
		Transform t = pre.transform;
		Transform text = Utility.FindChild(t, "text");
		var ren = text.GetComponent<Renderer>();
		// Integer division rounds the third skill id down to a multiple of 100, for example 12345
		// becomes 12300, so the texture is chosen per skill group.
		int id = (dparam.skill[2] / 100 ) * 100;
		string name = string.Format("eff_skill_{0}", id);
		AssetbundleLoader2.getInstance().Load("Effect/" + name + ".tga", delegate(Object o) {
			// The load completes asynchronously, and Unity's overloaded null check catches a
			// player destroyed in the meantime.
			if(this == null) {
				return;
			}
			Texture tex = (Texture)o;
			ren.material.SetTexture("_MainTex", tex);
		});
		Transform transform0 = Utility.FindChild(t, "character");
		Transform transform1 = Utility.FindChild(transform0, "Add_character");
		var ren2 = transform0 == null ? null : transform0.GetComponent<Renderer>();
		var ren3 = transform1 == null ? null : transform1.GetComponent<Renderer>();

		AssetbundleLoader2.getInstance().Load("Card/" + dparam.soulCharacter + ".png",
		delegate(Object o) {
			if(this == null) {
				return;
			}
			Texture add_tex = (Texture)o;
			if(ren2 != null) {
				string name2 = ren2.material.GetTexture("_MainTex").name;
				ren2.material.SetTexture("_MainTex", add_tex);
				Dorbetor.Log.d("SOULEFFECT setSoulEffectTexture SetTexture r2 " + o.name + " " + name2 + "->" + add_tex.name);
			}
			if(ren3 != null) {
				ren3.material.SetTexture("_MainTex", add_tex);
			}
			// Only prefabs whose name contains "friend" also trigger the companion effect at
			// soulEffect + 100.
			if(pre.name.Contains("friend")) {
			    dtm.PlayEffect(dparam.soulEffect + 100, null);
			}
		});
	}
	public void initPlayer(InitData d) {
		user_id = d._user_id.ToString();
		is_myplayer = d.mine;
		ghost_id = d.ghost_id;
		is_cpu = ghost_id >= 0;
		// Applies the info locally, and only the local player re-broadcasts it, buffered so
		// clients that join later receive it too.
		setUserInfoRPC(d._user_id.ToString(), d.name, d.level, d.actor_score, is_cpu, d.is_npc);
		if(isLocalPlayer()) {
			rpc.RPC("setUserInfoRPC", PhotonTargets.OthersBuffered, d._user_id.ToString(), d.name, d.level, d.actor_score, is_cpu, d.is_npc);
		}
	}
	/// <summary>
	/// Both tables are rebuilt from scratch; a repeated type or id keeps the last entry.
	/// </summary>
	public static void setInitData(List<GameData.PlayerAttack> dat, List<SkillAttack> skill) {
		commonData = new Dictionary<int, GameData.PlayerAttack>();
		foreach(GameData.PlayerAttack d in dat) {
			commonData[d.type] = d;
		}
		askillData = new Dictionary<int, SkillAttack>();
		foreach(SkillAttack d2 in skill) {
			askillData[d2.id] = d2;
		}
	}
	/// <summary>
	/// Replaces only the skill table and leaves commonData as it was.
	/// </summary>
	public static void setInitData(SSvSkillAttack[] list) {
		askillData = new Dictionary<int, SkillAttack>();
		foreach(SSvSkillAttack sa in list) {
			var d = new SkillAttack(sa);
			askillData[d.id] = d;
		}
	}
	/// <summary>
	/// Replaces only the combo table and leaves askillData as it was.
	/// </summary>
	public static void setInitData(SSvPlayerCombo[] list) {
		commonData = new Dictionary<int, GameData.PlayerAttack>();
		foreach(SSvPlayerCombo sa in list) {
			var d = new GameData.PlayerAttack(sa);
			commonData[d.type] = d;
		}
	}
	/// <summary>
	/// Ids missing from askillData are skipped, and a duplicate id in sids would make Add throw.
	/// </summary>
	void createAttackSkillTbl(List<int> sids) {
		attack_stbl = new Dictionary<int, AttackSkillTbl>();
		foreach(int sid in sids) {
			if(askillData.ContainsKey(sid)) {
				attack_stbl.Add(sid, new AttackSkillTbl(askillData[sid], model.transform, transform));
			}
		}
	}
	/// <summary>
	/// commonData must already hold this weapon type. combo_max is the last combo index, so a 4-hit
	/// combo gives attack_tbl.Length 4 and combo_max 3.
	/// </summary>
	void initAttack(int type) {
		GameData.PlayerAttack atk = commonData[type];
		int num = atk.combo.Count;
		attack_tbl = new AttackTbl[num];
		combo_max = num - 1;
		for(int i = 0; i < num; i++) {
			attack_tbl[i] = new AttackTbl(atk.combo[i], attack_speed);
		}
		List<int> sids = new List<int>();
		// Only the first two skill slots can add attack skills, and only when their magic has a
		// positive attack id.
		for(int i = 0; i < 2; ++i) {
			int sid = dparam.skill[i];
			MagicParam mp = dtm.Magic(sid);
			if(mp != null && mp.attack > 0) {
				sids.Add((int)mp.attack);
			}
		}
		createAttackSkillTbl(sids);
		animc = new PlayerAnimCommon();
		animc.idle = atk[(int)AniName.Idle];
		animc.guard = atk[(int)AniName.Guard];
		animc.damage = atk[(int)AniName.Damage];
		animc.down = atk[(int)AniName.Down];
		animc.dead = atk[(int)AniName.Dead];
		animc.standup = atk[(int)AniName.StandUp];
		animc.walk_f = atk[(int)AniName.WalkF];
		animc.walk_b = atk[(int)AniName.WalkB];
		animc.walk_r = atk[(int)AniName.WalkR];
		animc.walk_l = atk[(int)AniName.WalkL];
		// The run animations deliberately reuse the walk clips.
		animc.run_f = atk[(int)AniName.WalkF];
		animc.run_b = atk[(int)AniName.WalkB];
		animc.run_r = atk[(int)AniName.WalkR];
		animc.run_l = atk[(int)AniName.WalkL];
		animc.magic = atk[(int)AniName.Magic];
		animc.item = atk[(int)AniName.Item];
		animc.fitting = atk[(int)AniName.Fitting];
		animc.escape = atk[(int)AniName.Jump];
		animc.stiff = atk[(int)AniName.Stiff];
		animc.kenrei = atk[(int)AniName.Kenrei];
		animc.good = atk[(int)AniName.Good];
		animc.escape_l = atk[(int)AniName.JumpL];
		animc.escape_r = atk[(int)AniName.JumpR];
		animc.escape_b = atk[(int)AniName.JumpB];
	}
	void initShader() {
		this.renderers = new List<string>();
		// The model is activated so GetComponentsInChildren, which skips inactive objects by
		// default, finds its renderers; it is hidden again afterwards.
		model.SetActive(true);
		GameObject m = model;
		var renderers = m.GetComponentsInChildren<Renderer>();
		int num = renderers.Length;
		for(int i = 0; i < num; ++i) {
			Renderer r = renderers[i];
			string name = r.name;
			if(name.IndexOf("shadow") >= 0) {
				continue;
			}
			this.renderers.Add(name);
		}
		model.SetActive(false);
		valid = false;
	}
	IEnumerator initParameter(int _user_id, bool is_npc) {
		// Waits frame by frame because game is assigned elsewhere after this coroutine starts.
		while(game == null) {
			yield return 0;
		}
		user_id = _user_id.ToString();
		pstatus = new PlayerStatus(transform, endStatusTrouble, devparam.status_up_limit, user_id);
		while(!game.isEquipParameterLoaded()) {
			yield return 0;
		}
		EquipParameter p = game.getEquipParameter(_user_id, is_npc);
		if(p != null) {
			hp_max = p.hp;
			if(is_ghost && !mIsNpc) {
				// Ghosts that are not NPCs have their maximum HP scaled by the ghost_hp factor.
				hp_max = (int)(hp_max * devparam.ghost_hp);
			}
			adata.setEqupParameter(p);
			dparam = new DamageParameter(p, is_ghost, pstatus, dungeon_id, this);
			equip_json = Dorbetor.NewJSON.JsonEncode(p);
			// Sent buffered so clients that join later can rebuild dparam too. If p is null,
			// dparam stays null and initModel keeps waiting.
			rpc.RPC("initParameterRPC", PhotonTargets.OthersBuffered, equip_json);
		}
	}
	[RPC]
	void initParameterRPC(string jp) {
		equip_json = jp;
		pstatus = new PlayerStatus(transform, endStatusTrouble, devparam.status_up_limit, user_id);
		EquipParameter p = Dorbetor.NewJSON.JsonDecode<EquipParameter>(jp);
		hp_max = p.hp;
		if(is_ghost && !mIsNpc) {
			hp_max = (int)(hp_max * devparam.ghost_hp);
		}
		adata.setEqupParameter(p);
		dparam = new DamageParameter(p, is_ghost, pstatus, dungeon_id, this);
	}
	void createFittingRoom(int user_id, bool is_npc) {
		errorFittingRoom = false;
		// Records which global retry round this attempt belongs to, so initModel can tell when a
		// new round has started.
		retryFittingRoom = retryFittingRoomS;
		FittingRoom.create("Player", user_id, is_npc, delegate(FittingRoom.ResMes res, GameObject obj) {
			if(this == null) {
				Destroy(obj);
				return;
			}
			if(res != FittingRoom.ResMes.SUCCESS) {
				errorFittingRoom = true;
				// The static flag lets only one error window open at a time. Confirming it bumps
				// the shared retry counter, and initModel then retries every instance whose last
				// attempt failed.
				if(!errorFittingRoomS) {
					errorFittingRoomS = true;
					MonoSingleton<CommonWindow>.GetInstance().Open("NetErrHttp", delegate() {
							errorFittingRoomS = false;
							++retryFittingRoomS;
							createFittingRoom(user_id, is_npc);
						}, null);
				}
				return;
			}
			model = obj;
		}, is_ghost);

	}

	IEnumerator initModel(int _user_id, bool is_npc) {
		Dorbetor.Log.d("ActionPlayer.initModel start " + PlayerName);
		// Presumably the local user reuses the shared CommonActor model, while everyone else gets
		// a FittingRoom model.
		if(isMyPlayer()) {
			CommonActor c = MonoSingleton<CommonActor>.GetInstance();
			while(!c.isCreated) {
				yield return 0;
			}
			model = c.actor;
			c.SetLayerPlayer();
		}
		if(model == null) {
			createFittingRoom(_user_id, is_npc);
		}
		var is_loaded = false;
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		rm.RequestGetEquipedData(_user_id, is_npc, delegate(string icon, float atk_sp, float mv_sp) {
			if(this == null) {
				return;
			}
			player_icon = icon;
			attack_speed = atk_sp;
			// Scales the raw move speed, so 1.0 becomes 7.2. The scaled value is what
			// setWeaponDataRPC sends, and the receiver stores it unchanged.
			move_speed = mv_sp * 0.12f * 60f;
			is_loaded = true;
			Dorbetor.Log.d("ActionPlayer.initModel equip loaded " + PlayerName);
		}, is_ghost);
		// All three inputs come back asynchronously, and a failed model load is retried once the
		// shared retry counter moves past this instance's round.
		while(model == null || dparam == null || is_loaded == false) {
			yield return 0;
			if(errorFittingRoom && retryFittingRoom < retryFittingRoomS) {
				createFittingRoom(_user_id, is_npc);
			}
		}
		if(isLocalPlayer()) {
			rpc.RPC("setWeaponDataRPC", PhotonTargets.OthersBuffered, player_icon, attack_speed, move_speed);
		}
		Utility.OperateChildren.exec(model, delegate(GameObject obj) {
			if(this == null) {
				return;
			}
			// Puts every object in the model hierarchy on layer 11.
			obj.layer = 11;
		});
		weapon_type = dparam.weapon_type;
		// The magic id follows the attack attribute: for example, a wand with attribute 1 gets
		// 404001 and attribute 3 gets 404003. Type 2 maps the same way onto the 410001 range.
		if(weapon_type == 3) {
			wand_attack = 404001 + dparam.atk_attr_type - 1;
		}
		else if(weapon_type == 2) {
			expansion = 410001 + dparam.atk_attr_type - 1;
		}
		initShader();
		ate = new AttackEffect(model.transform, dparam);
		anim = model.animation;
		// Weapon type 1 uses the sword offset, 2 uses the sonic wand offset, and any other type
		// uses the wand offset.
		AttackCollision.Offset ofst = (weapon_type == 1) ? AttackCollision.Offset.Sword : (weapon_type == 2) ? AttackCollision.Offset.Sonicwand : AttackCollision.Offset.Wand;
		acol = new AttackCollision(model.transform, hit_attack, Layer.ID.PlayerAttack, ofst);
		if(weapon_type == 1) {
			acol.setDefaultScale(new Vector3(1f, 1.17f, 1f));
		}
		initAttack(weapon_type);
		initSkill();
		initItem();
		// initAttack fills attack_tbl synchronously, so this loop normally exits without waiting.
		while(attack_tbl == null) {
			yield return new WaitForSeconds(INTERVAL);
		}
		if(model == null) {
			AssetbundleLoader l = AssetbundleLoader.getInstance();
			l.Debug("model is Null!");
		}
		model.SetActive(true);
		Transform tf = model.transform;
		tf.parent = transform;
		tf.localPosition = Vector3.zero;
		tf.localScale = Vector3.one;
		// Parents the model under the player root, resets its position and scale, and turns it 180
		// degrees about Y.
		tf.localRotation = Quaternion.Euler(0, 180f, 0);
        if (isMyPlayer()) {
			move_arrow = new MoveArrow(transform, move_speed);
        }
		anim = model.animation;
		anim.clip = anim[animc.idle].clip;
		anim.playAutomatically = false;
		int num_attack = attack_tbl.Length;
		for(int i = 0; i < num_attack; ++i) {
			AttackTbl t = attack_tbl[i];
			Dorbetor.Log.d(string.Format("anim:[ {0} ]", t.anim));
			// Every combo animation plays at the equipment's attack speed.
			anim[t.anim].speed = attack_speed;
		}
		setAttackDistance(false);
		Renderer r = model.GetComponent<Renderer>();
		r.useLightProbes = true;

		model.SetActive(false);
		// Clearing loading is what makes isLoading report that setup has finished.
		loading = false;

		Dorbetor.Log.d("ActionPlayer.initModel loaded " + PlayerName);
	}
	public void setAttackDistance(bool lockon) {
		// Auto play ignores lock-on: wands reach 8 and other weapons 3, with effectively unlimited
		// search range.
		if(Singleton<UserStatus>.GetInstance().AutoPlay) {
			attack_distance = weapon_type == 3 ? 8 : 3;
			search_distance = 9999;
			return;
		}
		if(!lockon) {
			// Without lock-on, a wand reaches 8, a CPU 3 and anyone else 5; lock-on uses 9999 as
			// an effectively unlimited range.
			attack_distance = (weapon_type == 3) ? 8 : (is_cpu == true ? 3 : 5);
		} else {
			attack_distance = 9999f;
		}
		// A wand searches out to its magic range plus 1; otherwise a CPU searches 20 and others
		// 10.
		search_distance = (weapon_type == 3) ? dtm.Magic(wand_attack).range + 1f : (is_cpu == true) ? 20 : 10;
	}
	[RPC]
	void setUserInfoRPC(string uid, string name, int level, int actor_score, bool cpu, bool is_npc) {
		if(cpu) {
			string my_uid = Singleton<UserStatus>.GetInstance().userId.ToString();
			// CPU info carrying this client's own user id is ignored.
			if(uid == my_uid) {
				return;
			}
		}
		else {
			is_player = true;
			if(ActionSettings.matchingType != Matching.ConnectType.SINGLE) {
				Dorbetor.Log.d("ActionPlayer.setUserInfoRPC name" + name + " owner" + ((photonView.owner == null) ? "null" : photonView.owner.name));
				// In a networked match, a copy that is not this client's player and has no Photon
				// owner is treated as a CPU.
				if(!is_myplayer && photonView.owner == null) {
					is_player = false;
					cpu = true;
				}
			}
		}
		player_actor_score = actor_score;
		player_name = name;
		player_level = level;  user_id = uid;
		if(game != null) {
			game.addPlayer(this);
		}
		Dorbetor.Log.d("ActionPlayer setUserInfoRPC addPlayer " + PlayerName);
		is_ghost = cpu;
		// The user id must be numeric, or int.Parse throws.
		int id = int.Parse(this.user_id);
		if(isLocalPlayer()) {
			StartCoroutine(initParameter(id, is_npc));
		}
		StartCoroutine(initModel(id, is_npc));
	}
	public int ViewID { get { return photonView.viewID; } }
	public bool isRestoreInit() {
		return restrored && stage < 0;
	}
	[RPC]
	void setWeaponDataRPC(string icon, float atk_sp, float mv_sp) {
		player_icon = icon;
		attack_speed = atk_sp;
		// Stores the values as sent; move_speed arrives already scaled by the sender's initModel.
		move_speed = mv_sp;
	}
	void initSkill() {
		sp_max = devparam.sp_max;
		int num = dparam.skill.Length;
		// Only slots 0 and 1 get cooldown trackers, however many skills dparam lists.
		waitSkill = new WaitSkill[2];
		for(int i=0;i<num;++i) {
			int id = dparam.skill[i];
			if(id <= 0) {
				continue;
			}
			MagicParam mp = dtm.Magic(id);
			if(mp == null) {
				// An id with no magic data is zeroed, so later code sees an empty slot.
				dparam.skill[i] = 0;
				continue;
			}
			loadSkillEffect(id, i);
			if(i < 2) {
				waitSkill[i] = new WaitSkill(mp);
			}
		}
		if(wand_attack > 0) {
			loadSkillEffect(wand_attack);
		}
		if(isMyPlayer()) {
			Dorbetor.Log.d("SOULEFFECT initSkill MyPlayer " + dparam.soulEffect + " " + PlayerName);
			// Only the local player loads the soul effect and retextures it through
			// setSoulEffectTexture.
			dtm.LoadEffect(dparam.soulEffect, setSoulEffectTexture);
		} else {
			Dorbetor.Log.d("SOULEFFECT initSkill OtherPlayer " + (dparam.soulEffect + 100) + " " + PlayerName);
		}
		cpu_skill = new CpuSkillSelector(this, dparam.skill);
	}
	void initItem() {
		int num = dparam.item.Length;
		for(int i=0;i<num;++i) {
			int id = dparam.item[i].id;
			if(id <= 0) {
				continue;
			}
			loadSkillEffect(id);
		}
	}
	private void loadSkillEffect(int id, int i = 2) {
		MagicParam mp = dtm.Magic(id);
		// Preloads up to three effect ids, skipping any that are zero or negative.
		if(mp.effect > 0) {
			dtm.LoadEffect(mp.effect, null);
		}
		if(mp.effect2 > 0) {
			dtm.LoadEffect(mp.effect2, null);
		}
		if(mp.effect3 > 0) {
			dtm.LoadEffect(mp.effect3, null);
		}
	}
	public void recoverSkill(bool full = false, float num = 1f) {
		for(int i=0;i<2;++i) {
			WaitSkill w = waitSkill[i];
			if(w == null) {
				continue;
			}
			// Only skills that are currently disabled are recovered, and only the local player's
			// UI is updated.
			if(!w.Disabled) {
				continue;
			}
			float f = w.recover(full, num);
			if(isMyPlayer()) {
				act2d.setSkillValue(i, f);
			}
		}
	}
	public void debugHpMax() {
		resetHpMp();
		setSP(sp_max, false);
	}
	void resetHpMp() {
		setHP(hp_max, true);
		recoverSkill(true, 1f);
	}
	void setHP(int val, bool once = false) {
		// Zero HP with once set plays the down animation. The value is then clamped to 0..hp_max,
		// so with hp_max 500, setHP(620) stores 500.
		if(val == 0) {
			if(once && animc != null) {
				animPlay(animc.down, false);
			}
		}
		hp = val;
		if(hp > hp_max) {
			hp = hp_max;
		}
		else if(hp < 0) {
			hp = 0;
		}
		if(act2d == null) {
			return;
		}
		act2d.setHP(hp, hp_max, user_id, once, isMyPlayer());
	}
	void addSP(int val) {
		if(sp >= this.sp_max) {
			return;
		}
		// The gain is scaled and truncated: for example, val 10 with a Soul factor of 1.5 and a
		// recover factor of 1.2 adds 18. No SP is gained once full.
		int v = (int)(val * pstatus.Up.Soul * dparam.AddOnSPRecover);
		setSP(sp + v);
	}
	void setSP(int val, bool once = false) {
		// Only the local player changes SP; other clients receive the new value through setSPRPC.
		if(isLocalPlayer()) {
			setSPRPC(val, once);
			rpc.RPC("setSPRPC", PhotonTargets.Others, val, once);
		}
	}
	[RPC]
	void setSPRPC(int val, bool once = false) {
		int last_sp = sp;
		sp = val;
		if(sp >= sp_max) {
			sp = sp_max;
			// The sound plays only when SP goes from below max to max, so staying at max stays
			// silent.
			if(isMyPlayer() && last_sp < sp_max) {
				se.Play(PlayerSE.ID.SoulMax);
			}
		} else if(sp < 0) {
			sp = 0;
		}
		if(act2d == null) {
			return;
		}
		act2d.setSP(sp, sp_max, user_id, once);
	}
	public void setTutorialSP() {
		setSP(sp_max, true);
	}
	public void delPlayer() {
		delPlayerRPC();
		// Sent buffered so clients that join later also drop and destroy this player.
		rpc.RPC("delPlayerRPC", PhotonTargets.OthersBuffered);
	}
	[RPC]
	void delPlayerRPC() {
		if(game != null) {
			game.removePlayer(this);
		}
		Destroy(gameObject);
	}
	void resetNetworkView() {
		mPhotonPlayerOwner = photonView.owner;
	}
	void Awake() {
		Dorbetor.Log.d("ActionPlayer Awake");
		// Assigns the next process-wide id. The RPC wrapper is created after the helpers, and the
		// first update function is update_start.
		unique_id = ++unique_count;
		Dorbetor.Scene.DontDestroyOnLoad(gameObject);
		dtm = DataManager.get();
		loading = true;
		resetNetworkView();
		synch = isLocalPlayer();
		meff = new MagicEffect(this);
		adata = new AttackData();
		set_update(update_start);
		rpc = new ARPG.Action.Utility.RPCWrapper(photonView);
	}
}
