/*
 * Shows the player's presents in an infinite scroll view and lets them accept one present or all
 * of them. Each time the object is enabled it requests the present box, and LateUpdate waits until
 * UserStatus.mPresentDatas is non-null before Show fills the view. After that, LateUpdate steps
 * the fairy and the alpha ease, and it deactivates the object once the fairy is Hidden and alpha
 * is 0. Row clicks and the accept-all button are throttled, check warehouse space for cards,
 * disable keyboard/gamepad colliders and send a request. The request callbacks open a result
 * window, and closing that window re-enables the colliders and removes the row or reloads the
 * list.
 */
using UnityEngine;

public class MenuPresentBox : MonoBhvEx
{
	/// <summary>
	/// Wraps one present as a scroll-view data object; the row views read mPresent in SetData.
	/// </summary>
	public class FrndListDataObj : IsvDataObj
	{
		public PlayerData.PresentData mPresent;

		public FrndListDataObj()
		{
		}

		public override void Uninit()
		{
		}
	}

	/// <summary>
	/// One recycled row of the scroll view; the constructor caches the labels, the icon and the
	/// listeners found in the row prefab.
	/// </summary>
	public class FrndListViewObj : IsvViewObj
	{
		private UILabel mItemNameLbl;

		private UITexture mIcon;

		private EventListener mIconBtnlstnr;

		private UILabel mItemDscptLbl;

		private UILabel mTimeAddedLbl;

		private EventListener mItemLstnr;

		public FrndListViewObj(Transform tran, float x, float y)
			: base(tran, x, y)
		{
			// ExternalSetup gives this listener its click handler and SetData gives it the
			// present, so a row click reaches RemoveSingle with that present.
			mItemLstnr = EventListener.Get(tran.gameObject);
			mItemNameLbl = tran.BrutalFind("ItemName/Text").GetComponent<UILabel>();
			mIcon = tran.Find("IconS").GetComponent<UITexture>();
			mIconBtnlstnr = EventListener.Get(mIcon.gameObject);
			Transform t = tran.BrutalFind("DescriptionWrapper");
			mItemDscptLbl = t.BrutalFind("ItemDescription").GetComponent<UILabel>();
			mTimeAddedLbl = t.BrutalFind("TimeAdded").GetComponent<UILabel>();
		}

		public override void Uninit()
		{
		}

		public override void SetData(IsvDataObj dObj, bool selectedObjOnly = false)
		{
			// If dObj is not a FrndListDataObj the cast yields null and the next line throws.
			MenuPresentBox.FrndListDataObj fldObj = dObj as MenuPresentBox.FrndListDataObj;
			PlayerData.PresentData mPresent = fldObj.mPresent;
			mItemNameLbl.text = mPresent.itemName;
			// The count suffix appears only above one, e.g. itemNum 3 gives "Name x3".
			if (1 < mPresent.itemNum)
			{
				mItemNameLbl.text += " x" + mPresent.itemNum;
			}
			mItemDscptLbl.text = Utility.ConvMesString(mPresent.description);
			new TextureAssetCallBack(ref mIcon, string.Empty, mPresent.iconS, null);
			mIconBtnlstnr.mStdId = mPresent.stdId;
			// mObj is the obj argument that RemoveSingle later casts back to PresentData.
			mItemLstnr.mObj = mPresent;
			
			// The elapsed time is treated as seconds and cut into minutes, hours and days by
			// integer division, e.g. 90000 s gives 1500 min, 25 h and 1 day, so the label shows
			// the days text.
			long now_time = Singleton<UserStatus>.GetInstance().playerBasic.now();
			long wait_time = now_time - mPresent.time;
			long wait_time_min = wait_time / 60;
			long wait_time_hour = wait_time_min / 60;
			long wait_time_day = wait_time_hour / 24;
			mTimeAddedLbl.text = mPresent.time.ToString();
			// The largest nonzero unit wins; anything under a minute, including a time ahead of
			// now, falls to the minutes branch.
			if (0 < wait_time_day)
			{
				mTimeAddedLbl.text = wait_time_day + Singleton<TextResourceManager>.GetInstance().GetText("MenuPresentBoxDaysBefore");
			}
			else if (0 < wait_time_hour)
			{
				mTimeAddedLbl.text = wait_time_hour + Singleton<TextResourceManager>.GetInstance().GetText("MenuPresentBoxHoursBefore");
			}
			else
			{
				mTimeAddedLbl.text = wait_time_min + Singleton<TextResourceManager>.GetInstance().GetText("MenuPresentBoxMinutesBefore");
			}
			// The SHOW_PRESENT tutorial flag is set each time any row is filled.
			Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_PRESENT);
		}

		/// <summary>
		/// Passed to the builder as mConstructorCb so the scroll view can create rows.
		/// </summary>
		public static IsvViewObj Constructor(Transform tran, float x, float y)
		{
			return new MenuPresentBox.FrndListViewObj(tran, x, y);
		}
	}

	/// <summary>
	/// Show is set by Fairy.Show, Hidding by a non-immediate Hide, and Hidden initially or by an
	/// immediate Hide.
	/// </summary>
	private enum ViewState
	{
		Show,
		Hidding,
		Hidden
	}

	private class Fairy
	{
		private MenuFairy m_menuFairy;

		private MenuPresentBox.ViewState mViewState = MenuPresentBox.ViewState.Hidden;

		public Fairy(Transform root)
		{
			m_menuFairy = root.SafeFind("MenuFairy").GetSafeComponent<MenuFairy>();
			// A negative x scale mirrors the fairy animation horizontally.
			m_menuFairy.transform.BrutalFind("MenuFairyAnim").localScale = new Vector3(-1f,1f,1f);
			Hide(true);
		}

		/// <summary>
		/// Hidding lasts until the next Step, which is one LateUpdate frame, regardless of the
		/// SetEnd animation.
		/// </summary>
		public void Step()
		{
			if (mViewState == MenuPresentBox.ViewState.Hidding)
			{
				mViewState = MenuPresentBox.ViewState.Hidden;
			}
		}

		public void SetDialogMsg(string msg)
		{
			System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
			list.Add(msg);
			m_menuFairy.voiceList = list;
		}

		public void Show()
		{
			m_menuFairy.SetBegin(true);
			mViewState = MenuPresentBox.ViewState.Show;
		}

		public void Hide(bool imediate = false)
		{
			if (imediate)
			{
				m_menuFairy.gameObject.SetActive(false);
				mViewState = MenuPresentBox.ViewState.Hidden;
			}
			else
			{
				m_menuFairy.SetEnd();
				mViewState = MenuPresentBox.ViewState.Hidding;
			}
		}

		public MenuPresentBox.ViewState GetViewState()
		{
			return mViewState;
		}
	}

	/// <summary>
	/// Holds the present being accepted between RemoveSingle, the request and both result
	/// callbacks.
	/// </summary>
	private PlayerData.PresentData mTmpPresent;

	private InfiniteScrollView mInfiniteSv;

	private FriendList.NoMsg mNoMsg;

	private MenuPresentBox.Fairy mFairy;

	private GameObject mAcceptAllBtn;

	/// <summary>
	/// While true, LateUpdate waits for present data and then calls Show instead of running the
	/// fade and hide logic.
	/// </summary>
	private bool mPendingAddItem;

	/// <summary>
	/// Drives the root alpha: to 1 in 0.3 s on Show, and to 0 in 0.4 s on Hide.
	/// </summary>
	private CustomEase.EaseVal mAlphaEv;

	private UIWidget mRootWgt;

	public RequestManager.RequestCb mToEqWarehouseCb;

	/// <summary>
	/// Accept clicks before this time are ignored; each accepted click moves it one second ahead.
	/// </summary>
	private float mAcceptBtnInterval;

	/// <summary>
	/// The card count when accept-all starts, compared against the warehouse size in the pending
	/// callback.
	/// </summary>
	private int mNofCurrHolding;

	private int mManyHaveTaken;

	/// <summary>
	/// Called by the scroll view for each row view; routes that row's clicks to RemoveSingle.
	/// </summary>
	private void ExternalSetup(Transform root, IsvViewObj vObj, UIScrollView scrollView)
	{
		MenuPresentBox.FrndListViewObj flvObj = vObj as MenuPresentBox.FrndListViewObj;
		EventListener.Get(flvObj.tran.gameObject).mOnClickObj = RemoveSingle;
	}

	private void RemoveSingle(GameObject go, object obj)
	{
		if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() || Time.time < mAcceptBtnInterval)
		{
			return;
		}
		mAcceptBtnInterval = Time.time + 1f;
		
		PlayerData.PresentData mPresent = obj as PlayerData.PresentData;
		mTmpPresent = mPresent;
		// A card needs itemNum free warehouse slots; when there is no room, IsWarehouseAvailable
		// has already opened a window and no request is sent. Other presents are requested
		// directly.
		if (mPresent.isCard)
		{
			if (IsWarehouseAvailable(mPresent.itemNum))
			{
				AcceptItemStartCommunication();
			}
		}
		else
		{
			AcceptItemStartCommunication();
		}
	}

	protected override void OnInit()
	{
		base.gameObject.SetActive(false);
	}

	protected override void LateInit()
	{
		Transform t = base.transform.Find("ItemList");

		mInfiniteSv = new InfiniteScrollView(new InfiniteScrollView.Builder
		{
			mScrollView = t.GetComponent<UIScrollView>(),
            mItemMarginBotton = -20.0f,
			mPrefab = t.BrutalFind("PresentItemFrame", true).gameObject,
			mConstructorCb = MenuPresentBox.FrndListViewObj.Constructor,
			mNofExtraVos = 5
		});
		mNoMsg = new FriendList.NoMsg(base.transform.BrutalFind("NoMessage"));
		// This widget is added at runtime so one alpha fades the whole box; it starts invisible.
		mRootWgt = base.gameObject.AddComponent<UIWidget>();
		mRootWgt.alpha = 0f;
		mAlphaEv = new CustomEase.EaseVal(0f);
		mFairy = new MenuPresentBox.Fairy(base.transform);
		mAcceptAllBtn = base.transform.Find("AcceptAllBtn").gameObject;
		EventListener.Get(mAcceptAllBtn).mOnClick = AcceptAllBtnClicked;
	}

	protected override void UnLateInit()
	{
		mToEqWarehouseCb = null;
		mFairy = null;
		mAcceptAllBtn = null;
	}

	private void OnEnable()
	{
		SecureInit();
		// Every activation reloads: LateUpdate calls Show once the requested data is present.
		mPendingAddItem = true;
		MonoSingleton<RequestManager>.GetInstance().RequestPresentBox();
	}

	private void LateUpdate()
	{
		if (mPendingAddItem)
		{
			// The only test is non-null, so Show runs as soon as any list exists.
			if (Singleton<UserStatus>.GetInstance().mPresentDatas != null)
			{
				Show();
				mPendingAddItem = false;
			}
		}
		else
		{
			mFairy.Step();
			if (mAlphaEv.Step())
			{
				mRootWgt.alpha = mAlphaEv.Get();
			}
			// Both conditions hold only after Hide has finished the fade; before the first Show
			// this branch is not reached because mPendingAddItem is true.
			if (mFairy.GetViewState() == MenuPresentBox.ViewState.Hidden && mRootWgt.alpha == 0f)
			{
				base.gameObject.SetActive(false);
			}
		}
		// The scroll view is stepped every frame, including while waiting for data.
		mInfiniteSv.Step();
	}

	public void Show()
	{
		UserStatus instance = Singleton<UserStatus>.GetInstance();
		mAcceptAllBtn.SetActive(0 < instance.mPresentDatas.Count);
		mFairy.Show();
		int nPresents = instance.mPresentDatas.Count;
		FrndListDataObj[] array = new FrndListDataObj[nPresents];
		for (int i = 0; i < nPresents; i++)
		{
			array[i]=new FrndListDataObj
			{
				mPresent = instance.mPresentDatas[i]
			};
		}
		mInfiniteSv.SetDataObjs(array, 0, int.MaxValue, ExternalSetup);
		mInfiniteSv.Activate();
		int num4 = array.Length;
		if (num4 == 0)
		{
			mNoMsg.Show(null);
			mFairy.SetDialogMsg(Singleton<TextResourceManager>.GetInstance().GetText("MenuPresentBoxItem0"));
		}
		else
		{
			mNoMsg.Hide();
			// Fairy message: 0 presents gives Item0, 190 or more gives Item190Greater, and 1 to
			// 189 gives Item190Lesser.
			if (190 <= num4)
			{
				mFairy.SetDialogMsg(Singleton<TextResourceManager>.GetInstance().GetText("MenuPresentBoxItem190Greater"));
			}
			else
			{
				mFairy.SetDialogMsg(Singleton<TextResourceManager>.GetInstance().GetText("MenuPresentBoxItem190Lesser"));
			}
		}
		mAlphaEv.To(1f, 0.3f);
		KeyboardGamepad.ViewIds vIds = KeyboardGamepad.ViewIds.PRESENTBOX_START;
		// The keyboard/gamepad view is built only on the first Show, with the accept-all and
		// return colliders plus every pooled row. Later calls only restart it.
		if (!KeyboardGamepad.ViewExist(vIds))
		{
			KeyboardGamepad.StartAView(vIds, new Collider[]
			{
				mAcceptAllBtn.collider,
				GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn", true).collider
			});
			GameObject[] array2 = mInfiniteSv.gos;
			for (int j = 0; j < array2.Length; j++)
			{
				KeyboardGamepad.AddCollider(KeyboardGamepad.ViewIds.PRESENTBOX_START, array2[j].collider);
			}
		}
		else
		{
			KeyboardGamepad.RestartExistView(vIds);
		}
	}

	public void Hide(bool imediate = false)
	{
		mFairy.Hide(imediate);
		mAlphaEv.To(0f, 0.4f);
	}

	private bool IsWarehouseAvailable(int nofSpaceNeeded)
	{
		UserStatus instance = Singleton<UserStatus>.GetInstance();
		// Free slots are wareHouseSize minus cardStock.Count, e.g. size 100 with 98 cards allows 2
		// and refuses 3. On refusal the window shows both counts and offers ToEqWarehouse.
		if (nofSpaceNeeded <= instance.playerState.wareHouseSize - instance.cardStock.Count)
		{
			return true;
		}
		CommonWindow instance2 = MonoSingleton<CommonWindow>.GetInstance();
		instance2.Open("PresentBoxUnableToAcceptItem", null, ToEqWarehouse);
		instance2.SetBodyStr(string.Format(instance2.GetBodyStr(), instance.cardStock.Count, instance.playerState.wareHouseSize));
		return false;
	}

	private void ToEqWarehouse()
	{
		// mToEqWarehouseCb must be assigned from outside before this window button is used.
		mToEqWarehouseCb.Invoke();
	}

	public void AcceptItemBtnClicked(GameObject go)
	{
		if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() || Time.time < mAcceptBtnInterval)
		{
			return;
		}
		mAcceptBtnInterval = Time.time + 1f;
		
	}

	private void AcceptItemStartCommunication()
	{
		// Input stays disabled until the result window closes and AcceptItemCommunicationComplete
		// runs.
		KeyboardGamepad.EnablingColliders(false, float.MaxValue);
		MonoSingleton<RequestManager>.GetInstance().AcceptAPresent(AcceptItemCommunicationPending, mTmpPresent);
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_PRESENT);
	}

	private void AcceptItemCommunicationPending()
	{
		UserStatus instance = Singleton<UserStatus>.GetInstance();
		CommonWindow instance2 = MonoSingleton<CommonWindow>.GetInstance();
		// Closing the window triggers AcceptItemCommunicationComplete, which removes the row.
		instance2.Open("PresentBoxAcceptItem", AcceptItemCommunicationComplete, null);
		instance2.SetBodyStr(string.Format(instance2.GetBodyStr(), mTmpPresent.itemName));
		if (instance.playerHomeBatch != null)
		{
			// The home badge count drops by one and is clamped at 0; the list is reloaded only
			// when it went below zero.
			instance.playerHomeBatch.nbPresent--;
			if (instance.playerHomeBatch.nbPresent < 0)
			{
				instance.playerHomeBatch.nbPresent = 0;
				ReloadList();
			}
		}
	}

	private void AcceptItemCommunicationComplete()
	{
		KeyboardGamepad.EnablingColliders(true, float.MaxValue);
		// Removes the first row whose pid matches the accepted present.
		IsvDataObj[] array = mInfiniteSv.dataObjs;
		for (int i = 0; i < array.Length; i++)
		{
			PlayerData.PresentData mPresent = ((MenuPresentBox.FrndListDataObj)array[i]).mPresent;
			if (mPresent.pid == mTmpPresent.pid)
			{
				mInfiniteSv.RemoveAt(i);
				break;
			}
		}
		UserStatus instance = Singleton<UserStatus>.GetInstance();
		// Visibility comes from UserStatus.mPresentDatas, not from the rows left in the scroll
		// view.
		mAcceptAllBtn.SetActive(0 < instance.mPresentDatas.Count);
	}

	private void AcceptAllBtnClicked(GameObject go)
	{
		if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() || Time.time < mAcceptBtnInterval)
		{
			return;
		}
		mAcceptBtnInterval = Time.time + 1f;
		// num stays 1 only if every present is a card (or the list is empty), and then one free
		// slot is required. Any non-card present skips the check.
		int num = 1;
		System.Collections.Generic.List<PlayerData.PresentData> mPresentDatas = Singleton<UserStatus>.GetInstance().mPresentDatas;
		for (int i = 0; i < mPresentDatas.Count; i++)
		{
			if (!mPresentDatas[i].isCard)
			{
				num = 0;
				break;
			}
		}
		if (0 < num)
		{
			if (IsWarehouseAvailable(num))
			{
				AcceptAllStartCommunication();
			}
		}
		else
		{
			AcceptAllStartCommunication();
		}
	}

	private void AcceptAllStartCommunication()
	{
		KeyboardGamepad.EnablingColliders(false, float.MaxValue);
		UserStatus instance = Singleton<UserStatus>.GetInstance();
		mNofCurrHolding = instance.cardStock.Count;
		MonoSingleton<RequestManager>.GetInstance().AcceptAllPresents(AcceptAllCommunicationPending);
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_PRESENT);
	}

	private void AcceptAllCommunicationPending(int reward_size)
	{
		UserStatus instance = Singleton<UserStatus>.GetInstance();
		CommonWindow instance2 = MonoSingleton<CommonWindow>.GetInstance();
		// Closing this window runs AcceptAllCommunicationComplete, which reloads the list.
		instance2.Open("PresentBoxAcceptAll", AcceptAllCommunicationComplete, null);
		bool flag = false;
		mManyHaveTaken = reward_size;
		// The limit text is added when holding plus presents exceeds capacity, e.g. 95 + 10 > 100.
		// The badge count is then reduced by reward_size and clamped at 0.
		if (instance.playerState.wareHouseSize < mNofCurrHolding + instance.mPresentDatas.Count)
		{
			flag = true;
		}
		instance2.SetBodyColor(ArpgExtensions.mColorWhite);
		instance2.SetBodyStr(string.Format(instance2.GetBodyStr(),(flag ? Singleton<TextResourceManager>.GetInstance().GetTextOrg("MenuPresentBoxReachLimiit") : string.Empty), mManyHaveTaken));
		if (instance.playerHomeBatch != null)
		{
			instance.playerHomeBatch.nbPresent -= mManyHaveTaken;
			if (instance.playerHomeBatch.nbPresent < 0)
			{
				instance.playerHomeBatch.nbPresent = 0;
			}
		}
	}

	private void AcceptAllCommunicationComplete()
	{
		KeyboardGamepad.EnablingColliders(true, float.MaxValue);
		ReloadList();
	}

	/// <summary>
	/// Shows the list again through LateUpdate once data arrives, which also restarts the fairy and
	/// the fade-in.
	/// </summary>
	private void ReloadList()
	{
		mInfiniteSv.Deactivate();
		mPendingAddItem = true;
		MonoSingleton<RequestManager>.GetInstance().RequestPresentBox();
	}

	/// <summary>
	/// Returns false while the fairy is hiding or hidden.
	/// </summary>
	public bool IsReturnable()
	{
		return mFairy.GetViewState() == MenuPresentBox.ViewState.Show;
	}
}
