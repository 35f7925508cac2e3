/*
 * Runs the player's skill attack, its animation and hit reactions, heal sharing, and the touch and
 * mouse input used to lock on or move. skillAttack walks a table-driven sequence in three phases:
 * a lead-in, a main swing whose timeline switches the attack collider on and off, and a follow-up.
 * It then calls attack_end, which resets the combo and collision state and notifies enemies.
 * Coroutines coordinate through shared flags: attacking, attack_cancel, freeze and
 * anim_dont_change. Each yield point rechecks these, so a cancel stops the sequence and a hit-stop
 * freeze pauses it. Most visible actions run locally first and are then mirrored to the other
 * Photon clients with rpc.RPC.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ARPG.Action.Define;
using ARPG.Action.Message;

public partial class ActionPlayer : Photon.MonoBehaviour {
	//必殺技
	IEnumerator skillAttack(GameObject target, ARPG.Action.MagicParam d) {

		attacking = Attacking.Skill;
		attack_cancel = false;
		// The counter is copied into id so the closing attack_end only fires if no newer attack
		// has started while this coroutine was waiting.
		attack_id++;
		int id = attack_id;
		attack_unique_id++;

		// update_nop parks the per-frame player update while the coroutine drives the character;
		// the freeze loop then waits out any running hit stop.
		set_update(update_nop);
		while(freeze) {
			yield return 0;
		}

		int atkid = d.attack;
		AttackSkillTbl tbl = attack_stbl[atkid];
		attack_skill = tbl;
		tbl.Start();

		// A dash needs both speed and move_time above zero; for example, speed 5 and move_time 0.4
		// search for lock-on targets within 2 units, while otherwise search_distance is used.
		bool move_attack = tbl.speed > 0f && tbl.move_time > 0f;
		if(input_mode != ActionSettings.Input.VirtualKeyManual) {
			float dist = move_attack ? tbl.speed * tbl.move_time : search_distance;
			acam.searchLockOn2(dist, false, -1f, true, isMyPlayer());
		}

		// The collider stays off through the lead-in; only the main timeline turns it on.
		acol.setActive(false);
		//(backward)
		AttackSkillTbl.Sequence seq = tbl.seq[0];
		// The lead-in phase is optional; after waiting it out, the flags are rechecked because a
		// cancel or another attack may have happened meanwhile.
		if(seq != null) {
			playSequence(seq, atkid, 0);
			yield return new WaitForSeconds(seq.time);
			if(attacking != Attacking.Skill || attack_cancel) {
				yield break;
			}
		}

		while(freeze) {
			yield return 0;
		}
		if(attacking != Attacking.Skill || attack_cancel) {
			yield break;
		}

		//(main)
		seq = tbl.seq[1];
		// The main phase reads seq[1] with no null check, so every skill table must define it.
		collision_state = seq.col_state;
		float attack_time = ActionMain.Time_realtimeSinceStartup;
		string key = seq.anim;
		float speed = 1f;
		AnimationState st = anim[key];
		if(st == null) {
            Dorbetor.Log.e(string.Format("[{0}] is not found !", key));
			yield break;
		}
		// atime starts as the full clip length and loses each timeline wait, so whatever is left
		// after the loop plays out the rest of the clip.
		float atime = st.length / speed;
		float ry = transform.rotation.eulerAngles.y;
		// The yaw is sent along because anim_swing only rotates remote copies, keeping them facing
		// the same way as the owner.
		anim_swing(key, true, speed, ry);
		rpc.RPC("anim_swing", PhotonTargets.Others, new object[]{key, true, speed, ry});
		if(seq.effect > 0) {
			StartCoroutine(delayEffect(seq, atkid, 1));
		}
		if(tbl.camera != null) {
			StartCoroutine(camera_effect(tbl.camera));
		}

		// The trail turns on here with 1, and attack_end turns it off with 0.
		PlayLocusRPC(1);
		rpc.RPC("PlayLocusRPC", PhotonTargets.Others, new object[]{1});
		// A cos of -1 accepts every direction, since a dot product of unit vectors is never below
		// -1, so all valid enemies within attack_distance are warned.
		float cos = -1f;
		attack_start(transform.position, target, attack_distance, cos);
		if(move_attack) {
			// This forward velocity is consumed by update_skill_attack while the dash lasts.
			addVec = Utility.rotateVector(Vector3.forward, transform.rotation) * tbl.speed;
			set_update(update_skill_attack);
			Invoke("delay_nop", tbl.move_time);
		}
		float pow = d.power;
		ARPG.Action.EnemyStatus.Parameter[] sp = null;
		// A status parameter list is built only when the skill carries a status value above zero.
		if(d.status > 0) {
			sp = new ARPG.Action.EnemyStatus.Parameter[]{
				new ARPG.Action.EnemyStatus.Parameter(d),
			};
		}
		bool guard = dparam.weapon_type != 3;//Stick
		// Damage is PMA scaled by power and truncated, e.g. PMA 120 with power 1.5 gives 180.
		adata.set(this, (int)(dparam.PMA * pow), d.attr, guard, devparam.force_damage, d, sp, 1, 0, ate, dparam.cr, dparam.cb, true);
	
		float spd = 1f / speed;
		// Any positive move_type ignores collisions during the timeline; move_type 1 also drops
		// the local player's lock-on.
		if(tbl.move_type > 0) {
			setIgnoreColli(true);
			if(isMyPlayer() && tbl.move_type == 1) {
				acam.clearLockon(true);
			}
		}
		bool collision_active = true;
		// Timeline entries alternate: even indexes switch the collider on and odd indexes switch
		// it off. Force uses index i/2, so each on/off pair shares one entry. For example, times
		// [0.2, 0.1, 0.3, 0.1] give on with force[0], off, on with force[1], off.
		int n = tbl.time.Count;
		for(int i=0; i<n; i++) {
			float time = tbl.time[i];
			GameObject enemy = target != null ? target : acam.lockonEnemy;
			target = null;
			Vector3 pos = transform.position;
			float t = time * spd;
			yield return new WaitForSeconds(t);
			// Collision ignoring is cleared before leaving so a cancelled dash does not keep
			// passing through objects.
			if(attacking != Attacking.Skill || attack_cancel) {
				setIgnoreColli(false);
				yield break;
			}
			if(collision_active) {
				int index = i / 2;
				if(tbl.force.Count > index) {
					adata.setForce(tbl.force[index]);
				}
			}
			acol.setActive(collision_active);
			acol.setScale(tbl.scale);
			collision_active = !collision_active;
			atime -= t;
		}
		setIgnoreColli(false);
		// Only the attacking state is checked after this final wait, not attack_cancel.
		if(atime > 0f) {
			yield return new WaitForSeconds(atime);
			if(attacking != Attacking.Skill) {
				yield break;
			}
		}

		while(freeze) {
			yield return 0;
		}
		//(next start)
		seq = tbl.seq[2];
		if(seq != null) {
			playSequence(seq, atkid, 2);
			yield return new WaitForSeconds(seq.time);
		}
		// The id comparison stops this coroutine from ending a newer attack that began during the
		// follow-up.
		if(attacking != Attacking.None && id == attack_id) {
			attack_end();
		}
	}

	void hammer_effect() {
		// With the Expansion status up, the expansion magic effect is cast locally and on other
		// clients; otherwise the max-combo effect plays. The local player also gets a camera shake
		// either way.
		if(attacking == Attacking.None || attack_cancel) {
			return;
		}
		if(pstatus.Up.Expansion) {
			ARPG.Action.MagicParam d = dtm.Magic(expansion);
			float ry = transform.rotation.eulerAngles.y;
			magic_effect(expansion, Vector3.zero, 1, false, d.delay, false, 1f, ry, -4, 0);
			rpc.RPC("magic_effect", PhotonTargets.Others, new object[]{expansion, Vector3.zero, 1, false, d.delay, false, 1f, ry, -4, 0});
		} else {
			PlayMaxComboRPC(1, 1);
			rpc.RPC("PlayMaxComboRPC", PhotonTargets.Others, new object[]{1, 1});
		}
		if(isMyPlayer()) {
			acam.Damaged(0.3f, 0f, 0.3f);
		}
	}

	IEnumerator camera_effect(float[] d) {
		// d needs at least three entries: the delay, then the two values passed to acam.Damaged.
		yield return new WaitForSeconds(d[0]);
		if(attacking == Attacking.None || attack_cancel) {
			yield break;
		}
		acam.Damaged(d[1], 0f, d[2]);
	}

	//敵に攻撃モーション
	[RPC]
	void anim_swing(string key, bool fade, float speed, float ry) {
		// Animation RPCs are ignored during the meeting phase and before the player has started.
		if(start_meeting) {
			return;
		}
		if(! started) {
			return;
		}

		// When fading, a clip that is already playing is stopped first so the crossfade restarts
		// it instead of continuing it.
		if(fade) {
			if(anim.IsPlaying(key)) {
				anim.Stop();
			}
			animCrossFade(key);
		} else {
			anim.Stop();
			animPlay(key);
		}
		if(speed > 0f) {
			anim[key].speed = speed;
		}
		if(! isMyPlayer()) {
			transform.rotation = Quaternion.Euler(0f, ry, 0f);
		}
	}

	[RPC]
	void anim_move(int id, bool run = false) {
		if(start_meeting) {
			return;
		}
		if(! started) {
			return;
		}

		move_anim = id;
		// id indexes forward, right, left and back run clips; a value outside 0 to 3 throws.
		string[] key = new string[]{animc.run_f, animc.run_r, animc.run_l, animc.run_b};
		string f = key[id];
		anim[f].speed = 1f;	//アニメーションを上書きしている可能性があるので
		animCrossFade(f, 0.5f);
		moving = true;
		running = run;
	}

	[RPC]
	void anim_stop() {
		if(start_meeting) {
			return;
		}
		// A player at zero HP keeps its current clip instead of being faded back to idle.
		if(hp == 0) {
			return;
		}
		if(! started) {
			return;
		}

		animCrossFade(animc.idle, 0.5f);
		moving = false;
		move_anim = -1;
	}

	[RPC]
	void anim_walk() {
		if(start_meeting) {
			return;
		}
		if(! started) {
			return;
		}

		// The walk clip is skipped while attacking or jumping, but the movement flags are still
		// updated.
		if(attacking == Attacking.None && !jumping) {
			animCrossFade(animc.walk_f, 0.5f);
		}
		running = false;
		moving = true;
	}

	//敵に被ダメージ
	IEnumerator anim_damaged(Vector3 v, int react) {
		// no_damage is set to 10 during the reaction and lowered to 1 at the end.
		no_damage = 10f;	//操作を受け付けないルート
		damaged = true;
		moving = false;
		move_anim = -1;
		escaping = false;
		escape_spd = 1f;

		anim_dont_change = false;
		// react 2 plays the down clip for 1.5 s and react 1 plays the damage clip for 0.5 s.
		// anim_dont_change locks the clip during that wait; react 0 skips straight to the HP
		// check.
		if(react != 0) {
			string f = string.Empty;
			float t = 0f;
			if(react == 2) {
				f = animc.down;
				t = 1.5f;
			} else if(react == 1) {
				f = animc.damage;
				t = 0.5f;
			}
			animPlay(f);
			anim_dont_change = true;

			yield return new WaitForSeconds(t);
		}
		anim_dont_change = false;
		// At zero HP the capsule collider is disabled; anim_continue turns it back on.
		if(hp <= 0) {
			dead();
			this.GetComponent<CapsuleCollider>().enabled = false;
			yield break;
		}

		// After a down, the player stands up and waits 1.2 s before control is handed back.
		if(react == 2) {
			animPlay(animc.standup);
			animCrossFadeQueued(animc.idle);
			yield return new WaitForSeconds(1.2f);
		} else if(react == 1) {
			animCrossFadeQueued(animc.idle);
		}
		no_damage = 1f;	//隙を与える
		reset_update_player();
		damaged = false;
	}

	[RPC]
	void anim_continue(int stg, bool heal) {
		if(start_meeting) {
			return;
		}
		if(! started) {
			return;
		}

		// Revives the player by clearing every action flag and restoring the collider that was
		// disabled on death.
		anim.Stop();
		animPlay(animc.standup);
		animCrossFadeQueued(animc.idle);
		reset_update_player();
		touch = false;
		flick_move = false;
		moving = false;
		attacking = Attacking.None;
		jumping = false;
		damaged = false;
		this.GetComponent<CapsuleCollider>().enabled = true;
		// A healed continue restores HP and MP, showing the effect only when stg matches this
		// player's stage. It also adds about a third of max SP, e.g. sp_max 300 gives 300 * 0.334
		// = 100.2, truncated to 100.
		if(heal) {
			continueBenefit(stg == stage);
			setSP(sp + (int)(sp_max * 0.334f), true);
			no_damage = 5f;
			pstatus.reset();
		}
	}

	public void continueBenefit(bool eff) {
		resetHpMp();
		if(eff && valid){
			dtm.PlayEffect(479, model.transform, Vector3.zero, new Quaternion(), null, true);
		}
	}

	void animPlay(string key, bool force = false) {
		// force bypasses the anim_dont_change lock; errors from playing a clip are logged rather
		// than thrown.
		if(anim_dont_change && !force) {
			return;
		}
		try {
			anim.Stop();
			anim.Play(key);
			anim_played = true;
        } catch(System.Exception e) {
            Dorbetor.Log.e(e.Message);
		}
	}
	void animPlayQueued(string key) {
		if(anim_dont_change) {
			return;
		}
		anim.Play(key);
		anim_played = true;
	}
	void animCrossFade(string key, float t = 0.3f) {
		if(anim_dont_change) {
			return;
		}
		try {
			anim.CrossFade(key, t);
			anim_played = true;
        } catch(System.Exception e) {
            Dorbetor.Log.e(e.Message);
		}
	}
	void animCrossFadeQueued(string key, bool force = false) {
		if(anim_dont_change && !force) {
            // A blocked queued crossfade is logged so lost transitions can be traced.
            Dorbetor.Log.d(string.Format("dont change! ({0})", key));
            return;
        }
        anim.CrossFadeQueued(key);
        anim_played = true;
	}

	/*
	 * スクリーン座標変換
	 */
	Vector3 screenToWorld(Vector3 pos, float z) {
		// z is the distance in front of the camera; if the conversion throws, Vector3.zero is
		// returned.
		pos.z = z;
		Vector3 world_pos = Vector3.zero;
		try {
			world_pos = cam.ScreenToWorldPoint(pos);
        } catch(System.Exception e) {
            Dorbetor.Log.e(e.Message);
		}
		return world_pos;
	}

	Vector3 screenTo2d(Vector3 pos, float z) {
		Vector2 world_pos = acam.screenTo2d((Vector2)pos);
		return new Vector3(world_pos.x, world_pos.y, z);
	}

	/*
	 * 攻撃開始、終了
	 */
	void attack_start(Vector3 pos, GameObject tgt, float distance, float cos) {
		// Aim is toward the target, or straight ahead without one. Enemies closer than distance
		// whose direction has a dot of at least cos are warned; for example, cos 0.5 admits those
		// within 60 degrees.
		Vector3 vec = (tgt != null) ? (tgt.transform.position - pos).normalized : Utility.rotateVector(Vector3.forward, transform.rotation);
		int n = enemies.Count;
		for(int i=0; i<n; i++) {
			ActionEnemy enemy = enemies[i];
			if(isValidEnemy(enemy)) {
				Vector3 epos = enemy.transform.position;
				float dist = Vector3.Distance(pos, epos);
				if(dist < distance) {
					Vector3 evec = (epos - pos).normalized;
					float ccos = Vector3.Dot(evec, vec);
					if(ccos >= cos) {
						enemy.attack_start();
					}
				}
			}
		}
	}

	void attack_end(bool reset = false) {
		// Combo state is always cleared.
		if(combo_info.active) {
			combo_info.end(-1);
		}
		combo_count = 0;
		max_combo = false;
		// The attacking flag and player update are restored only on an explicit reset, or for a
		// non-CPU player not in the magic update. CPU players instead pass through
		// cpu_after_attack.
		if(reset || (!is_cpu && update_func != update_magic)) {
			//逃げて戻った場合のみ抜ける
			attacking = Attacking.None;

			reset_update_player();
		}
		attack_skill_end();
		collision_state = ActionPlayer.CollisionState.Normal;
		acol.resetScale();
		acol.setActive(false);	//collision
		PlayLocusRPC(0);
		rpc.RPC("PlayLocusRPC", PhotonTargets.Others, new object[]{0});

		anim_stop();
		rpc.RPC("anim_stop", PhotonTargets.Others);
		if(is_cpu) {
			StartCoroutine(cpu_after_attack());
		}
		{
			//尻尾攻撃などから戻ってきたフラグを落とす
			int n = enemies.Count;
			for(int i=0; i<n; i++) {
				ActionEnemy enemy = enemies[i];
				if(isValidEnemy(enemy)) {
					enemy.attack_end();
				}
			}
		}
	}
	void attack_skill_end() {
		if(attack_skill != null) {
			attack_skill.End();
			attack_skill = null;
		}
	}

	//連続攻撃したときの間隔用
	IEnumerator cpu_after_attack() {
		// The pause lasts ghost_interval plus a random fraction of ghost_random, e.g. 0.5 + 0.3 *
		// 0.5 = 0.65 s, and blocks new attacks meanwhile.
		set_update(update_nop);	//連続攻撃を受け付けないようにbreak;し続ける
		attacking = Attacking.Stop;
		float t = UnityEngine.Random.value * devparam.ghost_random + devparam.ghost_interval;
		yield return new WaitForSeconds(t);
		attacking = Attacking.None;
		attack_skill_end();
		reset_update_player();
	}

	//攻撃ヒット
	public void hit_attack(Collider c) {
		// Direction and collider are written into the shared adata before damage is applied, so
		// get_damaged reads this hit's values.
		Vector3 vec = (c.transform.position - transform.position).normalized;
		adata.vec = vec;
		adata.collider = c;
		ActionEnemy enemy = c.GetComponent<ActionEnemy>();
		if(enemy == null) {
			// Colliders on enemy sub-parts carry EnemyCollision and are resolved to their base
			// enemy object.
			EnemyCollision ecol = c.GetComponent<EnemyCollision>();
			if(ecol != null) {
				enemy = ecol.getEnemyBaseObject().GetComponent<ActionEnemy>();
			}
		}
		if(enemy != null) {
			Dorbetor.Log.landatia(" ActionPlayer.hit_attack");
			enemy.get_damaged(adata);
			if(isMyPlayer()) {
				if(enemy != null){
					// Hitting the current lock-on target marks it to be kept; hitting another
					// enemy remembers that enemy instead.
					if(enemy.gameObject == acam.lockonEnemy){
						mKeepLockedEnemy = true;
						mNowLockedEnemy = null;
					}else{
						mNowLockedEnemy = enemy.gameObject;
					}
				}
				// Setting the move target to the current position halts any ongoing movement.
				setMoveTarget(transform.position);
			}
		}
		// Hit stop applies only to the local player: not while frozen, not with weapon_type 2, and
		// not for adata.sattack hits.
		if(attacking != Attacking.None && !freeze && isMyPlayer() && weapon_type != 2/*Bow*/ && !adata.sattack) {
			StartCoroutine(hit_stop());
		}
	}

	public void playHitSe() {
		se.Play(ARPG.Action.PlayerSE.ID.Hit);
	}
	public void playGuardSe() {
		se.Play(ARPG.Action.PlayerSE.ID.Guard);
	}

	//プレイヤーによる攻撃時
	public void addMeetingRoomValueAttackAmount(int val) {
		if(isMyPlayer()) {
			attack_amount += val;
			// The totals go to every client, including this one, keyed by ViewID.
			rpc.RPC("setMeetingRoomValueRPC", PhotonTargets.All, new object[] {ViewID, attack_amount, support_count, heal_amount});
		}
	}

	//被ダメージ時
	public void addDamage(int val, AttackData ad, bool kill, int kill_sp_add) {
		// Game-wide damage totals are recorded for every copy, but SP, skill recovery and HP
		// recovery only run on the local player.
		game.addDamage(isMyPlayer(), val, kill);
		if(!isLocalPlayer()) {
			return;
		}
		int sp = 0;
		ARPG.Action.MagicParam skill = ad.skill;
		// Skill hits with an id of at least 400000, other than wand_attack, earn sp_skill; all
		// other hits earn sp_attack. A kill adds kill_sp_add, and SP is granted only when there is
		// no skill or its id is below 450000.
		if(skill != null && 400000 <= skill.id && skill.id != wand_attack) {
			sp = devparam.sp_skill;
		} else {
			sp = devparam.sp_attack;
		}
		if(kill) {
			sp += kill_sp_add;
		}
		if(skill == null || skill.id < 450000) {
			addSP(sp);
		}
		if(ad.Physical) {
			float recover = ad.recover;
			float add = dparam.AddOnSkillRecover;
			// Only multipliers above 1 scale skill recovery, so smaller values leave it unchanged.
			if(add > 1f) {
				recover *= add;
			}
			recoverSkill(false, recover);
		}
		float hp_recover = dparam.AddOnHPRecover;
		float more = pstatus.Up.HprAtk;
		// HprAtk above 1 adds a share of the damage, e.g. val 200 with HprAtk 1.1 adds 20. Healing
		// happens only once the hit's combo reaches combo_max.
		if(more > 1f) {
			hp_recover += val * (more - 1f);
		}
		if(hp_recover > 0f && ad.combo >= combo_max) {
			healed((int)hp_recover, PlayerName);
		}
	}

	/*
	 * ヒットストップ
	 */
	IEnumerator hit_stop() {
		if(attacking == Attacking.None) {
			yield break;
		}
		// The first playing state is frozen at speed 0 for HitStopTime. freeze also holds
		// skillAttack's wait loops, and anim_dont_change blocks clip changes meanwhile.
		AnimationState st = null;
		foreach(AnimationState s in anim) {
			if(anim.IsPlaying(s.name)) {
				st = s;
				break;
			}
		}
		if(st == null) {
			yield break;
		}
		float speed = st.speed;
		st.speed = 0f;
		freeze = true;
		anim_dont_change = true;
		string name = st.name;
		
		yield return new WaitForSeconds(HitStopTime);
		// The speed is restored only if freeze is still set, so anything that cleared freeze
		// during the pause takes precedence.
		if(freeze) {
			freeze = false;
			anim_dont_change = false;
			if(st != null) {
				st.speed = speed;
			} else {
				string name2 = "null";
				foreach(AnimationState s in anim) {
					if(anim.IsPlaying(s.name)) {
						name2 = s.name;
						break;
					}
				}
			}
		}
	}

	void moveStart() {
		setMoveTarget(target_point);
		setMoveAnimation();
		if(move_arrow != null) {
			move_arrow.move();
		}
	}

	//=============================================================

	public void touchScreen(Vector2 p) {
		//NOTE: 編成されるとNullReferenceExceptionうざいからフリーズさせる
		if(acam == null){
			return;
		}
		
		Vector3 pos = new Vector3(p.x, p.y);
		// A raycast up to 100 units with the given layer mask is tried first, then a screen-space
		// nearest-enemy search.
		GameObject obj = isOnEnemy(pos, 100f, -36097);
		if(obj != null) {
			// Tapping the locked enemy toggles lock-on off. When the current lock is the
			// remembered hit target, the new selection replaces it and keeping is dropped.
			if(obj == acam.lockonEnemy) {
				acam.clearLockon(false);
			} else {
				if(acam.lockonEnemy == mNowLockedEnemy){
					mKeepLockedEnemy = false;
					mNowLockedEnemy = obj;
				}
				acam.requestLockon(obj, true);
				act2d.clearDisabledButtons(Action2D.Button.LockOn);
			}
		}
	}

	GameObject isOnEnemy(Vector3 screen_pos, float distance, int mask) {
		GameObject result = null;

		Vector3 pos = screenToWorld(screen_pos, 1f);
		Ray r = new Ray(pos, pos - cam.transform.position);
		RaycastHit info = new RaycastHit();
		if(Physics.Raycast(r, out info, distance, mask)) {
			GameObject obj = info.collider.gameObject;
			if(obj.tag == "Enemy") {
				result = obj;
			}
			// An EnemyCollision hit overrides the tag result with its base enemy object.
			EnemyCollision ecol = obj.GetComponent<EnemyCollision>();
			if(ecol != null) {
				result = ecol.getEnemyBaseObject();
			}
		}
		if(result == null) {
			result = isOnEnemy2(screen_pos);
		}
		return result;
	}

	GameObject isOnEnemy2(Vector3 screen_pos) {
		GameObject target = null;

		Vector2 pos = acam.screenTo2d(screen_pos);
		int n = enemies.Count;
		float distance = float.MaxValue;
		for(int i=0; i<n; i++) {
			ActionEnemy e = enemies[i];
			Vector3 e_pos = e.transform.position;
			// Each enemy is measured at half its collider height, projected to screen, and
			// compared in acam's 2D space. The nearest wins unless it is more than 0.2 away.
			e_pos.y += e.getColliderHeight() / 2f;
			Vector3 dpos = cam.WorldToScreenPoint(e_pos);
			Vector2 epos = acam.screenTo2d((Vector2)dpos);
			float d = Vector2.Distance(pos, epos);
			if(d < distance) {
				target = e.gameObject;
				distance = d;
			}
		}
		if(distance > 0.2f) {
			target = null;
		}
		return target;
	}

	bool isOnPlayer() {
		Vector3 pos = screenToWorld(Input.mousePosition, 1f);
		Ray r = new Ray(pos, pos - cam.transform.position);
		RaycastHit info = new RaycastHit();
		// Casts against this player's own collider bcol, up to 10 units from the mouse position.
		return bcol.Raycast(r, out info, 10f);
	}

	void EventMouseDown() {
		if(! isMyPlayer()) {
			return;
		}
		flick_move = true;
		input_move = true;

		td.start();
		if(move_arrow != null) {
			move_arrow.start();
		}
	}

	void EventMouseUp() {
		if(! isMyPlayer()) {
			return;
		}
		lockon.finish(td, true);
		flick_move = false;

		// The drag vector is scaled, its screen y becomes world z, and it is rotated by the
		// camera. For example, a drag of (0.1, 0.2) with move_dist 10 becomes (1, 0, 2) before
		// rotation.
		Vector3 dist = td.moveVector();	//ベクトル
		dist *= move_dist;
		
		dist.z = dist.y;
		dist.y = 0f;

		Vector3 dir = Utility.rotateVector(dist, cam.transform.rotation);
		target_point = transform.position + dir;
		
		moveStart();
	}

	public bool isInputMove {
		get {
			// Reading this property consumes the flag, so it reports true only once per
			// mouse-down.
			bool ret = input_move;
			input_move = false;
			return ret;
		}
	}

	void jump_end() {
		if(! started) {
			return;
		}
		jumping = false;
		animCrossFadeQueued(animc.idle); 
		// Resetting the move target to the landing spot stops any movement carried over from the
		// jump.
		setMoveTarget(transform.position);	//戻す
	}

	//バンザイジャンプ回復
	public void healed(int val, string name) {
		if(! started) {
			return;
		}
		if(hp <= 0) {
			return;
		}
		// The local copy gets an empty name while remote copies get the healer's name.
		healRPC(val, string.Empty);
		rpc.RPC("healRPC", PhotonTargets.Others, new object[] {val, name});
	}
	[RPC]
	void healRPC(int val, string name) {
		if(start_meeting) {
			return;
		}
		if(! started) {
			return;
		}

		// r records whether HP was at or below half before healing, e.g. 50 or less out of 100.
		bool r = hp <= hp_max / 2;
		setHP(hp + val, false);
		dispDamage(val, 0, false, Action2DDamage.Type.Recover);
		if(! isMyPlayer()) {
			dtm.PlayEffect(148, model.transform, transform.position, new Quaternion(), null, true);
		}
		if(isMyPlayer()) {
			if(r) {
				// The auto word is sent only for heals named by another client, so the local call
				// above with an empty name never sends it.
				if(name != string.Empty) {
					game.sendAutoWord(ActionMain.AutoWord.ID.HpRecovered);
				}
			}
			act2d.showHeal(val, name);
		}
		pstatus.set(StatusUp.None, 4f, val);
	}

	void healPlayers(float rad, int val) {
		// A negative rad reaches every player on the stage regardless of distance. Combined with
		// val 0, it gives the owner full HP and other players a third of their max.
		Vector3 pos = transform.position;
		List<ActionPlayer> player = game.getPlayers(stage);
		int n = player.Count;
		for(int i=0; i<n; i++) {
			ActionPlayer p = player[i];
			if(p == null) {
				continue;
			}
			float dist = Vector3.Distance(pos, p.transform.position);
			if(rad < 0f || dist < rad) {
				int v = val;
				if(rad < 0f && val == 0) {	//全回復
					if(p.isMyPlayer()) {
						v = p.hp_max;
					} else {
						v = p.hp_max / 3;
					}
				} else if(isMyPlayer() && !p.isMyPlayer()) {	//回復貢献度加算
					heal_amount += v;
					rpc.RPC("setMeetingRoomValueRPC", PhotonTargets.All, new object[] {ViewID, attack_amount, support_count, heal_amount});
				}
				p.healed(v, PlayerName);
			}
		}
	}

	void sendMessageEnemies(string msg, float rad, int val, float rand = 1) {
		// rand is the per-enemy chance, drawn against Random.value, of sending msg to an enemy
		// within rad.
		Vector3 pos = transform.position;
		List<ActionEnemy> list = game.getEnemies(-1);
		int n = list.Count;
		for(int i=0; i<n; i++) {
			ActionEnemy e = list[i];
			float dist = Vector3.Distance(pos, e.transform.position);
			if(dist < rad && UnityEngine.Random.value < rand) {
				e.gameObject.SendMessage(msg, val);
			}
		}
	}

	//指定した範囲内に pos があるかどうか
	bool checkRect(Vector3 pos, float z, float x) {
		// x becomes minus half the width. pos is turned into the player's yaw frame, so the test
		// covers a box centred on the player, from 0 to z ahead; for example, width 2 allows
		// dpos.x from -1 to 1.
		x *= -0.5f;
		Quaternion q = Quaternion.Euler(0f, -r_y, 0f);
		Vector3 dpos = Utility.rotateVector(pos - transform.position, q);
		return x <= dpos.x && dpos.x <= -x && 0f <= dpos.z && dpos.z <= z;
	}

	//指定した範囲内に pos があるかどうか
	bool checkSector(Vector3 pos, float d, float a) {
		bool ret = false;
		Vector3 ppos = pos - transform.position;
		// a is the full cone angle in degrees, e.g. 90 compares against cos 45 degrees, about
		// 0.707.
		if(ppos.magnitude < d) {
			Vector3 vec_f = Utility.rotateVector(Vector3.forward, transform.rotation);	//正面ベクトル
			float cos = Vector3.Dot(ppos.normalized, vec_f);
			float cos_a = Mathf.Cos(a * 0.5f * Mathf.Deg2Rad);
			if(cos >= cos_a) {
				ret = true;
			}
		}
		return ret;
	}

	bool checkSectorY(Vector3 pos, float a) {
		bool ret = false;
		Vector3 ppos = pos - transform.position;
		// Elevation is measured above the horizontal plane in degrees; there is no distance limit
		// here.
		float r = Mathf.Atan2(ppos.y, Mathf.Sqrt(ppos.x * ppos.x + ppos.z * ppos.z));
		if(r * Mathf.Rad2Deg < a) {
			ret = true;
		}
		return ret;
	}

	//移動目標のオブジェクトを作成
	void create_cpu_target() {
		// The empty object is registered with game and serves as the CPU player's move target.
		GameObject obj = new GameObject(string.Format("G_{0}", player_name));
		game.Entry(obj);
		cpu_target = obj.transform;
	}
}
