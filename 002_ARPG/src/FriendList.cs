using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scrolling list of players shared by the friend pages (friends, approvals, sent requests):
/// GenList fills it with the player's friends of one status, and each row carries the buttons of
/// that status (delete, yes/no, cancel, request) and a detail button. A row button sends its
/// request through RequestManager; once the request has finished the list is rebuilt from the
/// updated friend list and the controller's counts are refreshed.
/// </summary>
public class FriendList : MonoBhvEx
{
	/// <summary>Which row button a pending request came from.</summary>
	public enum BtnType
	{
		Cancel,
		Del,
		Yes,
		No,
		Request,
	}

	/// <summary>
	/// The "nothing to show" message of a page: fades in with its text and out again.
	/// </summary>
	public class NoMsg
	{
		private GameObject mRootGo;
		private UIWidget mRootWgt;
		private UILabel mLbl;
		private CustomEase.EaseVal mAlphaEv;

		public NoMsg(Transform root)
		{
			mRootGo = root.gameObject;
			mRootWgt = root.GetSafeComponent<UIWidget>();
			mLbl = root.BrutalFind("Label").GetComponent<UILabel>();
			mAlphaEv = new CustomEase.EaseVal(0f);
			mRootWgt.alpha = 0f;
			mRootGo.SetActive(false);
		}

		/// <summary>Shows text; null keeps the text the label already has.</summary>
		public void Show(string text)
		{
			if (text != null)
			{
				mLbl.text = text;
			}
			mRootGo.SetActive(true);
			mAlphaEv.To(1f, 0.3f);
		}

		public void Hide()
		{
			mAlphaEv.To(0f, 0.3f);
		}

		/// <summary>Applies the fade; the object is switched off once it is fully transparent.</summary>
		public void Step()
		{
			if (mAlphaEv.Step())
			{
				float a = mAlphaEv.Get();
				mRootWgt.alpha = a;
				if (a == 0f)
				{
					mRootGo.SetActive(false);
				}
			}
		}
	}

	public class FrndListDataObj : IsvDataObj
	{
		public PlayerData.Friend mFriendData;

		public override void Uninit()
		{
		}

		public override string ToString()
		{
			return "[" + mFriendData.id + "] name(" + mFriendData.name + ")";
		}
	}

	/// <summary>
	/// One recycled row: icon, name, level, score, message and last login of a player, and the
	/// buttons that fit the player's status. The row buttons carry the PlayerData.Friend, the
	/// detail button the player's id.
	/// </summary>
	public class FrndListViewObj : IsvViewObj
	{
		private UITexture mIconTex;
		private TextureAssetCallBack mIconTaCb;
		private UILabel mPlyrNameLbl;
		private UILabel mPlyrLvLbl;
		private UILabel mScoreLbl;
		private UILabel mMsgLbl;
		private UILabel mLastLoginLbl;

		public EventListener mDetailBtnListener;
		public EventListener mRqBtnListener;
		public EventListener mDelBtnListener;
		public EventListener mCaclBtnListener;
		public EventListener mYesBtnListener;
		public EventListener mNoBtnListener;

		public FrndListViewObj(Transform tran, float x, float y)
			: base(tran, x, y)
		{
			mIconTex = tran.BrutalFind("CardIconS").GetComponent<UITexture>();
			mPlyrNameLbl = mTran.BrutalFind("NameLvBase/LabelName").GetComponent<UILabel>();
			mPlyrLvLbl = mTran.BrutalFind("NameLvBase/LabelLv").GetComponent<UILabel>();
			mScoreLbl = mTran.BrutalFind("TotalBase/Num").GetComponent<UILabel>();
			mMsgLbl = mTran.BrutalFind("MessageBase/Label").GetComponent<UILabel>();
			mLastLoginLbl = mTran.BrutalFind("LastLoginBase/Label").GetComponent<UILabel>();
			mDetailBtnListener = EventListener.Get(tran.BrutalFind("DetailBtn").gameObject);
			mRqBtnListener = EventListener.Get(tran.BrutalFind("RequestBtn").gameObject);
			mDelBtnListener = EventListener.Get(tran.BrutalFind("DeleteBtn").gameObject);
			mCaclBtnListener = EventListener.Get(tran.BrutalFind("CancelBtn").gameObject);
			mYesBtnListener = EventListener.Get(tran.BrutalFind("YesBtn").gameObject);
			mNoBtnListener = EventListener.Get(tran.BrutalFind("NoBtn").gameObject);
		}

		public override void Uninit()
		{
			if (mIconTaCb != null)
			{
				mIconTaCb.stop = true;
			}
			mIconTex = null;
			mIconTaCb = null;
		}

		public override void SetData(IsvDataObj dObj, bool selectedObjOnly = false)
		{
			PlayerData.Friend friend = ((FrndListDataObj)dObj).mFriendData;
			// A late icon of the player this recycled row showed before must not land here.
			if (mIconTaCb != null)
			{
				mIconTaCb.stop = true;
			}
			mIconTaCb = new TextureAssetCallBack(ref mIconTex, friend.iconS, string.Empty, null);
			EventListener.Get(mIconTex.gameObject).mStdId = friend.iconStdId;
			mPlyrNameLbl.text = friend.name;
			mPlyrLvLbl.text = "Lv." + friend.level;
			mScoreLbl.text = friend.actorScore.ToString();
			mMsgLbl.text = friend.message;
			mLastLoginLbl.text = friend.UserLoginStr();

			mDetailBtnListener.mObj = friend.id;
			mRqBtnListener.mObj = friend;
			mDelBtnListener.mObj = friend;
			mCaclBtnListener.mObj = friend;
			mYesBtnListener.mObj = friend;
			mNoBtnListener.mObj = friend;

			// Friends can be deleted, received requests answered, sent requests cancelled, and
			// other players asked; the player's own row has no button but the detail one.
			mDelBtnListener.gameObject.SetActive(friend.stat == PlayerData.FRIEND_STAT.FRIEND);
			mYesBtnListener.gameObject.SetActive(friend.stat == PlayerData.FRIEND_STAT.ACCEPT);
			mNoBtnListener.gameObject.SetActive(friend.stat == PlayerData.FRIEND_STAT.ACCEPT);
			mCaclBtnListener.gameObject.SetActive(friend.stat == PlayerData.FRIEND_STAT.REQUEST);
			mRqBtnListener.gameObject.SetActive(friend.stat == PlayerData.FRIEND_STAT.NO);
		}

		public static IsvViewObj Constructor(Transform tran, float x, float y)
		{
			return new FrndListViewObj(tran, x, y);
		}
	}

	public FriendController fndController;

	private UIScrollView mScrollView;
	private InfiniteScrollView mInfiniteSv;
	private PlayerData.FRIEND_STAT mStat = PlayerData.FRIEND_STAT.FRIEND;

	private bool mIsRequesting;
	private int mRequestFid;
	private BtnType mRequestBtn;

	protected override void OnInit()
	{
		mScrollView = transform.BrutalFind("FriendListBase").GetComponent<UIScrollView>();
		Transform prefab = transform.BrutalFind("FriendListBase/FriendListPos/FriendList/FriendListFrame", true);
		mInfiniteSv = new InfiniteScrollView(new InfiniteScrollView.Builder
		{
			mScrollView = mScrollView,
			mItemMarginBotton = 4f,
			mPrefab = prefab.gameObject,
			mConstructorCb = FrndListViewObj.Constructor
		});
	}

	protected override void UnLateInit()
	{
		fndController = null;
	}

	/// <summary>The row objects of the list, for the gamepad views.</summary>
	public GameObject[] infiniteSvGos
	{
		get { return mInfiniteSv.gos; }
	}

	/// <summary>
	/// Fills the list with the player's friends list entries of status stat (the friend list also
	/// shows the player's own entry) and shows it; immediate skips the fade-in.
	/// </summary>
	public void GenList(PlayerData.FRIEND_STAT stat, bool immediate)
	{
		SecureInit();
		gameObject.SetActive(true);
		mStat = stat;
		List<PlayerData.Friend> friends = Singleton<UserStatus>.GetInstance().playerFriends;
		List<FrndListDataObj> list = new List<FrndListDataObj>();
		if (friends != null)
		{
			for (int i = 0; i < friends.Count; i++)
			{
				PlayerData.FRIEND_STAT s = friends[i].stat;
				if (s == stat || (stat == PlayerData.FRIEND_STAT.FRIEND && s == PlayerData.FRIEND_STAT.USER))
				{
					list.Add(new FrndListDataObj { mFriendData = friends[i] });
				}
			}
			// The page's counter (and the controller's counts, which its guide and "no entries" message read) follow the list.
			fndController.CountViewFriendList();
			fndController.UpdateFriendNum(stat);
		}
		mInfiniteSv.SetDataObjs(list.ToArray(), 0, int.MaxValue, ExternalSetup);
		mInfiniteSv.Activate(immediate, 0);
		mMachineState = MachineState.Activated;
	}

	/// <summary>Fades the list out.</summary>
	public void SetEnd()
	{
		if (mInfiniteSv != null)
		{
			mInfiniteSv.Deactivate(false);
		}
		mMachineState = MachineState.Deactivated;
	}

	public bool isEnd
	{
		get { return mMachineState != MachineState.Activating && mMachineState != MachineState.Activated; }
	}

	/// <summary>
	/// A request about player fid has been sent (from a row button or the player detail dialog);
	/// the list is rebuilt when it has finished.
	/// </summary>
	public void isRequestingFid(int fid, BtnType btnType)
	{
		mRequestFid = fid;
		mRequestBtn = btnType;
		mIsRequesting = true;
	}

	private void ExternalSetup(Transform root, IsvViewObj vObj, UIScrollView scrollView)
	{
		FrndListViewObj row = (FrndListViewObj)vObj;
		row.mDetailBtnListener.mOnClickObj = DetailBtnClick;
		row.mRqBtnListener.mOnClickObj = RequestBtnClick;
		row.mDelBtnListener.mOnClickObj = DelBtnClick;
		row.mCaclBtnListener.mOnClickObj = CancelBtnClick;
		row.mYesBtnListener.mOnClickObj = YesBtnClick;
		row.mNoBtnListener.mOnClickObj = NoBtnClick;
	}

	private void DetailBtnClick(GameObject go, object obj)
	{
		fndController.FriendCtlrSearchedFriendDetail((int)obj);
	}

	private void RequestBtnClick(GameObject go, object obj)
	{
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if (rm.GetIsRequesting()) return;
		PlayerData.Friend friend = (PlayerData.Friend)obj;
		rm.FriendRequestingBtnClicked(friend, () => isRequestingFid(friend.id, BtnType.Request));
	}

	private void DelBtnClick(GameObject go, object obj)
	{
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if (rm.GetIsRequesting()) return;
		PlayerData.Friend friend = (PlayerData.Friend)obj;
		rm.UnfriendBtnClicked(friend.id, friend.name, () => isRequestingFid(friend.id, BtnType.Del));
	}

	private void CancelBtnClick(GameObject go, object obj)
	{
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if (rm.GetIsRequesting()) return;
		PlayerData.Friend friend = (PlayerData.Friend)obj;
		rm.CancelBtnClicked(friend.id, () => isRequestingFid(friend.id, BtnType.Cancel));
	}

	private void YesBtnClick(GameObject go, object obj)
	{
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if (rm.GetIsRequesting()) return;
		PlayerData.Friend friend = (PlayerData.Friend)obj;
		rm.YesBtnClicked(friend.id, () => isRequestingFid(friend.id, BtnType.Yes));
	}

	private void NoBtnClick(GameObject go, object obj)
	{
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if (rm.GetIsRequesting()) return;
		PlayerData.Friend friend = (PlayerData.Friend)obj;
		rm.NoBtnClicked(friend.id, () => isRequestingFid(friend.id, BtnType.No));
	}

	private void Update()
	{
		if (mInfiniteSv != null)
		{
			mInfiniteSv.Step();
		}
		// The friend list in UserStatus has already been updated by the request; once it has
		// finished the list, the counts and the fairy's message follow it.
		if (mIsRequesting && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
		{
			mIsRequesting = false;
			KeyboardGamepad.EnablingColliders(true, float.MaxValue);
			Dorbetor.Log.i("FriendList: request " + mRequestBtn + " for " + mRequestFid + " finished");
			if (mMachineState == MachineState.Activated)
			{
				GenList(mStat, true);
			}
			fndController.CountViewFriendList();
			fndController.UpdateFriendNum(mStat);
			fndController.InitCharaTalk();
		}
	}
}
