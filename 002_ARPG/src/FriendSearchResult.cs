/*
 * Shows the friend search results in a recycling scroll view and handles sending friend requests
 * from it. SetBegin registers or restarts the FRND_SEARCH_RSLT keyboard/gamepad view, wraps each
 * found friend in a data object and activates the scroll view. A request button stores the friend
 * as pending and sends the request. Update polls until the request manager is idle, then shows an
 * alert, and closing that alert can remove the friend from both the list and the found-friends
 * data. BtnAnim grows and fades in the re-search button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendSearchResult : MonoBhvEx
{
	/// <summary>
	/// Drives one eased value from 0 to 1; the value is copied into the button's Y scale and into
	/// its sprite and default alpha, so the button grows and fades in together.
	/// </summary>
	private class BtnAnim
	{
		private CustomEase.EaseVal mEv;

		private Transform mBtnTran;

		private UIButton mBtn;

		private UISprite mSprt;

		private Color btnColor;

		public BtnAnim(Transform root)
		{
			this.mBtnTran = root;
			this.mSprt = this.mBtnTran.GetComponent<UISprite>();
			this.mBtn = this.mBtnTran.GetComponent<UIButton>();
			// Starts at 0, so a new button is flat and transparent until Show is called.
			this.mEv = new CustomEase.EaseVal(0f, null);
			this.btnColor = this.mSprt.color;
			Vector3 localScale = this.mBtnTran.localScale;
			float num;
			localScale.y = (num = 0f);
			this.btnColor.a = num;
			this.mBtnTran.localScale = localScale;
			UIButton uIButton = this.mBtn;
			Color color = this.btnColor;
			this.mSprt.color = color;
			uIButton.defaultColor = color;
		}

		public void Show()
		{
			// Eases toward 1 over 0.3 s; the visuals change only as Step is called each frame.
			this.mEv.To(1f, 0.3f, null);
		}

		/// <summary>
		/// Resets at once to 0 and applies it, so the next Show starts from collapsed.
		/// </summary>
		public void Hide()
		{
			this.mEv.Init(0f);
			Vector3 localScale = this.mBtnTran.localScale;
			float num;
			localScale.y = (num = this.mEv.Get());
			this.btnColor.a = num;
			this.mBtnTran.localScale = localScale;
			UIButton uIButton = this.mBtn;
			Color color = this.btnColor;
			this.mSprt.color = color;
			uIButton.defaultColor = color;
		}

		public void Step()
		{
			// The eased value is copied only on frames where Step returns true.
			if (this.mEv.Step())
			{
				Vector3 localScale = this.mBtnTran.localScale;
				float num;
				localScale.y = (num = this.mEv.Get());
				this.btnColor.a = num;
				this.mBtnTran.localScale = localScale;
				UIButton uIButton = this.mBtn;
				Color color = this.btnColor;
				this.mSprt.color = color;
				uIButton.defaultColor = color;
			}
		}
	}

	private FriendController mFrndController;

	private float mPanelSoftness;

	private float mPanelH;

	public UITweener[] ActiveTweeners;

	public GameObject m_FriendListBase;

	public GameObject m_friendListFramePrefab;

	private UIScrollView mScrollView;

	private FriendSearchResult.BtnAnim mBtnAnim;

	private InfiniteScrollView mInfiniteSv;

	private bool mIsRequesting;

	private PlayerData.Friend mRequestPendingFrnd;

	private readonly float mListItemH = -150f;

	public FriendController frndController
	{
		set
		{
			this.mFrndController = value;
		}
	}

	protected override void OnInit()
	{
		this.mScrollView = this.m_FriendListBase.GetComponent<UIScrollView>();
		// Items are cloned from this template object, found by a fixed path under this transform.
		Transform transform = base.transform.BrutalFind("FriendListBase/FriendListPos/FriendList/FriendListFrame", true);
		this.mInfiniteSv = new InfiniteScrollView(new InfiniteScrollView.Builder
		{
			mScrollView = this.mScrollView,
			mItemMarginBotton = 4f,
			mPrefab = transform.gameObject,
			mConstructorCb = new InfiniteScrollView.ConstructorDlg(FriendList.FrndListViewObj.Constructor)
		});
		this.mBtnAnim = new FriendSearchResult.BtnAnim(base.transform.BrutalFind("ResearchBtn", true));
		base.gameObject.SetActive(false);
	}

	protected override void LateInit()
	{
		this.mPanelSoftness = this.m_FriendListBase.GetComponent<UIPanel>().clipSoftness.y;
		this.mPanelH = this.m_FriendListBase.GetComponent<UIPanel>().height;
		this.mScrollView.ResetPosition();
		this.m_isDecide = false;
	}

	protected override void UnLateInit()
	{
		this.mFrndController = null;
	}

	public void SetEnd()
	{
		KeyboardGamepad.DisableTillNextView();
		this.mBtnAnim.Hide();
		base.gameObject.SetActive(false);
	}

	public void SetBegin()
	{
		KeyboardGamepad.ViewIds viewIds = KeyboardGamepad.ViewIds.FRND_SEARCH_RSLT;
		// On the first show, the view gets the header buttons and the six row buttons of every
		// pooled item. Later shows restart the saved view.
		if (!KeyboardGamepad.ViewExist(viewIds))
		{
			Transform transform = GameObject.Find("FriendPanel").transform.BrutalFind("FriendBg", true);
			Transform transform2 = transform.transform.BrutalFind("Head", true);
			KeyboardGamepad.StartAView(viewIds, new Collider[]
			{
				base.transform.BrutalFind("ResearchBtn", true).collider,
				transform2.BrutalFind("FriendListBtn", true).collider,
				transform2.BrutalFind("ApprovalBtn", true).collider,
				transform2.BrutalFind("RequestBtn", true).collider,
				transform2.BrutalFind("SearchBtn", true).collider,
				transform2.BrutalFind("GroupChatBtn", true).collider,
				transform.BrutalFind("BtnReturnFrame", true).collider
			}, true, false);
			GameObject[] gos = this.mInfiniteSv.gos;
			for (int i = 0; i < gos.Length; i++)
			{
				GameObject gameObject = gos[i];
				Transform transform3 = gameObject.transform;
				KeyboardGamepad.AddCollider(viewIds, new Collider[]
				{
					transform3.BrutalFind("DeleteBtn", true).collider,
					transform3.BrutalFind("YesBtn", true).collider,
					transform3.BrutalFind("NoBtn", true).collider,
					transform3.BrutalFind("DetailBtn", true).collider,
					transform3.BrutalFind("CancelBtn", true).collider,
					transform3.BrutalFind("RequestBtn", true).collider
				}, false);
			}
		}
		else
		{
			KeyboardGamepad.RestartExistView(viewIds);
		}
		base.SecureInit();
		base.gameObject.SetActive(true);
		List<PlayerData.Friend> findFriends = Singleton<UserStatus>.GetInstance().findFriends;
		// A null found-friends list counts as zero items and gives an empty list.
		int num = (findFriends != null) ? findFriends.Count : 0;
		FriendList.FrndListDataObj[] array = new FriendList.FrndListDataObj[num];
		for (int j = 0; j < num; j++)
		{
			array[j] = new FriendList.FrndListDataObj
			{
				mFriendData = findFriends[j]
			};
		}
		// 2147483647 is int.MaxValue, passed with 0 as the range of data objects.
		this.mInfiniteSv.SetDataObjs(array, 0, 2147483647, new InfiniteScrollView.ExternalSetupDlg(this.ExternalSetup));
		this.mInfiniteSv.Activate(false, 0);
		this.SetBeginAnim();
		this.mFrndController.InitCharaTalk();
	}

	private void SetBeginAnim()
	{
		UITweener[] activeTweeners = this.ActiveTweeners;
		for (int i = 0; i < (int)activeTweeners.Length; i++)
		{
			UITweener uITweener = activeTweeners[i];
			KeepMakingWidgetDirty.Begin(uITweener.GetComponent<UIWidget>(), 1f);
			uITweener.Play(true);
			uITweener.ResetToBeginning();
			uITweener.Play(true);
		}
		this.mBtnAnim.Show();
	}

	public void DeleteFriendList()
	{
		this.mInfiniteSv.Deactivate(false);
	}

	private void Update()
	{
		this.mBtnAnim.Step();
		this.mInfiniteSv.Step();
		this.FriendRequestStep();
	}

	/// <summary>
	/// Runs for each list item view. Detail opens the profile; the other five buttons all go to
	/// RequestBtnClick, which acts only for friends with status NO.
	/// </summary>
	private void ExternalSetup(Transform root, IsvViewObj vObj, UIScrollView scrollView)
	{
		FriendList.FrndListViewObj frndListViewObj = (FriendList.FrndListViewObj)vObj;
		frndListViewObj.mDetailBtnListener.mOnClickObj = new VoidObjDelegate(this.DetailBtnClick);
		frndListViewObj.mRqBtnListener.mOnClickObj = new VoidObjDelegate(this.RequestBtnClick);
		frndListViewObj.mDelBtnListener.mOnClickObj = new VoidObjDelegate(this.RequestBtnClick);
		frndListViewObj.mCaclBtnListener.mOnClickObj = new VoidObjDelegate(this.RequestBtnClick);
		frndListViewObj.mYesBtnListener.mOnClickObj = new VoidObjDelegate(this.RequestBtnClick);
		frndListViewObj.mNoBtnListener.mOnClickObj = new VoidObjDelegate(this.RequestBtnClick);
	}

	private void DetailBtnClick(GameObject go, object obj)
	{
		// Here the click payload is an int id; in RequestBtnClick it is a friend object.
		this.mFrndController.FriendCtlrSearchedFriendDetail((int)obj);
	}

	private void RequestBtnClick(GameObject go, object obj)
	{
		// Clicks are ignored while any request is in flight, so only one pending friend is stored
		// at a time.
		if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
		{
			return;
		}
		RequestManager instance = MonoSingleton<RequestManager>.GetInstance();
		PlayerData.Friend friend = (PlayerData.Friend)obj;
		if (friend.stat == PlayerData.FRIEND_STAT.NO)
		{
			this.mRequestPendingFrnd = friend;
			instance.FriendRequestingBtnClicked(friend, new RequestManager.RequestCb(this.FriendRequestReceiver));
		}
	}

	/// <summary>
	/// Sets a pending friend found by id among the search results and raises the flag, so
	/// FriendRequestStep handles completion just as for a click.
	/// </summary>
	public void isRequestingFid(int fid)
	{
		this.mRequestPendingFrnd = Singleton<UserStatus>.GetInstance().GetFriendDataFromSearchedResultById(fid);
		this.mIsRequesting = true;
	}

	private void FriendRequestReceiver()
	{
		this.mIsRequesting = true;
	}

	/// <summary>
	/// Polled every frame. Once the request manager is idle, colliders come back, the flag is
	/// cleared, and if the response holds any friend orders the first one drives the alert. If the
	/// alert call returns false, the pending friend is cleared, so StartRemoveSearchList does
	/// nothing later.
	/// </summary>
	private void FriendRequestStep()
	{
		if (this.mIsRequesting && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
		{
			KeyboardGamepad.EnablingColliders(true, 3.40282347E+38f);
			this.mIsRequesting = false;
			UserStatus instance = Singleton<UserStatus>.GetInstance();
			if (instance.orderFriendReq != null && 0 < instance.orderFriendReq.Count)
			{
				Debug.LogError("success, show alert!");
				bool flag = !this.mRequestPendingFrnd.CwAlertAfterFriendRequest(instance.orderFriendReq[0], new CommonWindow.CallBack(this.StartRemoveSearchList));
				if (flag)
				{
					this.mRequestPendingFrnd = null;
				}
			}
		}
	}

	/// <summary>
	/// Alert callback. Removes the first list row with the pending friend's id and the same friend
	/// from the found-friends data, then clears the pending friend. If no friend is pending, it
	/// does nothing.
	/// </summary>
	private void StartRemoveSearchList()
	{
		if (this.mRequestPendingFrnd != null)
		{
			int id = this.mRequestPendingFrnd.id;
			UserStatus instance = Singleton<UserStatus>.GetInstance();
			IsvDataObj[] dataObjs = this.mInfiniteSv.dataObjs;
			for (int i = 0; i < dataObjs.Length; i++)
			{
				IsvDataObj isvDataObj = dataObjs[i];
				PlayerData.Friend mFriendData = ((FriendList.FrndListDataObj)isvDataObj).mFriendData;
				if (mFriendData.id == id)
				{
					this.mInfiniteSv.RemoveAt(i);
					break;
				}
			}
			instance.findFriends.Remove(this.mRequestPendingFrnd);
			this.mRequestPendingFrnd = null;
			this.mFrndController.InitCharaTalk();
		}
	}
}
