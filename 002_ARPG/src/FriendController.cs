/*
 * Runs the friend screen as a per-frame state machine driven by `Update`. `m_step` starts at
 * `BEGIN`, moves through `CONNECT` and `WAIT_ASSETS`, and settles on the step for the current
 * `m_mode`. Tab clicks reach `ChangeModeOnClickID`, which only rewrites `m_mode`. The active tab
 * step sees the mismatch, ends its panel and drops back to `CONNECT`, which requests that tab's
 * data and waits for assets again. Friend detail popups share `mCacheFid`/`mCacheFriend` with the
 * popup button callbacks, which hand the id to whichever panel matches the mode. `InitCharaTalk`
 * only raises a flag; `InitCharaTalkStep`, run at the end of every `Update`, then refreshes the
 * fairy voice, the count badge and the empty-list message.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static FriendList;

public class FriendController : Base
{
	public MenuFairy m_menuFairy;
	/// <summary>
	/// Set after the first fairy line, so only the first `SetBegin` call receives true.
	/// </summary>
	bool m_isFairySpeaked;
	public MenuHomeInfo m_homeInfo;
	public MenuHomeCall m_homeCall;
	private FriendList.NoMsg mNoMsg;

	public enum MODE
	{
		GROUPCHAT_DIRECT_CHATTING = -2,
		USER_DETAIL   = -1,	// ユーザーの詳細状態
		NO            = 0,	// 何もしてない状態
		FRIENDLIST,			// フレンドリスト
		GROUPCHAT,			// グループチャットリスト
		APPROVAL,			// フレンド承認
		REQUEST,			// リクエスト中
		SEARCH,				// フレンド検索

		MAX,
	}
	/// <summary>
	/// Starts as `NO`; `Start` may preset `GROUPCHAT`, and the `BEGIN` step assigns the real first
	/// tab.
	/// </summary>
	private MODE m_mode;
	public MODE Mode
	{
		get{ return m_mode;}
	}

	public enum STEP
	{
		USER_DETAIL                      = -1, // ユーザーの詳細状態
		LOGIN                            = 0,  // ログイン
		BEGIN                            = 1,  // ゲームデータ取得
		CONNECT                          = 2,  // 接続準備
		WAIT_ASSETS                      = 3,  // アセットの読み込み待ち
		FRIENDLIST                       = 4,  // フレンドリスト
		GROUPCHAT_GROUP                  = 5,  // グループ選択
		GROUPCHAT_DIRECT_CHATTING        = 6,  // 直接移動時のチャット対象チャットルーム
		GROUPCHAT_CHATTING               = 7,  // チャット中
		GROUPCHAT_SEL_FRIEND             = 8,  // チャットルーム名、参加フレンド選択中
		GROUPCHAT_NEW_GROUP_SEL_FRND     = 9,  // 新グループにフレンド選択中
		GROUPCHAT_ROOM_NAME              = 10, // 新グループにルーム名入力中
		APPROVAL                         = 11, // 承認
		REQUEST                          = 12, // リクエスト
		SEARCH_INPUT                     = 13, // 入力
		SEARCH_RESULT                    = 14, // 結果
		WAIT_4_EXIT                      = 15, // 終わる前の
		EXIT                             = 16, // 終わる前の演出
		MAX = 17,
	}
	private STEP m_step;
	public STEP step{
		set{ m_step = value;}
		get{ return m_step;}
	}
	/// <summary>
	/// Previous frame's step; `MAX` forces the first `Update` to treat the current step as newly
	/// entered.
	/// </summary>
	STEP m_stepHis = STEP.MAX;
	/// <summary>
	/// Remembers whether search was on input or result so returning to the search tab resumes the
	/// same sub-step.
	/// </summary>
	STEP mLastSearchStep = STEP.SEARCH_INPUT;

// 表示系ここから
	private FriendListMain     m_FriendListMain;
	private FriendGroupChatMain m_GroupChatMain;
	private FriendApprovalMain m_ApprovalMain;
	private FriendRequestMain  m_RequestMain;
	private FriendSearchMain m_SearchMain;

	private FriendBg m_friendBg;

	/// <summary>
	/// Connection indicator that `SetDispConnect` toggles every frame.
	/// </summary>
	private GameObject m_goConnect;
	/// <summary>
	/// True from `Awake` until assets arrive in `WAIT_ASSETS`, keeping the indicator visible
	/// through the initial load; the home call UI can also toggle it through `IsForceConnect`.
	/// </summary>
	private bool m_isForceConnect;

	public MenuCommonTutorial m_tutorial;

	public void ChangeModeOnClickID(int _id)
	{
		ChangeModeOnClickID(_id, false);
	}

	/// <summary>
	/// `_id` is cast straight to `MODE`, so 1 is the friend list, 2 group chat, 3 approval, 4
	/// request and 5 search. For example, while in group chat with `canLeaveTab` false, clicking 3
	/// leaves `ok` false and the mode unchanged. The search reset and the chat tutorial/mission
	/// calls run whether or not the switch is accepted. An accepted switch blocks return handling
	/// until `WAIT_ASSETS` clears `disableSetReturn` again.
	/// </summary>
	public void ChangeModeOnClickID(int _id, bool fromFriendDetail)
	{
		if (ArpgExtensions.isSetReturnDisabled) { return;}
		if (m_mode == (MODE)_id) { return;}

		bool ok = true;
		if(m_mode == MODE.GROUPCHAT)
		{
			// 退出禁止中はチャットタブ以外に移動不可
			if(_id != 2 && !m_GroupChatMain.canLeaveTab){
				ok =false;
			}
		}else{
			if( _id == 2 )
			{
				if(fromFriendDetail){

					// While the chat panel is still activating, a call from the friend detail
					// popup skips the `canEnterTab` check and keeps `ok` true.
					if(m_GroupChatMain.machineState == MonoBhvEx.MachineState.Activating){
						// チャットボタンを押したときフレンド詳細から呼ばれていることを
						// 開閉しただけで判定することで対処
					}else if(!m_GroupChatMain.canEnterTab){
						ok = false;
					}

				}else if(!m_GroupChatMain.canEnterTab){
					ok = false;
				}
				(Singleton<LocalSaveData>.GetInstance()).SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_FRIEND_CHAT);
				MonoSingleton<RequestManager>.GetInstance().RequestSetLookMissionState(105,true);
			}
		}
		// Leaving search for any tab other than search itself resets the search panel first.
		if (m_mode == MODE.SEARCH && _id != 5)
		{
			m_SearchMain.OnclickReserchBtn();
		}
		if(ok){
			m_mode = (MODE)_id;
			ArpgExtensions.disableSetReturn = true;
		}
	}

	private FriendNum mFriendNum;

	public void UpdateFriendNum(PlayerData.FRIEND_STAT _type)
	{
		mFriendNum.UpdateFriendNum(_type);
	}

	public void UpdateFriendNum()
	{
		mFriendNum.UpdateFriendNum();
	}

	public void CountViewFriendList()
	{
		mFriendNum.CountViewFriendList();
	}
	
	int mCacheFid;
	PlayerData.Friend mCacheFriend;
	/// <summary>
	/// `i` indexes `playerFriends` and is cached as `mCacheFid`, which the popup button callbacks
	/// later pass on. Colliders are disabled before the detail request, and the call is ignored
	/// while any request is running.
	/// </summary>
	public void FriendCtlrFriendDetail(int i)
	{
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if (rm.GetIsRequesting()) return;
		KeyboardGamepad.EnablingColliders(false, float.MaxValue);

		mCacheFid = i;
		mCacheFriend = Singleton<UserStatus>.GetInstance().playerFriends[i];
		rm.RequestFriendDetail(RequestFriendDetailCb, mCacheFriend);
	}
	
	/// <summary>
	/// Looks `fid` up in `findFriends`, then `playerFriends`, then the chat room members, and
	/// requests detail for the first match. Your own id opens your own status instead, fetching the
	/// player detail first if it is not loaded yet; `Update` shows it once that request finishes.
	/// If no list contains the id, no request is made.
	/// </summary>
	public void FriendCtlrSearchedFriendDetail(int fid)
	{
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if (rm.GetIsRequesting()) return;
		KeyboardGamepad.EnablingColliders(false, float.MaxValue);

		if (Singleton<UserStatus>.GetInstance().userId == fid)
		{
			if (Singleton<UserStatus>.GetInstance().playerDetail == null)
			{
				rm.RequestPlayerDetail(Singleton<UserStatus>.GetInstance().userId);
				userDetailRequested = true;
				ArpgExtensions.disableSetReturn = true;
			}
			else
			{
				MonoSingleton<CommonUserStatus>.GetInstance().
					SetData(Singleton<UserStatus>.GetInstance(), 
					        UserStatusCloseCb, 
					        CancelBtnCb, 
					        ChatBtnCb,
					        FriendRequestingBtnCb,
					        LimitReachedBtnCb,
					        UnfriendBtnCb,
					        YesBtnsCb,
					        NoBtnsCb);
			}
			
			return;
		}
		
		List<PlayerData.Friend> frnds;
		frnds = Singleton<UserStatus>.GetInstance().findFriends;
		if (frnds != null)
			for (int i = 0, len = frnds.Count; i < len; ++i)
				if (frnds[i].id == fid) { mCacheFid = fid; mCacheFriend = frnds[i]; rm.RequestFriendDetail(RequestFriendDetailCb, mCacheFriend); return; }
		
		frnds = Singleton<UserStatus>.GetInstance().playerFriends;	
		if (frnds != null)
			for (int i = 0, len = frnds.Count; i < len; ++i)
				if (frnds[i].id == fid) { mCacheFid = fid; mCacheFriend = frnds[i]; rm.RequestFriendDetail(RequestFriendDetailCb, mCacheFriend); return; }
		
		frnds = m_GroupChatMain.roomMembers;	
		if (frnds != null)
			for (int i = 0, len = frnds.Count; i < len; ++i)
				if (frnds[i].id == fid) { mCacheFid = fid; mCacheFriend = frnds[i]; rm.RequestFriendDetail(RequestFriendDetailCb, mCacheFriend); return; }
	}
	
	/// <summary>
	/// Opens the shared status popup. While chatting it passes `FRIEND_STAT.NPC` instead of null as
	/// the status argument. `mCacheFriend` is cleared afterwards, but `mCacheFid` stays for the
	/// button callbacks.
	/// </summary>
	void RequestFriendDetailCb(PlayerData.Detail playerDetail)
	{
		if (m_step == STEP.GROUPCHAT_CHATTING)
		{
			MonoSingleton<CommonUserStatus>.GetInstance().SetData(
				playerDetail,
				FriendStatusCloseCb,
				CancelBtnCb,
				ChatBtnCb,
				FriendRequestingBtnCb,
				LimitReachedBtnCb,
				UnfriendBtnCb,
				YesBtnsCb,
				NoBtnsCb,
				PlayerData.FRIEND_STAT.NPC,
				mCacheFriend.UserLoginStr("TimeBefore"));		
			
		}
		else
		{
		    MonoSingleton<CommonUserStatus>.GetInstance().
		        SetData(
		            playerDetail, 
		            FriendStatusCloseCb, 
		            CancelBtnCb, 
		            ChatBtnCb,
		            FriendRequestingBtnCb,
		            LimitReachedBtnCb,
		            UnfriendBtnCb,
		            YesBtnsCb,
		            NoBtnsCb,
		            null,
		            mCacheFriend.UserLoginStr("TimeBefore")
		        );
		}

		mCacheFriend = null;
	}
	
	/// <summary>
	/// In request mode the cached id is handed to the request panel, which acts on its
	/// `isRequesting` value. The other button callbacks below follow the same pattern for their own
	/// modes.
	/// </summary>
	void CancelBtnCb(PlayerData.Detail playerDetail)
	{
		if (m_mode == MODE.REQUEST)
		{
			m_RequestMain.isRequesting = mCacheFid;
		}
		
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}

	int playerDetailId;


	/// <summary>
	/// Starts a new room with the shown player. The list is ended and the room name dialog opened
	/// while `m_step` stays `FRIENDLIST`. The fairy is refreshed with the room name step passed as
	/// an override, so it speaks the room title line.
	/// </summary>
	void ChatBtnCb(PlayerData.Detail playerDetail)
	{
		playerDetailId = playerDetail.id;

		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
		mFriendNum.Hide();
		m_FriendListMain.m_FriendList.SetEnd();
		InitCharaTalk();
		InitCharaTalkStep(STEP.GROUPCHAT_ROOM_NAME);
		mRoomName.Show(ProceedRoomNameInput, CloseRoomNameInput);
	}

	/// <summary>
	/// Undoes `ChatBtnCb`: restores the friend list's fairy text, rebuilds the friend entries and
	/// restarts the friend list gamepad view. Also used when room creation fails and by the return
	/// button while the dialog is open.
	/// </summary>
	void CloseRoomNameInput(GameObject go)
	{
		InitCharaTalk();
		InitCharaTalkStep(STEP.FRIENDLIST);
		m_FriendListMain.m_FriendList.GenList(PlayerData.FRIEND_STAT.FRIEND, true);
		mRoomName.Hide();
		CommonFriendlistViewStart();
	}

	FriendGroupChatMain.RoomName mRoomName;

	/// <summary>
	/// An empty name is ignored. Otherwise the flag is raised and `WaitingForAuthUpdate`, polled
	/// from the friend list step, creates the room later.
	/// </summary>
	void ProceedRoomNameInput(GameObject go)
	{
		if (string.IsNullOrEmpty(mRoomName.roomName))
		{
			return;
		}
		KeyboardGamepad.DisableTillNextView();
		mWaitForAuthToCreateRoom = true;
	}

	bool mWaitForAuthToCreateRoom;

	/// <summary>
	/// Waits until no request is running and the chat tab may be entered. The member list holds
	/// `playerDetailId` once for each matching entry in `playerFriends`; a player who is not in
	/// that list yields an empty member list.
	/// </summary>
	void WaitingForAuthUpdate()
	{
		if (mWaitForAuthToCreateRoom
			&& !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()
			&& m_GroupChatMain.canEnterTab)
		{
			mWaitForAuthToCreateRoom = false;

			var roomname = mRoomName.roomName;
			var status   = Singleton<UserStatus>.GetInstance();
			var friends  = status.playerFriends;
			var userid   = status.userId;

			var ids = new List<int>();
			for (var i = 0; i < friends.Count; ++i)
			{
				if (friends[i].id == playerDetailId)
				{
					ids.Add(playerDetailId);
				}
			}
			mTmpRoomName = roomname;
			mTmpRoomIds  = ids;
			CreateRoomChatEntry();
		}
	}

	/// <summary>
	/// Name and members kept across the chat entry/start round trip, since `CreateRoomChatEntry` is
	/// re-entered as a callback without arguments.
	/// </summary>
	string        mTmpRoomName;
	List<int>     mTmpRoomIds;

	/// <summary>
	/// Creates the room only once `chat_auth_key` is non-empty. Otherwise it requests chat entry,
	/// then chat start, and comes back here through `CreateRoomChatStart`.
	/// </summary>
	void CreateRoomChatEntry()
	{
		var key = Singleton<UserStatus>.GetInstance().chat_auth_key;
		var rm = MonoSingleton<RequestManager>.GetInstance();
		if ((key != null) && (0 < key.Length))
		{
			MonoSingleton<RequestManager>.GetInstance().CreateChatRoom(RoomCreatedCb, RoomCreatedFailedCb, mTmpRoomName, mTmpRoomIds);
		}else{
			rm.RequestChatEntry(CreateRoomChatStart);
		}
	}

	void CreateRoomChatStart()
	{
		MonoSingleton<RequestManager>.GetInstance().RequestChatStart(CreateRoomChatEntry);
	}

	void RoomCreatedFailedCb()
	{
		mTmpRoomName = null;
		CloseRoomNameInput(null);
	}

	/// <summary>
	/// Re-enables input, closes the dialog and switches to the chat tab. The switch still goes
	/// through the `canEnterTab` gate in `ChangeModeOnClickID`.
	/// </summary>
	void RoomCreatedCb()
	{
		KeyboardGamepad.EnablingColliders(true, float.MaxValue);
		mRoomName.Hide();
        mNoMsg.Hide();
		mTmpRoomName = null;
		ChangeModeOnClickID(2);
	}
	
	void FriendRequestingBtnCb(PlayerData.Detail playerDetail)
	{
		if (m_mode == MODE.SEARCH)
		{
			m_SearchMain.isRequesting = mCacheFid;
		}
		
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();		
	}
	
	void LimitReachedBtnCb(PlayerData.Detail playerDetail)
	{
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}
	
	void UnfriendBtnCb(PlayerData.Detail playerDetail)
	{
		if (m_mode == MODE.FRIENDLIST)
		{
			m_FriendListMain.isRequesting = mCacheFid;
		}
		
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}
	
	void YesBtnsCb(PlayerData.Detail playerDetail)
	{
		if (m_mode == MODE.APPROVAL)
		{
		    m_ApprovalMain.isRequestingYes = mCacheFid;
		}
		
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}
	
	void NoBtnsCb(PlayerData.Detail playerDetail)
	{
		if (m_mode == MODE.APPROVAL)
		{
		    m_ApprovalMain.isRequestingNo  = mCacheFid;			
		}
		
		MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
	}
	
	void FriendStatusCloseCb(PlayerData.Detail playerDetail)
	{
	}
	
	/// <summary>
	/// Only refreshes the list's own-user info when the popup returns a detail.
	/// </summary>
	void UserStatusCloseCb(PlayerData.Detail playerDetail)
	{
		if (playerDetail != null)
		{
			m_FriendListMain.UpdateUserInfo(m_step);
		}
	}
	
	/// <summary>
	/// Order matters: `Boot.Init` runs before the panels are looked up. Each panel is initialised
	/// and then given this controller. The connection indicator is forced on until assets arrive.
	/// The room name dialog is shared with the chat panel so both drive the same instance.
	/// </summary>
	void Awake()
	{
		ArpgExtensions.disableSetReturn = false;
		KeyboardGamepad.EnablingColliders(true, float.MaxValue);		
 		GamepadInput.Start(null);
		var status = Singleton<UserStatus>.GetInstance();
		status.mInitMapInviteFrndIds = null;
		status.mInitMapInvtFrndFrnds = null;

		m_menuFairy.OnHidePosition();
		
		Boot.Init();
		
		Transform panelTr = GameObject.Find( "FriendPanel" ).transform;
		
		mFriendNum = new FriendNum( panelTr.BrutalFind( "FriendNum" ) );
		
		m_friendBg = panelTr.Find( "FriendBg" ).GetSafeComponent<FriendBg>();
		m_friendBg.frndCtrler = this;
		m_friendBg.Init();
		
		Transform fcRoot = panelTr.Find( "FriendListMain" );
		m_FriendListMain = fcRoot.GetComponent<FriendListMain>();
		m_FriendListMain.Init();
		m_FriendListMain.frndController = this;
		
		m_GroupChatMain = panelTr.BrutalFind( "GroupChatMain" ).GetComponent<FriendGroupChatMain>();
		m_GroupChatMain.Init();
		m_GroupChatMain.frndController = this;
		
		m_ApprovalMain = panelTr.Find( "ApprovalMain" ).GetComponent<FriendApprovalMain>();
		m_ApprovalMain.Init();
		m_ApprovalMain.frndController = this;
		
		m_RequestMain = panelTr.Find( "RequestMain" ).GetComponent<FriendRequestMain>();
		m_RequestMain.Init();
		m_RequestMain.frndController = this;
		
		m_SearchMain = panelTr.Find( "SearchMain" ).GetComponent<FriendSearchMain>();
		m_SearchMain.Init();
		m_SearchMain.frndController = this;
		
		Transform indRoot = GameObject.Find( "UI Root (2D)" ).transform;
		Transform connect = Utility.FindChild( indRoot, "Indicator" );
		m_goConnect = connect.SafeFind( "IndConnect" ).gameObject;
		m_goConnect.SetActive( true );
		m_isForceConnect = true;
		
		mNoMsg = new NoMsg( m_friendBg.transform.BrutalFind( "NoMessage" ) );
		mRoomName = new FriendGroupChatMain.RoomName( panelTr.BrutalFind( "RoomName" ) );
		m_GroupChatMain.createRoomNameInstance = mRoomName;
		
		MonoSingleton<CommonWindow>.GetInstance().Load();
		Singleton<TextResourceManager>.GetInstance().Load();
		Singleton<LocalSaveData>.GetInstance().Load();	
	}
	
	string m_loadSceneName;
	Transform mReturnBtnTran;
	/// <summary>
	/// A non-negative `directStartingRoomId` means the screen was opened to jump into a specific
	/// room, so it is treated as a move to chat. Gamepad select is routed to the return button's
	/// click.
	/// </summary>
	void Start()
	{
		SoundManager.GetInstance().PlayAb(SoundManager.KEY_BGM, SoundManager.VOL_BGM, "bgm_menu01", true, SoundManager.PlayMode.Normal);

		(Singleton<LocalSaveData>.GetInstance()).Load();
		
		var status = Singleton<UserStatus>.GetInstance();
		m_loadSceneName = "Menu";
		mReturnBtnTran = m_friendBg.transform.BrutalFind( "BtnReturnFrame" );
		KeyboardGamepad.set(new KeyboardGamepad.Event(){mSelectBtnCb = SetReturnCode});
		
		if (-1 < status.directStartingRoomId)
		{
			status.m_isMoveChat = true;
		}
		
		if (status.m_isMoveChat)
		{
			m_mode = MODE.GROUPCHAT;
			m_friendBg.SetHeadStatus();
		}
		
		m_step = STEP.BEGIN;
		m_stepHis = STEP.MAX;
	}

	/// <summary>
	/// Builds the friend list gamepad view once: header tab buttons, the slot expansion button and
	/// the return button, then six buttons per pooled list row, indexed 0–5 in the order shown.
	/// Later calls only restart the existing view.
	/// </summary>
	void CommonFriendlistViewStart()
	{
		KeyboardGamepad.ViewIds id = KeyboardGamepad.ViewIds.FRND_COMMON_FRND_LIST;
		if (!KeyboardGamepad.ViewExist(id))
		{
			var head = m_friendBg.transform.BrutalFind( "Head" );
			var btnReturn = m_friendBg.transform.BrutalFind( "BtnReturnFrame" );
			KeyboardGamepad.StartAView(
				id,
				new Collider[] {
					head.BrutalFind( "FriendListBtn" ).collider,
					head.BrutalFind( "ApprovalBtn"   ).collider,
					head.BrutalFind( "RequestBtn"    ).collider,
					head.BrutalFind( "SearchBtn"     ).collider,
					head.BrutalFind( "GroupChatBtn"  ).collider,
					m_FriendListMain.transform.BrutalFind( "FriendSlotExpandingBtn"  ).collider,
					btnReturn.collider
				},
				true,
				false
			);
			foreach(var go in m_FriendListMain.m_FriendList.infiniteSvGos)
			{
				var tr = go.transform;
				KeyboardGamepad.AddCollider(
					id,
					new Collider[] {
						tr.BrutalFind("DeleteBtn").collider,	// 0
						tr.BrutalFind("YesBtn"   ).collider,	// 1
						tr.BrutalFind("NoBtn"    ).collider,	// 2
						tr.BrutalFind("DetailBtn").collider,	// 3
						tr.BrutalFind("CancelBtn").collider,	// 4
						tr.BrutalFind("RequestBtn").collider,	// 5
					},
					false
				);
			}
		}
		else
		{
			KeyboardGamepad.RestartExistView(id);
		}
	}
	
	bool mUpdateBadge = true;

	void UpdateBadge()
	{
		m_friendBg.SetHeadBadge(false);
	}
	
	/// <summary>
	/// Nothing runs until boot finishes. Every step change raises the fairy refresh flag. Fairy and
	/// indicator updates run last each frame, after the step logic has settled the step.
	/// </summary>
	void Update()
	{		
		if (!Boot.isFinishedBoot())
		{
			return;
		}
		
		mNoMsg.Step();
		mRoomName.Step();
		m_friendBg.SetHeadBadge( m_step == STEP.GROUPCHAT_CHATTING );
		
		bool step_changed = false;
		if( m_step != m_stepHis ) {
			m_stepHis = m_step;
			step_changed = true;
			InitCharaTalk();
		}
		
		switch(m_step)
		{
		case STEP.LOGIN:
			if( step_changed == true ) {
				// The login callback moves to `BEGIN`. `Start` already begins at `BEGIN`, so this
				// step only runs if the step is set to `LOGIN` elsewhere.
				MonoSingleton<RequestManager>.GetInstance().Login((res)=>{
					m_step = STEP.BEGIN;
				});
			}
			break;
			
		case STEP.BEGIN:
			// Requests are issued on entry with the mode still at its `Start` value; once they
			// finish, the first tab is chosen. That is direct chat when a room id is pending, the
			// chat list for a chat move, and otherwise the friend list.
			if( step_changed == true ) { SetRequest(); }
			if( false == MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ) {
				var status = Singleton<UserStatus>.GetInstance();
				if (status.m_isMoveChat)
				{
					status.m_isMoveChat = false;
					if (-1 < status.directStartingRoomId)
					{
						m_mode = MODE.GROUPCHAT_DIRECT_CHATTING;
					}
					else
					{
						m_mode = MODE.GROUPCHAT;
					}
				}
				else
				{
					m_mode = MODE.FRIENDLIST;					
				}
				m_step = STEP.CONNECT;
			}
			break;
			
		// Re-entered on every tab switch, so each tab's data requests and `m_friendBg.SetData` run
		// again for the new mode.
		case STEP.CONNECT:
			if( step_changed == true ) {
				SetRequest2();
				m_homeInfo.Show();
				m_homeCall.isForceConnectCb = IsForceConnect;
				m_homeCall.setChangeActionCb = SetChangeAction;
			}
			if( false == MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ) {
				m_friendBg.SetData();
				m_step = STEP.WAIT_ASSETS;
			}
			break;
		
		case STEP.WAIT_ASSETS:
			if( step_changed == true ) {
			}
			// First arrival here ends the forced indicator and re-allows return handling. The mode
			// then picks the tab step, and search resumes its last sub-step.
			if (m_friendBg.GetIsReceivedAssets())
			{
				ArpgExtensions.disableSetReturn = false;
				m_isForceConnect = false;
				switch( m_mode ) {
				case MODE.FRIENDLIST:           m_step = STEP.FRIENDLIST;			break;
				case MODE.GROUPCHAT:            m_step = STEP.GROUPCHAT_GROUP;		break;
				case MODE.GROUPCHAT_DIRECT_CHATTING: m_step = STEP.GROUPCHAT_DIRECT_CHATTING; break;
				case MODE.APPROVAL:             m_step = STEP.APPROVAL;				break;
				case MODE.REQUEST:              m_step = STEP.REQUEST;				break;
				case MODE.SEARCH:               m_step = mLastSearchStep;			break;
				}		
			}
			break;
			
		// Fetches the room list; `ShowRequestedChatRoom` then moves the mode and step to the chat
		// list.
		case STEP.GROUPCHAT_DIRECT_CHATTING:
			if (step_changed == true)
			{
				RequestChatEntry();
			}
			break;
			
		case STEP.FRIENDLIST:
			if( step_changed == true )
			{
				var status = Singleton<UserStatus>.GetInstance();
				m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.FRIEND,-1f);
				(Singleton<LocalSaveData>.GetInstance()).SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_FRIEND);
				
				m_FriendListMain.SetBegin();
				CommonFriendlistViewStart();
			}
			WaitingForAuthUpdate();
			
			// A tab click has changed the mode, so the list is closed and the flow returns through
			// `CONNECT` to load the new tab.
			if (m_mode != MODE.FRIENDLIST)
			{
				KeyboardGamepad.DisableTillNextView();
				mFriendNum.Hide();
				m_FriendListMain.SetEnd();
				m_step = STEP.CONNECT;
			}
			
			// Shows your own status once the player detail requested by
			// `FriendCtlrSearchedFriendDetail` has arrived, then unblocks return handling.
			if (userDetailRequested && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
			{
				MonoSingleton<CommonUserStatus>.GetInstance().SetData(
					Singleton<UserStatus>.GetInstance(),
					UserStatusCloseCb,
					CancelBtnCb,
					ChatBtnCb,
					FriendRequestingBtnCb,
					LimitReachedBtnCb,
					UnfriendBtnCb,
					YesBtnsCb,
					NoBtnsCb
				);
				userDetailRequested = false;
				ArpgExtensions.disableSetReturn = false;
			}
			break;
        case STEP.APPROVAL:
            if( step_changed == true ) {
        		m_ApprovalMain.SetBegin();
				CommonFriendlistViewStart();
            }
			if (m_mode != MODE.APPROVAL)
			{
				KeyboardGamepad.DisableTillNextView();
				mFriendNum.Hide();
				m_ApprovalMain.SetEnd();
				m_step = STEP.CONNECT;
			}
            break;

        case STEP.REQUEST:
            if( step_changed == true ) {
        		m_RequestMain.SetBegin();
				CommonFriendlistViewStart();
            }
			if (m_mode != MODE.REQUEST)
			{
				KeyboardGamepad.DisableTillNextView();
				mFriendNum.Hide();
				m_RequestMain.SetEnd();
				m_step = STEP.CONNECT;
			}
            break;

		case STEP.GROUPCHAT_GROUP:
		case STEP.GROUPCHAT_SEL_FRIEND:
            if( step_changed == true ) {
                if (m_step == STEP.GROUPCHAT_GROUP)
                {
                }
            }
			
			if (m_mode != MODE.GROUPCHAT)
			{
        		m_GroupChatMain.SetEnd();
				m_step = STEP.CONNECT;
			}
            break;
            
		case STEP.GROUPCHAT_CHATTING:
            if( step_changed == true )
            {
            }
			break;
				
		case STEP.SEARCH_INPUT:
		case STEP.SEARCH_RESULT:
			if( step_changed == true )
			{
				if( m_step == STEP.SEARCH_INPUT )
				{
					mLastSearchStep = STEP.SEARCH_INPUT;
					m_SearchMain.SetBegin();
				}
				else if( m_step == STEP.SEARCH_RESULT )
				{
					mLastSearchStep = STEP.SEARCH_RESULT;
					m_SearchMain.SetBegin();
				}
			}
			if (m_mode != MODE.SEARCH)
			{
				m_SearchMain.SetEnd();
				m_step = STEP.CONNECT;
			}
			
			// Refreshes the fairy once per stay on the result sub-step; going back to input
			// re-arms it.
			if (m_step == STEP.SEARCH_INPUT)
			{
				m_isUpdateTamahana = false;
			}
			else if (m_step == STEP.SEARCH_RESULT && !m_isUpdateTamahana)
			{
				InitCharaTalk();
				m_isUpdateTamahana = true;
			}
			break;
			
		// If a non-chat tab was chosen, the step jumps straight to that tab's step without passing
		// through `CONNECT`. The member selection is closed only when `canClose` allows it.
		case STEP.GROUPCHAT_NEW_GROUP_SEL_FRND:
			if( step_changed == true )
			{
			}
			
			bool matched = false;
			switch (m_mode) {
			case MODE.FRIENDLIST: m_step = STEP.FRIENDLIST; matched = true; break;
			case MODE.APPROVAL: m_step = STEP.APPROVAL; matched = true; break;
			case MODE.REQUEST: m_step = STEP.REQUEST; matched = true; break;
			case MODE.SEARCH: m_step = mLastSearchStep; matched = true; break;
			}
			
			if (matched && m_GroupChatMain.canClose)
			{
				m_GroupChatMain.CloseMemberSel();
			}
			break;
			
		case STEP.GROUPCHAT_ROOM_NAME:
			if (step_changed == true)
			{
			}
			break;
			
		case STEP.WAIT_4_EXIT: GoHomeWaits();                                       break;
		
		// Waits until every panel, the fairy and the count badge report finished before loading
		// the next scene. `ActionMain` goes through `MenuMatching`, and any other name is loaded
		// directly.
		case STEP.EXIT:
			if( m_ApprovalMain.isEnd == true && m_RequestMain.isEnd == true &&
				m_SearchMain.isEnd == true   && m_GroupChatMain.isEnd == true &&
                m_FriendListMain.isEnd == true && m_friendBg.isEnd == true &&
			    m_menuFairy.isEnd && mFriendNum.isEnd)
			{
				if( m_loadSceneName.CompareTo("ActionMain") == 0) {
					MenuMatching.SetActionScene();
				} else {
					Dorbetor.Scene.LoadLevel( m_loadSceneName, false );
				}
			}
			break;
		}
		
		InitCharaTalkStep();
		SetDispConnect();
	}

	bool needUpdate;

	public void InitCharaTalk()
	{
		needUpdate = true;
	}
	
	/// <summary>
	/// Does nothing until `InitCharaTalk` raises the flag. While a request runs, or the chat list
	/// is still loading on the group step, the flag stays up and the refresh is retried on the next
	/// frame. `showableCount` stays -1 for steps with no count, which hides the empty message. A
	/// count of 0 shows `displayText`; for example, a friend list with no friends shows the
	/// no-friend text.
	/// </summary>
	void InitCharaTalkStep(STEP? overridenStep = null)
	{
		if (!needUpdate) { return;}
		
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if (rm.GetIsRequesting()) { return;}

		var tstep = m_step;
		if (overridenStep != null) { tstep = overridenStep.Value;}
		if (tstep == STEP.GROUPCHAT_GROUP &&
		    (rm.IsUpdatingChatPosts() || rm.mRequestChatListCb != null))
		{
			return;
		}

		needUpdate = false;

		string voice;
		string noMsgTitle = "好友數量";
		// -1 means this step has no count, so the empty-list message is hidden.
		int showableCount = -1; string displayText = null;
		switch (tstep)
		{
		case STEP.FRIENDLIST:
			showableCount = mFriendNum.friendCount;
			if (0 < showableCount)
			{
				voice = Singleton<TextResourceManager>.GetInstance().GetText("FriendTamaMesListNorm");
			}
			else 
			{
				voice = Singleton<TextResourceManager>.GetInstance().GetText("FriendTamaMesListEmpty");
				displayText = Singleton<TextResourceManager>.GetInstance().GetText("FriendMessageNoFriend", true);
			}
			m_menuFairy.voiceList = new List<string>(){voice};
			m_menuFairy.SetBegin( !m_isFairySpeaked );
			m_isFairySpeaked = true;
			mFriendNum.Show();
			break;
			
		case STEP.GROUPCHAT_GROUP:
			displayText = Singleton<TextResourceManager>.GetInstance().GetText("FriendMessageNoChatRoom", true);
			var status = Singleton<UserStatus>.GetInstance();
			if (status.mChatRooms == null)
				showableCount = 0;
			else
				showableCount = status.mChatRooms.Count;
			// The voice depends on whether the room selection panel is currently active.
			if (m_GroupChatMain.m_ChatRoomSel.gameObject.activeSelf)
			{
				voice = Singleton<TextResourceManager>.GetInstance().GetText("FriendTamaMesGroupNew");
			}
			else
			{
				voice = Singleton<TextResourceManager>.GetInstance().GetText("FriendTamaMesGroupSel");
			}
			m_menuFairy.voiceList = new List<string>(){voice};
			m_menuFairy.SetBegin( !m_isFairySpeaked );
			m_isFairySpeaked = true;
			mFriendNum.Hide();
			break;
			
		case STEP.GROUPCHAT_SEL_FRIEND: break;
			
		case STEP.APPROVAL:
			noMsgTitle = "等待承認數量";
			showableCount = mFriendNum.acceptCount;
			if (0 < showableCount)
			{
				voice = Singleton<TextResourceManager>.GetInstance().GetText("FriendTamaMesApprovalNorm");
			}
			else
			{
				displayText = Singleton<TextResourceManager>.GetInstance().GetText("FriendMessageNoAccepted", true);
				voice = Singleton<TextResourceManager>.GetInstance().GetText("FriendTamaMesApprovalEmpty");
			}
			m_menuFairy.voiceList = new List<string>(){voice};
			m_menuFairy.SetBegin( !m_isFairySpeaked );
			m_isFairySpeaked = true;
			mFriendNum.Show();
			break;
		case STEP.REQUEST:
			noMsgTitle = "申請数";
			showableCount = mFriendNum.requestCount;
			if (0 < showableCount)
			{
				voice = Singleton<TextResourceManager>.GetInstance().GetText("FriendTamaMesRequestNorm");
			}
			else
			{
				displayText = Singleton<TextResourceManager>.GetInstance().GetText("FriendMessageNoRequest", true);
				voice = Singleton<TextResourceManager>.GetInstance().GetText("FriendTamaMesRequestEmpty");
			}
			m_menuFairy.voiceList = new List<string>(){voice};
			m_menuFairy.SetBegin( !m_isFairySpeaked );
			m_isFairySpeaked = true;
			mFriendNum.Show();
			break;
			
		case STEP.GROUPCHAT_CHATTING:
		case STEP.SEARCH_INPUT:
			m_menuFairy.SetEnd();
			mFriendNum.Hide();
			break;
		// Counts only entries with `FRIEND` status, since only those can join a new room.
		case STEP.GROUPCHAT_NEW_GROUP_SEL_FRND:
			var status2 = Singleton<UserStatus>.GetInstance();
			showableCount = 0;
			if (status2.playerFriends != null)
			{
				for (int i = 0, iLen = status2.playerFriends.Count; i < iLen; ++i)
				{
					if (status2.playerFriends[i].stat == PlayerData.FRIEND_STAT.FRIEND)
						++showableCount;
				}
			}
			if (0 < showableCount)
			{
				voice = Singleton<TextResourceManager>.GetInstance().GetText("FriendTamaMesGroupSel");
			}
			else
			{
				voice = Singleton<TextResourceManager>.GetInstance().GetText("FriendTamaMesListEmpty");
				displayText = Singleton<TextResourceManager>.GetInstance().GetText("FriendMessageNoFriend", true);
			}
			m_menuFairy.voiceList = new List<string>(){voice};
			m_menuFairy.SetBegin( !m_isFairySpeaked );
			m_isFairySpeaked = true;
			break;
			
		case STEP.GROUPCHAT_ROOM_NAME:
			voice = Singleton<TextResourceManager>.GetInstance().GetText("FriendGroupTitle");
			m_menuFairy.voiceList = new List<string>(){voice};
			m_menuFairy.SetBegin( !m_isFairySpeaked );
			m_isFairySpeaked = true;
			break;
			
		case STEP.SEARCH_RESULT:
			var status3 = Singleton<UserStatus>.GetInstance();
			if (status3.findFriends == null)
				showableCount = 0;
			else
				showableCount = status3.findFriends.Count;
			if (0 < showableCount)
			{
				voice = Utility.ConvMesString(Singleton<TextResourceManager>.GetInstance().GetText("FriendTamaMesSearchNorm"), false);
			}
			else
			{
				displayText = Singleton<TextResourceManager>.GetInstance().GetText("FriendMessageNotFound", true);
				voice = Singleton<TextResourceManager>.GetInstance().GetText("FriendTamaMesSearchEmpty");
			}
			m_menuFairy.voiceList = new List<string>(){voice};
			m_menuFairy.SetBegin( !m_isFairySpeaked );
			m_isFairySpeaked = true;
			mFriendNum.Show();
			break;
	
		default: break;
		}
		if (showableCount != 0)
		{
			mNoMsg.Hide();
		}
		else
		{
			mNoMsg.Show(displayText);
		}
		// Steps that set no title of their own get the default title string.
		mFriendNum.titleText = noMsgTitle;
	}
	
	// リクエスト系ここから

	bool    userDetailRequested = false;	
	
	/// <summary>
	/// Runs when `BEGIN` is entered. Without master data the full set of startup requests is made;
	/// with master data only tutorial, friends and current actor are refreshed. Group chat only
	/// refreshes friends.
	/// </summary>
	void SetRequest()
	{
		var rm = MonoSingleton<RequestManager>.GetInstance();
		switch (m_mode)
		{
		case MODE.NO:
			if (!rm.GetIsEnableMasterData())
			{
				rm.RequestMasterData();
				rm.RequestSeqTutorial();
				rm.RequestPlayerBasic();
				rm.RequestPlayerState();
				rm.RequestPlayerActors();
				rm.RequestPlayerFriends();
				rm.RequestCurrentActor();
				rm.RequestTradeShopMenu();
				rm.RequestActTutorial();
				rm.RequestGetLookMissionState();

				rm.RequestGetFlagsData();
			}
			else
			{
				rm.RequestSeqTutorial();
				rm.RequestPlayerFriends();
				rm.RequestCurrentActor();
			}
			break;
		case MODE.FRIENDLIST:
			break;
		case MODE.GROUPCHAT:
			rm.RequestPlayerFriends();
			break;
		case MODE.APPROVAL:
			break;
		case MODE.REQUEST:
			break;
		case MODE.SEARCH:
			break;
		}
		return;
	}

	/// <summary>
	/// Runs when `CONNECT` is entered. Group chat requests card stock and then the room list,
	/// unless a chat list callback is still pending.
	/// </summary>
	void SetRequest2()
	{
		var rm = MonoSingleton<RequestManager>.GetInstance();
		switch (m_mode)
		{
		case MODE.NO:
			rm.RequestItemStock();
			rm.RequestPlayerHomeBatch();
			break;
		case MODE.FRIENDLIST:
			break;
		case MODE.GROUPCHAT:
			rm.RequestCardStock();
			if (rm.mRequestChatListCb != null) return;

			RequestChatEntry();
			break;
		case MODE.APPROVAL:
			break;
		case MODE.REQUEST:
			break;
		case MODE.SEARCH:
			break;
		}
		return;
	}

	/// <summary>
	/// Same key check as `CreateRoomChatEntry`: with a key the rooms are fetched. Without one,
	/// entry and start are requested and this method runs again.
	/// </summary>
	void RequestChatEntry()
	{
		var key = Singleton<UserStatus>.GetInstance().chat_auth_key;
		var rm = MonoSingleton<RequestManager>.GetInstance();
		if ((key != null) && (0 < key.Length))
		{
			rm.RequestChatRooms(ShowRequestedChatRoom);
		}else{
			rm.RequestChatEntry(RequestChatStart);
		}
	}

	void RequestChatStart()
	{
		MonoSingleton<RequestManager>.GetInstance().RequestChatStart(RequestChatEntry);
	}

	/// <summary>
	/// Ignored once exiting has begun. A pending direct room id is consumed and reset to -1, so the
	/// jump happens once. If that room is not in the list, the plain room list is shown instead.
	/// </summary>
	void ShowRequestedChatRoom()
	{
		if (STEP.WAIT_4_EXIT <= m_step) { return;}

		var status = Singleton<UserStatus>.GetInstance();
		if (status.mChatRooms != null)
		{
			if (-1 < status.directStartingRoomId)
			{
				var dsrId = status.directStartingRoomId;
				status.directStartingRoomId = -1;
				m_mode = MODE.GROUPCHAT;
				m_step = STEP.GROUPCHAT_GROUP;
				
				bool found = false;
				var rooms = status.mChatRooms;
				for (int i = 0, len = rooms.Count; i < len; ++i)
				{
					if (rooms[i].threadId == dsrId)
					{
						found = true;
						m_GroupChatMain.DirectChatRoomEntry(dsrId);
						break;
					}
				}
				if (!found)
				{
					m_GroupChatMain.Show(true);
				}
			}
			else
			{
				m_GroupChatMain.Show(true);
			}
			mNoMsg.Hide();
		}
	}

	/// <summary>
	/// Blocks return handling and hands control to `GoHomeWaits`, which `Update` polls every frame
	/// during `WAIT_4_EXIT`.
	/// </summary>
	void GoHome()
	{
		ArpgExtensions.disableSetReturn = true;
		m_step = STEP.WAIT_4_EXIT;
		mGoHomeFlag = true;
	}

	bool mGoHomeFlag = false;

	/// <summary>
	/// Proceeds only when no chat list callback is pending and either no request is running or chat
	/// posts are not updating. It then saves the read time, closes the remaining UI and moves to
	/// `EXIT`.
	/// </summary>
	bool GoHomeWaits()
	{
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if( mGoHomeFlag && (rm.mRequestChatListCb == null) )
		{
			if( (false == rm.GetIsRequesting()) || (false == rm.IsUpdatingChatPosts(true)) )
			{
				var status = Singleton<UserStatus>.GetInstance();
				status.UpdateUserPrefWzMaxReadTime();
				mFriendNum.Hide();
				m_FriendListMain.SetEnd();
				m_friendBg.CloseBtnReturn();
				m_friendBg.HideHeader();
				m_menuFairy.SetEnd();
				m_step = STEP.EXIT;
			}
		}
		return mGoHomeFlag;
	}

	/// <summary>
	/// Makes gamepad select behave exactly like clicking the return button.
	/// </summary>
	public void SetReturnCode()
	{
		mReturnBtnTran.SendMessage("OnClick");
	}
	
	/// <summary>
	/// Return closes the innermost open layer. The friend list closes the name dialog if it is
	/// open, and otherwise leaves. In chat, closing a room, a name input or a member selection
	/// reloads the room list instead of leaving. Search keeps its sub-step for later.
	/// </summary>
	public void SetReturn()
	{
		if (ArpgExtensions.isSetReturnDisabled) { return;}
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		// A chat posts update counts too: its answer reads the room list, which the return's reload clears.
		if( rm.GetIsRequesting() || rm.IsUpdatingChatPosts(true) ) return;
		
		switch( m_step ) {
		case STEP.FRIENDLIST:
			if (mRoomName.isVisible) { CloseRoomNameInput(null);}
			else
			{
				mFriendNum.Hide();
				m_FriendListMain.SetEnd();
				GoHome();
			}
			break;
		case STEP.GROUPCHAT_GROUP:
		case STEP.GROUPCHAT_SEL_FRIEND:
			if (m_GroupChatMain.canExitChatting)
			{
				m_GroupChatMain.SetEnd();
				GoHome();
			}
			break;
		case STEP.GROUPCHAT_CHATTING:
			if (m_GroupChatMain.isChatting)
			{
				m_GroupChatMain.CloseChatting();
				RequestChatEntry();
			}
			break;
		case STEP.GROUPCHAT_ROOM_NAME:
				m_GroupChatMain.CloseRoomNameInput();
				RequestChatEntry();
				break;
		case STEP.GROUPCHAT_NEW_GROUP_SEL_FRND:
			if (m_GroupChatMain.canClose)
			{
				m_GroupChatMain.CloseMemberSel();
				RequestChatEntry();
			}
			break;
		case STEP.APPROVAL:
			mFriendNum.Hide();
			m_ApprovalMain.SetEnd();
			GoHome();
			break;
		case STEP.REQUEST:
			mFriendNum.Hide();
			m_RequestMain.SetEnd();
			GoHome();
			break;
		case STEP.SEARCH_INPUT:
			mLastSearchStep = m_step;
			m_SearchMain.SetEnd();
			GoHome();
			break;
		case STEP.SEARCH_RESULT:
			mLastSearchStep = m_step;
			m_SearchMain.SetEnd();
			GoHome();
			break;
		default:break;
		}
	}
	
	/// <summary>
	/// Ends the current step's panel without starting the exit; callers set the target scene and
	/// call `GoHome` themselves.
	/// </summary>
	void SetClose()
	{
		switch (m_step)
		{
		case STEP.FRIENDLIST:
			mFriendNum.Hide();
			m_FriendListMain.SetEnd();
			break;
		case STEP.GROUPCHAT_GROUP:
		case STEP.GROUPCHAT_CHATTING:
		case STEP.GROUPCHAT_SEL_FRIEND:
		case STEP.GROUPCHAT_NEW_GROUP_SEL_FRND:
			m_GroupChatMain.SetEnd();
			break;
		case STEP.APPROVAL:
			mFriendNum.Hide();
			m_ApprovalMain.SetEnd();
			break;
		case STEP.REQUEST:
			mFriendNum.Hide();
			m_RequestMain.SetEnd();
			break;
		case STEP.SEARCH_INPUT:
			mLastSearchStep = m_step;
			m_SearchMain.SetEnd();
			break;
		case STEP.SEARCH_RESULT:
			mLastSearchStep = m_step;
			m_SearchMain.SetEnd();
			break;
		default:break;
		}
	}

	void SetDispConnect()
	{
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		// The indicator is shown while exiting, while forced on, or while any request runs.
		if( (STEP.WAIT_4_EXIT <= m_step) || m_isForceConnect || rm.GetIsRequesting() ) {
			if( !m_goConnect.activeSelf ) {
				m_goConnect.SetActive(true);
			}
		}
		else {
			if( m_goConnect.activeSelf ) {
				m_goConnect.SetActive(false);
			}
		}
	}

	bool m_isUpdateTamahana = false;

//--- Commands -> Finite State Machine START ---

	public void SetChangeAction(){
		if(ActionSettings.getDungeon().enableBeforeAdv){
			AdvController.m_dungeonId = ActionSettings.getDungeon().stdId;
			AdvController.m_advType = AdvData.TYPE.BEFORE_DUNGEON;
			m_loadSceneName = "Adventure";
		}else{
			m_loadSceneName = "ActionMain";
		}
		SetClose();
		GoHome();
	}
	public void IsForceConnect(bool toggle){
		m_isForceConnect = toggle;
	}
	/// <summary>
	/// Prepares the map start from the friend world with the invite lists taken from the chat
	/// panel, then exits to the `Map` scene.
	/// </summary>
	public void SetChangeMap()
	{
		#region Setup for dungeon map initialization
		var status = Singleton<UserStatus>.GetInstance();
		status.mMapStartWorldId = GameData.WORLD_ID.FRIEND;
		m_GroupChatMain.GetFriendFriendsAndAllIds(out status.mInitMapInvtFrndFrnds,
		                                          out status.mInitMapInviteFrndIds);
		#endregion
		
		m_loadSceneName = "Map";
		(Singleton<LocalSaveData>.GetInstance()).SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_DUN_JOIN);
		SetClose();
		GoHome();
	}

//--- Commands -> Finite State Machine END ---

	public class FriendNum
	{
		Transform mRoot;
		TweenScale mTweenScale;
		UILabel mCountLbl;
		UILabel mTitleLbl;
		UIWidget mRootWgt;
		
		int mViewCount;
		int mFriendCount;
		int mAcceptCount;
		int mRequestCount;
		PlayerData.FRIEND_STAT mViewType = PlayerData.FRIEND_STAT.FRIEND;
		
		public int viewCount { get { return mViewCount; } }
		public int friendCount { get { return mFriendCount; } }
		public int acceptCount { get { return mAcceptCount; } }
		public int requestCount { get { return mRequestCount; } }
		
		/// <summary>
		/// Starts at the tween's `from` scale with the count label hidden until the first
		/// `SetFriendNum`.
		/// </summary>
		public FriendNum(Transform root)
		{
			mRoot = root;
			mRoot.gameObject.SetActive(true);
			mRootWgt = mRoot.GetComponent<UIWidget>();
			mTweenScale = mRoot.GetComponent<TweenScale>();
			mTweenScale.enabled = false;
			mRoot.localScale = mTweenScale.from;
			mCountLbl = mRoot.BrutalFind("FriendNumLabel").GetComponent<UILabel>();
			mCountLbl.enabled = false;
			mTitleLbl = mRoot.BrutalFind("Title").GetComponent<UILabel>();
		}

		public void Show()
		{
			mTweenScale.enabled = true;
			mTweenScale.Play(true);
		}
		
		public void Hide()
		{
			mTweenScale.enabled = true;
			mTweenScale.Play(false);
		}

		/// <summary>
		/// The badge counts as closed once the hide tween has brought its vertical scale to zero.
		/// </summary>
		public bool isEnd
		{
			get
			{
				return mRoot.localScale.y == 0.0f;
			}
		}
		
		public void UpdateFriendNum()
		{
			SetFriendNum();
		}
		
		public void UpdateFriendNum(PlayerData.FRIEND_STAT _type)
		{
			mViewType = _type;
			
			SetFriendNum();
		}
		
		/// <summary>
		/// Recounts every status from `playerFriends`; `mViewCount` counts the entries whose status
		/// equals the current view type.
		/// </summary>
		public void CountViewFriendList()
		{
			mViewCount = 0;
			mFriendCount = 0;
			mAcceptCount = 0;
			mRequestCount = 0;
			var wfrnd = Singleton<UserStatus>.GetInstance().playerFriends;
			for (int i = 0, len = wfrnd.Count; i < len; ++i)
			{
				var frnd = wfrnd[i];
				if (frnd.stat == PlayerData.FRIEND_STAT.ACCEPT)
				{
					++mAcceptCount;
				}
				else if (frnd.stat == PlayerData.FRIEND_STAT.REQUEST)
				{
					++mRequestCount;
				}
				else if (frnd.stat == PlayerData.FRIEND_STAT.FRIEND)
				{
					++mFriendCount;
				}
				else if (frnd.stat == PlayerData.FRIEND_STAT.USER)
				{
				}
				if (frnd.stat == mViewType)
				{
                    ++mViewCount;
				}
			}
			
			SetFriendNum();
		}
		
		/// <summary>
		/// Friends show a limit, while approval and request counts do not. For example, 12 friends
		/// with `friendMax` 50 shows "12/50", and 3 awaiting approval shows "3". Any other view
		/// type shows 0 with the limit.
		/// </summary>
		void SetFriendNum()
		{
			int count = 0;
			int max = Singleton<UserStatus>.GetInstance().playerState.friendMax;
			switch (mViewType)
			{
			case PlayerData.FRIEND_STAT.FRIEND:
				count = mFriendCount;
				break;
			case PlayerData.FRIEND_STAT.ACCEPT:
				max = -1;
				count = mAcceptCount;
				break;
			case PlayerData.FRIEND_STAT.REQUEST:
				max = -1;
				count = mRequestCount;
				break;
			}
			if (!mCountLbl.enabled) { mCountLbl.enabled = true; }
			mCountLbl.text = count + (max == -1 ? string.Empty : "/" + max);
		}
		
		public string titleText
		{
			set
			{
				mTitleLbl.text = value;
			}
		}
	}
}
