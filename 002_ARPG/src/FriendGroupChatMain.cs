/*
 * Runs a group-chat tab built from a room selector, a friend picker for new groups, a room-name
 * dialog, a chat view, a participant panel and a member list, all sharing room and post state held
 * in the UserStatus singleton. Entering a room sets mRequestingRoomIdx. CachedChatRoomClicked then
 * requests members, join and posts, and ChatPostsRequestedCb sets the current room and shows the
 * chat view. Leaving is deferred: the quit confirmation only raises a flag, and Update later calls
 * DispatchQuitingChatRoom, which sends the exit and removes the room; ExitChatRoomCb then chains
 * requests back to the room list. Each frame, Update fades the root widget and reloads rooms or
 * posts whenever mReloadTagTime has passed and no request is in flight. It also steps every
 * sub-view, so frndController and createRoomNameInstance must be assigned before the first frame.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FriendGroupChatMain : MonoBhvEx
{
	/// <summary>
	/// Holds the last URL given to UpdateRoomUrl.
	/// </summary>
	private string mChatRoomUrl = string.Empty;

	public GameObject m_goJoinBtn;
	/// <summary>
	/// Assigned through frndController. Its step decides whether room entry may start, and the
	/// entry, exit and creation flows all change it. UnLateInit clears it.
	/// </summary>
	private FriendController mFrndController;

	private MemberConfirm mMemberConfirm;
	public UITweener[] ActiveTweeners;

	private ChattingView	mChattingView;
	private Participant		mParticipant;
	public FriendGroupSelect m_ChatRoomSel;
	public FriendGroupFriendSelect m_FriendSelect;

	/// <summary>
	/// Eases the tab's root alpha between 0 and 1. Update copies the value into mRootWgt and
	/// changes the machine state when it lands on either end.
	/// </summary>
	private CustomEase.EaseVal	mRootEv;
	private UIWidget			mRootWgt;

	public MenuCommonTutorial m_tutorial;

	public FriendController frndController { set { mFrndController = value; } }
	/// <summary>
	/// Returns null when no room is current, so callers must check before iterating.
	/// </summary>
	public List<PlayerData.Friend> roomMembers { get { UserStatus us = Singleton<UserStatus>.GetInstance(); if (us.mCurrCharRoom == null) { return null; } return us.mCurrCharRoom.members; } }

	/// <summary>
	/// The member a friend request was sent to. It is set in SendFriendRequestClick, read by
	/// NewFriendFound and cleared by CloseCommonWindow.
	/// </summary>
	private PlayerData.Friend mCachedMember = null;
	/// <summary>
	/// Raised by the quit confirmation and consumed by DispatchQuitingChatRoom, which is called
	/// from Update.
	/// </summary>
	private bool mIsQuitingChatRoom = false;
	/// <summary>
	/// Index into us.mChatRooms of a room waiting to be entered; -1 means none is waiting.
	/// </summary>
	private int mRequestingRoomIdx = -1;
	/// <summary>
	/// Index of the room entered last, or -1. The quit path removes that list entry, and while
	/// chatting it makes CachedChatRoomClicked return true without new requests.
	/// </summary>
	private int mCachedRemoveRoomIdx = -1;
	/// <summary>
	/// True while ChatRoomRequested runs. canLeaveTab and OnClickNewGroupBtn refuse to act while it
	/// is set.
	/// </summary>
	private bool mChatRoomUpdateLock = false;
	/// <summary>
	/// Seconds between automatic reloads. It starts at 15 and is replaced by the first room's
	/// refreshInterval whenever a non-empty room list arrives.
	/// </summary>
	private float cacheRefreshTime = 15.0f;
	/// <summary>
	/// Update may start an automatic reload once Time.time passes this value. Setting it to now +
	/// 0.1 makes the reload happen within a few frames.
	/// </summary>
	private float mReloadTagTime = 0.0f;
	/// <summary>
	/// When true, the next Update rebuilds the room list from cached data and clears the flag.
	/// While a pending rebuild is set, the periodic reload of the room list is also skipped.
	/// </summary>
	private bool mLocalUpdate = false;	// メンバー追加したばかりかどうか
	/// <summary>
	/// Set when the root alpha reaches 0. Deactivation finishes only after the room selector also
	/// reports Deactivated.
	/// </summary>
	private bool mWaitEndState = false;

	private RoomName mRoomName;
	public RoomName createRoomNameInstance { set { mRoomName = value; } }

	/// <summary>
	/// Makes the next periodic reload go through the room-entry path as if a chat were open.
	/// </summary>
	private bool m_RoomJustCreated = false;	// グループ作成後かどうか

	/// <summary>
	/// Called on every Show with the default argument. It stores the URL and fills the
	/// SocialSupport share fields from text resources, so the share buttons send whatever was set
	/// here last.
	/// </summary>
	public void UpdateRoomUrl(string url = "https://invite.example/page/index?cid=invite_test")
	{
		// 暫定COPY URL
		mChatRoomUrl = url;

		// Setup sns share 情報
		App.SocialSupport support = App.SocialSupport.instance;
		TextResourceManager tm = Singleton<TextResourceManager>.GetInstance();
		support.mFbImgUrl = tm.GetTextOrg("SocialMediaIcon");
		support.mFbTitle = tm.GetTextOrg("SocialMediaTitle");
		support.mFbAppName = tm.GetTextOrg("AppName");
		// The share message text has its [code] token replaced before it is stored.
		support.mMesseage = tm.GetTextOrg("SocialMediaContent").Replace("[code]", "xxxx");
		support.mLink = url;
	}

	/// <summary>
	/// The four share handlers are passed to Participant, which binds them to its share buttons.
	/// Each one only forwards to SocialSupport using the fields set in UpdateRoomUrl.
	/// </summary>
	private void FacebookBtnClicked(GameObject go)
	{
        App.SocialSupport.instance.SendFacebookMessage();
	}

	private void TwitterBtnClicked(GameObject go)
	{
        App.SocialSupport.instance.SendTweetMessage();
	}

	private void LineBtnClicked(GameObject go)
	{
        App.SocialSupport.instance.SendLineMessage();
	}

	/// <summary>
	/// The copy-code button runs AndroidShare, not a separate copy routine.
	/// </summary>
	private void CopyCodeBtnClicked(GameObject go)
	{
		App.SocialSupport.instance.AndroidShare();
	}
	

	/// <summary>
	/// Builds the chat view and wires its quit, participant, member-list and detail buttons to this
	/// class. The root ease starts at alpha 0, and the object stays inactive until Show.
	/// </summary>
	protected override void OnInit()
	{
		mChattingView	= new ChattingView(ArpgExtensions.BrutalFind(transform, "GroupChat"), OpenParticipant, QuitChatBtnClicked, MemberConfirmBtnClicked, DetailBtnClick);
		mRootEv			= new CustomEase.EaseVal(0f, null);
		m_ChatRoomSel.Init();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Second stage of setup. The friend picker, the participant panel and the member list are
	/// built here, after OnInit.
	/// </summary>
	protected override void LateInit()
	{
		m_FriendSelect.Init();
		mRootWgt		= transform.GetComponent<UIWidget>();
		mParticipant	= new Participant(ArpgExtensions.BrutalFind(transform, "GroupChatParticipant"), CopyCodeBtnClicked, FacebookBtnClicked, TwitterBtnClicked, LineBtnClicked);
		// The room selector starts active only when directStartingRoomId is -1. Any other value
		// leaves it inactive.
		m_ChatRoomSel.gameObject.SetActive(Singleton<UserStatus>.GetInstance().directStartingRoomId == -1);
		m_isDecide = false;	// セレクトボタンを押しているかどうか 20名を超えると決定ボタンを操作不能にする為

		// The join button stays hidden until the tutorial step reaches FRIEND_CHECK_ACCESS.
		if (Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep < (int)GameData.FIRST_STEPS.FRIEND_CHECK_ACCESS)
		{
			m_goJoinBtn.SetActive(false);
		}
		mMemberConfirm	= new MemberConfirm(ArpgExtensions.BrutalFind(transform, "GroupChatMemberslist"));
	}

	/// <summary>
	/// Clears the global current room so the next session starts without one.
	/// </summary>
	protected override void UnLateInit()
	{
		Singleton<UserStatus>.GetInstance().mCurrCharRoom = null;
		mChattingView.Uninit();
		mMemberConfirm.Uninit();
		mFrndController = null;
	}

    /// <summary>
    /// Activates the tab, refreshes the share data and starts a 0.4 s fade-in in the Activating
    /// state. The room list appears only when enterRoomSel is true, and DirectChatRoomEntry passes
    /// false.
    /// </summary>
    public void Show(bool enterRoomSel = true)
	{
		SecureInit();
		gameObject.SetActive(true);
		UpdateRoomUrl();
		SetBeginAnim();
		if (enterRoomSel) {
			m_ChatRoomSel.Show(ChatRoomClicked);
		}
		m_FriendSelect.FriendSelectMin = 1;

		// グループチャットを表示し直すとき、リロードさせない為
		// チャットルーム再選択させない
		mLocalUpdate = true;
	}

	/// <summary>
	/// True only when the chat view is fully transparent and the tab has finished fading in.
	/// </summary>
	public bool canExitChatting { get { return mChattingView.isHidden && machineState == MachineState.Activated; } }
	public bool isChatting { get { return mChattingView.isShown; } }

	/// <summary>
	/// Starts the fade-out. SetEndAnim ignores the call unless the tab is Activated, so calling
	/// this during a fade-in has no effect.
	/// </summary>
	public void SetEnd()
	{

		SetEndAnim();
	}

	/// <summary>
	/// Both conditions must hold: the selector has ended and EventSetActiveFalse has deactivated
	/// this object after the fade.
	/// </summary>
	public bool isEnd { get { return m_ChatRoomSel.isEnd && !gameObject.activeSelf; } }

	/// <summary>
	/// Update changes the state to Activated only when the eased alpha equals exactly 1, which
	/// happens after about 0.4 s.
	/// </summary>
	private void SetBeginAnim()
	{
		mMachineState = MachineState.Activating;
		mRootEv.To(1f, 0.4f);
	}
	
	private void SetEndAnim()
	{
		// Also ends the room selector and the friend picker. Update waits for the selector before
		// deactivating, through mWaitEndState.
		if (mMachineState == MachineState.Activated) {
			m_ChatRoomSel.SetEnd();
			m_FriendSelect.SetEnd();
			mMachineState = MachineState.Deactivating;
			mRootEv.To(0f, 0.4f);
		}
	}

	public void EventSetActiveFalse()
	{
		m_isDecide = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Blocked while the room list is being rebuilt. Otherwise the tab must be fully shown and the
	/// room selector must be settled, either Activated or Deactivated.
	/// </summary>
	public bool canLeaveTab
	{
		get {
			if (mChatRoomUpdateLock) return false;
			return this.machineState == MachineState.Activated &&
				(this.m_ChatRoomSel.machineState == MachineState.Activated || this.m_ChatRoomSel.machineState == MachineState.Deactivated);
		}
	}

	/// <summary>
	/// Entry needs this tab to be idle, the selector not in a transition, and the chat view's root
	/// object inactive.
	/// </summary>
	public bool canEnterTab
	{
		get {
			return (machineState == MachineState.Deactivated || machineState == MachineState.Inited) &&
				(m_ChatRoomSel.machineState == MachineState.Activated || m_ChatRoomSel.machineState == MachineState.Inited || m_ChatRoomSel.machineState == MachineState.Deactivated) &&
				!mChattingView.isVisible;
		}
	}

	/// <summary>
	/// チャットルームのIDから直接チャットルームに入る
	/// </summary>
	/// <param name="tid">Thread ID</param>
	public void DirectChatRoomEntry(long tid)
	{
		// Show(false) runs before the search, so the tab appears even when the room is not found.
		Show(false);	// グループチャットルーム選択は非表示

		UserStatus us = Singleton<UserStatus>.GetInstance();
		// Linear search by threadId that enters the first match. For threadIds [10, 42] and tid
		// 42, index 1 is entered. A null list does nothing, and a missing id only logs an error.
		if (us.mChatRooms != null)
		{
			List<GameData.ChatThread> chatRooms = us.mChatRooms;
			for (int i = 0; i < chatRooms.Count; ++i)
			{
				if (chatRooms[i].threadId == tid)
				{
					mRequestingRoomIdx = i;
					CachedChatRoomClicked();
					return;
				}
			}
			Dorbetor.Log.e("Can't find chat room : " + tid.ToString());
		}
	}

	/// <summary>
	/// Ignored while no room list has been loaded. Gamepad input stays disabled until the next view
	/// registers.
	/// </summary>
	private void ChatRoomClicked(int idx)
	{
		mRequestingRoomIdx = idx;
		if (Singleton<UserStatus>.GetInstance().mChatRooms != null)
		{
			KeyboardGamepad.DisableTillNextView();
			CachedChatRoomClicked();
		}
	}

	/// <summary>
	/// Returns true when it has issued the entry requests, or when a room is already entered while
	/// chatting. It returns false when the controller step is not GROUP or DIRECT_CHATTING, or when
	/// no room is waiting. Update uses the result to choose between a local rebuild and a full
	/// RequestChatEntry.
	/// </summary>
	private bool CachedChatRoomClicked()
	{
		// While chatting in an entered room this returns true without sending anything. Update's
		// periodic branch then sets mLocalUpdate and rebuilds from cached data.
		if (mFrndController.step == FriendController.STEP.GROUPCHAT_CHATTING && mCachedRemoveRoomIdx != -1) {
			return true;
		}
		if (mFrndController.step != FriendController.STEP.GROUPCHAT_GROUP && mFrndController.step != FriendController.STEP.GROUPCHAT_DIRECT_CHATTING) {
			return false;
		}
		if (mRequestingRoomIdx == -1) {
			return false;
		}

		UserStatus us = Singleton<UserStatus>.GetInstance();
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();

		RequestManager.mRequestChatPostForceTellingTrue = true;	// さっきまで通信できなかったので次回通信強制実行フラグを立てておく

		var chatRoom = us.mChatRooms[mRequestingRoomIdx];
		// The index moves from waiting to entered before the requests go out. A second call then
		// finds -1 and returns false, and the quit path knows which list entry to remove.
		mCachedRemoveRoomIdx = mRequestingRoomIdx;
		mRequestingRoomIdx = -1;

		// Members, join and posts are requested in this order. Only the posts callback completes
		// the entry.
		rm.RequestChatMembers(chatRoom, true);
		rm.RequestChatRoomJoin(chatRoom, true);

		rm.RequestChatPosts(ChatPostsRequestedCb, chatRoom, 0, true);
		return true;
	}

	/// <summary>
	/// Last step of entering a room. It hides the selector, makes the room current, moves the
	/// controller step to CHATTING and shows the chat view, which renders us.mChatPosts.
	/// </summary>
	private void ChatPostsRequestedCb(GameData.ChatThread chatRoom)
	{
		m_ChatRoomSel.SetEnd();

		Singleton<UserStatus>.GetInstance().mCurrCharRoom = chatRoom;
		mFrndController.step = FriendController.STEP.GROUPCHAT_CHATTING;
		mChattingView.Show(m_tutorial);
		// Lowers the forced-request flag raised in CachedChatRoomClicked.
		RequestManager.mRequestChatPostForceTellingTrue = false;
	}

	private void OpenParticipant(GameObject go)
	{
		// Passes the chat view's title refresh so the title is updated after a member is added.
		mParticipant.Show(Singleton<UserStatus>.GetInstance().mCurrCharRoom, mChattingView.UpdateChatRoomTitle, gameObject);
	}

	private void MemberConfirmBtnClicked(GameObject go)
	{
		// Disables all colliders with an unbounded duration. MemberConfirm.CloseBtnClicked enables
		// them again.
		KeyboardGamepad.EnablingColliders(false, float.MaxValue);
		mMemberConfirm.Show(Singleton<UserStatus>.GetInstance().mCurrCharRoom, MemberConfirmExternalSetup);
	}

	/// <summary>
	/// Called by the infinite scroll view for each row view object. The cast holds because rows are
	/// created by MyViewObj.Constructor. It binds both row buttons to handlers here.
	/// </summary>
	private void MemberConfirmExternalSetup(Transform root, IsvViewObj vObj, UIScrollView scrollView)
	{
		MemberConfirm.MyViewObj vobj = (MemberConfirm.MyViewObj)vObj;
		vobj.mDetailBtnEl.mOnClickObj = DetailBtnClick;
		vobj.mFrndRequestEl.mOnClickObj = SendFriendRequestClick;
	}

	private void DetailBtnClick(GameObject go, object obj)
	{
		// obj is the PlayerData.Friend stored in the listener's mObj by MyViewObj.SetData or
		// ChattingView.CreateMsg.
		PlayerData.Friend member = (PlayerData.Friend)obj;
		UnityEngine.Debug.Log("DetailBtnClick; name(" + member.name + "), userId(" + member.id + ")");

		mFrndController.FriendCtlrSearchedFriendDetail(member.id);
	}

	private void SendFriendRequestClick(GameObject go, object obj)
	{
		PlayerData.Friend member = (PlayerData.Friend)obj;
		UnityEngine.Debug.Log("*** SendFriendRequestClick; name(" + member.name + "), userId(" + member.id + ")");

		// The member is kept so NewFriendFound can update it once the request returns.
		mCachedMember = member;
		MonoSingleton<RequestManager>.GetInstance().FriendRequestingBtnClicked(member, FriendRequestReceiver);
	}

	private void FriendRequestReceiver()
	{
		NewFriendFound();
	}

	/// <summary>
	/// Reads the first entry of us.orderFriendReq and relies on mCachedMember set by
	/// SendFriendRequestClick. The alert window's close callback finishes the flow.
	/// </summary>
	private void NewFriendFound()
	{
		UserStatus us = Singleton<UserStatus>.GetInstance();
		UnityEngine.Debug.Log("*** update member stat; mCachedMember(" + mCachedMember.id + ") us.orderFriendReq[0](" + us.orderFriendReq[0] + ")");
		mCachedMember.CwAlertAfterFriendRequest(us.orderFriendReq[0], CloseCommonWindow);
		UnityEngine.Debug.Log("\tmCachedMember is now (" + mCachedMember.stat + ")");
	}

	/// <summary>
	/// Clears the cached member and redraws the visible member rows, so their buttons show the new
	/// friend status.
	/// </summary>
	private void CloseCommonWindow()
	{
		mCachedMember = null;
		mMemberConfirm.UpdateMemberState();
	}

	private void QuitChatBtnClicked(GameObject go)
	{
		MonoSingleton<CommonWindow>.GetInstance().Open("FriendGroupChatQuit", QuitChatingWindowResponce);
	}

	/// <summary>
	/// Only raises the flag. The exit request itself is sent from Update through
	/// DispatchQuitingChatRoom.
	/// </summary>
	private void QuitChatingWindowResponce()
	{
		mIsQuitingChatRoom = true;
		KeyboardGamepad.DisableTillNextView();
	}

	/// <summary>
	/// Runs every frame. It acts only when a quit is pending, no post callback is waiting for the
	/// current room, and a room index is cached. It then sends the exit, removes the room from the
	/// list and rebuilds the selector. When the index is -1, the quit flag stays raised.
	/// </summary>
	private void DispatchQuitingChatRoom()
	{
		UserStatus us = Singleton<UserStatus>.GetInstance();
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();

		// Because of the short-circuit, mCurrCharRoom is read only after a quit has been
		// confirmed.
		if (!mIsQuitingChatRoom || rm.mRequestChatPostCbs[us.mCurrCharRoom.threadId].HasCb()) {
			return;
		}
		if (mCachedRemoveRoomIdx == -1) {
			return;
		}

		MonoSingleton<RequestManager>.GetInstance().ExitChatRoom(ExitChatRoomCb, us.mCurrCharRoom.threadId, true);

		if (us.mChatRooms[mCachedRemoveRoomIdx] != null)
		{
			// Removes the room by value, using the entry stored at the cached index.
			us.mChatRooms.Remove(us.mChatRooms[mCachedRemoveRoomIdx]);
		}
		mCachedRemoveRoomIdx = -1;

		// Rebuilds the room list from the shortened cached list at once, before the exit callback
		// arrives.
		ChatRoomRequested(); mIsQuitingChatRoom = false;
	}

	/// <summary>
	/// Runs when the exit completes. It schedules a reload 0.1 s later, sets the step back to GROUP
	/// and hides the chat view. With a non-empty auth key it requests the room list directly;
	/// otherwise it goes through entry, start and then the room list.
	/// </summary>
	private void ExitChatRoomCb()
	{
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		mReloadTagTime = Time.time + 0.1f;
		mFrndController.step = FriendController.STEP.GROUPCHAT_GROUP;
		mChattingView.Hide();
		if (Singleton<UserStatus>.GetInstance().chat_auth_key != null
		   && Singleton<UserStatus>.GetInstance().chat_auth_key.Length > 0)
		{
			rm.RequestChatRooms(RequestChatRoomAfterExit, true);
			if (Singleton<UserStatus>.GetInstance().chat_auth_key == null)
			{
				rm.RequestChatEntry(RequestChatStartAfterExit, true);
			}
		} else {
			rm.RequestChatEntry(RequestChatStartAfterExit, true);
		}
	}

	/// <summary>
	/// Second link of the exit chain: after the chat start request, RequestChatRoomListAfterExit
	/// runs.
	/// </summary>
	private void RequestChatStartAfterExit()
	{
		MonoSingleton<RequestManager>.GetInstance().RequestChatStart(RequestChatRoomListAfterExit, true);
	}

	/// <summary>
	/// With a key, it fetches rooms and shows the selector. Without one, it restarts through the
	/// RequestChatEntry and RequestChatStart pair.
	/// </summary>
	private void RequestChatRoomListAfterExit()
	{
		string auth_key = Singleton<UserStatus>.GetInstance().chat_auth_key;
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if (auth_key != null && auth_key.Length > 0)
		{
			rm.RequestChatRooms(RequestChatRoomAfterExit, true);
		} else {
			rm.RequestChatEntry(RequestChatStart, true);
		}
	}

	/// <summary>
	/// The selector is shown before the current room is cleared.
	/// </summary>
	private void RequestChatRoomAfterExit()
	{
		m_ChatRoomSel.Show(ChatRoomClicked);
		Singleton<UserStatus>.GetInstance().mCurrCharRoom = null;
	}

	/// <summary>
	/// Periodic reload entry. With an auth key it fetches rooms into ChatRoomRequested. Without
	/// one, the entry request calls RequestChatStart, which calls back here, so the room list is
	/// fetched once a key exists.
	/// </summary>
	private void RequestChatEntry()
	{
		string auth_key = Singleton<UserStatus>.GetInstance().chat_auth_key;
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if (auth_key != null && auth_key.Length > 0)
		{
			rm.RequestChatRooms(ChatRoomRequested, true);
		} else {
			rm.RequestChatEntry(RequestChatStart, true);
		}
	}

	private void RequestChatStart()
	{
		MonoSingleton<RequestManager>.GetInstance().RequestChatStart(RequestChatEntry, true);
	}

	/// <summary>
	/// Rebuilds the room selector from us.mChatRooms. grpRmUpdated tells UpdateList whether the
	/// controller is on the group list. An empty list reschedules a reload with the current
	/// interval and returns early.
	/// </summary>
	private void ChatRoomRequested()
	{
		mChatRoomUpdateLock = true;


		bool grpRmUpdated = mFrndController.step == FriendController.STEP.GROUPCHAT_GROUP;

		UserStatus us = Singleton<UserStatus>.GetInstance();
		int sz = us.mChatRooms.Count;
		if (sz == 0) {
			mReloadTagTime = Time.time + cacheRefreshTime;
			m_ChatRoomSel.UpdateList(ChatRoomClicked, mChattingView, false, grpRmUpdated);
			mChatRoomUpdateLock = false;
			return;
		}

		// The first room's interval sets the next reload time. For example, a refreshInterval of
		// 30 gives Time.time + 30.
		cacheRefreshTime = us.mChatRooms[0].refreshInterval;
		mReloadTagTime = Time.time + cacheRefreshTime;

		us.StillHaveUnreadRoom("frndTab -> RoomRequested.DbgLog; ");

		// UpdateList reports whether the current room was found. When it is not, posts for
		// mCurrCharRoom are requested: from the last read time if posts are cached, otherwise from
		// time 0.
		bool currRoomFound = m_ChatRoomSel.UpdateList(ChatRoomClicked, mChattingView, true, grpRmUpdated);
		if (!currRoomFound)
		{
			int postSz = us.mChatPosts.Count;
			RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
			if (0 < postSz) {
				long lastReadTime = us.LastReadTime(us.mCurrCharRoom, true);

				rm.RequestChatRoomJoin(us.mCurrCharRoom, true);
				rm.RequestChatPosts(mChattingView.PopulatePost, us.mCurrCharRoom, lastReadTime, true);
			}
			else
			{
				rm.RequestChatPosts(mChattingView.PopulatePost, us.mCurrCharRoom, 0, true);
			}
		}
		mChatRoomUpdateLock = false;
	}

	/// <summary>
	/// Per-frame driver. It runs the fade, then finishes deactivation, then the periodic reload,
	/// the one-shot gamepad view, the local rebuild, the quit dispatch and finally each sub-view's
	/// Step.
	/// </summary>
	void Update()
	{
		if (mRootEv.Step()) {
			float a		= mRootEv.Get();
			mRootWgt.alpha	= a;
			// Exact float comparisons: the ease must land exactly on 0 or 1 for the state to
			// change.
			if (a == 0f) {
				mWaitEndState		= true;
			} else if (a == 1f) {
				mMachineState		= MachineState.Activated;
			}
		}

		// グループ選択の終了とグループチャットの終了には時間差がある為
		if (mWaitEndState) {
			// Once the selector has finished, the tab switches to Deactivated and deactivates its
			// GameObject through EventSetActiveFalse.
			if (m_ChatRoomSel.machineState == MachineState.Deactivated) {
				mWaitEndState		= false;
				mMachineState		= MachineState.Deactivated;
				EventSetActiveFalse();
			}
		}

		UserStatus us = Singleton<UserStatus>.GetInstance();
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		bool isRequesting = rm.GetIsRequesting();

		// Automatic reloads wait for any request in flight, a pending room-list callback or a post
		// update, and for the reload time to pass.
		if (!isRequesting) {
			bool updatingChatPosts = rm.IsUpdatingChatPosts(true);
			if (mReloadTagTime < Time.time && rm.mRequestChatListCb == null && !updatingChatPosts) {
				// With a chat open or a room just created, it first tries room entry. Success
				// means a local rebuild on this frame. Failure falls back to a full
				// RequestChatEntry and clears both flags.
				if (mChattingView.isShown || m_RoomJustCreated) {
					bool ret = CachedChatRoomClicked();
					if (ret) {
						mLocalUpdate = true;
					} else {
						RequestChatEntry();
						m_RoomJustCreated = false;
						mLocalUpdate = false;
					}
				}
				else if (!mLocalUpdate) {
					RequestChatEntry();
					m_RoomJustCreated = false;
				}
			}
		}

		// 画面が出来ているか？
		FriendSelView();
		// 画面がリロードされていないか？
		if (mLocalUpdate) {
			mLocalUpdate = false;
			ChatRoomRequested();
			m_ChatRoomSel.UpdateList(ChatRoomClicked, mChattingView, true, true);
		}

		DispatchQuitingChatRoom();
		mMemberConfirm.Step();
		mChattingView.Step();
		mParticipant.Step();
		// mRoomName has no null check, so createRoomNameInstance must be set before Update runs.
		mRoomName.Step();
	}

	/// <summary>
	/// Refused while the room list is rebuilding, while the selector is not Activated, or while
	/// IsDecide is set. Otherwise it hides the selector and opens the friend picker with only
	/// FRIEND-status friends.
	/// </summary>
	public void OnClickNewGroupBtn()
	{
		if (mChatRoomUpdateLock)
		{
			return;
		}

		if (m_ChatRoomSel.machineState == MachineState.Activated &&
			!m_ChatRoomSel.IsDecide)	// 20名を超えると決定ボタンの操作不能
		{
			mFrndController.step = FriendController.STEP.GROUPCHAT_NEW_GROUP_SEL_FRND;

			m_ChatRoomSel.SetEnd();

			List<PlayerData.Friend> friendList = new List<PlayerData.Friend>();
			UserStatus us = Singleton<UserStatus>.GetInstance();
			List<PlayerData.Friend> playerFriends = us.playerFriends;
			if (playerFriends != null)
			{
				// A null friend list leaves the picker empty rather than failing.
				for (int i = 0, iMax = playerFriends.Count; i < iMax; ++i)
				{
					if (playerFriends[i].stat == PlayerData.FRIEND_STAT.FRIEND)
					{
						friendList.Add(playerFriends[i]);
					}
				}
			}
			
			m_FriendSelect.SetBegin(GameData.WORLD_ID.NO, friendList);

			KeyboardGamepad.DisableTillNextView();
			// Re-arms FriendSelView, so the gamepad view is registered again once the picker
			// reports Activated.
			waitTillViewReady = true;

			mFrndController.InitCharaTalk();
		}
	}

	/// <summary>
	/// Starts true, so the first activation of the friend picker also registers its gamepad view.
	/// </summary>
	bool waitTillViewReady = true;
	/// <summary>
	/// One-shot gamepad setup for the friend picker. On the first use it registers the submit
	/// button, the header tabs, the return frame and then every scroll row with its DetailBtn.
	/// Later uses restart the registered view.
	/// </summary>
	private void FriendSelView()
	{
		if (waitTillViewReady && m_FriendSelect.machineState == MachineState.Activated) {
			waitTillViewReady = false; // 1回だけ実行する。

			KeyboardGamepad.ViewIds vid = KeyboardGamepad.ViewIds.CROOM_FRND_SEL;
			if (!KeyboardGamepad.ViewExist(vid)) {
				Transform tranWindow;
				Transform head;
				// GameObject.Find returns null unless an active object named FriendPanel exists,
				// so this path depends on that panel.
				tranWindow	= ArpgExtensions.BrutalFind(GameObject.Find("FriendPanel").transform, "FriendBg");
				head		= ArpgExtensions.BrutalFind(tranWindow.transform, "Head");
				Collider[]	cols = {
					ArpgExtensions.BrutalFind(m_FriendSelect.transform, "SubmitBtn").collider,
					ArpgExtensions.BrutalFind(head, "FriendListBtn").collider,
					ArpgExtensions.BrutalFind(head, "ApprovalBtn").collider,
					ArpgExtensions.BrutalFind(head, "RequestBtn").collider,
					ArpgExtensions.BrutalFind(head, "SearchBtn").collider,
					ArpgExtensions.BrutalFind(head, "GroupChatBtn").collider,
					ArpgExtensions.BrutalFind(tranWindow, "BtnReturnFrame").collider
				};
				KeyboardGamepad.StartAView(vid, cols);
				// さらにインフィニットスクロールビューの行をさす。
				foreach (GameObject item in m_FriendSelect.infiniteSvGos) {
					Transform tran = item.transform;
					Collider[]	cols1 = {
						tran.collider, ArpgExtensions.BrutalFind(tran, "DetailBtn").collider
					};
					KeyboardGamepad.AddCollider(vid, cols1, false);
				}
			}
			else {
				KeyboardGamepad.RestartExistView(vid);
			}
		}
	}

	/// <summary>
	/// Delegates to the friend picker's ableToHide.
	/// </summary>
	public bool canClose { get { return m_FriendSelect.ableToHide; } }

	public void CloseMemberSel()
	{
		KeyboardGamepad.DisableTillNextView();
		mFrndController.step = FriendController.STEP.GROUPCHAT_GROUP;
		m_FriendSelect.SetEnd();
	}

	public void CloseChatting()
	{
		KeyboardGamepad.DisableTillNextView();
		mFrndController.step = FriendController.STEP.GROUPCHAT_GROUP;
		mChattingView.Hide();
	}

	/// <summary>
	/// Moves from friend selection to naming the room. OK goes to ProceedRoomNameInput, and close
	/// goes to the controller's SetReturn.
	/// </summary>
	public void OnClickSubmitBtn()
	{
		m_FriendSelect.SetEnd();
		mFrndController.step = FriendController.STEP.GROUPCHAT_ROOM_NAME;
		mRoomName.Show(ProceedRoomNameInput, CloseRoomNameInput);
	}

	private void CloseRoomNameInput(GameObject go)
	{
		mFrndController.SetReturn();
	}

	/// <summary>
	/// An empty name leaves the dialog open. Otherwise the dialog hides and CreateChatRoom is
	/// called with the selected friend ids. ChatRoomCreated is passed for both callback slots.
	/// </summary>
	private void ProceedRoomNameInput(GameObject go)
	{
		if (string.IsNullOrEmpty(mRoomName.roomName))
		{
			return;
		}

		KeyboardGamepad.DisableTillNextView();
		mRoomName.Hide();
		List<int> selectFriendList = m_FriendSelect.GetSelectFriendList();
		UserStatus us = Singleton<UserStatus>.GetInstance();
		MonoSingleton<RequestManager>.GetInstance().CreateChatRoom(ChatRoomCreated, ChatRoomCreated, mRoomName.roomName, selectFriendList, true);
		// Routes the next periodic reload through room entry in Update.
		m_RoomJustCreated = true;
	}

	/// <summary>
	/// Public overload with no parameter. The dialog's own close button uses the private overload
	/// that takes a GameObject.
	/// </summary>
	public void CloseRoomNameInput()
	{
		KeyboardGamepad.DisableTillNextView();
		mFrndController.step = FriendController.STEP.GROUPCHAT_GROUP;
		mRoomName.Hide();		
	}

	/// <summary>
	/// Schedules a reload 0.1 s later, closes the friend picker and shows the room list again.
	/// </summary>
	private void ChatRoomCreated()
	{
		mReloadTagTime = Time.time + 0.1f;
		CloseMemberSel();
		mFrndController.InitCharaTalk();
		m_ChatRoomSel.Show(ChatRoomClicked);
	}

	/// <summary>
	/// Needs a current room. members receives every member id, and friendFriends receives members
	/// whose stat is not FRIEND. For members A (FRIEND), B (REQUEST) and C (other), friendFriends
	/// is [B, C] and members is [A, B, C].
	/// </summary>
	public void GetFriendFriendsAndAllIds(out List<PlayerData.Friend> friendFriends, out List<long> members)
	{
		friendFriends = new List<PlayerData.Friend>();
		members = new List<long>();

		var owner = Singleton<UserStatus>.GetInstance().mCurrCharRoom.members;

		for (int i = 0; i < owner.Count; ++i) {
			var member = owner[i];
			if (member.stat != PlayerData.FRIEND_STAT.FRIEND) {
				friendFriends.Add(member);
			}
			members.Add(member.id);
		}
	}

	private void FriendListDetailOnClickID(int i)
	{
		mFrndController.FriendCtlrFriendDetail(i);
	}

	public void OnClickInputText()
	{
		// Clears whichever input raised the current UI event.
		UIInputLostFocusSubmit input = UIEventTrigger.current.GetComponent<UIInputLostFocusSubmit>();
		input.value = string.Empty;
	}

	/// <summary>
	/// Popup that lists the current room's members in an infinite scroll view. Each row offers
	/// details and a friend request.
	/// </summary>
	private class MemberConfirm
	{
		private GameObject mRootGo;
		private InfiniteScrollView mInfiniteSv;
		private Transform mCloseBtnTran;
		private bool mWaitAFrame;

		public MemberConfirm(Transform root)
		{
			mRootGo				= root.gameObject;

			// The existing ItemWrapper child serves as the row prefab.
			GameObject it1stPrefab	= ArpgExtensions.BrutalFind(root, "Bg/UserScroller/ItemWrapper").gameObject;
			mInfiniteSv				= new InfiniteScrollView(new InfiniteScrollView.Builder() {
				mScrollView				= ArpgExtensions.BrutalFind(root, "Bg/UserScroller").GetComponent<UIScrollView>(),
				mItemMarginBotton		= 15,
				mPrefab					= it1stPrefab,
				mConstructorCb			= MemberConfirm.MyViewObj.Constructor,
			});
			mCloseBtnTran			= ArpgExtensions.BrutalFind(root, "Bg/CloseBtn");
			EventListener.Get(mCloseBtnTran.gameObject).mOnClick	= CloseBtnClicked;
			mRootGo.SetActive(false);
		}

		public void Uninit()
		{
			mInfiniteSv.Uninit();
		}

		/// <summary>
		/// Pushes a gamepad event that maps select to the close button, then builds one data object
		/// per member. The scroll view is activated on the next Step.
		/// </summary>
		public void Show(GameData.ChatThread currRoom, InfiniteScrollView.ExternalSetupDlg externalSetup)
		{
			KeyboardGamepad.push(new KeyboardGamepad.Event() {
				mSelectBtnCb	= CloseBtnClickedCode,
			});
			mRootGo.SetActive(true);

			List<PlayerData.Friend> members				= currRoom.members;
			int myDataObjSz								= members.Count;
			MyDataObj[] myDataObjs						= new MyDataObj[myDataObjSz];
			for (int i = 0; i < myDataObjSz; ++i)
			{
				myDataObjs[i] = new MyDataObj() {
					mMember					= members[i],
				};
			}
			mInfiniteSv.SetDataObjs(myDataObjs, 0, int.MaxValue, externalSetup);
			mWaitAFrame		= true;
		}

		/// <summary>
		/// Sends the OnClick message to the close button, so gamepad select runs the same path as a
		/// pointer click.
		/// </summary>
		private void CloseBtnClickedCode()
		{
			mCloseBtnTran.SendMessage("OnClick");
		}
		private void CloseBtnClicked(GameObject go)
		{
			// Re-enables the colliders that MemberConfirmBtnClicked disabled.
			KeyboardGamepad.EnablingColliders(true, float.MaxValue);
			Hide();
		}

		public void Hide()
		{
			// Removes the gamepad event pushed in Show by matching its callback.
			KeyboardGamepad.removeEventContainsCb(CloseBtnClickedCode);
			mInfiniteSv.Deactivate();
			mRootGo.SetActive(false);
		}
		
		public void Step()
		{
			if (mWaitAFrame) {
				mWaitAFrame = false;
				mInfiniteSv.Activate();		// フレームを進めば位置が初期化されるので、１フレームの遅延処理が必要
			}
			mInfiniteSv.Step();
		}

		public void UpdateMemberState()
		{
			mInfiniteSv.UpdateVObj();
		}

		/// <summary>
		/// Data for one row: the room member it shows.
		/// </summary>
		private class MyDataObj : IsvDataObj
		{
			public PlayerData.Friend mMember;

			public override void Uninit()
			{

			}
		}

		/// <summary>
		/// Reused row view. SetData fills it for whichever member the scroll view assigns to it.
		/// </summary>
		public class MyViewObj : IsvViewObj
		{
			/// <summary>
			/// Static, so the blank texture is shared by every row. It is captured from the first
			/// row's initial texture.
			/// </summary>
			private static Texture			mBlankTex				= null;

			private UITexture				mIconTex;
			private TextureAssetCallBack	mIconTaCb;
			private UILabel					mNameLbl;
			private GameObject				mFrndIconGo;
			private GameObject				mFrndRequestBtnGo;
			private GameObject				mRequetedtBtnGo;

			public EventListener			mDetailBtnEl;
			public EventListener			mFrndRequestEl;

			public MyViewObj(Transform tran, float x, float y) : base(tran, x, y)
			{
				mIconTex						= ArpgExtensions.BrutalFind(tran, "IconS").GetComponent<UITexture>();
				if (mBlankTex == null) {
					mBlankTex					= mIconTex.mainTexture;
				}
				mNameLbl						= ArpgExtensions.BrutalFind(tran, "Name/Lbl").GetComponent<UILabel>();
				mFrndRequestBtnGo				= ArpgExtensions.BrutalFind(tran, "AddBtn").gameObject;
				mFrndIconGo						= ArpgExtensions.BrutalFind(tran, "FriendIcon").gameObject;
				mRequetedtBtnGo					= ArpgExtensions.BrutalFind(tran, "Request").gameObject;
				
				mDetailBtnEl					= EventListener.Get(ArpgExtensions.BrutalFind(tran, "DetailBtn").gameObject);
				mFrndRequestEl					= EventListener.Get(mFrndRequestBtnGo);
			}

			public override void Uninit()
			{
				if (mBlankTex != null) {
					mBlankTex					= null;
				}
				mIconTex						= null;
				mIconTaCb						= null;
			}

			/// <summary>
			/// Rows are reused, so SetData starts a new icon load for the member and resets all
			/// three status objects. Precedence is FRIEND, then REQUEST, then the player's own id,
			/// then the add button. The own-row check is reached only when the stat is neither
			/// FRIEND nor REQUEST.
			/// </summary>
			public override void SetData(IsvDataObj dObj, bool selectedObjOnly = false)
			{
				MyDataObj data					= (MyDataObj)dObj;
				PlayerData.Friend friend		= data.mMember;

				// Flags the previous row member's icon load to stop before starting a new one.
				if (mIconTaCb != null)
				{
					mIconTaCb.stop = true;
				}
				mIconTaCb						= new TextureAssetCallBack(ref mIconTex, string.Empty, friend.iconS);
				mNameLbl.text					= friend.name;
				
				if (friend.stat == PlayerData.FRIEND_STAT.FRIEND) {
					mFrndIconGo.SetActive(true);
					mRequetedtBtnGo.SetActive(false);
					mFrndRequestBtnGo.SetActive(false);
				} else if (friend.stat == PlayerData.FRIEND_STAT.REQUEST) {
					mFrndIconGo.SetActive(false);
					mRequetedtBtnGo.SetActive(true);
					mFrndRequestBtnGo.SetActive(false);
				} else if (Singleton<UserStatus>.GetInstance().userId == friend.id) {
					mFrndIconGo.SetActive(false);
					mRequetedtBtnGo.SetActive(false);
					mFrndRequestBtnGo.SetActive(false);
				} else {
					mFrndIconGo.SetActive(false);
					mRequetedtBtnGo.SetActive(false);
					mFrndRequestBtnGo.SetActive(true);
				}

				// Both listeners carry the member so the handlers can cast mObj back to a
				// PlayerData.Friend.
				mDetailBtnEl.mObj				= friend;
				mFrndRequestEl.mObj				= friend;
			}

			public static IsvViewObj Constructor(Transform tran, float x, float y)
			{
				return new MyViewObj(tran, x, y);
			}
		}
	}

	/// <summary>
	/// Chat screen. It fades its root, rebuilds the post list from us.mChatPosts, and queues a sent
	/// message until the per-frame Step can post it.
	/// </summary>
	public class ChattingView
	{
		private GameObject				mRootGo;
		private UIWidget				mRootWgt;
		private CustomEase.EaseVal		mRootAlphaEv;
		private Transform				mScrollerTran;
		private UIScrollView			mScrollerView;
		private GameObject				mDatePfb;
		private GameObject				mMsgMinePfb;
		private GameObject				mMsgOtherPfb;
		private List<GameObject>		mScrollerItems	= new List<GameObject>();
		private PanelDrager				mPanelDrager;
		private UILabel					mTitleLbl;
		private UIInputLostFocusSubmit	mMsgInput;

		/// <summary>
		/// Measured from the MsgMine template in the constructor. CreateMsg uses them to grow each
		/// bubble with its text.
		/// </summary>
		private float					mLblOrgH;
		private float					mLblBubbleDiff;
		private float					mBubbleOrgH;
		private float					mMsgPadTopBtm;

		private VoidObjDelegate			mDetailBtnClick;


		// 暫定番号
		private readonly int	POST_STRING_NUM		= 20;	// 投稿文字列数

		/// <summary>
		/// Layout grid. Post i's base y comes from these constants, not from the heights of earlier
		/// posts.
		/// </summary>
		private readonly int	CHAT_HEIGHT			= 123;	// チャット一個分の高さ
		private readonly int	DEFAULT_Y			= -176;	// 最初の送りワク座標

		private readonly int	DATE_HEIGHT			= 57;	// 日付枠の高さ


		private Vector3 m_draggerPos = new Vector3(0f, -297f, 0f);	// ドラッガー初期位置


		/// <summary>
		/// Earliest Time.time at which another send is accepted. Each accepted send moves it 3 s
		/// ahead.
		/// </summary>
		private float		mSendBtnPause			= 0f;
		/// <summary>
		/// Set by SendMsgClicked and cleared by DispatchMsgSendingQueue. While it is set,
		/// PopulateAllPosts does nothing.
		/// </summary>
		private bool		sendMsgRequested										= false;
		private float								y								= 0f;
		/// <summary>
		/// Number of posts laid out last time. When it changes, the scroll position is reset.
		/// </summary>
		private int									itemIdx							= 0;
		private int m_DatePos = 0;	// 日付枠の調整用
		private int m_DateCount = 0;	// 日付枠の数調整用

		/// <summary>
		/// Clones the three scene templates (date, own message, other's message) into inactive
		/// prefabs and destroys the originals, so they never appear among the posts.
		/// </summary>
		public ChattingView(Transform root,  VoidDelegate openParticipantCb, VoidDelegate quitChatCb, VoidDelegate memberConfirmCb, VoidObjDelegate detailBtnClick)
		{
			mDetailBtnClick			= detailBtnClick;
			// Init
			mRootGo					= root.gameObject;
			mRootWgt				= mRootGo.GetComponent<UIWidget>();
			mRootWgt.alpha			= 0f;
			mRootAlphaEv			= new CustomEase.EaseVal(0f, null);

			// ScrollItems
			mScrollerTran			= ArpgExtensions.BrutalFind(root, "MsgScroller");
			mScrollerView			= mScrollerTran.GetComponent<UIScrollView>();
			mScrollerView.relativePositionOnReset	= new Vector2(1.0f, 1.0f);
			// ドラッグ判定を作る
			mPanelDrager			= new PanelDrager(mScrollerView);

			// Date
			Transform tmpDatTran	= ArpgExtensions.BrutalFind(mScrollerTran, "Date");
			mDatePfb				= (GameObject)Instantiate(tmpDatTran.gameObject);
			mDatePfb.gameObject.SetActive(false);
			Destroy(tmpDatTran.gameObject);

			// Msg
			tmpDatTran				= ArpgExtensions.BrutalFind(mScrollerTran, "MsgMine");
			mMsgMinePfb				= (GameObject)Instantiate(tmpDatTran.gameObject);
			mMsgMinePfb.SetActive(false);
			Destroy(tmpDatTran.gameObject);

			// Unity runs Destroy at the end of the frame, so the MsgMine template can still be
			// measured here.
			UIWidget bubble			= ArpgExtensions.BrutalFind(tmpDatTran, "Bubble").GetComponent<UIWidget>();
			UILabel lbl				= ArpgExtensions.BrutalFind(tmpDatTran, "Bubble/Lbl").GetComponent<UILabel>();
			mBubbleOrgH				= bubble.height;
			mLblOrgH				= lbl.drawingDimensions.w;
			// For example, a bubble 100 high with a label 60 high gives 40, and CreateMsg then
			// sizes each bubble to its label height plus 40.
			mLblBubbleDiff			= mBubbleOrgH - mLblOrgH;

			tmpDatTran				= ArpgExtensions.BrutalFind(mScrollerTran, "MsgOther");
			mMsgOtherPfb			= (GameObject)Instantiate(tmpDatTran.gameObject);
			mMsgOtherPfb.SetActive(false);
			// The clone's BtnMessageOnClickID is removed so the DetailBtn is handled only by the
			// EventListener set in CreateMsg.
			Transform otherBtnTran	= ArpgExtensions.BrutalFind(mMsgOtherPfb.transform, "DetailBtn");
			BtnMessageOnClickID tmpBMOC	= otherBtnTran.GetComponent<BtnMessageOnClickID>();
			if (tmpBMOC != null) {
				Destroy(tmpBMOC);
			}
			Destroy(tmpDatTran.gameObject);

			// 47 - 16 = 31, so mMsgPadTopBtm = (78 + 31) / 2 = 54.5. It is applied above and below
			// each message.
			float btnYMargin		= 47f - 16f;
			mMsgPadTopBtm			= (78f + btnYMargin) / 2;

			// TextInput
			mMsgInput				= ArpgExtensions.BrutalFind(root, "Input").GetComponent<UIInputLostFocusSubmit>();
			mMsgInput.defaultText	= Singleton<TextResourceManager>.GetInstance().GetTextOrg("FriendGroupChatInputDefault");
			mMsgInput.value			= string.Empty;

			// SendBtn
			EventListener.Get(ArpgExtensions.BrutalFind(root, "SendBtn").gameObject).mOnClick	= SendMsgClicked;

			EventListener.Get(ArpgExtensions.BrutalFind(root, "MemberBtn").gameObject).mOnClick	= openParticipantCb;
			EventListener.Get(ArpgExtensions.BrutalFind(root, "QuitBtn").gameObject).mOnClick		= quitChatCb;
			EventListener.Get(ArpgExtensions.BrutalFind(root, "MemberListBtn").gameObject).mOnClick= memberConfirmCb;

			// Title
			mTitleLbl				= ArpgExtensions.BrutalFind(root, "Title/Lbl").GetComponent<UILabel>();

			mRootGo.SetActive(false);
		}

		public void Uninit()
		{
			mDetailBtnClick		= null;
		}

		private void OnInputSubmit()
		{
			ArpgExtensions.InvalidCharValidator(mMsgInput);
		}

		/// <summary>
		/// Does not post. It ignores clicks while a send is queued, while any request runs, or
		/// within 3 s of the last send. Otherwise it queues the send and records the mission state.
		/// </summary>
		private void SendMsgClicked(GameObject go)
		{
			ArpgExtensions.InvalidCharValidator(mMsgInput);
			RequestManager rm	= MonoSingleton<RequestManager>.GetInstance();

			if (sendMsgRequested || rm.GetIsRequesting() || (Time.time < mSendBtnPause)) {
				return;
			}
			string tmpLabel		= mMsgInput.value.Trim();
			int tmpLen			= Mathf.Min(tmpLabel.Length, POST_STRING_NUM);

			
			mSendBtnPause		= Time.time + 3f;
			sendMsgRequested	= true;
			rm.RequestSetLookMissionState((int)GameData.LookMissionType.SEND_GROUP_MSG);
		}

		/// <summary>
		/// Called from Step every frame. It posts only when a send is queued and no post callback
		/// is pending for the current room, and the short-circuit skips reading mCurrCharRoom when
		/// nothing is queued.
		/// </summary>
		public void DispatchMsgSendingQueue()
		{
			UserStatus us				= Singleton<UserStatus>.GetInstance();
			RequestManager rm			= MonoSingleton<RequestManager>.GetInstance();

			if (!sendMsgRequested || rm.mRequestChatPostCbs[us.mCurrCharRoom.threadId].HasCb()) {
				return;
			}

			// 0 when no posts are cached. Otherwise it is the room's last read time, passed with
			// the post.
			long lastPostTime			= 0;
			if (us.mChatPosts != null && 0 < us.mChatPosts.Count) {
				lastPostTime				= us.LastReadTime(us.mCurrCharRoom, true);
			}

			// Trims the input and cuts it to POST_STRING_NUM characters before sending.
			string tmsLabel = mMsgInput.value.Trim();
			int len = Mathf.Min(tmsLabel.Length, POST_STRING_NUM);
			if (tmsLabel.Length != len)
			{
				mMsgInput.value = tmsLabel.Substring(0, len);
			}
			rm.PostToChatRoom(_PopulatePrivatePost, us.mCurrCharRoom, mMsgInput.value, lastPostTime, true);
			mMsgInput.value				= string.Empty;
			// Clears the input and resets the scroll right after sending. _PopulatePrivatePost
			// redraws when the reply arrives.
			ArpgExtensions.ResetPositionHack(mScrollerView);

			sendMsgRequested			= false;
		}

		private void _PopulatePrivatePost(List<GameData.ChatRecord> newPosts)
		{
			PopulatePost(newPosts);
			mMsgInput.value				= string.Empty;
		}

		/// <summary>
		/// Ignores newPosts and redraws the whole cached post list from us.mChatPosts.
		/// </summary>
		public void PopulatePost(List<GameData.ChatRecord> newPosts)
		{
			PopulateAllPosts(Singleton<UserStatus>.GetInstance().mChatPosts, itemIdx);
		}

		/// <summary>
		/// Resets the layout counters, raises the saved chatTime to the room's time if that is
		/// later, draws all posts with a scroll reset and fades in over 0.3 s. It then opens the
		/// tutorial and registers or restarts the gamepad view.
		/// </summary>
		public void Show(MenuCommonTutorial _tutorial)
		{
			UserStatus us				= Singleton<UserStatus>.GetInstance();
			itemIdx						= 0;
			y							= 0f;
			Singleton<LocalSaveData>.GetInstance().chatTime = Math.Max(Singleton<LocalSaveData>.GetInstance().chatTime, us.mCurrCharRoom.time);
			mRootGo.SetActive(true);
			PopulateAllPosts(us.mChatPosts, itemIdx, true);
			mRootAlphaEv.To(1f, 0.3f);
			UpdateChatRoomTitle();

			_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.FRIEND_GROUPCHAT);

			ArpgExtensions.EnterToSubmitCb(mMsgInput, OnInputSubmit);
			KeyboardGamepad.ViewIds vid = KeyboardGamepad.ViewIds.CROOM_CHATTING;
			if (!KeyboardGamepad.ViewExist(vid)) {
				Transform tranWindow;
				Transform head;
				tranWindow	= ArpgExtensions.BrutalFind(GameObject.Find("FriendPanel").transform, "FriendBg");
				head		= ArpgExtensions.BrutalFind(tranWindow.transform, "Head");
				Transform my = mRootGo.transform;
				Collider[]	cols = {
					ArpgExtensions.BrutalFind(my, "BtnJoin").collider,
					ArpgExtensions.BrutalFind(my, "QuitBtn").collider,
					ArpgExtensions.BrutalFind(my, "MemberListBtn").collider,
					ArpgExtensions.BrutalFind(my, "MemberBtn").collider,
					ArpgExtensions.BrutalFind(my, "SendBtn").collider,
					ArpgExtensions.BrutalFind(tranWindow, "BtnReturnFrame").collider
				};
				KeyboardGamepad.StartAView(vid, cols);
			}
			else {
				KeyboardGamepad.RestartExistView(vid);
			}
		}

		/// <summary>
		/// Applies the fade and deactivates the root at alpha 0. The queued send is dispatched
		/// every frame, even while the view is hidden.
		/// </summary>
		public void Step()
		{
			if (mRootAlphaEv.Step()) {
				mRootWgt.alpha		= mRootAlphaEv.Get();
				if (mRootWgt.alpha == 0f) {
					mRootGo.SetActive(false);
				}
			}
			DispatchMsgSendingQueue();
		}

		/// <summary>
		/// Both are false mid-fade, because they test for exact end values.
		/// </summary>
		public bool isShown { get { return mRootWgt.alpha == 1f; } }
		public bool isHidden { get { return mRootWgt.alpha == 0f; } }

		public void UpdateChatRoomTitle()
		{
			GameData.ChatThread currRoom	= Singleton<UserStatus>.GetInstance().mCurrCharRoom;
			mTitleLbl.text					= currRoom.title;
		}

		/// <summary>
		/// Detaches the input callbacks. Items are destroyed and the fade starts only when the fade
		/// target is not already 0, so repeated calls do nothing.
		/// </summary>
		public void Hide()
		{
			mMsgInput.onValidate			= null;
			mMsgInput.onSubmit				= null;
			if (mRootAlphaEv.GetTo() != 0f) {
				for (int i = 0, iMax = mScrollerItems.Count; i < iMax; ++i) {
					Destroy(mScrollerItems[i]);
					mScrollerItems[i]		= null;
				}
				mScrollerItems.Clear();
				mRootAlphaEv.To(0f, 0.3f);
			}
		}

		public bool isVisible
		{
			get
			{
				return mRootGo.activeSelf;
			}
		}

		/// <summary>
		/// Full rebuild: destroys every item and lays out all posts again. An empty list, or a
		/// queued send, returns before anything is destroyed, so the old items stay.
		/// </summary>
		private void PopulateAllPosts(List<GameData.ChatRecord> posts, int idx, bool resetScrollPos = false)
		{
			if (sendMsgRequested) return;
			if (posts == null || posts.Count == 0) {
				return;
			}

			UserStatus us				= Singleton<UserStatus>.GetInstance();
			string timeStr				= string.Empty;
			long head					= 0;
			// Dividing a time by 86400 gives its day number. A divider is added whenever the day
			// number changes between posts.
			int delimiterH				= 24 * 60 * 60;
			long now					= us.playerBasic.now();

			// With 3 posts, the top is -176 + 123 * 3 = 193. Post 0 gets y = 193 - 123 = 70 and
			// post 1 gets -53, each lowered by the accumulated date offset.
			int tmpDefPos				= DEFAULT_Y + CHAT_HEIGHT * posts.Count;

			for (int i = 0; i < mScrollerItems.Count; ++i) {
				Destroy(mScrollerItems[i]);
				mScrollerItems[i]		= null;
			}
			mScrollerItems.Clear();

			m_DatePos = 0;
			m_DateCount = 0;
			for (int i = 0; i < posts.Count; ++i)
			{
				y						= tmpDefPos - (CHAT_HEIGHT * (i));
				float divy				= 0;
				y						= y - CHAT_HEIGHT;
				divy					= y;
				divy					-= m_DatePos;

				long a_time				= posts[i].time;
				// m_DateCount starts at 0, so the first post gets a divider whenever its day
				// number is nonzero.
				if (m_DateCount != (a_time / delimiterH))
				{
					// 越えてる！
					m_DateCount			= (int)(a_time / delimiterH);
					if (head != a_time)
					{
						// 時間取得したものへ更新
						timeStr			= Utility.GetTimeStr(posts[i].time, "yyyy/MM/dd (ddd)");
						float old		= divy;
						CreateTimeDevider(ref divy, mDatePfb, timeStr);
						float wide		= old - divy;
						// DATE_HEIGHT / 2 is integer division, 28. Each divider lowers all later
						// posts by that much; with one divider, post 1 moves from -53 to -81.
						m_DatePos		+= (DATE_HEIGHT / 2);
					}
				}
				timeStr					= Utility.GetTimeStr(posts[i].time, "H:mm:ss");
				if (posts[i].isMine) {
					CreateMsg(ref divy, mMsgMinePfb, posts[i], timeStr, us.mCurrCharRoom.members);
				} else {
					CreateMsg(ref divy, mMsgOtherPfb, posts[i], timeStr, us.mCurrCharRoom.members);
				}
			}

			// Bounds the drag area by the first and last items. The earlier empty-list return
			// ensures at least one item exists.
			mPanelDrager.Update(mScrollerView, mScrollerItems[0].transform, mScrollerItems[mScrollerItems.Count - 1].transform);

			// The scroll position is reset when the post count changed or when the caller forces
			// it.
			if (itemIdx != posts.Count)
			{
				itemIdx					= posts.Count;
				ArpgExtensions.ResetPositionHack(mScrollerView, 1f);
			}
			else if (resetScrollPos) {
				ArpgExtensions.ResetPositionHack(mScrollerView, 1f);
			}
		}

		/// <summary>
		/// Lowers y by 16, places the date label there and lowers it by 16 more. The net move is 32
		/// for each divider.
		/// </summary>
		private void CreateTimeDevider(ref float y, GameObject prefab, string elapseTime)
		{
			//  DATE間を狭める
			y						-= 16;

			// Create
			GameObject dupli			= (GameObject)Instantiate(prefab);
			dupli.SetActive(true);

			// Set
			Transform dupliTran			= dupli.transform;
			dupliTran.parent			= mScrollerTran;
			dupliTran.localScale		= Vector3.one;
			
			dupli.GetComponent<UILabel>().text			= elapseTime;
			dupliTran.localPosition		= new Vector3(0, y, 0);
			
			// 16分狭めたスペースを戻す
			y						-= 16;
			mScrollerItems.Add(dupli);
		}

		/// <summary>
		/// Lowers y by the padding and by the bubble's extra height, places the message and lowers
		/// y by the padding again. From y = 70 with 30 extra height, the message sits at -14.5 and
		/// y ends at -69.
		/// </summary>
		private void CreateMsg(ref float y, GameObject prefab, GameData.ChatRecord post, string elapseTime, List<PlayerData.Friend> member)
		{
			float oldY					= y;
			y							-= mMsgPadTopBtm;

			// Create
			GameObject dupli			= (GameObject)Instantiate(prefab);
			dupli.SetActive(true);

			// Set
			Transform dupliTran			= dupli.transform;
			dupliTran.parent			= mScrollerTran;
			dupliTran.localScale		= Vector3.one;
			
			Transform iconTran			= ArpgExtensions.BrutalFind(dupliTran, "IconS");
			UITexture tmpIconTex		= iconTran.GetComponent<UITexture>();
			new TextureAssetCallBack(ref tmpIconTex, string.Empty, post.iconS);
			
			if (!post.isMine) {
				Transform destTran		= ArpgExtensions.BrutalFind(dupli.transform, "DetailBtn");
				EventListener el		= EventListener.Get(destTran.gameObject);
				el.mOnClickObj			= mDetailBtnClick;
				// Stores the first room member whose id equals the poster's uid, for
				// DetailBtnClick.
				for (int i = 0, f = member.Count; i < f; ++i) {
					if (member[i].id == post.uid) {
						el.mObj			= member[i];
						break;
					}
				}
			}

			ArpgExtensions.BrutalFind(dupliTran, "Time").GetComponent<UILabel>().text				= elapseTime;
			UILabel tmpLbl				= ArpgExtensions.BrutalFind(dupliTran, "Bubble/Lbl").GetComponent<UILabel>();
			tmpLbl.text					= post.comment;
			UIWidget tmpSprite			= ArpgExtensions.BrutalFind(dupliTran, "Bubble").GetComponent<UIWidget>();
			// The bubble is 46 wider than the label, and its height is the label height plus the
			// template difference, truncated to int.
			tmpSprite.width				= tmpLbl.width + 46;
			UILabel tmpNameLbl			= ArpgExtensions.BrutalFind(dupliTran, "Name").GetComponent<UILabel>();
			tmpNameLbl.text				= post.playerName;
			tmpSprite.height			= (int)(tmpLbl.drawingDimensions.w + mLblBubbleDiff);
			
			float hReplenish			= tmpSprite.height - mBubbleOrgH;
			y							-= hReplenish;

			dupliTran.localPosition		= new Vector3(0, y, 0);
			
			y							-= mMsgPadTopBtm;
			mScrollerItems.Add(dupli);
		}
	}

	/// <summary>
	/// Popup listing the player's FRIEND-status friends with add buttons. It opens by easing its
	/// scale and alpha, and hiding destroys its rows.
	/// </summary>
	private class Participant
	{
		private GameObject						mRootGo;
		private Transform						mScrollerTran;
		private UIPanel							mScrollerPanel;
		private UIScrollView					mScrollerView;
		private GameObject						mPrefab;
		private float							mItemWrapperH;
		private List<FriendTab>					mMemberTabs						= new List<FriendTab>();

		private UIPanel							mRootPanel;
		private Transform						mBgTran;
		private CustomEase.EaseVal				mViewAlphaEv;
		private CustomEase.EaseVal				mScrollAlphaEv;

		private PanelDrager						mPanelDrager;

		private Transform						mHideBtnTran;
		private Vector3							mBgScale						= Vector3.one;

		public Participant(Transform root, VoidDelegate copyCodeBtnClicked, VoidDelegate facebookBtnClicked, VoidDelegate twitterBtnClicked, VoidDelegate lineBtnClicked)
		{
			mRootGo					= root.gameObject;

			mBgTran					= ArpgExtensions.BrutalFind(root, "Bg");
			mScrollerTran			= ArpgExtensions.BrutalFind(mBgTran, "UserScroller");
			mScrollerPanel			= mScrollerTran.GetComponent<UIPanel>();
			mScrollerView			= mScrollerTran.GetComponent<UIScrollView>();
			mScrollerPanel.alpha	= 0f;
			mScrollAlphaEv			= new CustomEase.EaseVal(0f);

			GameObject objSpript	= ArpgExtensions.BrutalFind(mScrollerTran, "ItemWrapper").gameObject;
			// Row spacing is the wrapper sprite height plus 10. A height of 100 places rows at 0,
			// -110, -220.
			mItemWrapperH			= objSpript.GetComponent<UISprite>().height;
			mItemWrapperH			+= 10.0f;
			mPrefab					= objSpript;
			mPrefab.SetActive(false);

			mPanelDrager			= new PanelDrager(mScrollerView);

			// HideCallback
			mHideBtnTran			= ArpgExtensions.BrutalFind(mBgTran, "CloseBtn");
			EventListener.Get(mHideBtnTran.gameObject).mOnClick	= HideBtnClick;

			// RootPanel
			mRootPanel				= root.GetComponent<UIPanel>();
			mViewAlphaEv			= new CustomEase.EaseVal(0f);
			mRootPanel.alpha		= 0f;

			// Url Copyボタン
			Transform copyCodeBg	= ArpgExtensions.BrutalFind(root, "Bg/URLCopybg");
			EventListener.Get(ArpgExtensions.BrutalFind(copyCodeBg, "CopyCodeBtn").gameObject).mOnClick	= copyCodeBtnClicked;
			EventListener.Get(ArpgExtensions.BrutalFind(copyCodeBg, "FacebookBtn").gameObject).mOnClick	= facebookBtnClicked;
			EventListener.Get(ArpgExtensions.BrutalFind(copyCodeBg, "TwitterBtn").gameObject).mOnClick		= twitterBtnClicked;
			EventListener.Get(ArpgExtensions.BrutalFind(copyCodeBg, "LineBtn").gameObject).mOnClick		= lineBtnClicked;

			mRootGo.SetActive(false);
		}

		/// <summary>
		/// While the view ease is stepping, it drives panel alpha and background scale. The scroll
		/// panel's fade runs only on frames after the view ease has stopped.
		/// </summary>
		public void Step()
		{
			if (mViewAlphaEv.Step()) {
				mRootPanel.alpha	= mViewAlphaEv.GetDirectionalProgress();
				mBgScale.x = mBgScale.y	= mViewAlphaEv.Get();
				mBgTran.localScale	= mBgScale;
				// Compares against the exact 0.0001 target that HideBtnClick sets.
				if (mBgScale.y == 0.0001f) {
					mRootGo.SetActive(false);
				}
			}
			else if (mScrollAlphaEv.Step()) {
				mScrollerPanel.alpha			= mScrollAlphaEv.Get();
			}
		}

		/// <summary>
		/// Creates rows only for FRIEND-status friends, numbered by nReady so positions stay
		/// packed. Stats [FRIEND, REQUEST, FRIEND] give rows 0 and 1. Show then pushes a gamepad
		/// close event and disables colliders, which HideBtnClick reverses.
		/// </summary>
		public void Show(GameData.ChatThread chatRoom, RequestManager.RequestCb updateChatRoomTitle, GameObject notifyGo)
		{
			List<PlayerData.Friend> friends = Singleton<UserStatus>.GetInstance().playerFriends;
			int size = friends.Count;
			int nReady = 0;
			int drawIdx = 0;
			for (; drawIdx < size; ++drawIdx)
			{
				if (friends[drawIdx].stat == PlayerData.FRIEND_STAT.FRIEND)
				{
					GenMember(nReady++, friends[drawIdx], chatRoom, updateChatRoomTitle, notifyGo);
				}
			}
			mRootGo.SetActive(true);

			int tmpChildCnt				= mMemberTabs.Count;
			if (0 < tmpChildCnt) {
				mPanelDrager.Update(mScrollerView, mMemberTabs[0].getWgt, mMemberTabs[Math.Max(tmpChildCnt - 1 ,0)].getWgt);
			}

			mScrollAlphaEv.To(1f, 0.3f);
			mViewAlphaEv.To(1f, 0.3f, CustomEase.EaseFunc.BackOut);
			ArpgExtensions.ResetPositionHack(mScrollerView, 1f);

			KeyboardGamepad.push(new KeyboardGamepad.Event() {
				mSelectBtnCb	= HideCode,
			});
			KeyboardGamepad.EnablingColliders(false, float.MaxValue);
		}

		public void HideCode()
		{
			mHideBtnTran.SendMessage("OnClick");
		}

		/// <summary>
		/// Removes the gamepad event, re-enables colliders, snaps the scroll alpha to 0 and
		/// destroys every row at once while the background shrinks.
		/// </summary>
		public void HideBtnClick(GameObject go)
		{
			KeyboardGamepad.removeEventContainsCb(HideCode);
			KeyboardGamepad.EnablingColliders(true, float.MaxValue);
			mScrollerPanel.alpha			= 0f;
			mScrollAlphaEv.Set(0f);
			mViewAlphaEv.To(0.0001f, 0.3f, CustomEase.EaseFunc.QuadInOut);

			int tmpChildCnt					= mMemberTabs.Count;
			if (0 < tmpChildCnt) {
				for (int i = 0; i < tmpChildCnt; ++i) {
					mMemberTabs[i].Uninit();
					mMemberTabs[i]			= null;
				}
				mMemberTabs.Clear();
			}
		}

		/// <summary>
		/// Places the clone at -mItemWrapperH * i under the scroller and wraps it in a FriendTab.
		/// </summary>
		private void GenMember(int i, PlayerData.Friend friend, GameData.ChatThread chatRoom, RequestManager.RequestCb updateChatRoomTitle, GameObject notifyGo)
		{
			GameObject dupli		= (GameObject)Instantiate(mPrefab);
			dupli.SetActive(true);

			Transform dupliTran		= dupli.transform;
			dupliTran.parent		= mScrollerTran;
			dupliTran.localScale	= Vector3.one;
			dupliTran.localPosition	= new Vector3(0, -mItemWrapperH * (float)i, 0);
			mMemberTabs.Add(new FriendTab(dupliTran, friend, chatRoom, updateChatRoomTitle, i, notifyGo));
		}

		private class FriendTab
		{
			private GameObject					mGo;

			private UISprite					mAddBtnSprt;
			private PlayerData.Friend			mFriend;
			private RequestManager.RequestCb	mUpdateChatRoomTitle;

			/// <summary>
			/// Checks whether the friend is already in the room by id. Members get the added sprite
			/// and no click handler. The detail button's ID is the row index, which counts only
			/// FRIEND-status friends.
			/// </summary>
			public FriendTab(Transform root, PlayerData.Friend friend, GameData.ChatThread chatRoom, RequestManager.RequestCb updateChatRoomTitle, int fndListIdx, GameObject notifyGo)
			{
				mUpdateChatRoomTitle	= updateChatRoomTitle;
				mFriend					= friend;
				mGo						= root.gameObject;
				
				ArpgExtensions.BrutalFind(root, "Name/Lbl").GetComponent<UILabel>().text	= friend.name;

				bool isCurrMember		= false;
				for (int i = 0, f = chatRoom.members.Count; i < f; ++i) {
					if (chatRoom.members[i].id == friend.id) {
						isCurrMember	= true;
						break;
					}
				}

				mAddBtnSprt				= ArpgExtensions.BrutalFind(root, "AddBtn").GetComponent<UISprite>();
				UITexture mIconTex		= ArpgExtensions.BrutalFind(root, "IconS").GetComponent<UITexture>();
				new TextureAssetCallBack(ref mIconTex, string.Empty, friend.iconS);
				BtnMessageOnClickID tmpBMOC
										= ArpgExtensions.BrutalFind(root, "DetailBtn").GetComponent<BtnMessageOnClickID>();
				tmpBMOC.OnClickNotify	= notifyGo;
				tmpBMOC.ID				= fndListIdx;

				if (!isCurrMember) {
					EventListener.Get(mAddBtnSprt.gameObject).mOnClick	= AddBtnClicked;
				}
				else {
					mAddBtnSprt.spriteName								= "GourpChatParticipantAddedBtn";
				}
			}

			/// <summary>
			/// Requests adding this one friend to the current room and reports through
			/// SuccessfulAddedCb.
			/// </summary>
			private void AddBtnClicked(GameObject go)
			{
				RequestManager rm		= MonoSingleton<RequestManager>.GetInstance();
				RequestManager.RequestCb reqCb
										= SuccessfulAddedCb;
				GameData.ChatThread currRoom = Singleton<UserStatus>.GetInstance().mCurrCharRoom;
				List<PlayerData.Friend> friends = new List<PlayerData.Friend>();
				friends.Add(mFriend);

				rm.AddMemberToChatRoom(reqCb, currRoom, friends, true);
			}

			/// <summary>
			/// Marks the row as added, refreshes the chat title and removes the click handler so
			/// the friend is not added twice.
			/// </summary>
			private void SuccessfulAddedCb()
			{
				mAddBtnSprt.spriteName		= "GourpChatParticipantAddedBtn";
				mUpdateChatRoomTitle();
				EventListener.Get(mAddBtnSprt.gameObject).mOnClick		= null;
			}

			public void Uninit()
			{
				mUpdateChatRoomTitle	= null;
				mAddBtnSprt				= null;
				Destroy(mGo);
			}

			public UIWidget getWgt { get { return mGo.GetComponent<UIWidget>(); } }
		}
	}

	/// <summary>
	/// Dialog for naming a new room. It fades with mEv, and each Show rebinds its OK and close
	/// buttons.
	/// </summary>
	public class RoomName
	{
		private GameObject	mRootGo;
		private Transform	mCloseBtnTran;
		private Transform	mOkBtnTran;
		private UIInput		mLbl;
		private CustomEase.EaseVal	mEv;
		private UIWidget	mWgt;

		public RoomName(Transform root)
		{
			mRootGo			= root.gameObject;
			mOkBtnTran		= ArpgExtensions.BrutalFind(root, "OKBtn");
			mCloseBtnTran	= ArpgExtensions.BrutalFind(root, "Wrapper/CloseBtn");
			mRootGo.SetActive(false);
			mLbl			= ArpgExtensions.BrutalFind(root, "Wrapper/Name/InputWrapper").GetComponent<UIInput>();
			ArpgExtensions.EnterToSubmitCb(mLbl, OnInputSubmit);
			mEv				= new CustomEase.EaseVal(0f);
			mWgt			= root.GetComponent<UIWidget>();
			mWgt.alpha		= 0f;
		}

		public Transform root { get { return mRootGo.transform; } }

		private char CharValidatorCb(string text, int charIndex, char addedChar)
		{
			return ArpgExtensions.InvalidCharValidator(mLbl, text, charIndex, addedChar);
		}

		private void OnInputSubmit()
		{
			ArpgExtensions.InvalidCharValidator(mLbl);
		}

		/// <summary>
		/// Registers or restarts the gamepad view, clears the input, binds the given callbacks and
		/// fades in over 0.3 s.
		/// </summary>
		public void Show(VoidDelegate oKBtnCb, VoidDelegate closeBtnCb)
		{
			KeyboardGamepad.ViewIds vid = KeyboardGamepad.ViewIds.CROOM_ROOMNAME;
			if (!KeyboardGamepad.ViewExist(vid)) {
				Transform my = root;
				Collider[]	cols = {
					ArpgExtensions.BrutalFind(my, "OKBtn").collider,
					ArpgExtensions.BrutalFind(my, "Wrapper/CloseBtn").collider,
					ArpgExtensions.BrutalFind(my, "Wrapper/Name/InputWrapper").collider,
					ArpgExtensions.BrutalFind(GameObject.Find("FriendPanel"), "FriendBg/BtnReturnFrame").collider
				};
				KeyboardGamepad.StartAView(vid, cols);
			}
			else {
				KeyboardGamepad.RestartExistView(vid);
			}
			mLbl.value				= string.Empty;
			EventListener.Get(mOkBtnTran.gameObject).mOnClick	= oKBtnCb;
			EventListener.Get(mCloseBtnTran.gameObject).mOnClick= closeBtnCb;
			mRootGo.SetActive(true);
			mEv.To(1f, 0.3f);
		}

		public void Hide()
		{
			// Only starts the fade. Step deactivates the root once alpha reaches 0.
			mEv.To(0f, 0.3f);
		}

		public void Step()
		{
			if (mEv.Step()) {
				mWgt.alpha	= mEv.Get();
				if (mWgt.alpha == 0f) {
					mRootGo.SetActive(false);
				}
			}
		}

		/// <summary>
		/// The raw input value. ProceedRoomNameInput rejects it when null or empty.
		/// </summary>
		public string roomName { get { return mLbl.value; } }

		public bool isVisible { get { return mRootGo.activeSelf; } }
	}
}
