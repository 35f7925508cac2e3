/*
 * Drives a networked player's combat actions: normal attack combos, skills, the SP (soul) skill,
 * items, guarding, taking damage, boost add-on effects and skill-sequence playback. Button
 * handlers check the player's state, then start coroutines or call useMagic. Most visible results
 * are applied locally and then sent with rpc.RPC to PhotonTargets.Others, so every client runs the
 * same RPC method. Per-frame behaviour is swapped through set_update. Attack coroutines recheck
 * attacking, attack_cancel or attack_id after every wait, so a newer attack or a cancel stops an
 * older one. Damage flows from getDamaged or otherDamaged through getDamageCommon into
 * getDamagedRPC.
 */
using System.Collections.Generic;
using UnityEngine;

using ARPG.Action;

public partial class ActionPlayer : Photon.MonoBehaviour
{
	/// <summary>
	/// Chooses a move animation index from 0 to 3. It stays 0 unless this is my player, an enemy is
	/// locked on and the move direction is off the enemy direction (dot below 0.9). Moving straight
	/// away gives dot -1, so n is 3. Moving sideways gives dot 0, so n is 1 when the key's x is
	/// positive and 2 otherwise.
	/// </summary>
	private void setMoveAnimation()
	{
		if (this.isLocalPlayer())
		{

			int n = 0;
			if (this.isMyPlayer() && this.acam.lockonEnemy != null)
			{

				Vector3 v0 = (this.acam.lockonEnemy.transform.position - this.transform.position).normalized;
				Vector3 v1 = this.move_target_dir.normalized;

				float dot = Vector3.Dot(v0, v1);
				if (dot < 0.9f)
				{
					Vector2 vec = this.vk.getKeyPos();
					n = (dot > -0.5f) ? (vec.x > 0f ? 1 : 2) : 3;
				}
			}

			// Only sends when the index changes, so a steady direction does not send an RPC every
			// frame; escaping or attacking keeps the current animation.
			if (n != this.move_anim && !escaping && this.attacking == Attacking.None)
			{
				anim_move(n, false);
				this.rpc.RPC("anim_move", PhotonTargets.Others, n, false);
			}
		}
	}

	private void buttonAttack(int n)
	{
		// Any attacking state ordered after Special in the enum blocks new normal attacks, as do
		// stiffness, damage, escape, screen fades and the gimmick-ready flag.
		if (this.pstatus.Down.Stiff || this.damaged || this.escaping || FadeOutIn.FadeNow || this.attacking > Attacking.Special || !this.mGimmicReady)
			return;

		// A press counts as the first hit only when no attack is running and no escape attack is
		// in progress; that resets the combo index and attack_id.
		bool first = this.attacking == Attacking.None && !this.escape_attack;
		float delay = 0f;
		bool just = false;

		bool normal = false;
		if (first)
		{
			this.combo_count = 0;
			normal = true;
			this.attack_id = 0;

			if (this.vk != null)
				this.vk.isKeyRestart();

		}
		else if (this.combo_info.active)
		{
			float now_time = ActionMain.Time_realtimeSinceStartup;

			// combo_count is incremented before the check. With combo_max 3, presses reach indices
			// 1 to 3, and a fourth press gives 4 and fails. A failure, including a bad timing
			// result from combo_info, sets combo_count to -1 and starts no attack.
			this.combo_count++;
			bool max = this.combo_count == this.combo_max;

			ComboInfo.Result result = this.combo_info.getResult(now_time, pstatus.Up.AtkSp);

			if (this.combo_count > this.combo_max || !result.success)
			{
				// アタック失敗
				this.combo_count = -1;

			}
			else
			{
				normal = true;
				delay = result.delay;
				just = result.just;

			}
		}

		if (normal)
		{
			// delay and just come from the combo timing result; both stay 0 and false on a first
			// hit.
			base.StartCoroutine(this.normalAttack(null, this.combo_count, delay, just));

			// The weapon add-on skill fires with every normal attack that starts, with button -1
			// so it is not treated as a skill slot or item.
			int addon_skill = dparam.getAddonSkill();
			if (addon_skill > 0)
			{
				// 武器アドオンの効果発動
				this.useMagic(addon_skill, -1, 0);
			}

		}
	}

	private void buttonMagic(int i)
	{
		// Angry and delayed_skill also block skills here; delayed_skill stops a second soul skill
		// while the first is still waiting.
		if (this.pstatus.Down.Stiff || this.pstatus.Down.Angry || this.damaged || this.escaping || this.delayed_skill || this.vk_disabled || FadeOutIn.FadeNow || !this.mGimmicReady)
			return;

		// Slot 2 is the SP skill and needs a full gauge; the other slots go through their
		// WaitSkill entry, which may be missing or disabled.
		if (i == 2)
		{
			if (this.sp < this.sp_max)
				return;

			se.Play(PlayerSE.ID.Soul);
			se.PlayVoice(PlayerSE.VoiceID.Sp);

			dtm.PlayEffect(this.dparam.soulEffect, null, new Vector3(), new Quaternion(), null, true);

			// SPスキルディレイ
			base.StartCoroutine(this.skillDelay(this.dparam.skill[i], i));
			this.escape_ok_time = ActionMain.Time_realtimeSinceStartup + 2.2f;
		}
		else
		{
			// In this branch the escape window is pushed out 2.2 s before the slot is checked, so
			// it moves even when the skill then does not fire.
			this.escape_ok_time = ActionMain.Time_realtimeSinceStartup + 2.2f;
			WaitSkill skill = this.waitSkill[i];
			if (skill == null || skill.Disabled)
				return;

			// スキルを発動
			this.useMagic(this.dparam.skill[i], i, 0);
		}

		return;
	}

	/// <summary>
	/// Runs the soul skill after devparam.soul_delay seconds. During the wait the player is
	/// protected by no_damage and the per-frame update does nothing.
	/// </summary>
	private System.Collections.IEnumerator skillDelay(int magic_id, int id)
	{
		this.delayed_skill = true;

		float t = devparam.soul_delay;
		// Set to the delay plus one, so the protection lasts past the moment the skill starts.
		this.no_damage = t + 1f;
		this.set_update(this.update_nop);

		yield return new WaitForSeconds(t);

		this.delayed_skill = false;

		this.useMagic(magic_id, id, 0);

	}

	[RPC]
	private void soulEffectRPC()
	{
		if (this.start_meeting)
			return;

		if (!this.started || !this.valid || this.game.isPlayingDemo())
			return;

		Dorbetor.Log.d("SOULEFFECT soulEffectRPC " + (dparam.soulEffect + 100) + " " + this.PlayerName);

		// Loads effect id soulEffect + 100 and passes setSoulEffectTexture as the callback.
		dtm.LoadEffect(this.dparam.soulEffect + 100, this.setSoulEffectTexture);

		this.se.PlayVoice(PlayerSE.VoiceID.Sp);

	}

	private void buttonItem(int i)
	{
		// Comparing a new delegate with update_func detects an active update_magic, because
		// delegate equality compares target and method.
		if (this.attacking != Attacking.None || this.pstatus.Down.Angry || this.vk_disabled || this.damaged || this.escaping || FadeOutIn.FadeNow || this.update_func == new UpdateFunc(this.update_magic) || !this.mGimmicReady)
			return;

		Dorbetor.Log.d(string.Format("Use Item[ {0} ]", i));

		ItemData tbl = dparam.item[i];
		if (tbl.num <= 0)
			return;

		// Items use button index i + 3 so that useItem can tell them apart from skill slots 0 to
		// 2.
		if (this.useMagic(tbl.id, i + 3, 0))
		{
			se.Play(PlayerSE.ID.Item);
			PlayerSE.PlayActionVoice("skill_heal", 2, 50);

			escape_ok_time = ActionMain.Time_realtimeSinceStartup + 0.5f;
		}
	}

	private void useItem(int id, int btn)
	{
		// Indices below 3 are skill slots and consume nothing.
		if (btn < 3)
			return;

		game.useItem(id);

		// Maps the button back to the item slot: slot 1 is button 4, which gives n = 1. The count
		// is decremented and the 2D item display updated.
		int n = btn - 3;
		ItemData tbl = this.dparam.item[n];
		tbl.num--;
		act2d.setItemNum(n, tbl.num);
	}

	private void update_player()
	{
		// The camera is updated before the freeze check, so it keeps working while the player is
		// frozen.
		if (this.acam != null)
			this.acam.controlUpdate();

		if (this.freeze)
			return;

		// With virtual keys, auto play hands control to the CPU routine; otherwise manual
		// virtual-key input is read.
		if (this.virtual_key)
		{
			if (Singleton<UserStatus>.GetInstance().AutoPlay)
				this.update_cpu_player();
			else
				this.update_player_virtualkey();
			return;
		}

	}

	/// <summary>
	/// スキル攻撃中の移動更新.
	/// </summary>
	private void update_skill_attack()
	{
		// Skips exactly one frame of movement and clears the flag.
		if (this.attack_no_move)
		{
			this.attack_no_move = false;
			return;
		}

		Vector3 from = this.transform.position;

		// ロックオンしてる敵がいたらそっちに行く
		if (this.attack_enemy != null)
		{
			// When the current target dies, it is dropped and the camera searches for a new
			// lock-on; the search result is not stored here.
			if (!this.attack_enemy.isAlive())
			{
				this.attack_enemy = null;
				acam.searchLockOn2(search_distance, false, -1f, true, isMyPlayer());
			}
		}
		else if (this.isMyPlayer())
		{
			ActionEnemy enemy = this.acam.lockonEnemyScript;
			if (enemy != null && enemy.isAlive())
			{
				this.attack_enemy = enemy;
				// Turns the skill's movement toward the newly locked enemy and keeps its speed,
				// the magnitude of addVec.
				this.addVec = (enemy.transform.position - this.transform.position).normalized * this.addVec.magnitude;

			}
		}

		// Moves by addVec scaled by the frame time and flattens the result to y = 0.
		Vector3 to = from + this.addVec * this.delta_time;
		to.y = 0f;

		// Hitting stage geometry ends the skill movement by switching to the empty update.
		bool collision = this.checkCollision(from, to, 1f, move_layer_mask_stage);
		if (collision)
		{
			// コリジョンに当たったら終了
			this.set_update(this.update_nop);
		}
		else
		{
			// Keeps the transform, pos_xz, last_pos, pos_y and the move target in step so other
			// update routines start from the new spot.
			base.transform.position = this.pos_xz = this.last_pos = to;
			this.pos_y = this.last_pos.y;

			this.setMoveTarget(this.last_pos);
		}

	}

	/// <summary>
	/// Casts a ray at height h from one point toward the other. Its length is the distance plus 1,
	/// so a step of 0.2 checks 1.2 units and reports hits up to one unit past the destination.
	/// </summary>
	private bool checkCollision(Vector3 from, Vector3 to, float h = 1, int layer = move_layer_mask_stage, bool reflex = true)
	{
		RaycastHit hit = new RaycastHit();
		from.y = h;
		to.y = h;
		Vector3 v = to - from;
		float l = v.magnitude + 1f;

		Ray ray = new Ray(from, v);
		if (Physics.Raycast(ray, out hit, l, layer))
		{
			return true;
		}

		return false;
	}

	private void reset_update_player()
	{
		// A dead player keeps whatever update is already set.
		if (this.hp <= 0)
			return;

		if (this.isLocalPlayer())
		{
			if (this.is_myplayer)
			{
				this.set_update(this.update_player);
			}
			else
			{
				this.cpu_target.position = this.transform.position;
				this.set_update(this.update_cpu_player);
			}
		}
		else
		{
			this.set_update(this.update_network_player);
		}
	}

	/// <summary>
	/// 魔法実行中.
	/// </summary>
	private void update_magic()
	{
		// Set on every frame of the magic update; otherDamaged reads it to skip the knock
		// reaction.
		this.update_magic_now = true;

		// Waits until the wall-clock time passes magic_time, then ends the attack and clears the
		// flag.
		if (this.magic_time >= ActionMain.Time_realtimeSinceStartup)
			return;

		this.attack_end(true);
		this.update_magic_now = false;

	}

	[RPC]
	private void guardRPC()
	{
		if (this.start_meeting)
			return;

		if (!this.started || !this.valid)
			return;

		Vector3 pos = this.transform.position;
		pos.y += 1f;
		dtm.PlayEffect(8, null, pos, new Quaternion(), null, true);

		// The guard animation plays only when no attack is running; the effect and its position
		// play in either case.
		if (this.attacking == Attacking.None)
		{
			this.reset_update_player();

			this.anim.Stop();
			animPlay(animc.guard, false);
			animCrossFadeQueued(animc.idle, false);
			se.Play(PlayerSE.ID.Guard);
			// move_anim is set to -1, which setMoveAnimation never picks (it uses 0 to 3), so the
			// next call re-sends the move animation.
			move_anim = -1;
		}
	}

	private void checkAutoWord(int d)
	{
		if (!isMyPlayer())
			return;

		// Compares the HP ratio before and after damage d, so it must run before hp is reduced.
		// With hp_max 100, hp 60 and d 45, r is 0.6 and r2 is 0.15, so only HP20 is sent because
		// of the else.
		float r = ((float)hp / (float)hp_max);
		float r2 = ((float)(hp - d) / (float)hp_max);

		if (r > 0.2f && r2 < 0.2f)
			game.sendAutoWord(ActionMain.AutoWord.ID.HP20);
		else if (r > 0.5f && r2 < 0.5f)
			game.sendAutoWord(ActionMain.AutoWord.ID.HP50);

	}

	private void getDamaged(ActionEnemy.AttackData data)
	{
		// Auto play, invincible mode and a cleared stage all ignore enemy hits.
		if (Singleton<UserStatus>.GetInstance().AutoPlay)
			return;
		if (this.game != null && this.game.isMuteki())
			return;
		if (this.cleared)
			return;

		if (this.isLocalPlayer())
		{
			if (this.no_damage > 0f || this.pstatus.Up.no_damage || (this.collision_state & CollisionState.NoDamage) != 0)
				return;

			this.freeze = false;

			this.cancel_escape();
			this.anim_dont_change = false;

			// The auto-guard add-on turns the hit into a guard on every client and deals no
			// damage.
			if (dparam.isAutoGuard())
			{
				this.guardRPC();
				this.rpc.RPC("guardRPC", PhotonTargets.Others);
				return;
			}

			// ダメージ計算.
			int[] damage = dparam.getDamageValue(data);

			bool tolerance_down = dparam.isDown();


			this.checkAutoWord(damage[0]);

			this.hp -= damage[0];
			if (this.game != null && this.isMyPlayer())
				this.game.getApolloData().mTotalDamage += damage[0];	// 累計ダメージ

			bool death = this.hp <= 0;
			// The death-evasion add-on leaves 1 HP instead of killing the player.
			if (death && dparam.isAddonEvadeDeath())
			{
				//ユーザーの体力を１にして、倒れない
				this.hp = 1;
				death = false;
			}

			this.se.Play(PlayerSE.ID.Damaged);

			bool stiff = this.pstatus.Down.Stiff;
			if (stiff)
				this.pstatus.cancelDown();

			bool on_status = true;
			if (!death)
			{
				EnemyAttackParam tbl = data.m_data;

				// スキップフラグが建っていない場合のみ＆スーパーアーマーの場合はスキップ
				if (tbl.status != Define.StatusTrouble.Normal && !this.isSuperArmor())
				{
					// A Stiff status is not rolled again while the player was already stiff.
					if (!stiff || tbl.status != Define.StatusTrouble.Stiff)
					{
						float status_resist = dparam.AddOnStatusResist(tbl.status);
						// stat_rate is scaled by the add-on resistance and compared with a roll
						// from 0 to 99. For example, 30 times 0.5 gives 15, so rolls 0 to 14 apply
						// the status, a 15% chance.
						float rate = tbl.stat_rate * status_resist;
						int r = UnityEngine.Random.Range(0, 100);
						if (r < rate)
						{
							this.setStatusTrouble(tbl.status);
							on_status = false;
						}
					}
				}

				if (dparam.isAddonBoost())
				{
					// ブーストするアドオンが発動
					this.addOnBoost();
				}

			}

			// numは実際にはダメージタイプ
			// 硬直後は次の関数に突入させなくする
			int num = death || stiff ? 2 : (this.isSuperArmor() || this.pstatus.Down.Stiff) ? 0 : tolerance_down ? 2 : 1;

			//充電そう中のダメージリアクションによるキャンセル
			if (num == 2
				&& this.pstatus.Up.isActive(Define.StatusUp.ChargeOn))
			{
				// A big reaction cancels an active ChargeOn.
				this.pstatus.cancel(Define.StatusUp.ChargeOn);
			}

			this.getDamageCommon(this.hp, damage, data.m_vec, num);
		}

	}

	public void otherDamaged(int d)
	{
		this.otherDamaged(d, false);

	}

	public void otherDamaged(int d, bool force)
	{
		if (this.cleared)
			return;

		if (this.isLocalPlayer())
		{
			if (!force)
			{
				// force skips freeze and every invulnerability check.
				if (this.freeze || this.no_damage > 0f || this.pstatus.Up.no_damage || (this.collision_state & CollisionState.NoDamage) != 0)
					return;
			}

			this.hp -= d;
			if (this.game != null && this.isMyPlayer())
				this.game.getApolloData().mTotalDamage += d;

			int n = 1;
			// Skills, specials and active magic take this damage without a knock reaction.
			if (this.attacking == Attacking.Skill || this.attacking == Attacking.Special || this.update_magic_now == true)
				n = 0;

			// A two-element array, so there is no added part and no critical flash.
			this.getDamageCommon(this.hp, new[] { d, 0 }, new Vector3(0f, 0f, 0f), n);

			this.se.Play(PlayerSE.ID.DamageFloor);

		}
	}

	private void dispDamage(int val, int add = 0, bool sp = false, Action2DDamage.Type type = Action2DDamage.Type.Player)
	{
		if (!this.valid)
			return;

		Vector3 pos = this.transform.position;
		pos.y += 1f;
		Vector3 dpos = this.acam.worldTo2d(pos);

		// The shown value excludes the added part, which is passed separately for display.
		val -= add;

		float f = 1f;
		this.act2d.dispDamage(val, add, (int)type, false, sp, dpos, this.isMyPlayer(), f);

	}

	private bool isSuperArmor()
	{
		return this.pstatus.isActive(Define.StatusUp.SuperArmor) || (this.collision_state & CollisionState.SuperArmor) != 0;
	}

	/// <summary>
	/// Shared end of every damage path. Death always forces react 2, and any reaction other than 0
	/// ends a running attack. The hit is then applied locally and sent with the same arguments to
	/// other clients.
	/// </summary>
	private void getDamageCommon(int h, int[] damage, Vector3 v = new Vector3(), int react = 1)
	{
		if (this.move_arrow != null)
			this.move_arrow.end();

		// 死んだら地面に転がす
		if (this.hp <= 0)
			react = 2;

		// 攻撃中なら攻撃を強制終了
		if (this.attacking != Attacking.None && react != 0)
			this.attack_end(true);

		// Arrays with only two elements never flash.
		bool critical_flash = damage.Length <= 2 ? false : damage[2] > 0;
		this.getDamagedRPC(v, h, react, damage[0], damage[1], critical_flash);

		this.rpc.RPC("getDamagedRPC", PhotonTargets.Others, v, h, react, damage[0], damage[1], critical_flash);

		if (this.isMyPlayer())
		{
			// A light reaction shakes the camera for 0.4 s at strength 0.5; react 2 uses 0.6 s at
			// 0.7.
			float shake_time = react < 2 ? 0.4f : 0.6f;
			float shake_pow = react < 2 ? 0.5f : 0.7f;
			this.acam.Damaged(shake_time, shake_pow, 0f);

			if (this.hp <= 0)
			{
				PlayerSE.PlayActionVoice("death", 2, 100);
			}
			else if (!pstatus.Down.Stiff)
			{
				if (react == 2)
					PlayerSE.PlayActionVoice("damage_big", 3, 50);
				else
					PlayerSE.PlayActionVoice("damage_small", 3, 25);
			}
		}

		return;
	}

	[RPC]
	private void getDamagedRPC(Vector3 v, int _hp, int react, int damage, int add, bool sp)
	{
		if (this.start_meeting)
			return;

		if (!this.started)
			return;

		this.touch = false;
		this.flick_move = false;

		// React 0 plays no damage animation and instead sets no_damage to 1.
		if (react != 0)
		{
			base.StartCoroutine(this.anim_damaged(v, react));
		}
		else
		{
			// 近接でない攻撃の場合
			this.no_damage = 1f;
		}

		this.setHP(_hp, false);
		// Runs on every client, so each copy grants the SP it gets for being hit.
		this.addSP(devparam.sp_damage);	// 被ダメージしたらSP回復

		// ダメージ数字出す
		Vector3 dpos = this.transform.position;
		dpos.y += 1f;

		if (this.valid)
		{
			this.dispDamage(damage, add, sp, Action2DDamage.Type.Player);
			dtm.PlayEffect(11, dpos, new Quaternion(), null);
		}

		if (this.isLocalPlayer())
		{
			// Only the local player hides the line renderer.
			if (this.line != null)
				this.line.renderer.enabled = false;

			dpos = this.transform.position + (v * 3f);
			RaycastHit hit = this.checkRaycast(this.transform.position, dpos, 1f, move_layer_mask);
			if (hit.collider != null)
			{
				dpos = hit.point + hit.normal;
				dpos.y = 0f;
			}
		}
	}

	private void addOnBoost()
	{
		// エフェクト
		this.useMagic(401102, -1, 0);
		// Uses both boost magics on this player, then asks each non-null player from
		// game.getPlayers(stage) to show the boost effect.
		this.useMagic(401104, -1, 0);

		// 他のキャラ全員にも発動させる
		List<ActionPlayer> list = game.getPlayers(stage);
		for (int i = 0, e = list.Count; i < e; ++i)
		{
			ActionPlayer player = list[i];
			if (player == null)
				continue;
			player.addOnBoostEffect();
		}
	}

	/// <summary>
	/// アドオンのブーストのエフェクト.
	/// </summary>
	private void addOnBoostEffect()
	{
		// Plays on this client and sends to the rest, so everyone sees the effect on this player.
		this.addOnBoostEffectRPC();
		this.rpc.RPC("addOnBoostEffectRPC", PhotonTargets.Others);
	}

	/// <summary>
	/// アドオンのブーストのエフェクト.
	/// </summary>
	[RPC]
	private void addOnBoostEffectRPC()
	{
		if (this.start_meeting)
			return;

		if (!this.started || !this.valid)
			return;

		base.StartCoroutine(this.addOnBoostEffectCoroutine());
	}

	/// <summary>
	/// アドオンのブーストのエフェクト.
	/// </summary>
	private System.Collections.IEnumerator addOnBoostEffectCoroutine()
	{
		// Plays the effect of magic 401102, then the effect of 401104 one second later, both
		// attached to the model.
		MagicParam tbl = this.dtm.Magic(401102);
		dtm.PlayEffect(tbl.effect, this.model.transform, new Vector3(), new Quaternion(), null, true);

		yield return new WaitForSeconds(1.0f);

		tbl = this.dtm.Magic(401104);
		dtm.PlayEffect(tbl.effect, this.model.transform, new Vector3(), new Quaternion(), null, true);
	}

	/// <summary>
	/// 射程内の敵に誘導するかランダムで行くか.
	/// </summary>
	private GameObject getAttackTarget()
	{
		if (this.isMyPlayer() && !Singleton<UserStatus>.GetInstance().AutoPlay)
		{
			// If a lock-on exists it wins. In manual virtual-key mode no search is made, so the
			// attack has no target.
			return (this.acam.lockonEnemy != null) ? this.acam.lockonEnemy : (this.input_mode == ActionSettings.Input.VirtualKeyManual) ? null : this.acam.searchLockOn2(this.search_distance, false, -1f, true, this.isMyPlayer());
		}
		else
		{
			float dist = this.search_distance;
			GameObject target = null;

			for (int i = 0, e = this.enemies.Count; i < e; i++)
			{
				ActionEnemy enemy = this.enemies[i];
				if (enemy != null && enemy.isAlive())
				{
					float t = Vector3.Distance(enemy.transform.position, this.transform.position);
					// Keeps the nearest living enemy strictly within search_distance; an enemy at
					// exactly that distance is not chosen.
					if (t < dist)
					{
						target = enemy.gameObject;
						dist = t;
					}
				}
			}
			return target;
		}
	}


	/// <summary>
	/// 通常攻撃.
	/// </summary>
	private System.Collections.IEnumerator normalAttack(GameObject target, int combo_num = 0, float delay = 0f, bool just = false)
	{
		// combo_count as it was at start, passed to wand magic effects later.
		int tmp_combo = this.combo_count;

		this.attacking = Attacking.Normal;
		this.attack_cancel = false;
		// Each attack gets a new id. At the end, attack_end runs only if no newer attack has
		// replaced this id.
		this.attack_id++;
		int id = this.attack_id;

		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);

			// After a combo delay the attack is dropped if it was cancelled or replaced meanwhile.
			if (this.attacking != Attacking.Normal || this.attack_cancel == true)
				yield break;
		}

		while (this.freeze == true)
		{
			yield return 0;
		}

		if (this.attacking != Attacking.Normal || this.attack_cancel == true)
			yield break;

		float attack_time = ActionMain.Time_realtimeSinceStartup;

		AttackTbl tbl = this.attack_tbl[combo_num];

		// Opens the timing window for the next press; the last combo step opens none. Weapon type
		// 2 starts a combo effect on the step before the last.
		if (this.isLocalPlayer() && combo_num < combo_max)
		{
			this.combo_info.start(attack_time, tbl.combo);
			if (this.isMyPlayer() && this.weapon_type == 2 && combo_num == this.combo_max - 1)
			{
				base.StartCoroutine(this.combo_info.effect(tbl.combo.combo_start));
			}
		}

		// Always true here: attacking was set to Normal above, and the checks since then return
		// otherwise.
		bool fade = this.attacking != Attacking.None;

		string key = tbl.anim;

		float speed = this.attack_speed * this.pstatus.Up.AtkSp;
		AnimationState state = this.anim[key];
		// Duration in seconds: a 1.2 s clip at speed 1.5 gives 0.8 s.
		float atime = state.length / speed;

		float ry = this.transform.rotation.eulerAngles.y;

		this.anim_swing(key, fade, speed, ry);
		this.rpc.RPC("anim_swing", PhotonTargets.Others, key, fade, speed, ry);

		if (this.game != null && this.isMyPlayer())
			this.game.getApolloData().mAttackCount++;	// 総攻撃回数

		if (this.isMyPlayer())
		{
			if (combo_num == combo_max && weapon_type != 3)
				PlayerSE.PlayActionVoice("attack_maxcomb", 5, 100);
			else
				PlayerSE.PlayActionVoice("attack", 7, 50);
		}

		target = this.getAttackTarget();
		if (this.is_cpu && target != null)
		{
			Vector3 vv = target.transform.position - this.transform.position;
			this.r_y = Mathf.Atan2(vv.x, vv.z) * Mathf.Rad2Deg;
			this.transform.rotation = Quaternion.Euler(0, r_y, 0);
		}

		if (this.isMyPlayer() && target != null)
		{
			this.acam.requestLockon(target, true);
		}

		// Wand attacks hold position and switch to update_magic until atime has passed.
		if (this.wand_attack > 0)
		{
			this.setMoveTarget(this.transform.position);

			this.magic_time = atime + ActionMain.Time_realtimeSinceStartup;
			this.set_update(this.update_magic);
		}

		float recover = 1f;

		this.max_combo = (combo_num == this.combo_max);
		if (this.max_combo == true && this.weapon_type == 2)
		{
			PlayMaxComboRPC(0, 0);
			this.rpc.RPC("PlayMaxComboRPC", PhotonTargets.Others, 0, 0);

			// A max combo with weapon type 2 sets the hit's recover value to 3 instead of 1.
			recover = 3f;
		}

		PlayLocusRPC(1);
		this.rpc.RPC("PlayLocusRPC", PhotonTargets.Others, 1);

		float cos = -1.0f;

		this.attack_start(this.transform.position, target, this.attack_distance, cos);

		if (this.weapon_type == 2)
		{
			this.se.Play((this.max_combo ? PlayerSE.ID.HammerMax : PlayerSE.ID.Hammer), tbl.time[0] * 0.5f);
		}
		else
		{
			this.se.Play((this.max_combo ? PlayerSE.ID.AttackMax : PlayerSE.ID.Attack), tbl.time[0] * 0.5f);
		}

		float pow = tbl.pow;
		float force = this.max_combo && this.weapon_type == 2 ? devparam.force_maxcombo : devparam.force_damage;
		EnemyStatus.Parameter[] sp = dparam.AddOnEnemyStatus;
		if (this.pstatus.Up.StiffRate > 0f)
		{
			if (sp != null)
			{
				// attack = firstpassでEnemyStatusを参照できないため、EnemyStatusの実体で渡しています
				EnemyStatus.Parameter poison = null;
				float r = 0f;
				float t = 0f;
				// With two entries, sp[0] is taken as the stiff values and sp[1] as the other
				// status. A single entry is merged if it is Stiff and kept as the other status if
				// not.
				if (sp.Length > 1)
				{
					EnemyStatus.Parameter p = sp[0];
					r = p.rate;
					t = p.time;
					poison = sp[1];
				}
				else
				{
					EnemyStatus.Parameter p = sp[0];
					if (p.status == Define.StatusTrouble.Stiff)
					{
						r = p.rate;
						t = p.time;
					}
					else
					{
						poison = p;
					}
				}
				// Combines the two chances as independent rolls: r 0.2 with StiffRate 0.5 gives 1
				// - 0.8 x 0.5 = 0.6. The longer of the two times is used.
				float rate = 1f - (1f - r) * (1f - this.pstatus.Up.StiffRate);
				float time = t > this.pstatus.Up.StiffTime ? t : this.pstatus.Up.StiffTime;
				EnemyStatus.Parameter stiff = new EnemyStatus.Parameter(Define.StatusTrouble.Stiff, rate, time);

				sp = poison == null ? new EnemyStatus.Parameter[] { stiff } : new EnemyStatus.Parameter[] { stiff, poison };
			}
			else
				sp = new EnemyStatus.Parameter[] { new EnemyStatus.Parameter(Define.StatusTrouble.Stiff, this.pstatus.Up.StiffRate, this.pstatus.Up.StiffTime) };
		}

		// SK5は盾防御不可
		bool guard = this.dparam.weapon_type == 3 ? false : true;

		this.attack_unique_id++;
		// Power is PPA times the step's pow, truncated to int; weapon type 3 hits cannot be
		// shield-guarded.
		this.adata.set(this,(int)(this.dparam.PPA * pow),this.dparam.atk_attr_mask,guard,force,null,sp,0,combo_num,this.ate,this.dparam.cr,this.dparam.cb);
		this.adata.setRecover(recover);

		float spd = 1f / speed;

		if (this.isMyPlayer())
		{
			this.mNowLockedEnemy = this.acam.lockonEnemy;
			this.mKeepLockedEnemy = false;
		}

		if (tbl.jpow > 0f && this.weapon_type == 2)
			base.Invoke("hammer_effect", tbl.jpow * spd);

		bool collision_active = true;
		int n = tbl.time.Count;
		// Each entry in tbl.time is a wait scaled by 1/speed, and the hit collision switches on
		// and off on alternate entries. Times [0.2, 0.3] at speed 2 wait 0.1 s and turn it on,
		// then wait 0.15 s and turn it off.
		for (int i = 0; i < n; i++)
		{
			float time = tbl.time[i];

			GameObject enemy = target != null ? target : this.acam.lockonEnemy;
			// A player that is not a CPU only uses target on the first pass; later passes fall
			// back to the camera lock-on.
			if (!this.is_cpu)
				target = null;

			Vector3 tpos = this.transform.position;
			// 魔法攻撃以外はここで実施
			if (this.wand_attack <= 0)
			{
				// Only the first pass steps toward the enemy, and only when the enemy is over 0.5
				// units away and no stage object lies between them.
				if (enemy != null && i == 0)
				{
					ActionEnemy e = enemy.GetComponent<ActionEnemy>();
					if (e != null && !e.isDead())
					{
						Vector3 epos = enemy.transform.position;
						float d = Vector3.Distance(tpos, epos);
						float ad = this.attack_distance;
						float ofsz = 0f;
						if (e != null)
						{
							ofsz = e.getColliderOffsetZ();
							ad += ofsz;
						}
						if (d > 0.5f)
						{
							// 装飾物に当たっていたら離れない
							RaycastHit hit = this.checkRaycast(tpos, epos, 1f, move_layer_mask_stage);
							if (hit.collider == null)
							{
								tpos = epos;

								this.setMoveTarget(tpos);
							}
						}
						epos.y = tpos.y;
						if (Vector3.Distance(epos, tpos) > 0.5f)
						{
							this.transform.LookAt(epos);
						}
					}
				}
				else
				{
					this.setMoveTarget(this.transform.position);
				}

			}

			float t = time * spd;
			yield return new WaitForSeconds(t);

			if (this.attacking != Attacking.Normal || this.attack_cancel == true)
				yield break;

			if (this.wand_attack > 0)
			{
				if (collision_active)
				{
					Vector3 vec = Vector3.zero;

					if (enemy != null)
					{
						ARPG.Action.MagicParam mtbl = dtm.Magic(this.wand_attack);
						Vector3 ep = enemy.transform.position;
						// Aims at the enemy's center part, one unit lower. The vector stays zero,
						// so the magic goes straight, when that point is outside the magic's
						// sector angle.
						ep = enemy.GetComponent<ActionEnemy>().getCenterParts().transform.position;
						ep.y -= 1f;
						if (checkSectorY(ep, mtbl.angle))
						{
							vec = ep - this.transform.position;
						}
					}

					this.magic_effect(wand_attack, vec, 1, false, -1f, true, pow, ry, -3, tmp_combo);
					this.rpc.RPC("magic_effect", PhotonTargets.Others, wand_attack, vec, 1, false, -1f, true, pow, ry, -3, tmp_combo);
				}
			}
			else
			{
				this.acol.setActive(collision_active, tbl.coli);
			}

			if (this.max_combo == true && this.weapon_type == 2)
			{//2つの当たり判定を１つにしたことで大剣のデカくなる判定を簡易的に実装
				this.acol.setScale(new Vector3(1.2f, 1f, 2.0f));
			}
			// Each window that opens gets a new attack_unique_id.
			if (collision_active)
				this.attack_unique_id++;

			collision_active = !collision_active;

			if (this.line != null)
				this.line.renderer.enabled = false;

			if (this.attacking != Attacking.Normal)
				yield break;

			// Whatever is left of the clip after the hit windows is waited out below.
			atime -= t;
		}

		// Restores the lock-on saved at the start, unless mKeepLockedEnemy was set during the
		// attack.
		if ((!this.mKeepLockedEnemy))
		{
			if (this.mNowLockedEnemy != null)
				this.acam.requestLockon(this.mNowLockedEnemy, true);
			this.mNowLockedEnemy = null;
		}

		if (atime > 0f)
		{
			yield return new WaitForSeconds(atime);

			if (this.attacking != Attacking.Normal)
				yield break;
		}

		// The recovery wait comes after the clip, and only then is the attack ended.
		yield return new WaitForSeconds(devparam.attack_stiff);

		// 攻撃終了後、戻ってくるまで時間が必要
		float res = ActionMain.Time_realtimeSinceStartup - attack_time;
		if (this.attacking != Attacking.None && id == this.attack_id)
		{
			this.attack_end(false);
		}
	}

	/// <summary>
	/// 複数攻撃（遅延系）.
	/// </summary>
	private System.Collections.IEnumerator delayEffect(AttackSkillTbl.Sequence seq, int atk_id, int seq_id)
	{
		yield return new WaitForSeconds(seq.delay);

		// A delayed effect is dropped if the attack ended or was cancelled during the wait.
		if (this.attacking == Attacking.None || this.attack_cancel == true)
			yield break;

		delayEffectRPC(atk_id, seq_id);
		this.rpc.RPC("delayEffectRPC", PhotonTargets.Others, atk_id, seq_id);
	}

	/// <summary>
	/// 遅延系攻撃エフェクトを表示.
	/// </summary>
	[RPC]
	private void delayEffectRPC(int atk_id, int seq_id)
	{
		if (this.start_meeting)
			return;

		if (!valid)
			return;

		AttackSkillTbl atbl = this.attack_stbl[atk_id];
		AttackSkillTbl.Sequence seq = atbl.seq[seq_id];

		if (seq == null)
			return;

		// No effect is played while the model is inactive.
		if (!this.model.activeSelf)
		{
			return;
		}

		seq.PlayEffect();

	}

	/// <summary>
	/// キャラクター同士の重なり判定のON/OFF.
	/// </summary>
	/// <param name="ignore"></param>
	private void setIgnoreColli(bool ignore)
	{
		// Ignoring overlap disables the body collider and records the state in mIgnoreColli.
		this.bcol.enabled = !ignore;
		this.mIgnoreColli = ignore;
	}

	/// <summary>
	/// 複数攻撃（再生中）.
	/// </summary>
	private void playSequence(AttackSkillTbl.Sequence seq, int atk_id, int seq_id)
	{
		string key = seq.anim;
		AnimationState state = this.anim[key];

		if (state == null)
		{
			Dorbetor.Log.e(string.Format("Player Animation [{0}] not found!", key));
			return;
		}

		float speed = seq.time;
		float atime = state.length;
		// Played at rate length / seq.time, the clip lasts seq.time seconds: a 2 s clip with time
		// 0.5 plays at rate 4.
		float spd = atime / speed;
		float ry = this.transform.rotation.eulerAngles.y;

		this.anim_swing(key, false, spd, ry);
		this.rpc.RPC("anim_swing", PhotonTargets.Others, key, false, spd, ry);

		if (seq.effect > 0)
		{
			base.StartCoroutine(this.delayEffect(seq, atk_id, seq_id));
		}

		// The sequence's collision state feeds the NoDamage and SuperArmor checks in the damage
		// code.
		this.collision_state = seq.col_state;

	}



}
