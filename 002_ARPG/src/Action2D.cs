/*
 * Drives the in-game 2D UI layer of a dungeon action game and its post-dungeon meeting room,
 * acting as a scene-wide singleton reached through get(). Awake caches child widgets, registers
 * button handlers and hides the player panels; setName later binds network user ids to the four
 * player slots through the a2p dictionary, and most per-player calls are routed through that map.
 * Button presses arrive through ButtonDown/ButtonUp, which look up a per-button ButtonEvent and
 * honour a tutorial lock that admits a single button. Update polls screen width, the download
 * indicator, the exit-button timer and the queued "good" animations. endDungeon and then
 * startMeetingRoom switch the layer from dungeon HUD to meeting room.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ARPG.Action.Define;

public class Action2D : UnityEngine.MonoBehaviour {
	//-------------------------------------------------
	//  ゲームで使用するボタンについての定義
	public enum Button {
		None = 0,
		Attack,//デフォルト攻撃
		Skill1,//スキル１
		Skill2,//スキル２
		Skill3,//スキル３（予定）
		Item,//アイテム
		Camera,//カメラ移動
		Menu,
		Chat,
		ContinueY,
		ContinueN,
		Retire,
		Item1,
		Item2,
		Item3,
		ChatPreset1,
		ChatPreset2,
		ChatPreset3,
		ChatPreset4,
		ChatPreset5,
		ChatPreset6,
		ChatPreset7,
		ChatPreset8,
		ChatPreset9,
		ChatPreset10,
		MeetingRestart,
		MeetingItem,
		MeetingExit,
		MeetingFriend1,
		MeetingFriend2,
		MeetingFriend3,
		MeetingGood1,
		MeetingGood2,
		MeetingGood3,
		Escape,
		OpenBattleLog,
		CloseBattleLog,
		ResetPos,//カメラリセット

		Num,

		/// <summary>
		/// Pad and LockOn are explicitly placed above Num (40 and 41), so pressing them can still
		/// clear a tutorial lock but never runs a registered handler.
		/// </summary>
		Pad = 40,
		LockOn,//ロックオン（使いません！）
	};
	//  ゲームで使用するボタンイベントについての定義
	//-------------------------------------------------

	//-------------------------------------------------
	//  ゲームのモード
	public enum Mode {
		Dungeon = 0,
		Meeting,
	};
	//  ゲームのモード
	//-------------------------------------------------

	//-------------------------------------------------
	//  ボタンイベント
	public class ButtonEvent {
		/// <summary>
		/// Binds a handler to a fixed int chosen at registration, so one method such as sendGood
		/// can serve several buttons, each passing its own slot index.
		/// </summary>
		public delegate void callback(int n);
		private callback cb;
		private int  param;
		public ButtonEvent(callback c, int p) {
			cb = c;
			param = p;
		}
		public void exec() {
			cb(param);
		}
	};
	//  ボタンイベント
	//-------------------------------------------------

	//-------------------------------------------------
	//  タッチレイアウト
	public UnityEngine.Camera	cam;
	public UnityEngine.GameObject 	panel;
	public UnityEngine.GameObject	meeting;
	public UnityEngine.GameObject[]	player;
	public UnityEngine.GameObject 	cont;
	public UnityEngine.GameObject 	clr;
	public UnityEngine.GameObject 	critical;
	public UnityEngine.GameObject 	bosswarning;
	public UnityEngine.GameObject 	gateopen;
	public UnityEngine.GameObject	damaged;
	public UnityEngine.GameObject 	gameover;
	public UnityEngine.GameObject 	timeup;
	public UnityEngine.GameObject	time_disp;
	public UnityEngine.GameObject	time_base;
	public UnityEngine.GameObject	map;
	public UnityEngine.GameObject	attack;
	public UISprite attack_icon;
	public UnityEngine.GameObject	skill1;
	public UnityEngine.GameObject	skill2;
	public UnityEngine.GameObject	treasure;
	public UnityEngine.GameObject	menu;
	public UnityEngine.GameObject	prog;
	public UnityEngine.GameObject[]	boss;
	public UnityEngine.GameObject	item;
	public UnityEngine.GameObject	retire;
	public UnityEngine.GameObject[] items;
	public UnityEngine.GameObject[] damage_num;
	public UnityEngine.GameObject	chat_window;
	public UnityEngine.GameObject	chat_input;
	public UnityEngine.GameObject	meeting_restart;
	public UnityEngine.GameObject[]	meeting_player;
	public UISprite[]		meeting_friend_req;
	public UISprite[]		meeting_good;
	public UnityEngine.GameObject[]	meeting_gachaP;
	private UnityEngine.GameObject[]	gachaP_3d_anim;
	public UnityEngine.GameObject    moribund;
	public UnityEngine.Transform	center;
	public UnityEngine.Transform meeting_bottom;
	private UnityEngine.Transform mPraiseDetailTran;
	public UnityEngine.Transform[] meeting_chat;
	public UnityEngine.GameObject state_info;
	public UnityEngine.GameObject area_num;
	public UnityEngine.GameObject m_goConnect;

	/// <summary>
	/// Holds the screen size last used for layout; starting at zero makes the first Update always
	/// run the aspect adjustment.
	/// </summary>
	private UnityEngine.Vector2 scr = UnityEngine.Vector3.zero;
	/// <summary>
	/// Added to the position returned by a damage number to place the critical banner beside it;
	/// dispDamage then forces x to 0.
	/// </summary>
	private UnityEngine.Vector3 critical_offset = new UnityEngine.Vector3(170.4f, 64.0f, 0.0f);

	//  タッチレイアウト
	//-------------------------------------------------

	private float mGoodTimer = float.MaxValue;
	private List<GoodSequence> mGoodSequence = new List<GoodSequence>();
	/// <summary>
	/// One queued "good" effect: the player slot to animate, the delay after the previous step, the
	/// chat bubble text and an optional voice key.
	/// </summary>
	private class GoodSequence {
		public int mIdx;
		public float mDelay = float.MaxValue;
		public string mMsg;
		public string mVoice;

		public GoodSequence(int idx, string msg, float time, string voice)
		{
			mIdx = idx;
			mDelay = time;
			mMsg = msg;
			mVoice = voice;
		}
	}

	//-------------------------------------------------
	//  唯一のデータにアクセスするため
	private static Action2D instance;
	/// <summary>
	/// Static, so it is shared by every instance; Awake resets it to -1 so getBossID starts over
	/// for each UI root.
	/// </summary>
	private static int boss_id = -1;
	public static Action2D get() {
		return instance;
	}
	//  唯一のデータにアクセスするため
	//-------------------------------------------------
	private void setMode(Mode mode) {
		// Walks player.Length but indexes player_script; Awake builds player_script with the same
		// length, so this relies on Awake having run.
		for(int i = player.Length, j = 0; j < i; ++j) {
			player_script[j].setMode(mode);
		}
	}

	//-------------------------------------------------
	//  ゲーム開始時の初期化処理
	void Awake() {

		// Every Action2DButton under this root, including inactive ones, is pointed at this object
		// when it has no target of its own, so their presses reach ButtonDown/ButtonUp here.
		GamepadInput.Start(transform);
		Action2DButton[] b = transform.GetComponentsInChildren<Action2DButton>(true);
		for(int i = 0, n = b.Length; i < n; ++i) {
			if(b[i].action2D == null) b[i].action2D = gameObject;
		}
		//	会議ルーム初期化
		UnityEngine.Transform meetingRoom = ArpgExtensions.BrutalFind(transform, "Camera/Meeting_Image");
		if(meeting == null) {
			meeting = meetingRoom.gameObject;
		}

		if(meeting_bottom == null) {
			meeting_bottom = ArpgExtensions.BrutalFind(meetingRoom, "Bottom");
		}
		if(meeting_restart == null) {
			meeting_restart = ArpgExtensions.BrutalFind(meeting_bottom, "Restart").gameObject;
		}
		UnityEngine.Transform[] meeting_player_script = new UnityEngine.Transform[4];
		if(meeting_gachaP == null || meeting_gachaP.Length == 0) {
			meeting_gachaP = new UnityEngine.GameObject[4];
		}
		// The four meeting slots are Player1..Player4; slot 0 is the local player and slots 1 to 3
		// are the other party members.
		for(int i = 0; i < 4; ++i) {
			meeting_player_script[i] = ArpgExtensions.BrutalFind(meetingRoom, "Bottom/Players/Player" + (i + 1));
		}
		for(int i = 0, n = 4; i < n; i++) {
			UnityEngine.Transform player = ArpgExtensions.BrutalFind(meeting_player_script[i], "text");
			player.gameObject.SetActive(false);
            
			//退出ボタン用吹き出し
			UnityEngine.Transform exitWindow = ArpgExtensions.BrutalFind(meeting_player_script[i], "ExitInfor", false);
			if (exitWindow != null) {
				exitWindow.BrutalFind("Label").GetComponent<UILabel>().text = TextResSwapper.GetMsgOrg("ActionExitInfoAction");
				exitWindow.gameObject.SetActive(true);
			}

			meeting_gachaP[i] = ArpgExtensions.BrutalFind(meeting_player_script[i], "GetInfor").gameObject;
			meeting_gachaP[i].SetActive(false);
		}

		mPraiseDetailTran = ArpgExtensions.BrutalFind(meetingRoom, "PraiseDetail");
		mPraiseDetailTran.gameObject.SetActive(false);

		if(meeting_player == null || meeting_player.Length == 0) {
			meeting_player = new UnityEngine.GameObject[4];
		}
		if(meeting_player[0] == null) {
			for(int i = 0, n = meeting_player.Length; i < n; ++i) {
				meeting_player[i] = meeting_player_script[i].gameObject;
			}
		}
		if(meeting_friend_req == null || meeting_friend_req.Length == 0) {
			meeting_friend_req = new UISprite[3];
		}
		if(meeting_friend_req[0] == null) {
			for(int i = 0, n = meeting_friend_req.Length; i < n; ++i) {
				// Friend-request and good buttons exist only for the other players, so array index
				// i maps to meeting slot i + 1; meeting_friend_req[0] belongs to Player2.
				meeting_friend_req[i] = ArpgExtensions.BrutalFind(meeting_player_script[i + 1], "btn")
											.GetComponent<UISprite>();
			}
		}
		if(meeting_good == null || meeting_good.Length == 0) {
			meeting_good = new UISprite[3];
		}
		if(meeting_good[0] == null) {
			for(int i = 0, n = meeting_good.Length; i < n; ++i) {
				meeting_good[i] = ArpgExtensions.BrutalFind(meeting_player_script[i + 1], "btnGood")
											.GetComponent<UISprite>();
			}
		}
		if(meeting_gachaP == null || meeting_gachaP.Length == 0) {
			meeting_gachaP = new UnityEngine.GameObject[4];
		}
		if(meeting_gachaP[0] == null) {
			for(int i = 0, n = meeting_gachaP.Length; i < n; ++i) {
				meeting_gachaP[i] = ArpgExtensions.BrutalFind(meeting_player_script[i], "GetInfor").gameObject;
				meeting_gachaP[i].SetActive(false);
			}
		}
		if(meeting_chat == null || meeting_chat.Length == 0) {
			meeting_chat = new UnityEngine.Transform[4];
		}
		if(meeting_chat[0] == null) {
			for(int i = 0, n = meeting_chat.Length; i < n; ++i) {
				meeting_chat[i] = ArpgExtensions.BrutalFind(meeting_player_script[i], "text");
				meeting_chat[i].gameObject.SetActive(false);
			}
		}
		// The meeting room starts hidden and the dungeon HUD visible; startMeetingRoom reverses
		// this.
		meeting.SetActive(false);
		panel.SetActive(true);
		boss_id = -1;
		gameObject.name = "UI Root (2D)";
		instance = this;

		// With fallThrough set, NGUI sends touches that hit no other widget to this object, which
		// is how OnClick, OnPress and OnDrag below receive screen taps and camera drags.
		UICamera.fallThrough = gameObject;
		main = ActionMain.getInstance();

		acont = cont.GetComponent<ActionContinue>();
		amenu = menu.GetComponent<Action2DMenu>();
		aprog = prog.GetComponent<Action2DProgress>();
		mTimeLabel = time_disp.GetComponent<UILabel>();
		mTimeAlpha = time_disp.GetComponent<TweenAlpha>();
		mTimeScale = time_disp.GetComponent<TweenScale>();
		mp = map.GetComponent<Action2DMap>();

		sk = new Action2DSkillButton[2];
		sk[0] = skill1.GetComponentInChildren<Action2DSkillButton>();
		sk[1] = skill2.GetComponentInChildren<Action2DSkillButton>();
		st = treasure.GetComponent<UISprite>();

		int n0 = items.Length;
		it = new Action2DItem[n0];
		for(int i = 0; i < n0; ++i) {
			it[i] = items[i].GetComponent<Action2DItem>();
		}

		// dm is used as a ring buffer of damage-number widgets; dm_cnt is the next one to reuse.
		dm_cnt = 0;
		dm_num = damage_num.Length;
		dm = new Action2DDamage[dm_num];
		for(int i = 0; i < dm_num; ++i) {
			dm[i] = damage_num[i].GetComponent<Action2DDamage>();
		}
		n0 = player.Length;
		player_script = new Action2DPlayer[n0];
		// Every player panel starts inactive; setName activates one through getPlayer when a user
		// is assigned to it, and removePlayer deactivates it so the slot can be reused.
		for(int i = 0; i < n0; ++i) {
			UnityEngine.GameObject po = player[i];
			Action2DPlayer ps = po.GetComponent<Action2DPlayer>();
			player_script[i] = ps;
			po.SetActive(false);
		}
		a2p = new System.Collections.Generic.Dictionary<string, Action2DPlayer>();
		initButtonEvent();
		result = new Action2D.Result();

		bg = new Action2DBoss[2];
		bg[0] = boss[0].GetComponent<Action2DBoss>();
		bg[1] = boss[1].GetComponent<Action2DBoss>();

		acw = chat_window.GetComponent<Action2DChatWindow>();

		player_name = new System.Collections.Generic.Dictionary<string, string>();

		UnityEngine.Transform tran = critical.transform;
		n0 = tran.childCount;
		critical_tween = new List<UITweener>();
		for(int i = 0; i < n0; ++i) {
			// Tweeners from every child of the critical banner are collected, while only the first
			// child's Animation is kept for playback.
			UITweener[] as0 = tran.GetChild(i).GetComponents<UITweener>();
			for(int j = 0, m = as0.Length; j < m; ++j) {
				critical_tween.Add(as0[j]);
			}
		}
		critical_anim = tran.GetChild(0).animation;

		damaged_tween = damaged.transform.GetChild(0).GetComponent<UITweener>();
		if(main.isTutorial()) {
			tutorial.init();
			// Early in the tutorial the retire button is hidden.
			if(UserStatus.GetInstance().playerBasic.tutorialStep < 15) {
				retire.SetActive(false);
			}
		}
		anim_moribund = moribund.animation["MoribundMask"];

		setButtonDownEvent(Action2D.Button.Menu, openMenu);
		setButtonDownEvent(Action2D.Button.Chat, openChat);
		// The params 1..3 are player slot indices, matching player[id] and meeting_friend_req[id -
		// 1] in sendFriendRequest.
		setButtonDownEvent(Action2D.Button.MeetingFriend1, sendFriendRequest, 1);
		setButtonDownEvent(Action2D.Button.MeetingFriend2, sendFriendRequest, 2);
		setButtonDownEvent(Action2D.Button.MeetingFriend3, sendFriendRequest, 3);
		setButtonDownEvent(Action2D.Button.MeetingGood1, sendGood, 1);
		setButtonDownEvent(Action2D.Button.MeetingGood2, sendGood, 2);
		setButtonDownEvent(Action2D.Button.MeetingGood3, sendGood, 3);
		// The handler ignores its int argument, so the 3 passed here has no effect.
		setButtonDownEvent(Action2D.Button.OpenBattleLog, OpenBattleLog, 3);
		setButtonDownEvent(Action2D.Button.CloseBattleLog, CloseBattleLog, 3);
		setMode(Mode.Dungeon);
	}
	void OnDestroy() {
		StopAllCoroutines();
	}
	void Start() {
		// The UI camera stays off until the map finishes loading; if mapLoaded ran before Start
		// this turns it on immediately, otherwise mapLoaded does it later.
		cam.enabled = map_loaded;
		acam = ActionCamera.getInstance();
		updateAreaNum();
	}
	public void mapLoaded() {
		cam.enabled = map_loaded = true;
	}
	private Action2D.Result	result;
	private ActionContinue 	acont;
	private Action2DMenu	amenu;
	private Action2DProgress	aprog;
	private UILabel			mTimeLabel;
	private TweenAlpha		mTimeAlpha;
	private TweenScale		mTimeScale;
	private Action2DSkillButton[]	sk;
	private Action2DItem[]	it;
	private Action2DMap		mp;
	private Action2DDamage[]	dm;
	private UISprite		st;
	private Action2DPlayer[] 	player_script;
	private System.Collections.Generic.Dictionary<string,Action2DPlayer>	a2p;
	private System.Collections.Generic.Dictionary<string,string>	player_name;
	private System.Collections.Generic.Dictionary<Action2D.Button,Action2D.ButtonEvent>	btn_down;
	private System.Collections.Generic.Dictionary<Action2D.Button,Action2D.ButtonEvent>	btn_up;
	private Action2DBoss[]	bg;
	private List<UITweener> 	critical_tween;
	private UnityEngine.Animation critical_anim;
	private UITweener		damaged_tween;
	private int 		dm_num;
	private int 		dm_cnt;
	private Action2DChatWindow	acw;
	public Action2DTutorial	tutorial;
	private ActionPlayer	aplayer;
	private UnityEngine.AnimationState anim_moribund;

	public Action2DComboTiming combo;

	//  唯一のデータにアクセスするため
	//-------------------------------------------------

	ActionMain	main;
	int			weapon_sub_type;
	bool		cleared;
	bool		map_loaded;
	/// <summary>
	/// Layout is recomputed only when the width changes; a height-only change with the same width
	/// is not picked up.
	/// </summary>
	void setScreenAspect() {
		float width = UnityEngine.Screen.width;
		//解像度が変わっていたら
		if(width != scr.x) {
			scr = new UnityEngine.Vector2(width, UnityEngine.Screen.height);
			// A 16:9 screen gives adjust 1; a 4:3 screen gives 1.3333 / 1.7778 = 0.75, shrinking
			// the meeting bottom bar and praise panel to three quarters.
			float adjust = scr.x / scr.y / 1.7777778f;		//1.25 -> 16:10, 1.3333333 -> 16: 9
			meeting_bottom.localScale = new UnityEngine.Vector3(adjust, adjust, 1.0f);

			mPraiseDetailTran.localScale = new UnityEngine.Vector3(adjust, adjust, 1.0f);

			// For 4:3, ccc = 0.75 * 0.75 * 0.9 = 0.50625, so the chat bubbles sit at y = 150 /
			// 0.50625 ≈ 296; for 16:9, ccc = 0.9 and y ≈ 167.
			float ccc = adjust * adjust * 0.9f;
			UnityEngine.Vector3 offset = new UnityEngine.Vector3(0, 150f / ccc, 0f);
			for (int i = 0, n = meeting_chat.Length; i < n; i++) {
				meeting_chat[i].localPosition = offset;
			}

		}
	}

	void Update() {
		bool is_downloading = AssetbundleLoader2.getInstance().isDownloading();
		// The connecting indicator is toggled only when its state differs, avoiding a SetActive
		// call every frame.
		if (m_goConnect != null && m_goConnect.activeSelf != is_downloading) {
			m_goConnect.SetActive(is_downloading);
		}

		// startMeetingRoom arms this timer and greys the exit button; once it passes, the button
		// turns white and the timer is parked at float.MaxValue so this runs once.
		if (mExitBtnshowTimer < UnityEngine.Time.time) {
			mExitBtnshowTimer = float.MaxValue;
			mExitBtnGo.GetComponent<UIButton>().defaultColor = UnityEngine.Color.white;
		}

		setScreenAspect();
		playGoodStep();
	}

	public void initStage(string map_file, float map_scale, string title, string progress, float t) {
		mp.initStage(map_file, map_scale);
		aprog.setText(title, progress);
		// The progress part is wrapped in NGUI's [FFFF00] colour tag, so it shows in yellow after
		// two spaces.
		amenu.stage.text = string.Format(
			"{0}  [FFFF00]{1}",
			title,
			progress
		);
		// The progress banner stays visible for t seconds, then hides.
		StartCoroutine(active_timer(prog, t));
	}
	public void setPlayer(ActionPlayer p) {
		aplayer = p;
		// The stored weapon type also picks skill icons in setSkill, so setPlayer should run
		// before setSkill; 1 gives the sword icon, 2 the hammer, any other value the rod.
		weapon_sub_type = p.WeaponType;
		attack_icon.spriteName = (weapon_sub_type == 1 ?
									"ActionIcon_sword" :
									weapon_sub_type == 2 ?
									"ActionIcon_hammer" : "ActionIcon_rod");
	}
	/// <summary>
	/// Assigns a user to a player panel and records it in a2p and player_name. The local player
	/// always uses slot 0; others take the first inactive slot among 1..3. A ghost is dropped once
	/// four users are registered. A returning non-ghost user reuses their old panel, and when four
	/// are registered a ghost's panel is taken over; either way the old key is removed so the Add
	/// below can re-add it.
	/// </summary>
	public void setName(string name, string user_id, bool mine, bool ghost, string icon, int level, int actor_score, ActionPlayer a_p) {

		Action2DPlayer ins = null;
		if (mine) {
			ins = getPlayer(player[0]);
		} else {
			int cnt = a2p.Count;
			if(ghost) {
				if(cnt >= 4) {
					return;
				}
			} else {
				string key = null;   
				foreach (var iter in a2p) {
					if (iter.Key == user_id) {
						key = iter.Key;
						ins = iter.Value;
						break;
					}
				}
				if(key == null && cnt >= 4) {
					foreach(var iter in a2p) {
						Action2DPlayer a2d = iter.Value;
						if(a2d.isGhost()) {
							key = iter.Key;
							ins = iter.Value;
							break;
						}
					}
				}
				if(key != null) {
					a2p.Remove(key);
					player_name.Remove(key);
				}
			}
			if(ins == null) {

				for (int i = 1; i < 4; i++) {
					UnityEngine.GameObject obj = player[i];
					if (!obj.activeSelf) {
						ins = getPlayer(obj);
						break;
					}
				}
			}

		}
		if(ins != null) {
			// Passed as true only for another player's non-ghost entry.
			bool isTutorial = !mine && !ghost;
			ins.setName(name, user_id, ghost, icon, level, actor_score, isTutorial, a_p);
			a2p.Add(user_id, ins);
			player_name.Add(user_id, name);
		}
	}
	public void setName(string name, string id) {
		if(!a2p.ContainsKey(id)) {
			return;
		}
		a2p[id].setName(name);
	}

	public void startMeetingRoom(UnityEngine.Transform meetingRoomTrain, UnityEngine.Transform meetingImageTran, string id, UnityEngine.Vector3 modelPos,
									ActionSettings.Result.PlayerInfo maxInfo, ActionSettings.Result.PlayerInfo myInfo) {
		a2p[id].startMeetingRoom(meetingRoomTrain, meetingImageTran, modelPos, maxInfo, myInfo);
	}
	public void enterResult(string id) {
		a2p[id].enterResult();
	}
	public void enterMeetingRoom(int level, string id) {
		a2p[id].enterMeetingRoom(level);
	}

	/// <summary>
	/// Activates the panel and runs its Awake by hand when it has not woken yet, since an object
	/// enabled in the same frame may not have had Awake called before its fields are used. Note
	/// that every caller therefore leaves the slot active.
	/// </summary>
	private Action2DPlayer getPlayer(UnityEngine.GameObject pl) {
		pl.SetActive(true);
		Action2DPlayer ins = (Action2DPlayer)pl.GetComponent(typeof(Action2DPlayer));
		if(!ins.Awaked) {
			ins.Awake();
		}
		return ins;
	}
	public int get2dId(string id) {
		return a2p[id].id;
	}
	public void initPresetList(string[][] list) {
		acw.initPresetList(list);
	}
	public void setPlayerStatusText(int id, string key, int val) {
		if(!a2p.ContainsKey(key)) {
			return;
		}
		a2p[key].setStatusText(id, val);
	}
	public void setPlayerStatusIcon(int val, string id) {
		if(!a2p.ContainsKey(id)) {
			return;
		}
		a2p[id].setStatusIcon(val);
	}
	public void removePlayer(string id) {
		if(!a2p.ContainsKey(id)) {
			return;
		}
		UnityEngine.GameObject obj = (UnityEngine.GameObject)a2p[id].gameObject;
		obj.SetActive(false);
		a2p.Remove(id);
		player_name.Remove(id);
	}
	public void updatePlayerPosition(UnityEngine.Vector3 pos, string id, bool active) {
		if(!a2p.ContainsKey(id)) {
			return;
		}
		// Moves and shows or hides only the floating name tag of that player, not the whole panel.
		UnityEngine.GameObject go = (UnityEngine.GameObject)a2p[id].chara_name;
		go.transform.position = pos;
		go.SetActive(active);
	}
	public void setHP(int val, int max, string id, bool once, bool mine) {
		if(!a2p.ContainsKey(id)) {
			return;
		}
		a2p[id].setHP(val, max, once);
		// Only the local player's HP drives the low-health overlay: below 40% it turns on, and its
		// animation speeds up as HP falls, e.g. 10% HP gives 1 + 0.3 * 10 = 4x speed, 0% gives 5x.
		if (mine)
		{
			float hpRatio = (float)val / (float)max;
			bool active = hpRatio < 0.4f;
			moribund.SetActive(active);
			if (active) {
				anim_moribund.speed = 1f + (0.4f - hpRatio) * 10f;
			}
		}
	}
	public void setSP(int val, int max, string id, bool once) {
		if(!a2p.ContainsKey(id)) {
			return;
		}
		a2p[id].setSP(val, max, once);
	}
	public void setIsTyping(string id, bool isTyping) {
		if (!a2p.ContainsKey(id)) {
			return;
		}
		a2p[id].setIsTyping(isTyping);
	}
	public void setChatMessage(string id, string msg, bool auto) {
		if(!a2p.ContainsKey(id)) {
			return;
		}
		a2p[id].setChatMessage(msg, auto);
		// Automatic messages appear only in the player's bubble; typed ones are also appended to
		// the chat log as "name:message".
		if(!auto) {
			acw.AddLogStr(string.Format("{0}:{1}", player_name[id], msg));
		}
	}
	public void setGhost(string id, bool ghost = true) {
		if(!a2p.ContainsKey(id)) {
			return;
		}
		a2p[id].setGhost(ghost);
	}
	//-------------------------------------------------
	//  制限時間関連
	private int last_time;
	private bool time_alpha;
	private bool time_scale;
	public void setTime(int val, bool start = false) {
		// A negative time means no limit, and the whole timer display is hidden.
		if(val < 0) {
			time_base.SetActive(false);
			return;
		}
		if(start) {
			mTimeLabel.color = UnityEngine.Color.white;
			mTimeLabel.effectColor = new UnityEngine.Color(0x50 / 255.0f, 0x50 / 255.0f, 0x50 / 255.0f);
			mTimeAlpha.enabled = false;
			mTimeScale.enabled = false;
			time_alpha = false;
			time_scale = false;
		}
		// Below 3 minutes the label turns orange and starts pulsing in alpha; below 1 minute it
		// turns red and adds a scale pulse. Because of the else, both cannot switch on in the same
		// call: a timer started at 50 gets alpha on the first call and scale on the next.
		if(val < 180 && !time_alpha) {
			mTimeLabel.color = new UnityEngine.Color(0xff / 255.0f, 0xaf / 255.0f, 0x00 / 255.0f);
			mTimeLabel.effectColor = new UnityEngine.Color(0x78 / 255.0f, 0x37 / 255.0f, 0x00 / 255.0f);
			mTimeAlpha.enabled = true;
			time_alpha = true;
		}
		else
		if(val < 60 && !time_scale) {
			mTimeLabel.color = new UnityEngine.Color(0xf0 / 255.0f, 0x32 / 255.0f, 0x32 / 255.0f);
			mTimeLabel.effectColor = new UnityEngine.Color(0x64 / 255.0f, 0x00 / 255.0f, 0x00 / 255.0f);
			mTimeScale.enabled = true;
			time_scale = true;
		}
		if(val != last_time) {
			mTimeAlpha.ResetToBeginning();
			mTimeScale.ResetToBeginning();
			mTimeAlpha.enabled = time_alpha;
			mTimeScale.enabled = time_scale;
		}
		int min = (val / 60);
		int sec = (val % 60);
		// Seconds are zero-padded, e.g. 125 shows as "2:05".
		mTimeLabel.text = System.String.Format("{0:d1}:{1:d2}", min, sec);
		last_time = val;
	}
	//-------------------------------------------------
	public void disableAttack() {
		attack.SetActive(false);
	}
	
	//-------------------------------------------------
	//  メニュー

	private void openMenu(int id) {
		// The menu will not open after the stage is cleared or when no object named MenuBtn exists
		// in the scene.
		if(main.isCleared()) {
			return;
		}
		if (UnityEngine.GameObject.Find("MenuBtn") == null) { 
			return;
		}
		amenu.Open(result);
		// ポーズ中のままにしておきたい
		main.setPause(true, false);
	}
	public void closeMenu() {
		amenu.Close();
	}
	/// <summary>
	/// The shared common window is closed only when insludeCommonWin is true; openTutorial passes
	/// false so a tutorial can open without closing it.
	/// </summary>
	public void closeWindows(bool insludeCommonWin = true) {
		if(insludeCommonWin) {
			var cw = MonoSingleton<CommonWindow>.GetInstance();
			if (cw.gameObject.activeSelf) {
				cw.Close();
			}
		}
		if(menu.activeSelf) {
			closeMenu();
		}
		if(chat_window.activeSelf) {
			chat_window.SetActive(false);
		}
	}
	public void openTutorial(int id, int btn = 0) {
		tutorial.Open(id);
		closeWindows(false);
		// A non-zero btn locks input to that single button until it is pressed; see ButtonDown and
		// clearDisabledButtons.
		if(btn != 0) disableOtherButton((Button)btn);
	}
	public bool isTutorialOpen(bool listens_to_canskip=true) {
		// With the default argument the tutorial counts as open only when it can also be skipped;
		// pass false to ignore canSkip.
		return tutorial.isOpen && (!listens_to_canskip || tutorial.canSkip);
	}
	public UnityEngine.Transform getParent() {
		return center;
	}

	//  メニュー
	//-------------------------------------------------

	private void openChat(int id) {
		chat_window.SetActive(!chat_window.activeSelf);
		SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch01");
	}

	private void sendFriendRequest(int id) {
		// id is a slot index 1..3, matching the button registration in Awake; the button sprite is
		// then switched to show the request was sent.
		int   p_id = getPlayer(player[id]).userId;
		main.setFriendRequest(p_id);

		UISprite spr = meeting_friend_req[id - 1];
		spr.spriteName = spr.gameObject.GetComponent<UIButton>().normalSprite = "Btn_Request";
	}

	/// <summary>
	/// Appends to the queue; if nothing is scheduled, the first entry fires after its own delay
	/// from now. Later entries are timed by playGoodStep from the moment the previous one fires.
	/// </summary>
	private void playGood(int idx, string msg, float time, string voice)
	{
		mGoodSequence.Add(new GoodSequence(idx, msg, time, voice));
		if (UnityEngine.Mathf.Approximately(mGoodTimer, float.MaxValue))
		{
			mGoodTimer = UnityEngine.Time.time + mGoodSequence[0].mDelay;
		}
	}
	private void playGoodStep()
	{
		//まだモデルが無いのなら抜ける
		if (gachaP_3d_anim == null)
		{
			return;
		}

		// Plays the head of the queue once its time has passed: optional voice, the panel's good
		// animation, the slot's 3D model effect (or just showing the model on first use) and a
		// 3-second chat bubble, then schedules the next entry relative to now or parks the timer
		// at float.MaxValue.
		if (mGoodTimer < UnityEngine.Time.time)
		{
			if (mGoodSequence.Count == 0)
			{
				return;
			}

			int idx = mGoodSequence[0].mIdx;
			UnityEngine.GameObject go = meeting_gachaP[idx];
			UnityEngine.GameObject model = gachaP_3d_anim[idx];

			if (mGoodSequence[0].mVoice != null)
			{
				ARPG.Action.PlayerSE.PlayActionVoice(mGoodSequence[0].mVoice, 1, 100);
			}

			getPlayer(player[idx]).meetingGood();

			go.SetActive(true);
			go.animation.Rewind();
			go.animation.Play();
			if (model.activeSelf)
			{
				UnityEngine.Transform fx = ArpgExtensions.BrutalFind(model.transform, "GoodEff/CharaEff");
				fx.particleSystem.Play();
			}
			else
			{
				model.SetActive(true);
			}
			Action2DChat act2DChat = meeting_chat[idx].GetComponent<Action2DChat>();
			act2DChat.setText(mGoodSequence[0].mMsg, false, 3.0f);

			mGoodSequence.RemoveAt(0);

			if (0 < mGoodSequence.Count)
			{
				mGoodTimer = UnityEngine.Time.time + mGoodSequence[0].mDelay;
			}
			else
			{
				mGoodTimer = float.MaxValue;
			}
		}

		//offlineの時は退点処理を挟む
		if (PhotonNetwork.offlineMode)
		{
			for (int i = 1; i < player_script.Length; i++)
			{
				player_script[i].exit();
			}
		}
	}

	/// <summary>
	/// idx is the target's slot 1..3. The local slot 0 shows "Good Job!" with the target's name at
	/// once, then the target's slot shows thanks with the local name 1 second later.
	/// </summary>
	private void sendGood(int idx) {
		string my_name = ArpgExtensions.BrutalFind(meeting_player[0], "base/name/Label").GetComponent<UILabel>().text;
		string he_name = ArpgExtensions.BrutalFind(meeting_player[idx], "base/name/Label").GetComponent<UILabel>().text;

		playGood(0, (he_name + "\n" + "Good Job!"), 0, "good");
		playGood(idx, (my_name + "\n" + "ありがとう！"), 1.0f, null);

		int id = getPlayer(player[idx]).userId;
		MonoSingleton<RequestManager>.GetInstance().RequestGoodData(id);

		//相手の内部IDでいいや
		string my_clientid = getPlayer(player[0]).userIdStr;
		string he_clientid = getPlayer(player[idx]).userIdStr;
		ActionRPC.getInstance().sendGood(my_clientid + "," + he_clientid);

		// After one good is sent all three good buttons change sprite and lose their handlers, so
		// further presses only log that no event is set.
		for (int i = 0, n = meeting_good.Length; i < n; ++i) {
			UISprite spr = meeting_good[i];
			spr.spriteName = spr.gameObject.GetComponent<UIButton>().normalSprite = "Btn_GoodRequest";
		}
		setButtonDownEvent(Action2D.Button.MeetingGood1, null, 0);
		setButtonDownEvent(Action2D.Button.MeetingGood2, null, 0);
		setButtonDownEvent(Action2D.Button.MeetingGood3, null, 0);

		SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_yes00");
		ARPG.Action.PlayerSE.PlayActionVoice("good", 1, 100);
	}

	/// <summary>
	/// Parses "senderId,receiverId" and animates both slots: the sender's slot gets "Good Job!"
	/// with the receiver's name, and 1 second later the receiver's slot gets thanks with the
	/// sender's name, with the "thank" voice only when the receiver is the local slot 0. Ids that
	/// match no slot leave that index at 0 and the name empty.
	/// </summary>
	public void getGood(string cids) {
		int pos = cids.IndexOf(",");
		if(pos == -1)
		{
			int num;
			if(int.TryParse(cids, out num) == true)
			{
				const string str = "古い仕様です。更新してください";
				playGood(0, str, 0, null);
				playGood(num, str, 1, null);
			}
			return;
		}
		string id1 = cids.Substring(0, pos);
		string id2 = cids.Substring(pos + 1);

		int idx1 = 0;
		int idx2 = 0;

		string my_name = string.Empty;
		string he_name = string.Empty;
		for (int i = 0, n = player.Length; i < n; ++i)
		{
			UnityEngine.GameObject obj = player[i];
			if (obj != null)
			{
				// getPlayer activates each slot it inspects, so this scan leaves every non-null
				// player panel active.
				Action2DPlayer ps = getPlayer(obj);
				string p_us_id = ps.userIdStr;
				if (p_us_id == id1)
				{
					idx1 = i;
					my_name = ArpgExtensions.BrutalFind(meeting_player[i], "base/name/Label").GetComponent<UILabel>().text;
				}
				else
				if (p_us_id == id2)
				{
					idx2 = i;
					he_name = ArpgExtensions.BrutalFind(meeting_player[i], "base/name/Label").GetComponent<UILabel>().text;
				}
			}
		}

		playGood(idx1, he_name + "\n" + "Good Job!", 0, null);
		playGood(idx2, my_name + "\n" + "ありがとう！", 1, (idx2 == 0 ? "thank" : null));
	}

	void OpenBattleLog(int i)
	{
		mPraiseDetailTran.gameObject.SetActive(true);
	}

	void CloseBattleLog(int i)
	{
		mPraiseDetailTran.gameObject.SetActive(false);
	}


	//-------------------------------------------------
	//  各種ダイアログ
	public void hide(bool flg = true) {
		panel.SetActive(!flg);
	}
	/// <summary>
	/// Opens the continue dialog with the current treasure result and pauses the game.
	/// </summary>
	public void countinue() {
		acont.Open(result);
		// ポーズ中のままにしておきたい
		main.setPause(true, false);
	}
	public void cancelCountinue() {
		acont.Close();
	}
	public void clear() {
		cleared = true;
		clr.SetActive(true);
		clean();
	}
	/// <summary>
	/// Hides the HUD and every overlay; clear calls this after setting cleared, which also keeps
	/// boss HP bars off afterwards.
	/// </summary>
	public void clean() {
		hide(true);
		time_up(false);
		closeWindows();
		moribund.SetActive(false);
		enableBossHP(0, false);
		enableBossHP(1, false);
	}
	public void time_up(bool flg = true) {
		timeup.SetActive(flg);
	}
	public void game_over() {
		menu.SetActive(false);
		cont.SetActive(false);
		gameover.SetActive(true);
		// After the game-over banner, all sound channels are stopped and a single sound effect
		// plays before GameOverEnd leaves the dungeon.
		ActionMain.getInstance().setPause(true, true);
		SoundManager   man=SoundManager.GetInstance();
		man.Stop(SoundManager.KEY_BGM);
		man.Stop(SoundManager.KEY_AMBIENT);
		man.Stop(SoundManager.KEY_SE);
		man.Stop(SoundManager.KEY_SE_LOOP);
		ActionSoundPlayer.get().StopLoop();
		man.PlayOneShot("Sound/SeSystem/sys_time_up01");
		StartCoroutine(GameOverEnd());
	}
	IEnumerator GameOverEnd() {
		// Counts with realtimeSinceStartup so the 3-second wait elapses regardless of
		// Time.timeScale, then unpauses and ends the dungeon as a failure.
		float t = UnityEngine.Time.realtimeSinceStartup + 3f;
		while(UnityEngine.Time.realtimeSinceStartup < t) {
			yield return 0;
		}
		ActionMain.getInstance().setPause(false);
		gameover.SetActive(false);
		main.endDungeon(false);
	}
	public void bossWarning(float t = 5) {
		StartCoroutine(active_timer(bosswarning, t));
	}
	/// <summary>
	/// Shows an object for t seconds; WaitForSeconds follows Time.timeScale.
	/// </summary>
	IEnumerator active_timer(UnityEngine.GameObject o, float t) {
		o.SetActive(true);
		yield return new UnityEngine.WaitForSeconds(t);
		o.SetActive(false);
	}
	public void gateOpen() {
		// Stopping and rewinding lets the gate animation replay from the start even if it is still
		// running from a previous call.
		gateopen.animation.Stop();
		gateopen.animation.Rewind();
		StartCoroutine(active_timer(gateopen, 3));
	}
	public void setWarpZone(UnityEngine.Vector3 pos) {
		StartCoroutine(warpZone(pos));
	}
	/// <summary>
	/// The warp marker is placed on the map 2 seconds after the call.
	/// </summary>
	IEnumerator warpZone(UnityEngine.Vector3 pos) {
		yield return new UnityEngine.WaitForSeconds(.5f);
		yield return new UnityEngine.WaitForSeconds(1.5f);
		mp.setWarpZone(pos);
	}

	//  各種ダイアログ
	//-------------------------------------------------

	//-------------------------------------------------
	//  スキル
	public void skillActive(int id, bool flg) {
	}
	public void setSkillValue(int id, float t) {
		Action2DSkillButton s = sk[id];
		s.setValue(t);
	}
	public void getTreasure(ARPG.Action.Define.TreasureRank rank, float t, bool is_mine) {
		// Every rank is counted in the result, but only SR and SSR show the rare-box banner.
		result.getTreasure(rank, is_mine);

		if (rank == ARPG.Action.Define.TreasureRank.SR 
			|| rank == ARPG.Action.Define.TreasureRank.SSR)
		{
			st.spriteName = rank == ARPG.Action.Define.TreasureRank.SR ? 
											"Dungeon_Text_RareBox_Get" : "Dungeon_Text_SRareBox_Get";
			StartCoroutine(active_timer(treasure, t));
		}
	}

	//  スキル
	//-------------------------------------------------

	//-------------------------------------------------
	//  アイテム

	int[] skill;
	public void activateVirtualKey(bool flg) {
		VirtualKey2.get().SetActive(flg);
		// Reapplies the last skill list; if setSkill was never given one, skill is null and
		// setSkill returns at once.
		if(flg) setSkill(skill);
	}
	/// <summary>
	/// Expects at least two entries. A skill id of 0 hides that button; a null list is ignored and
	/// the previous list stays stored.
	/// </summary>
	public void setSkill(int[] skills) {
		if(skills == null) return;

		skill = skills;
		UnityEngine.GameObject[] sk_btn = new UnityEngine.GameObject[] { skill1, skill2 };
		for(int i = 0; i < 2; ++i) {
			int si = skills[i];
			if(si == 0) {
				sk_btn[i].SetActive(false);
			}
			else {
				sk[i].setIcon(si, weapon_sub_type);
			}
		}
	}
	/// <summary>
	/// data must hold at least items.Length entries; a slot whose count or id is not positive is
	/// shown as empty with a count of 0.
	/// </summary>
	public void setItems(ActionPlayer.ItemData[] data) {
		for(int i = 0, n = items.Length; i < n; ++i) {
			ActionPlayer.ItemData d = data[i];
			if(d.num > 0 && d.id > 0) {
				it[i].setItem(d.id, d.num, d.name);
			}
			else {
				it[i].setNum(0);
			}
		}
	}
	public void setItemNum(int id, int num) {
		it[id].setNum(num);
	}

	//  アイテム
	//-------------------------------------------------

	//-------------------------------------------------
	//  ダメージ表示
	
	IEnumerator plusDamage(int add, int type, UnityEngine.Vector3 pos, float t, float scale) {
		// The bonus part appears 0.1 seconds after the main number, at the position the main
		// number returned.
		yield return new UnityEngine.WaitForSeconds(0.1f);
		dm[dm_cnt].show(add, type, false, pos, t, true, 0, scale);
		// Wraps around the pool, e.g. with 8 widgets index 7 becomes 8 % 8 = 0, so the oldest
		// number is reused.
		dm_cnt = (++dm_cnt % dm_num);
	}

	public void dispDamage(int val, int add, int type, bool crit, bool sp, UnityEngine.Vector3 pos, bool mine=true, float t=1) {
		// The local player's numbers are full size, enlarged to 1.3 for type 3 with a bonus part;
		// other players' numbers are shown at 0.65.
		float scale = (mine ? ((type == 3 && add > 0) ? 1.3f : 1.0f) : 0.65f);
		UnityEngine.Vector3 new_pos = dm[dm_cnt].show(val, type, sp, pos, t, false, add, scale);
		dm_cnt = (++dm_cnt % dm_num);
		if(add > 0) {
			StartCoroutine(plusDamage(add, type, new_pos, t, scale));
		}
		if(crit) {
			new_pos += critical_offset;
			new_pos.x = 0;
			critical.transform.localPosition = new_pos;
			critical.SetActive(true);
			critical_anim.Play();
		}
	}
	public void getDamaged() {
		damaged.SetActive(true);
		damaged_tween.enabled = true;
		damaged_tween.ResetToBeginning();
	}

	//  ダメージ表示
	//-------------------------------------------------

	public int getBossID() {
		if(boss_id >= 1) boss_id = 0;
		boss_id++;
		Dorbetor.Log.landatia(" Action2D.getBossID " + boss_id);
		return boss_id;
	}
	public void enableBossHP(int id, bool flg=true) {
		if(id < 0) return;
		// Once cleared, boss bars can only be hidden.
		if(cleared) flg = false;
		Dorbetor.Log.landatia(" Action2D.enableBossHP " + id + " " + flg);
		boss[id].SetActive(flg);
	}
	public void setBossHP(int id, int val, int max, bool once = false) {
		bg[id].setHP(val, max, once);
	}

	public void showComboTiming(int id, UnityEngine.Vector3 pos) {
		combo.show(id, pos);
	}
	/// <summary>
	/// Renamed so this root is no longer found under its dungeon name; startMeetingRoom renames it
	/// back.
	/// </summary>
	public void endDungeon() {

		// ダンジョンから会議ルームに
		// オブジェクト名を変更
		gameObject.name = "Action2D";
		setMode(Mode.Meeting);
		panel.SetActive(false);
	}
	private int meeting_num;
	private int restart_num;
	/// <summary>
	/// Prepares the meeting room: records the party size for restartReady, grabs the exit button
	/// and greys it for the saved exit delay (capped at 10 seconds, re-enabled by Update), hides
	/// the 3D character models and every player panel and praise field, then shows the meeting
	/// screen with chat input but without the restart button.
	/// </summary>
	public void startMeetingRoom(UnityEngine.Transform meetingRoomTran, out UnityEngine.Transform meetingImageTran, 
									System.Collections.Generic.List<ActionPlayer> actionPlayers, UnityEngine.Vector3[] modelPoses) {

		meeting_num = actionPlayers.Count;
		int n = meeting_player.Length;

		gameObject.name = "UI Root (2D)";

		meetingImageTran = ArpgExtensions.BrutalFind(gameObject.transform, "Camera/Meeting_Image");
		mExitBtnGo = ArpgExtensions.BrutalFind(meetingImageTran, "TopRight/Exit").gameObject;

		float exitTime = UnityEngine.Mathf.Min(Singleton<LocalSaveData>.GetInstance().action.exitTime, 10f);
		Dorbetor.Log.d("ExitTime:" + exitTime);
		mExitBtnshowTimer = UnityEngine.Time.time + exitTime;
		mExitBtnGo.GetComponent<UIButton>().defaultColor = UnityEngine.Color.gray;
		mExitBtnGo.GetComponent<UIButton>().hover = UnityEngine.Color.gray;

		// Creating this array is what allows playGoodStep to start playing queued good effects.
		gachaP_3d_anim = new UnityEngine.GameObject[4];
		for (int i = 0; i < 4; i++) {
			UnityEngine.Transform pl = ArpgExtensions.BrutalFind(meetingRoomTran, "Chara" + (i + 1));
			if (pl != null) {
				ArpgExtensions.BrutalFind(pl, "c_hum001b").gameObject.SetActive(false);
				gachaP_3d_anim[i] = pl.gameObject;
				pl.gameObject.SetActive(false);
			}
		}
		for (int i = 0; i < 4; i++) {
			UnityEngine.Transform pl = ArpgExtensions.BrutalFind(meetingImageTran, "Bottom/Players/Player" + (i + 1));
			pl.gameObject.SetActive(false);
		}
		for(int i = 0; i < n; ++i) {
			meeting_player[i].SetActive(false);

			UnityEngine.Transform plTran = ArpgExtensions.BrutalFind(mPraiseDetailTran, "Player" + (i + 1));
			UnityEngine.Transform atkTran = ArpgExtensions.BrutalFind(plTran, "AttackDamage");
			UnityEngine.Transform supportTran = ArpgExtensions.BrutalFind(plTran, "Support");
			UnityEngine.Transform healTran = ArpgExtensions.BrutalFind(plTran, "Recovery");

			ArpgExtensions.BrutalFind(plTran, "Name/Name").gameObject.SetActive(false);
			ArpgExtensions.BrutalFind(plTran, "Name/lv").gameObject.SetActive(false);
			ArpgExtensions.BrutalFind(plTran, "Total/Num").gameObject.SetActive(false);

			ArpgExtensions.BrutalFind(atkTran, "Num").gameObject.SetActive(false);
			ArpgExtensions.BrutalFind(atkTran, "PraiseIcon").gameObject.SetActive(false);
			ArpgExtensions.BrutalFind(atkTran, "LightEff").gameObject.SetActive(false);

			ArpgExtensions.BrutalFind(supportTran, "Num").gameObject.SetActive(false);
			ArpgExtensions.BrutalFind(supportTran, "PraiseIcon").gameObject.SetActive(false);
			ArpgExtensions.BrutalFind(supportTran, "LightEff").gameObject.SetActive(false);

			ArpgExtensions.BrutalFind(healTran, "Num").gameObject.SetActive(false);
			ArpgExtensions.BrutalFind(healTran, "PraiseIcon").gameObject.SetActive(false);
			ArpgExtensions.BrutalFind(healTran, "LightEff").gameObject.SetActive(false);
		}

		meeting.SetActive(true);
		meeting_restart.SetActive(false);
		chat_input.SetActive(true);
		
	}
	
	/// <summary>
	/// Counts the restart and forwards it to that player; ids not registered by setName are
	/// ignored.
	/// </summary>
	public void restart(string id, bool host) {
		if(!a2p.ContainsKey(id)) {
			return;
		}
		restart_num++;
		meeting_restart.SetActive(false);
		a2p[id].restart();
		skipMeeting();
	}

	public void enableRestart() {
	}

	private UnityEngine.GameObject mExitBtnGo;
	private float mExitBtnshowTimer = float.MaxValue;
	private string spriteName(int n) {
		return string.Format("Continue_Count_{0}", n);
	}
	/// <summary>
	/// Ready once the restart count reaches the party size recorded in startMeetingRoom, or
	/// otherwise when every slot's script reports it has restarted.
	/// </summary>
	private bool restartReady() {
		if(restart_num >= meeting_num) {
			return true;
		}
		for(int i = 0, n = meeting_player.Length; i < n; ++i) {
			Action2DPlayer ps = player_script[i];
			if(!ps.isRestarted()) {
				return false;
			}
		}
		return true;
	}
	private void skipMeeting() {
		if(restartReady()) {
		}
	}
	public void exit(string id) {
		if(!a2p.ContainsKey(id)) {
			return;
		}
		a2p[id].exit();
	}
	
	//-------------------------------------------------
	//  ボタンイベントをここに追記していく
	private void initButtonEvent() {
		btn_down = new System.Collections.Generic.Dictionary<Button,ButtonEvent>();
		btn_up   = new System.Collections.Generic.Dictionary<Button,ButtonEvent>();
	}
	//  ボタンDownイベントセット
	public void setButtonDownEvent(Button b, ButtonEvent.callback c, int param=0) {
		// Registering a second handler for a button replaces the first and logs it; passing null
		// only removes the existing one.
		if(btn_down.ContainsKey(b)) {
			btn_down.Remove(b);
			Dorbetor.Log.d(string.Format("Button.{0} ButtonDown event has overwritten !", b));
		}
		if(c != null) btn_down.Add(b, new ButtonEvent(c, param));
	}
	//  ボタンUpイベントセット
	public void setButtonUpEvent(Button b, ButtonEvent.callback c, int param=0) {
		if(btn_up.ContainsKey(b)) {
			btn_up.Remove(b);
			Dorbetor.Log.d(string.Format("Button.{0} ButtonUp event has overwritten !", b));
		}
		if(c != null) btn_up.Add(b, new ButtonEvent(c, param));
	}
	//  ボタンDownコール
	private void ButtonDown(Button b) {
		if(!btn_down.ContainsKey(b)) {
			Dorbetor.Log.d(string.Format("Button.{0} has no ButtonDown event", b));
			return;
		}
		if(aplayer.KeyDisabled && disabled != Button.None && b != disabled) {
			return;
		}
		clearDisabledButtons(b);
		if(b >= Button.Num) {
			return;
		}
		btn_down[b].exec();
	}
	//  ボタンUpコール
	private void ButtonUp(Button b) {
		if(!btn_up.ContainsKey(b)) {
			return;
		}
		if(aplayer.KeyDisabled && disabled != Button.None && b != disabled) {
			return;
		}
		clearDisabledButtons(b);
		if(b >= Button.Num) {
			return;
		}
		btn_up[b].exec();
	}
	private Button disabled = Button.None;
	/// <summary>
	/// Records the single allowed button and sets the player's key-disabled flag; aplayer must
	/// already be set by setPlayer.
	/// </summary>
	private void disableOtherButton(Button b, bool flg = true) {
		disabled = b;
		aplayer.KeyDisabled = flg;
	}
	/// <summary>
	/// Only a press of the locked button itself releases the lock.
	/// </summary>
	public void clearDisabledButtons(Button b) {
		if(b != disabled) {
			return;
		}
		disableOtherButton(Button.None, false);
	}

	//  ボタンイベントをここに追記していく
	//-------------------------------------------------

	//-------------------------------------------------
	//  画面タップ

	private void OnClick() {
		// Screen taps go to the player only while it exists and reports itself valid.
		if(aplayer == null || !aplayer.isValid()) {
			return;
		}
		aplayer.touchScreen(UICamera.currentTouch.pos);
	}

	//  画面タップ
	//-------------------------------------------------
	//-------------------------------------------------
	//	カメラ移動
	private ActionCamera acam;
	public ActionCamera actCam { get { return acam; } }
	void OnPress(bool isdown) {
		if(isdown) {
			// Drags can begin before Start has fetched the camera, so the press is ignored until
			// acam is set.
			if(acam != null) {
				acam.dragStart();
			}
		}
	}
	
	void OnDrag() {
		acam.dragCamera(UICamera.currentTouch.delta);
	}
	void OnDragEnd() {
		acam.dragEnd();
	}
	//-------------------------------------------------
	
	//-------------------------------------------------
	//  チュートリアル用強調ボタン
	public UnityEngine.GameObject[] tutorial_button;
	public enum TutorialButton {
		Attack = 0,
		Camera,
		Items,
		Escape,
		Skill,
		Num,
	}
	/// <summary>
	/// Stage 3 and later keep every button. Otherwise Items is hidden; stage 0 also hides Attack,
	/// Camera, Items and Escape (indices 0 to 3, below Skill) and both skill buttons, and stage 1
	/// also hides Escape.
	/// </summary>
	public void hideTutorialButton(int stage) {
		if(stage >= 3) {
			return;
		}
		tutorial_button[(int)TutorialButton.Items].SetActive(false);
		if(stage == 0) {
			for(int i = 0, n = (int)TutorialButton.Skill; i < n; ++i) {
				tutorial_button[i].SetActive(false);
			}
			skill1.SetActive(false);
			skill2.SetActive(false);
		}
		else if(stage == 1) {
			tutorial_button[(int)TutorialButton.Escape].SetActive(false);
		}
	}
	public void showTutorialButton(TutorialButton tb, bool flg = true) {
		// Skill (or Num) toggles the two skill buttons, but only those whose skill id is positive,
		// so setSkill must have stored a list first.
		if(tb >= TutorialButton.Skill) {
			UnityEngine.GameObject[] sk_btn = new UnityEngine.GameObject[] { skill1, skill2 };
			for(int i = 0; i < 2; ++i) {
				int si = skill[i];
				if(si > 0) {
					sk_btn[i].SetActive(flg);
				}
			}
		}
		else {
			tutorial_button[(int)tb].SetActive(flg);
		}
	}
	/// <summary>
	/// These flags serialise the heal and buff popups: a heal waits for a running buff, and a buff
	/// waits for either, each holding the shared state_info panel for 1 second.
	/// </summary>
	private bool mShowHealNow = false;
	private bool mShowBuffNow = false;
	public void showHeal(int val, string name) {
		StartCoroutine(showHealCoroutine(val, name));
	}
	private IEnumerator showHealCoroutine(int val, string name) {
		while(mShowBuffNow) {
			yield return 0;
		}

		mShowHealNow = true;
		// Deactivating then reactivating restarts the popup even if it is already showing.
		state_info.SetActive(false);
		state_info.SetActive(true);
		state_info.transform.Find("Anim").animation.Play();
		UnityEngine.Transform tr = state_info.transform.Find("Anim/Num");
		tr.Find("plus").gameObject.SetActive(false);
		tr.Find("Percent").gameObject.SetActive(false);
		int v = val;
		int dig = 0;
		// Digit slots "1".."4" take the least significant digit first, e.g. 250 gives '0', '5',
		// '2' with the fourth hidden and dig = 3; a value of 0 shows no digits.
		for(int i = 0; i < 4; ++i) {
			UnityEngine.Transform t = tr.Find((i + 1).ToString());
			int n = (v % 10);
			bool act = v > 0;
			t.gameObject.SetActive(act);
			if(act) dig++;
			v /= 10;
			UISprite spr = t.GetComponent<UISprite>();
			spr.spriteName = "NumberIcon_" + n;
			spr.color = new UnityEngine.Color(0, 255/255.0f, 64/255.0f);
		}
		for(int i = 0; i < dig; ++i) {
			UnityEngine.Transform t = tr.Find((i + 1).ToString());
			UnityEngine.Vector3 p = t.localPosition;
			// Centres the digits 45 units apart; with dig = 3, (3 * 45) / 2 is 67 in integer
			// maths, giving x = 44.5, -0.5 and -45.5, so the ones digit sits on the right.
			p.x = (dig * 45) / 2 - i * 45 - 22.5f;
			t.localPosition = p;
		}
		tr = state_info.transform.Find("Anim/StatusText");
		UISprite sp = tr.GetComponent<UISprite>();
		sp.spriteName = "SkillText_00";
		recalcSpriteSize(sp);
		tr = state_info.transform.Find("Anim/Supporter");
		tr.gameObject.SetActive(name != string.Empty);
		UILabel lbl = tr.Find("Name").GetComponent<UILabel>();
		lbl.text = name;
		yield return new UnityEngine.WaitForSeconds(1f);
		mShowHealNow = false;
	}
	public void showBuff(StatusUp su, int val, string name) {
		StartCoroutine(showBuffCoroutine(su, val, name));
	}
	private IEnumerator showBuffCoroutine(StatusUp su, int val, string name) {
		while(mShowHealNow || mShowBuffNow) {
			yield return 0;
		}

		mShowBuffNow = true;

		state_info.SetActive(false);
		state_info.SetActive(true);
		state_info.transform.Find("Anim").animation.Play();
		// The no-damage buff shows only its text, with no plus sign, number or percent sign.
		bool nodam = (su == StatusUp.NoDamage);
		UnityEngine.Transform tr = state_info.transform.Find("Anim/Num");
		tr.Find("plus").gameObject.SetActive(!nodam);
		tr.Find("Percent").gameObject.SetActive(!nodam);
		if(!nodam) {
			int v = val;
			int dig = 0;
			for(int i = 0; i < 4; ++i) {
				UnityEngine.Transform t = tr.Find((i + 1).ToString());
				int n = (v % 10);
				bool act = v > 0;
				t.gameObject.SetActive(act);
				if(act) dig++;
				v /= 10;
				UISprite spr = t.GetComponent<UISprite>();
				spr.spriteName = "NumberIcon_" + n;
				spr.color = new UnityEngine.Color(255/255.0f, 110/255.0f, 10/255.0f);
			}
			UnityEngine.Transform t2 = tr.Find("plus"); 
			UnityEngine.Vector3 p = t2.localPosition;
			// The row is 50 for the plus sign, 60 per digit and 50 for the percent sign; with dig
			// = 2 it is 220 wide, putting the plus at -85, the percent at 85 and the digits at 30
			// and -30.
			p.x = -(50 + (dig*60) + 50)/2 + 25;
			t2.localPosition = p;
			t2 = tr.Find("Percent"); 
			p = t2.localPosition;
			p.x = (50 + (dig*60) + 50)/2 - 25;
			t2.localPosition = p;
			for(int i = 0; i < dig; ++i) {
				UnityEngine.Transform t = tr.Find((i + 1).ToString());
				p = t.localPosition;
				p.x = (50 + (dig*60) + 50)/2 - 50 - i * 60 - 30;
				t.localPosition = p;
			}
		}
		else {
			for(int i = 0; i < 4; ++i) {
				UnityEngine.Transform t = tr.Find((i + 1).ToString());
				t.gameObject.SetActive(false);
			}
		}
		tr = state_info.transform.Find("Anim/StatusText");
		UISprite sp = tr.GetComponent<UISprite>();
		// The status text sprite is picked by the enum value padded to two digits, e.g. 3 gives
		// SkillText_03.
		sp.spriteName = string.Format("SkillText_{0:00}", (int)su);
		recalcSpriteSize(sp);
		tr = state_info.transform.Find("Anim/Supporter");
		tr.gameObject.SetActive(name != string.Empty);
		UILabel lbl = tr.Find("Name").GetComponent<UILabel>();
		lbl.text = name;
		yield return new UnityEngine.WaitForSeconds(1f);
		mShowBuffNow = false;
	}

	/// <summary>
	/// Resizes the widget to its atlas sprite's pixel size; SetRect also moves the transform, so
	/// the previous local position is restored afterwards.
	/// </summary>
	private void recalcSpriteSize(UISprite sp) {
		UISpriteData sd = sp.GetAtlasSprite();
		UIRect ur = sp.GetComponent<UIRect>();
		UnityEngine.Vector3 p = ur.transform.localPosition;
		ur.SetRect(0, 0, sd.width, sd.height);
		ur.transform.localPosition = p;
	}
	public void updateAreaNum() {
		UILabel l = area_num.GetComponent<UILabel>();
		ActionMain am = ActionMain.getInstance();
		// The stage index is zero-based, so stage 0 of 5 shows "1/5".
		l.text = (1 + am.getStage()) + "/" + am.getStageNum();
	}
	public bool isShowMenu() {
		return amenu.gameObject.activeSelf;
	}


	// 宝箱
	public class Result {
		private const int num = 4;
		private int[] treasure;
		public Result() {
			treasure = new int[num];
			for (int i = 0; i < num; i++) treasure[i] = 0;
		}
		public void getTreasure(TreasureRank r, bool is_mine) {
			treasure[(int)r]++;
			ActionMain.getInstance().StartCoroutine(
				updateTreasureNum(is_mine));

		}
		public int[] getResult() {
			// Returns the live array, so callers see later counts and any change they make alters
			// the totals.
			return treasure;
		}
		private IEnumerator updateTreasureNum(bool is_mine) {
			UnityEngine.GameObject go = UnityEngine.GameObject.Find("TreasureIconAnim/Player");
			// Waits 1 second and then until the game is unpaused before playing the box animation.
			// The trail effect plays only for the local player's pickups, and the label is set to
			// the total across all ranks another second later.
			if (go == null) yield break;
			UnityEngine.Transform t = go.transform;
			UILabel lbl = t.Find("TBoxAnim/Num").GetComponent<UILabel>();
			yield return new UnityEngine.WaitForSeconds(1f);
			while (ActionMain.getInstance().isPaused()) yield return 0;
			t.Find("TBoxAnim").animation.Play();
			if (is_mine) {
				t.Find("locusAnim").gameObject.SetActive(true);
				t.Find("locusAnim").animation.Play();
				t.Find("locusAnim/Particle System").particleSystem.Play();
				t.Find("TBoxAnim/Halo").gameObject.SetActive(true);
			}
			else
				t.Find("TBoxAnim/Halo").gameObject.SetActive(true);
			yield return new UnityEngine.WaitForSeconds(1f);
			int sum = 0;
			foreach (int i in treasure) sum += i;
			lbl.text = "" + sum;
			yield return new UnityEngine.WaitForSeconds(3f);
			t.Find("locusAnim").gameObject.SetActive(false);
		}
	}
}
