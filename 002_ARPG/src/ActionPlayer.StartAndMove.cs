/*
 * Runs one player character in a networked action game, from setting its fields, through joining
 * the running game, to moving it each frame as the local player, a remote player or a
 * computer-controlled one. Update dispatches to whatever delegate set_update last stored, and each
 * mode replaces that delegate with the next one, for example ready, then player, or cpu_ready,
 * then cpu_player. start_game depends on game, acam and cam, which update_start sets once
 * ActionMain exists. Local and remote movement both store a flat target with setMoveTarget and
 * then step toward it in move_player. Escape, stop and continue state changes are repeated to
 * other clients through RPC calls.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ActionPlayer : Photon.MonoBehaviour
{
	/// <summary>
	/// Puts every action flag into its idle state and sets the collider radius to 0.6, the same
	/// radius update_player_virtualkey uses for its sphere cast. For ghosts, user_id must parse as
	/// an integer or int.Parse throws.
	/// </summary>
	private void Start()
	{
		this.touch = false;
		this.flick_move = false;
		this.moving = false;
		this.attacking = ActionPlayer.Attacking.None;
		this.attack_skill = null;
		this.attack_cancel = false;
		this.jumping = false;
		this.damaged = false;
		this.escaping = false;
		this.escape_attack = false;
		this.no_damage = 0f;
		this.bcol = base.GetComponent<CapsuleCollider>();
		this.bcol.radius = 0.6f;
		this.pos_y = this.move_target.y;
		this.v_y = 0f;
		this.rotation = default(Quaternion);
		this.dtm.LoadEffect(11, null);
		if (this.is_ghost)
		{
			List<PlayerData.Friend> cpuDatas = ActionSettings.getCpuDatas();
			// Every entry in the list is checked, not just the first match, so duplicate ids with
			// different stats can set both flags.
			foreach (PlayerData.Friend friend in cpuDatas)
			{
				if (friend.id == int.Parse(this.user_id))
				{
					if (friend.stat == PlayerData.FRIEND_STAT.FRIEND)
					{
						this.mIsFriend = true;
					}
					if (friend.stat == PlayerData.FRIEND_STAT.NPC)
					{
						this.mIsNpc = true;
					}
				}
			}
		}
		if (!this.is_cpu && !this.is_ghost)
		{
			Dorbetor.Log.saikawa(" PlayerName [" + this.player_name + "]");
		}
	}

	/// <summary>
	/// Stays in effect until ActionMain exists. Once it does, it caches the camera and owner
	/// references, registers this object with the game, and parks itself on update_nop. Until then
	/// it sets rannyuu, which later suppresses the start voice in start_game.
	/// </summary>
	private void update_start()
	{
		this.game = ActionMain.getInstance();
		if (this.game != null)
		{
			this.acam = ActionCamera.getInstance();
			this.cam = this.acam.getCamera();
			this.game.Entry(base.gameObject);
			this.owner = this.game.getPlayer();
			this.owner_scr = this.game.getActionPlayer();
			// Only players with a user_id go into the game's player list.
			if (this.user_id != null)
			{
				this.game.addPlayer(this);
			}
			this.dungeon_id = this.game.getDungeonId();
			this.set_update(new ActionPlayer.UpdateFunc(this.update_nop));
		}
		else if (!this.rannyuu)
		{
			this.rannyuu = true;
		}
	}

	public void start_game(bool start_main)
	{
		Dorbetor.Log.d("ActionPlayer.start_game start " + this.PlayerName);
		this.game.setLightProbesAmount(this.model, false);
		// A null Photon owner means the controlling client has left. A remote human or a ghost in
		// that state is handed to CPU control.
		if (this.photonView.owner == null)
		{
			if (!this.isMyPlayer() && !this.is_cpu && !this.is_ghost)
			{
				Dorbetor.Log.w("ActionPlayer.start_game Player[" + this.player_name + "] is gone!");
				this.setCpuRPC();
			}
			if (this.is_ghost)
			{
				Dorbetor.Log.w("ActionPlayer.start_game Ghost[" + this.player_name + "] is gone!");
				this.setCpuRPC();
			}
		}
		bool isMine = this.isMyPlayer();
		// The null check makes the HUD name setup and the ComboInfo creation happen once, even if
		// start_game runs again.
		if (this.act2d == null)
		{
			this.act2d = Action2D.get();
			if (isMine)
			{
				this.act2d.setPlayer(this);
			}
			this.act2d.setName(this.player_name, this.user_id, isMine, this.is_ghost, this.player_icon, this.player_level, this.player_actor_score, this);
			this.combo_info = new ActionPlayer.ComboInfo(this.weapon_type, this.model.transform, this.act2d);
		}
		this.resetHpMp();
		this.setSP(devparam.sp_start, true);
		if (this.isLocalPlayer())
		{
			if (this.is_ghost)
			{
				// After a 5 second delay, a local ghost re-chooses each second which skill slots
				// the CPU logic may use.
				base.InvokeRepeating("checkGhostSkill", 5f, 1f);
			}
			if (this.is_cpu)
			{
				this.create_cpu_target();
			}
		}
		// Moves the spawn point out of other players' 5 unit radius. See checkOtherPlayer.
		this.transform.position = this.checkOtherPlayer(base.transform.position, false);
		this.pstatus.setParent(this.model.transform);
		this.anim.enabled = true;
		this.se = new ARPG.Action.PlayerSE(this, this.dparam.weapon_id, this.dparam.weapon_type, this.game);
		if (!this.isGhost() && !this.rannyuu)
		{
			base.StartCoroutine(this.start_voice());
		}
		this.started = true;
		// Poison damage ticks every 3 seconds, starting 3 seconds in.
		base.InvokeRepeating("damagePoison", 3f, 3f);
		// Remote copies: a CPU waits in update_cpu_ready, while a human disables its collider,
		// enters network mode and asks its owner for the current position.
		if (!isMine)
		{
			if (this.is_cpu)
			{
				this.set_update(new ActionPlayer.UpdateFunc(this.update_cpu_ready));
			}
			else
			{
				base.GetComponent<CapsuleCollider>().enabled = false;
				// Called directly rather than through set_update, so that if isStarted() is
				// already true the network update is installed at once.
				this.update_network_ready();
				this.rpc.RPC("getPositionRPC", this.mPhotonPlayerOwner, new object[]
				{
					PhotonNetwork.player
				});
			}
			this.started = true;
			if (!this.is_ghost)
			{
				this.game.addCross(this.dparam.weapon_id);
			}
		}
		else
		{
			this.started = true;
			// From here on the setup is for the local player only: lock-on, the line renderer,
			// touch data, the virtual key and the HUD buttons.
			this.lockon = new ActionPlayer.LockOn(this.cam, this.acam);
			this.line = base.GetComponent<LineRenderer>();
			this.line.SetVertexCount(2);
			this.line.renderer.enabled = false;
			this.td = new ARPG.Action.TouchData(Screen.width, Screen.height);
			this.adata.setSpecial(this.dparam.special);
			this.adata.setAddonCritical(this.dparam.getAddonCritical());
			Input.multiTouchEnabled = true;
			this.setVirtualKey();
			this.vk = this.act2d.gameObject.GetComponent<VirtualKey2>();
			this.act2d.setSkill(this.dparam.skill);
			this.act2d.setItems(this.dparam.item);
			this.act2d.skillActive(0, true);
			this.act2d.skillActive(1, true);
			// The trailing int is the slot index, so Skill1 to Skill3 map to magic slots 0 to 2
			// and Item1 to Item3 map to item slots 0 to 2. Items fire on release, while attack,
			// skills and escape fire on press.
			this.act2d.setButtonDownEvent(Action2D.Button.Camera, new Action2D.ButtonEvent.callback(this.acam.buttonDown), 0);
			this.act2d.setButtonUpEvent(Action2D.Button.Camera, new Action2D.ButtonEvent.callback(this.acam.buttonUp), 0);
			this.act2d.setButtonDownEvent(Action2D.Button.Attack, new Action2D.ButtonEvent.callback(this.buttonAttack), 0);
			this.act2d.setButtonDownEvent(Action2D.Button.Skill1, new Action2D.ButtonEvent.callback(this.buttonMagic), 0);
			this.act2d.setButtonDownEvent(Action2D.Button.Skill2, new Action2D.ButtonEvent.callback(this.buttonMagic), 1);
			this.act2d.setButtonDownEvent(Action2D.Button.Skill3, new Action2D.ButtonEvent.callback(this.buttonMagic), 2);
			this.act2d.setButtonDownEvent(Action2D.Button.Escape, new Action2D.ButtonEvent.callback(this.escape_start), 0);
			this.act2d.setButtonUpEvent(Action2D.Button.Item1, new Action2D.ButtonEvent.callback(this.buttonItem), 0);
			this.act2d.setButtonUpEvent(Action2D.Button.Item2, new Action2D.ButtonEvent.callback(this.buttonItem), 1);
			this.act2d.setButtonUpEvent(Action2D.Button.Item3, new Action2D.ButtonEvent.callback(this.buttonItem), 2);
			Dorbetor.Log.d("ActionPlayer.start_game end " + this.PlayerName);
		}
	}

	/// <summary>
	/// Waits one second, then polls once per second while a demo plays, so the start voice never
	/// plays over a demo.
	/// </summary>
	private global::System.Collections.IEnumerator start_voice()
	{
		yield return new WaitForSeconds(1f);
		while (this.game.isPlayingDemo())
		{
			yield return new WaitForSeconds(1f);
		}
		this.se.PlayVoice(ARPG.Action.PlayerSE.VoiceID.Start);
		yield break;
	}

	public void setScreenSize(Vector2 scr)
	{
		this.td.setScreenSize(scr);
	}

	/// <summary>
	/// A local player does nothing if the stage is already cleared. Otherwise it reports the death
	/// and parks in the empty update_continue until revived. A CPU revives itself after a delay,
	/// and a remote human is left alone.
	/// </summary>
	private void dead()
	{
		if (this.isMyPlayer())
		{
			if (this.cleared)
			{
				return;
			}
			this.game.dead();
			this.set_update(new ActionPlayer.UpdateFunc(this.update_continue));
			if (!WebGUI.isReady())
			{
				this.wait_continue = true;
			}
		}
		else if (this.is_cpu)
		{
			this.lateContinue();
		}
	}

	public void lateContinue()
	{
		this.set_update(new ActionPlayer.UpdateFunc(this.update_nop));
		// While the Invoke delay of devparam.ghost_penalty seconds runs, update_nop keeps the CPU
		// still.
		base.Invoke("ContinueInvoke", devparam.ghost_penalty);
	}

	private void ContinueInvoke()
	{
		// If the stage was cleared during the wait, the revive is skipped.
		if (this.game.isCleared())
		{
			return;
		}
		this.Continue(false);
		this.dtm.PlayEffect(148, this.model.transform, base.transform.position, default(Quaternion), null, true);
	}

	/// <summary>
	/// Refills HP and resets the move target to the current spot so the revived player does not
	/// walk toward an old target. It then plays the continue animation here and, with the same
	/// stage and heal values, on other clients.
	/// </summary>
	public void Continue(bool heal = false)
	{
		this.setHP(this.hp_max, false);
		if (heal)
		{
			this.healPlayers(-1f, 0);
		}
		else
		{
			this.healed(this.hp_max, string.Empty);
		}
		this.wait_continue = false;
		this.setMoveTarget(base.transform.position);
		this.anim_continue(this.stage, heal);
		this.rpc.RPC("anim_continue", PhotonTargets.Others, new object[]
		{
			this.stage,
			heal
		});
	}

	public int Stage
	{
		get
		{
			return this.stage;
		}
	}

	/// <summary>
	/// There are three cases. Before start or during a meeting, only update_func runs. During a
	/// demo or without a camera, the model is hidden. Otherwise the full frame runs, and the retire
	/// and common-window checks return early only after the invincibility timer has ticked.
	/// </summary>
	private void Update()
	{
		// A change of Photon owner is caught by reference comparison and rebinds the network view.
		if (this.mPhotonPlayerOwner != this.photonView.owner)
		{
			this.resetNetworkView();
		}
		if (!this.started || this.game.Meeting)
		{
			this.update_func();
		}
		else if (this.game.isPlayingDemo() || this.acam == null)
		{
			this.model.SetActive(false);
			this.valid = false;
		}
		else
		{
			this.delta_time = this.game.getDeltaTime();
			// no_damage only counts down while alive and is not clamped, so it can end slightly
			// below zero.
			if (this.hp > 0 && this.no_damage > 0f)
			{
				this.no_damage -= this.delta_time;
			}
			if (this.game.isRetired())
			{
				return;
			}
			if (MonoSingleton<CommonWindow>.GetInstance().GetActive())
			{
				return;
			}
			if (!this.game.isPaused())
			{
				this.first_update++;
			}
			// The counter is not reset when the loader becomes busy again, so update_func starts
			// after 11 idle checks that need not be consecutive.
			if (!this.mGimmicReady && !AssetbundleLoader2.getInstance().isBusy())
			{
				this.gimmic_loaded++;
				if (this.gimmic_loaded > 10)
				{
					this.mGimmicReady = true;
				}
			}
			bool wasValid = this.valid;
			// The player is visible only on the current stage, after anim_played, and after more
			// than 5 unpaused frames. The model and effects are toggled only when this changes.
			this.valid = (this.game.getStage() == this.stage && this.anim_played && this.first_update > 5);
			if (this.valid != wasValid)
			{
				this.model.SetActive(this.valid);
				this.pstatus.activateEffect(this.valid);
			}
			this.enemies = this.game.getEnemies(-1);
			this.pstatus.update();
			if (this.mGimmicReady)
			{
				this.update_func();
			}
			this.se.update();
			Vector3 position = base.transform.position;
			float distance = this.acam.getDistance(position);
			// The name label rises with camera distance. At distance 20, y = 1.5 + 0.5 * 20 * 0.1
			// = 2.5.
			position.y = 1.5f + 0.5f * distance * 0.1f;
			this.act2d.updatePlayerPosition(this.acam.worldTo2d(position), this.user_id, this.valid && !this.isMyPlayer());
		}
	}

	private void set_update(ActionPlayer.UpdateFunc func)
	{
		this.update_func = func;
	}

	private void update_nop()
	{
	}

	/// <summary>
	/// Waits until an attack starts and then drops to update_nop.
	/// </summary>
	private void delay_nop()
	{
		if (this.attacking != ActionPlayer.Attacking.None)
		{
			this.set_update(new ActionPlayer.UpdateFunc(this.update_nop));
		}
	}

	/// <summary>
	/// Runs once: it sets target_point 2 units ahead, stops the animation, attaches the camera and
	/// switches to update_player. With AutoPlay it also prepares cpu_target, enables all three
	/// skill slots and sets mIsFriend, which update_cpu_player requires before using slot 2.
	/// </summary>
	private void update_ready()
	{
		Vector3 forward = Utility.rotateVector(Vector3.forward, base.transform.rotation);
		this.target_point = base.transform.position + forward * 2f;
		this.move_anim = -1;
		this.anim_stop();
		this.acam.startPlayer(base.gameObject);
		this.set_update(new ActionPlayer.UpdateFunc(this.update_player));
		if (Singleton<UserStatus>.GetInstance().AutoPlay)
		{
			if (this.cpu_target == null)
			{
				this.create_cpu_target();
			}
			this.cpu_target.position = base.transform.position;
			for (int i = 0; i < 3; i++)
			{
				this.cpuMagic[i] = true;
			}
			this.mIsFriend = true;
		}
	}

	/// <summary>
	/// Waits for started before switching to the CPU update.
	/// </summary>
	private void update_cpu_ready()
	{
		if (this.started)
		{
			Vector3 forward = Utility.rotateVector(Vector3.forward, base.transform.rotation);
			this.target_point = base.transform.position + forward * 2f;
			this.move_anim = -1;
			this.anim_stop();
			this.set_update(new ActionPlayer.UpdateFunc(this.update_cpu_player));
			this.game.resetGhostLostHost(this);
		}
	}

	/// <summary>
	/// Once started, it places the body at the last received move_target and sets pos_xz to match,
	/// so the first move_player step starts from there.
	/// </summary>
	private void update_network_ready()
	{
		if (this.isStarted())
		{
			base.transform.position = (this.pos_xz = this.move_target);
			this.set_update(new ActionPlayer.UpdateFunc(this.update_network_player));
			this.move_anim = 0;
			this.anim_stop();
			this.anim_played = false;
		}
	}

	private void update_network_player()
	{
		// The host takes over anything that is not a human on another client, and offline mode
		// takes over everything. Otherwise the copy just follows the targets received from
		// setMoveTargetRPC.
		if (this.game.isHost() && !this.isOtherPlayer())
		{
			this.setCpuRPC();
		}
		else if (PhotonNetwork.offlineMode)
		{
			this.setCpuRPC();
		}
		else
		{
			this.move_player();
		}
	}

	/// <summary>
	/// Presses attack up to attack_tbl.Length times, with random pauses of 0.1 to 1.1 seconds. It
	/// stops early as soon as attacking is no longer Normal.
	/// </summary>
	private global::System.Collections.IEnumerator cpu_attack()
	{
		for (int i = 0; i < this.attack_tbl.Length; i++)
		{
			this.buttonAttack(0);
			float t = Random.value + 0.1f;
			yield return new WaitForSeconds(t);
			if (this.attacking != ActionPlayer.Attacking.Normal)
			{
				yield break;
			}
		}
		yield break;
	}

	public Vector3 getMoveTarget()
	{
		return this.move_target;
	}

	/// <summary>
	/// Pushes pos out of a 5 unit radius around each other player on the stage, in proportion to
	/// how deep it sits. For example, a player 2 units away moves pos a further (5 - 2) / 5 * 2 =
	/// 1.2 units away. With target true, other players' move targets are used instead, so CPUs
	/// heading for the same enemy spread out. Players are handled one after another, so a later
	/// push can move pos into an earlier player's radius.
	/// </summary>
	private Vector3 checkOtherPlayer(Vector3 pos, bool target = false)
	{
		float minDistance = 5f;
		List<ActionPlayer> players = this.game.getPlayers(this.stage);
		int count = players.Count;
		for (int i = 0; i < count; i++)
		{
			ActionPlayer actionPlayer = players[i];
			if (!(actionPlayer == null) && !(actionPlayer == this))
			{
				Vector3 away = pos - ((!target) ? actionPlayer.transform.position : actionPlayer.getMoveTarget());
				float magnitude = away.magnitude;
				if (magnitude < minDistance)
				{
					pos += away * (minDistance - magnitude) / minDistance;
				}
			}
		}
		return pos;
	}

	private void update_cpu_player()
	{
		if (!this.started || this.damaged || this.pstatus.Down.Stiff)
		{
			return;
		}
		// Without AutoPlay only the host simulates CPUs, and other clients fall back to network
		// mode.
		if (!Singleton<UserStatus>.GetInstance().AutoPlay && !this.game.isHost())
		{
			this.set_update(new ActionPlayer.UpdateFunc(this.update_network_ready));
			this.anim_stop();
			return;
		}
		if (this.attacking == ActionPlayer.Attacking.None && !this.game.CpuPause)
		{
			GameObject attackTarget = this.getAttackTarget();
			// 9999 stands for no target, which makes every distance-based skill check below fail.
			float targetDistance = 9999f;
			Vector3 targetPos = Vector3.zero;
			if (attackTarget != null)
			{
				targetPos = attackTarget.transform.position;
				targetDistance = Vector3.Distance(base.transform.position, targetPos);
			}
			if (!this.pstatus.Down.Angry)
			{
				// Slot 2 needs a friend or NPC, full SP and a target within 10 units. Slots 0 and
				// 1 need a target within 5 units, and the first usable one in order wins.
				if ((this.mIsFriend || this.mIsNpc) && targetDistance < 10f && this.sp == this.sp_max && this.cpuMagic[2] && this.cpu_skill.canUse(2))
				{
					this.useMagic(this.dparam.skill[2], 2, 0);
					return;
				}
				if (targetDistance < 5f)
				{
					int[] skill = this.dparam.skill;
					for (int j = 0; j < 2; j++)
					{
						ActionPlayer.WaitSkill waitSkill = this.waitSkill[j];
						if (waitSkill != null && !waitSkill.Disabled && this.cpuMagic[j] && this.cpu_skill.canUse(j))
						{
							this.useMagic(skill[j], j, 0);
							return;
						}
					}
				}
			}
			if (attackTarget != null)
			{
				this.move_target = this.checkOtherPlayer(targetPos, true);
				if (targetDistance < this.attack_distance)
				{
					// Inside attack range the CPU faces the target, with atan2 converted to
					// degrees, and starts the attack coroutine instead of moving.
					float angle = Mathf.Atan2(targetPos.x - base.transform.position.x, targetPos.z - base.transform.position.z) * 57.29578f;
					base.transform.rotation = Quaternion.Euler(0f, angle, 0f);
					base.StartCoroutine(this.cpu_attack());
					return;
				}
			}
			else
			{
				// With no target, the CPU takes its formation slot near the owner. Under AutoPlay
				// it heads for a warp zone, then a gate, and otherwise wanders to a point 10 units
				// ahead plus a 5 unit offset that circles with real time.
				this.move_target = this.getGhostPosition(this.ghost_id, this.owner.transform);
				if (Singleton<UserStatus>.GetInstance().AutoPlay)
				{
					GameObject warpZone = GameObject.FindGameObjectWithTag("WarpZone");
					GameObject gate = GameObject.Find("eff_se_area_gate_switch_01_close");
					if (warpZone != null)
					{
						this.move_target = warpZone.transform.position;
					}
					else if (gate != null)
					{
						this.move_target = gate.transform.position;
					}
					else
					{
						float t = Time.realtimeSinceStartup;
						Vector3 wander = new Vector3(Mathf.Cos(t), 0f, Mathf.Sin(t));
						this.move_target = base.transform.position + base.transform.forward * 10f + wander * 5f;
					}
				}
			}
		}
		if (this.game.CpuPause)
		{
			this.move_target = this.checkOtherPlayer(this.getGhostPosition(this.ghost_id, this.owner.transform), false);
		}
		// The NavMeshAgent is added, once, to cpu_target rather than to the player. The agent does
		// the pathfinding, and the body chases cpu_target's position below.
		if (this.agent == null)
		{
			this.cpu_target.position = base.transform.position;
			this.agent = this.cpu_target.gameObject.AddComponent<NavMeshAgent>();
			if (this.agent != null)
			{
				this.agent.speed = 4f;
				this.agent.acceleration = 999f;
				this.agent.stoppingDistance = 0.5f;
				this.agent.autoBraking = true;
			}
		}
		// Repaths at most once per real-time second, and never while the path is invalid.
		if (this.agent != null && this.agent.pathStatus != NavMeshPathStatus.PathInvalid && this.agent_next_time < ActionMain.Time_realtimeSinceStartup)
		{
			this.agent_next_time = ActionMain.Time_realtimeSinceStartup + 1f;
			this.agent.SetDestination(this.move_target);
		}
		if (this.attacking == ActionPlayer.Attacking.Stop)
		{
			return;
		}
		if (this.game.isPaused())
		{
			return;
		}
		Vector3 pos = base.transform.position;
		// When idle the body chases the agent proxy, and when attacking it slides straight toward
		// move_target. Each frame moves at most 0.1 units regardless of frame time, and height is
		// forced to 0.
		Vector3 dest = (this.attacking == ActionPlayer.Attacking.None) ? this.cpu_target.position : this.move_target;
		dest.y = 0f;
		Vector3 diff = dest - pos;
		float step = diff.magnitude;
		if (step > 0.1f)
		{
			step = 0.1f;
		}
		pos += diff.normalized * step;
		pos.y = 0f;
		base.transform.position = pos;
		bool wasMoving = this.moving;
		// Whether the CPU is moving is judged by the agent's velocity, not by the step taken
		// above.
		this.moving = (this.attacking == ActionPlayer.Attacking.None && !this.damaged && this.agent != null && this.agent.velocity.magnitude > 0.1f);
		if (this.moving)
		{
			float targetAngle = Mathf.Atan2(diff.x, diff.z) * 57.29578f;
			// Each frame the CPU turns 20% of the wrapped angle difference. For example, r_y 170
			// with a target of -170 gives a difference of -340, which wraps to 20, so r_y becomes
			// 174.
			float delta = this.adjustAngle(targetAngle - this.r_y);
			this.r_y += delta * 0.2f;
			base.transform.rotation = Quaternion.Euler(0f, this.r_y, 0f);
			if (!wasMoving)
			{
				this.target_point = this.move_target;
				this.moveStart();
			}
		}
		else if (wasMoving && this.attacking == ActionPlayer.Attacking.None && this.hp > 0)
		{
			this.anim_stop();
			this.rpc.RPC("anim_stop", PhotonTargets.Others, new object[0]);
		}
	}

	/// <summary>
	/// id + 1 indexes the four offsets, so id must be in the range -1 to 2, and -1 means the
	/// owner's own spot. Offsets are rotated by the camera's rotation. Without a camera the result
	/// is Vector3.zero.
	/// </summary>
	private Vector3 getGhostPosition(int id, Transform t)
	{
		if (this.acam == null)
		{
			return Vector3.zero;
		}
		Vector3[] offsets = new Vector3[]
		{
			new Vector3(0f, 0f, 0f),
			new Vector3(1f, 0f, -1f),
			new Vector3(-1f, 0f, -1f),
			new Vector3(0f, 0f, -1f)
		};
		Vector3 offset = offsets[id + 1];
		if (this.owner_scr.WeaponType == 3)
		{
			offset.z += 3f;
		}
		return t.position + Utility.rotateVector(offset, this.acam.transform.rotation);
	}

	/// <summary>
	/// Counts every listed player within 25 units, this one included if it is listed. It notes
	/// whether any player, or any nearby player, is below 60% HP, and whether a valid enemy is
	/// within 25 units.
	/// </summary>
	private void checkGhostSkill()
	{
		int nearPlayers = 0;
		bool anyHurt = false;
		bool nearHurt = false;
		Vector3 position = base.transform.position;
		List<ActionPlayer> players = this.game.getPlayers(this.stage);
		for (int i = players.Count; i-- > 0; )
		{
			ActionPlayer actionPlayer = players[i];
			if (!(actionPlayer == null))
			{
				float playerDistance = Vector3.Magnitude(position - actionPlayer.transform.position);
				if (playerDistance < 25f)
				{
					nearPlayers++;
					if (actionPlayer.getHpRate() < 0.6f)
					{
						nearHurt = true;
					}
				}
				if (actionPlayer.getHpRate() < 0.6f)
				{
					anyHurt = true;
				}
			}
		}
		bool enemyNear = false;
		if (this.enemies != null)
		{
			int count = this.enemies.Count;
			for (int j = 0; j < count; j++)
			{
				ActionEnemy actionEnemy = this.enemies[j];
				if (this.isValidEnemy(actionEnemy))
				{
					float enemyDistance = Vector3.Magnitude(position - actionEnemy.transform.position);
					if (enemyDistance < 25f)
					{
						enemyNear = true;
						break;
					}
				}
			}
		}
		// Decides per slot: an empty slot (id 0 or less) gets false. Arc heal needs any hurt
		// player, and HP recover needs a hurt player nearby. Types above 1000 need more than one
		// nearby player, debuff and range types need a near enemy, and all other types are
		// allowed. The result feeds cpuMagic.
		int skillCount = this.dparam.skill.Length;
		for (int k = 0; k < skillCount; k++)
		{
			bool useSkill = false;
			int skillId = this.dparam.skill[k];
			if (skillId > 0)
			{
				ARPG.Action.MagicParam magicParam = this.dparam.magic[k];
				ARPG.Action.Define.MagicType magicType = (ARPG.Action.Define.MagicType)magicParam.type;
				if (magicType == ARPG.Action.Define.MagicType.ArcHeal)
				{
					useSkill = anyHurt;
				}
				else if (magicType == ARPG.Action.Define.MagicType.HpRecover1)
				{
					useSkill = nearHurt;
				}
				else if (magicParam.type > 1000)
				{
					useSkill = (nearPlayers > 1);
				}
				else if (magicType == ARPG.Action.Define.MagicType.Stiff || magicType == ARPG.Action.Define.MagicType.PAtkDown || magicType == ARPG.Action.Define.MagicType.PDefDown || magicType == ARPG.Action.Define.MagicType.MAtkDown || magicType == ARPG.Action.Define.MagicType.MDefDown || magicType == ARPG.Action.Define.MagicType.RangeSingle || magicType == ARPG.Action.Define.MagicType.RangeMulti)
				{
					useSkill = enemyNear;
				}
				else
				{
					useSkill = true;
				}
			}
			this.cpuMagic[k] = useSkill;
		}
	}

	/// <summary>
	/// If hp_max is zero, the float division gives infinity or NaN instead of throwing.
	/// </summary>
	public float getHpRate()
	{
		return (float)this.hp / (float)this.hp_max;
	}

	/// <summary>
	/// Keeps a dead local player inert until something replaces the update.
	/// </summary>
	private void update_continue()
	{
	}

	/// <summary>
	/// Flattens the target to y = 0, records the direction from the current position and clears
	/// move_vec.
	/// </summary>
	private void setMoveTarget(Vector3 pos)
	{
		pos.y = 0f;
		this.move_target = pos;
		this.move_target_dir = pos - base.transform.position;
		this.move_vec = Vector3.zero;
	}

	/// <summary>
	/// Receives the owner's target without flattening it. Only a remote human also takes the sent
	/// heading. Before anim_played, it starts either idle or a move animation, split at 0.01 units.
	/// </summary>
	[RPC]
	private void setMoveTargetRPC(Vector3 pos, float ry)
	{
		this.move_target = pos;
		this.synch = true;
		if (this.isOtherPlayer())
		{
			this.r_y = ry;
		}
		if (this.started && !this.anim_played)
		{
			if (Vector3.Magnitude(this.move_target - base.transform.position) < 0.01f)
			{
				this.anim_stop();
			}
			else
			{
				this.anim_move(0, false);
			}
		}
	}

	private float getMoveSpeed()
	{
		// This is the distance for one frame, because it is scaled by delta_time. Charge-on or
		// super armor multiply it by hammar_move_spd.
		float speed = this.move_speed * this.escape_spd * this.delta_time;
		if (this.pstatus.isActive(ARPG.Action.Define.StatusUp.ChargeOn) || this.pstatus.isActive(ARPG.Action.Define.StatusUp.SuperArmor))
		{
			speed *= devparam.hammar_move_spd;
		}
		return speed;
	}

	private float move_player()
	{
		if (this.game.isPaused())
		{
			return 0f;
		}
		this.pos_xz = base.transform.position;
		Vector3 toTarget = this.move_target - base.transform.position;
		float magnitude = toTarget.magnitude;
		// Within 0.01 units of the target, a local mover stops its animation, pins the target to
		// where it stands and ends the move arrow.
		if (magnitude > 0.01f)
		{
			float moveSpeed = this.getMoveSpeed();
			this.pos_xz = Vector3.MoveTowards(this.pos_xz, this.move_target, moveSpeed);
			this.moving = true;
		}
		else if (this.moving && this.isLocalPlayer())
		{
			if (this.attacking == ActionPlayer.Attacking.None && this.hp > 0)
			{
				this.anim_stop();
				this.rpc.RPC("anim_stop", PhotonTargets.Others, new object[0]);
			}
			this.setMoveTarget(base.transform.position);
			if (this.move_arrow != null)
			{
				this.move_arrow.end();
			}
		}
		Vector3 rayOrigin = this.pos_xz;
		rayOrigin.y = 50f + base.transform.position.y;
		Vector3 direction = new Vector3(0f, -100f, 0f);
		Ray ray = new Ray(rayOrigin, direction);
		RaycastHit raycastHit = default(RaycastHit);
		float groundY = -200f;
		// Casts 100 units down from 50 units above to find ground. If it misses, a remote copy
		// keeps the last ground height. A local player is put back on last_pos, and after more
		// than 300 misses in a row it is reset to mStartPos.
		if (Physics.Raycast(ray, out raycastHit, 100f, 1024))
		{
			groundY = raycastHit.point.y;
			this.last_pos = this.pos_xz;
			this.last_pos.y = groundY;
			this.mNoGroundCount = 0;
		}
		else if (!this.isLocalPlayer())
		{
			groundY = this.last_pos.y;
			this.last_pos = this.pos_xz;
		}
		else
		{
			this.pos_xz = this.last_pos;
			this.pos_y = this.last_pos.y;
			this.setMoveTarget(this.last_pos);
			Dorbetor.Log.e("ActionPlayer.move_player not on the ground!! " + this.mNoGroundCount);
			this.mNoGroundCount++;
			if (this.mNoGroundCount > 300)
			{
				this.mNoGroundCount = 0;
				this.pos_xz = this.mStartPos;
			}
		}
		// The final height is always 0, and the ground hit only updates last_pos.
		this.pos_y = 0f;
		Vector3 position = new Vector3(this.pos_xz.x, this.pos_y, this.pos_xz.z);
		Vector3 delta = position - base.transform.position;
		delta.y = 0f;
		base.transform.position = position;
		if (this.attacking == ActionPlayer.Attacking.None && !this.damaged && magnitude > 0.01f)
		{
			// The local player or a CPU faces the locked-on enemy, or otherwise its movement
			// direction. A remote human keeps the r_y sent over RPC. Either way the rotation eases
			// 20% per frame.
			if (!this.isOtherPlayer())
			{
				if (this.acam.lockonEnemy != null)
				{
					this.r_y = Mathf.Atan2(this.acam.lockonEnemy.transform.position.x - base.transform.position.x, this.acam.lockonEnemy.transform.position.z - base.transform.position.z) * 57.29578f;
				}
				else
				{
					this.r_y = Mathf.Atan2(toTarget.x, toTarget.z) * 57.29578f;
				}
			}
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.Euler(0f, this.r_y, 0f), 0.2f);
		}
		this.move_vec = delta;
		this.move_vec.y = 0f;
		// Returns the distance to the target before this frame's step, not the step taken.
		this.move_distance = magnitude;
		return this.move_distance;
	}

	public void resetPos()
	{
		Dorbetor.Log.w("ActionPlayer.resetPos");
		base.transform.position = this.mStartPos;
	}

	private bool isOtherPlayer()
	{
		return !this.is_myplayer && this.is_player && !this.is_cpu;
	}

	/// <summary>
	/// Wraps the angle only once, so inputs must lie between -540 and 540. For example, 350 becomes
	/// -10.
	/// </summary>
	private float adjustAngle(float r)
	{
		if (r > 180f)
		{
			r -= 360f;
		}
		if (r < -180f)
		{
			r += 360f;
		}
		return r;
	}

	public bool Escaping
	{
		get
		{
			return this.escaping;
		}
	}

	private void escape_start(int i = 0)
	{
		Vector3 direction = this.vk.getDirection();
		// The direction is read before the guards, and an escape is refused while already
		// escaping, damaged or stiff.
		if (this.escaping || this.damaged || this.pstatus.Down.Stiff)
		{
			return;
		}
		// During an attack above Normal, or a delayed skill, escaping is allowed only in
		// update_magic and only once escape_ok_time has passed. The delegate check compares target
		// and method.
		if ((this.attacking > ActionPlayer.Attacking.Normal || this.delayed_skill) && (this.update_func != new ActionPlayer.UpdateFunc(this.update_magic) || this.escape_ok_time > ActionMain.Time_realtimeSinceStartup))
		{
			return;
		}
		TutorialCursor.get().Activate(TutorialCursor.ID.Escape, false);
		this.escape_v = direction;
		if (this.escape_v.magnitude < 0.01f)
		{
			this.escape_v = Utility.rotateVector(Vector3.forward, base.transform.rotation);
		}
		this.escape_v.Normalize();
		AnimationState animationState = this.anim[this.animc.escape];
		// With lock-on, a dot product of at least 0.9 toward the enemy keeps the forward dodge.
		// Above -0.5 it picks right or left by the stick's x, and anything lower uses the back
		// dodge.
		if (this.isMyPlayer() && this.acam.lockonEnemy != null)
		{
			Vector3 toEnemy = (this.acam.lockonEnemy.transform.position - base.transform.position).normalized;
			Vector3 escapeDir = this.escape_v.normalized;
			float dot = Vector3.Dot(toEnemy, escapeDir);
			if (dot < 0.9f)
			{
				Vector2 keyPos = this.vk.getKeyPos();
				animationState = ((dot > -0.5f) ? ((keyPos.x > 0f) ? this.anim[this.animc.escape_r] : this.anim[this.animc.escape_l]) : this.anim[this.animc.escape_b]);
			}
		}
		if (animationState == null)
		{
			Dorbetor.Log.e("Escape Error!");
			return;
		}
		// Cancels the attack before setting escaping, so attack_end runs on an attack state.
		this.attack_cancel = true;
		this.attack_end(true);
		this.escaping = true;
		if (this.game != null && this.isMyPlayer())
		{
			this.game.getApolloData().mEscapeCount++;
		}
		this.escape_startRPC(animationState.name, true);
		this.rpc.RPC("escape_startRPC", PhotonTargets.Others, new object[]
		{
			animationState.name,
			true
		});
		// escape_end is scheduled for the length of the chosen clip.
		float length = animationState.length;
		this.anim_dont_change = true;
		this.freeze = false;
		base.StartCoroutine(this.escape_end(length));
		this.se.Play(ARPG.Action.PlayerSE.ID.Escape, 0f, 1f);
	}

	/// <summary>
	/// Ignored during start_meeting. While on, speed is devparam.escape_speed * 4/3, and 1 when
	/// off.
	/// </summary>
	[RPC]
	private void escape_startRPC(string name, bool on)
	{
		if (this.start_meeting)
		{
			return;
		}
		this.escaping = on;
		if (on)
		{
			this.escape_anim_name = name;
			this.animPlay(name, true);
			if (this.animc != null)
			{
				this.animCrossFadeQueued(this.animc.idle, true);
			}
			this.escape_spd = devparam.escape_speed * 1.3333334f;
		}
		else
		{
			this.escape_spd = 1f;
		}
	}

	/// <summary>
	/// In the clip's last 1/6 second, mIsEscapeStop zeroes dodge input. If the escape is still
	/// active, the update is parked for escape_stiff seconds and then cancel_escape runs. An escape
	/// already cancelled just ends.
	/// </summary>
	private global::System.Collections.IEnumerator escape_end(float t)
	{
		this.mIsEscapeStop = false;
		yield return new WaitForSeconds(t - 0.16666667f);
		this.mIsEscapeStop = true;
		yield return new WaitForSeconds(0.16666667f);
		if (!this.escaping)
		{
			yield break;
		}
		this.anim_dont_change = false;
		this.set_update(new ActionPlayer.UpdateFunc(this.update_nop));
		yield return new WaitForSeconds(devparam.escape_stiff);
		this.cancel_escape();
		yield break;
	}

	/// <summary>
	/// Acts only if still escaping. It restores speed, update and move animation, and sends other
	/// clients an empty name with false.
	/// </summary>
	private void cancel_escape()
	{
		if (this.escaping)
		{
			this.escaping = false;
			this.escape_spd = 1f;
			this.reset_update_player();
			this.move_anim = -1;
			this.setMoveAnimation();
			this.rpc.RPC("escape_startRPC", PhotonTargets.Others, new object[]
			{
				string.Empty,
				false
			});
		}
	}

	/// <summary>
	/// The checks run in order: stiff blocks everything, disabled keys still settle the position,
	/// damage blocks, the menu zeroes input, and attacks only finish their current move. Confusion
	/// inverts the input, and input below the 0.16 dead zone counts as none.
	/// </summary>
	private void update_player_virtualkey()
	{
		if (this.pstatus.Down.Stiff)
		{
			return;
		}
		if (this.vk_disabled)
		{
			this.setMoveTarget(base.transform.position);
			this.move_player();
			return;
		}
		if (this.damaged)
		{
			return;
		}
		Vector3 input = this.vk.getDirection();
		if (this.game.isShowMenu())
		{
			input = Vector3.zero;
		}
		if (this.attacking != ActionPlayer.Attacking.None)
		{
			this.move_player();
			return;
		}
		if (this.escaping)
		{
			input = (this.mIsEscapeStop ? Vector3.zero : this.escape_v);
		}
		if (this.pstatus.Down.Confuse)
		{
			input = -input;
		}
		this.input_move = this.vk.isKeyStart();
		float radius = 0.6f;
		float moveSpeed = this.getMoveSpeed();
		float magnitude = input.magnitude;
		if (magnitude < 0.16f)
		{
			input = Vector3.zero;
		}
		input.Normalize();
		// The target is one frame's step in the input direction. A sphere cast of radius 0.6 at
		// height 1, with the mask chosen by mIgnoreColli, tests that step.
		this.setMoveTarget(base.transform.position + input * moveSpeed);
		int layer = (!this.mIgnoreColli) ? move_layer_mask : move_layer_mask_stage;
		Vector3 from = base.transform.position;
		Vector3 target = this.move_target;
		for (int i = 0; i < 1; i++)
		{
			RaycastHit raycastSphere = this.checkRaycastSphere(from, target, radius, 1f, layer);
			if (raycastSphere.collider == null)
			{
				break;
			}
			Vector3 point = raycastSphere.point;
			point.y = 0f;
			// Pushes the blocked target back out along the hit normal, then rebuilds a step of
			// moveSpeed without the part that points into the wall, so the player slides along it.
			Vector3 offset = target + (point - target).normalized * radius - point;
			offset.y = 0f;
			float dot = Vector3.Dot(raycastSphere.normal, offset.normalized);
			target += raycastSphere.normal * offset.magnitude * -dot;
			target.y = 0f;
			dot = Vector3.Dot(raycastSphere.normal, (target - from).normalized);
			target = from + (target - from).normalized * moveSpeed + raycastSphere.normal * -dot * moveSpeed;
			this.setMoveTarget(target);
		}
		this.move_player();
		if (this.moving)
		{
			if (magnitude < 0.16f)
			{
				if (this.attacking == ActionPlayer.Attacking.None && this.hp > 0)
				{
					this.anim_stop();
					this.rpc.RPC("anim_stop", PhotonTargets.Others, new object[0]);
				}
			}
			else
			{
				this.setMoveAnimation();
			}
		}
		else if (magnitude > 0.16f)
		{
			this.setMoveAnimation();
		}
	}

	/// <summary>
	/// Casts a flat ray at height h. A ray shorter than 1 starts further back so its length is 1.
	/// For example, at distance 0.3 the start moves back 0.7.
	/// </summary>
	private RaycastHit checkRaycast(Vector3 from, Vector3 to, float h = 1, int layer = 33792)
	{
		RaycastHit result = default(RaycastHit);
		from.y = h;
		to.y = h;
		Vector3 direction = to - from;
		float distance = direction.magnitude;
		if (distance < 1f)
		{
			float back = 1f - distance;
			from -= direction.normalized * back;
			distance = 1f;
		}
		Ray ray = new Ray(from, direction);
		Physics.Raycast(ray, out result, distance, layer);
		return result;
	}

	/// <summary>
	/// Casts a flat sphere at height h with no minimum length. A null collider in the returned hit
	/// means nothing was struck.
	/// </summary>
	private RaycastHit checkRaycastSphere(Vector3 from, Vector3 to, float rad, float h = 1, int layer = 33792)
	{
		RaycastHit result = default(RaycastHit);
		from.y = h;
		to.y = h;
		Vector3 direction = to - from;
		float maxDistance = direction.magnitude;
		Ray ray = new Ray(from, direction);
		Physics.SphereCast(ray, rad, out result, maxDistance, layer);
		return result;
	}
}
