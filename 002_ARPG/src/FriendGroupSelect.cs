using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chat-room picker of the group chat page: a scrolling list of the player's chat rooms
/// (UserStatus.mChatRooms), each row with the room's title, its newest post (the room list's comment,
/// which PostToChatRoom also sets) and a mark for unread posts. Clicking a row hands the room's index
/// to the callback given to Show / UpdateList. It fades in and out; the state moves Activating ->
/// Activated and Deactivating -> Deactivated.
/// </summary>
public class FriendGroupSelect : MonoBhvEx
{
	public class RoomDataObj : IsvDataObj
	{
		public int mIdx;
		public GameData.ChatThread mRoom;
		public bool mUnread;

		public override void Uninit()
		{
			mRoom = null;
		}

		public override string ToString()
		{
			return "[" + mRoom.threadId + "] title(" + mRoom.title + ")";
		}
	}

	public class RoomViewObj : IsvViewObj
	{
		private UILabel mTitleLbl;
		private UILabel mCommentLbl;
		private GameObject mNewGo;
		public EventListener mFrameBtnListener;

		public RoomViewObj(Transform tran, float x, float y)
			: base(tran, x, y)
		{
			mTitleLbl = tran.BrutalFind("LabelTitle").GetComponent<UILabel>();
			mCommentLbl = tran.BrutalFind("LabelComment").GetComponent<UILabel>();
			mNewGo = tran.BrutalFind("New").gameObject;
			mFrameBtnListener = EventListener.Get(tran.gameObject);
		}

		public override void SetData(IsvDataObj dObj, bool selectedObjOnly = false)
		{
			RoomDataObj room = (RoomDataObj)dObj;
			mTitleLbl.text = room.mRoom.title;
			mCommentLbl.text = room.mRoom.comment;
			mNewGo.SetActive(room.mUnread);
			mFrameBtnListener.mObj = room;
		}

		public static IsvViewObj Constructor(Transform tran, float x, float y)
		{
			return new RoomViewObj(tran, x, y);
		}
	}

	private InfiniteScrollView mInfiniteSv;
	private UIWidget mRootWgt;
	private CustomEase.EaseVal mAlphaEv;
	private Action<int> mClickCb;

	protected override void OnInit()
	{
		mRootWgt = this.GetSafeComponent<UIWidget>();
		mAlphaEv = new CustomEase.EaseVal(0f);
		mRootWgt.alpha = 0f;
		Transform prefab = transform.BrutalFind("GroupListBase/GroupListPos/GroupList/GroupListFrame", true);
		mInfiniteSv = new InfiniteScrollView(new InfiniteScrollView.Builder
		{
			mScrollView = transform.BrutalFind("GroupListBase").GetComponent<UIScrollView>(),
			mItemMarginBotton = 4f,
			mPrefab = prefab.gameObject,
			mConstructorCb = RoomViewObj.Constructor
		});
	}

	/// <summary>Shows the room list; clickCb gets the index in UserStatus.mChatRooms of a clicked room.</summary>
	public void Show(Action<int> clickCb)
	{
		SecureInit();
		gameObject.SetActive(true);
		mClickCb = clickCb;
		m_isDecide = false;
		SetList(Singleton<UserStatus>.GetInstance().mChatRooms);
		mMachineState = MachineState.Activating;
		mAlphaEv.To(1f, 0.3f);
	}

	/// <summary>
	/// Takes the room list just received. Where the list itself is on screen (grpRmUpdated) the rows
	/// are rebuilt. In a rebuilt list the current room is replaced by its new entry and the chat view's
	/// title follows it. False makes the caller fetch the room's posts: for a room missing from a
	/// rebuilt list, and for an open chat room (the list not on screen) still in the list, which is how
	/// it is refreshed at each reload. A room missing from a list not rebuilt is the open room just
	/// left (and removed): it is neither fetched nor joined again. hasRooms false means the list is empty.
	/// </summary>
	public bool UpdateList(Action<int> clickCb, FriendGroupChatMain.ChattingView chattingView, bool hasRooms, bool grpRmUpdated)
	{
		SecureInit();
		mClickCb = clickCb;
		UserStatus us = Singleton<UserStatus>.GetInstance();
		List<GameData.ChatThread> rooms = hasRooms ? us.mChatRooms : null;
		if (grpRmUpdated)
		{
			SetList(rooms);
		}
		if (us.mCurrCharRoom == null)
		{
			return true;
		}
		if (rooms != null)
		{
			for (int i = 0; i < rooms.Count; i++)
			{
				if (rooms[i].threadId == us.mCurrCharRoom.threadId)
				{
					if (!grpRmUpdated)
					{
						return false;
					}
					us.mCurrCharRoom = rooms[i];
					chattingView.UpdateChatRoomTitle();
					return true;
				}
			}
		}
		return !grpRmUpdated;
	}

	private void SetList(List<GameData.ChatThread> rooms)
	{
		UserStatus us = Singleton<UserStatus>.GetInstance();
		int n = (rooms != null) ? rooms.Count : 0;
		RoomDataObj[] dObjs = new RoomDataObj[n];
		for (int i = 0; i < n; i++)
		{
			dObjs[i] = new RoomDataObj
			{
				mIdx = i,
				mRoom = rooms[i],
				mUnread = us.CompareReadTimeIsLatest(rooms[i], null, false)
			};
		}
		mInfiniteSv.SetDataObjs(dObjs, 0, int.MaxValue, ExternalSetup);
		mInfiniteSv.Activate(true, 0);
	}

	private void ExternalSetup(Transform root, IsvViewObj vObj, UIScrollView scrollView)
	{
		((RoomViewObj)vObj).mFrameBtnListener.mOnClickObj = RoomClicked;
	}

	/// <summary>A click counts only while the list is fully shown, and only once until the next Show.</summary>
	private void RoomClicked(GameObject go, object obj)
	{
		if (mMachineState != MachineState.Activated || m_isDecide)
		{
			return;
		}
		m_isDecide = true;
		mClickCb(((RoomDataObj)obj).mIdx);
	}

	/// <summary>
	/// Fades the list out. A list that is not on screen (never shown, or its object switched off)
	/// is deactivated at once, since no Update would finish the fade.
	/// </summary>
	public void SetEnd()
	{
		if (mMachineState == MachineState.Inited || mMachineState == MachineState.Initializing || !gameObject.activeInHierarchy)
		{
			mMachineState = MachineState.Deactivated;
			gameObject.SetActive(false);
			return;
		}
		mMachineState = MachineState.Deactivating;
		mAlphaEv.To(0f, 0.3f);
	}

	public bool isEnd
	{
		get { return mMachineState != MachineState.Activating && mMachineState != MachineState.Activated && mMachineState != MachineState.Deactivating; }
	}

	/// <summary>
	/// The list's gamepad view, built once the list is first shown (as the friend picker's CROOM_FRND_SEL): the new-group
	/// button, the header tabs and the return button, then the rows; shown again, the list restarts it.
	/// </summary>
	private void ListViewStart()
	{
		KeyboardGamepad.ViewIds vid = KeyboardGamepad.ViewIds.CROOM_LIST;
		if (KeyboardGamepad.ViewExist(vid))
		{
			KeyboardGamepad.RestartExistView(vid);
			return;
		}
		Transform tranWindow = ArpgExtensions.BrutalFind(GameObject.Find("FriendPanel").transform, "FriendBg");
		Transform head = ArpgExtensions.BrutalFind(tranWindow, "Head");
		Collider[] cols = {
			ArpgExtensions.BrutalFind(transform, "NewGroupBtn").collider,
			ArpgExtensions.BrutalFind(head, "FriendListBtn").collider,
			ArpgExtensions.BrutalFind(head, "ApprovalBtn").collider,
			ArpgExtensions.BrutalFind(head, "RequestBtn").collider,
			ArpgExtensions.BrutalFind(head, "SearchBtn").collider,
			ArpgExtensions.BrutalFind(head, "GroupChatBtn").collider,
			ArpgExtensions.BrutalFind(tranWindow, "BtnReturnFrame").collider
		};
		KeyboardGamepad.StartAView(vid, cols);
		foreach (GameObject item in mInfiniteSv.gos)
		{
			KeyboardGamepad.AddCollider(vid, item.collider, false);
		}
	}

	private void Update()
	{
		mInfiniteSv.Step();
		if (mAlphaEv.Step())
		{
			float a = mAlphaEv.Get();
			mRootWgt.alpha = a;
			if (a == 1f && mMachineState == MachineState.Activating)
			{
				mMachineState = MachineState.Activated;
				ListViewStart();
			}
			else if (a == 0f && mMachineState == MachineState.Deactivating)
			{
				mMachineState = MachineState.Deactivated;
				gameObject.SetActive(false);
			}
		}
	}
}
