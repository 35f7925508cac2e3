/*
 * Runs an item-selling menu. Show builds a list of the player's item stock with sorting. Selecting
 * a card hides the list and slides up a confirm panel, where a seekbar picks how many to sell.
 * Both views sit in static fields, so the nested classes reach each other through them. Init
 * deactivates the object, so Update only runs after Show has activated it and created the list
 * view. Confirming opens a common window whose callback sends a sell request; the panel then polls
 * each frame until the request finishes, reloads the list and shows a result window.
 */
using UnityEngine;
using Dorbetor;
using System.Collections.Generic;
using System.Linq;
using InGameMessage;

public class ItemOverall : MenuBase
{
	public Camera m_camera;

	public GameObject mItemPrefab;

	/// <summary>
	/// Static, so it outlives this instance and later Show calls reuse it; the nested
	/// DoubleconfirmView reads it directly.
	/// </summary>
	private static ItemSelectView mItemSelectView;

	/// <summary>
	/// Static and shared with ItemSelectView, which fills and shows it when a card is picked.
	/// </summary>
	static DoubleconfirmView mDoubleConfirmView = null;

	/// <summary>
	/// Before the first Show the list view is null and this does nothing; afterwards it makes the
	/// next InitCardList recache item details.
	/// </summary>
	public void InitAndResetSelection()
	{
		if (mItemSelectView != null)
			mItemSelectView.InitAndResetSelection();
	}

	void Awake()
	{
		Init();
	}

	/// <summary>
	/// Pairs Init with Uninit so that each body runs once per cycle; Awake and OnDestroy may call
	/// them again.
	/// </summary>
	bool mInited;

	public void Init()
	{
		if (mInited)
			return;
		mInited = true;

		Log.level(Log.LEVEL.DEBUG);

		Log.i("Sel Card Start.");

		// The panel is built here, not in Show, so IsAbleToQuitElseTryTo finds it null only before
		// Init or after Uninit.
		mDoubleConfirmView = new DoubleconfirmView(this.transform);

		gameObject.SetActive(false);    // to prevent poping up dandling GUI
	}

	public void Show()
	{
		gameObject.SetActive(true);

		// Only the first Show creates the list view; later calls reuse it and force a reload of
		// its cards.
		if (mItemSelectView == null)
			mItemSelectView = new ItemSelectView(this.transform, mItemPrefab, m_camera);

		mItemSelectView.InitCardList(true);

		SetBeginAnim();
	}

	void Update()
	{
		// Steps the list first, then the confirm panel; the panel's step also polls a pending
		// sale.
		mItemSelectView.Step();

		mDoubleConfirmView.Step();
	}

	/**
		カードが選択された時に呼ばれます。
	*/
	public void SelectCard(int idx)
	{
		mItemSelectView.CardSelected(idx);
	}

	/**
		カードの詳細を開きます。
	*/
	public void DetailCard(int idx)
	{
		mItemSelectView.DetailCard(idx);
	}

	/// <summary>
	/// Back-button handling. It returns false when the press was used to cancel an open confirm
	/// panel. Otherwise it closes the list if it is visible and returns true.
	/// </summary>
	public bool IsAbleToQuitElseTryTo()
	{
		if (ItemOverall.mDoubleConfirmView == null)
		{
			return true;
		}

		if (ItemOverall.mDoubleConfirmView.IsShown())
		{
			// CancelClicked ignores this while a sale request is in flight, yet false is still
			// returned and the menu stays open.
			mDoubleConfirmView.CancelClicked(null);

			return false;
		}

		if (gameObject.activeSelf)
		{
			SetEnd();

			return true;
		}

		return true;
	}

	public void SetSortType()
	{
		mItemSelectView.SetSortType();
	}

	void SetBeginAnim()
	{
		// InitLayout parks the list at x 1200, which is where Show's slide-in tween starts.
		mItemSelectView.InitLayout();
		mItemSelectView.Show();

		// Begin sets the target alpha to 1, and from is set afterwards, so the list fades from 0
		// to 1 over 0.3 seconds.
		TweenAlpha ta = TweenAlpha.Begin(mItemSelectView.CardListObj, 0.3f, 1.0f);
		ta.from = 0.0f;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Clears selections and starts the list's slide-out tween, then deactivates this object, which
	/// stops Update from stepping either view.
	/// </summary>
	public void SetEnd()
	{
		mItemSelectView.ResetSelections();

		SetEndAnim();

		gameObject.SetActive(false);
	}

	void SetEndAnim()
	{
		mItemSelectView.Hide();
	}

	void OnDestroy()
	{
		Uninit();
	}

	/// <summary>
	/// Calls the panel's Uninit, which only clears its static UIRoot. It then drops both static
	/// views, so a later Init and Show rebuild them.
	/// </summary>
	public void Uninit()
	{
		if (mInited == false)
			return;
		mInited = false;

		mDoubleConfirmView.Uninit();
		mDoubleConfirmView = null;

		if (mItemSelectView != null)
		{
			mItemSelectView.Uninit();
			mItemSelectView = null;
		}
	}

	class DoubleconfirmView
	{
		/// <summary>
		/// Maps a horizontal pointer position onto an eased slider that stays inside the filler's
		/// authored width. It reports how far along it is as a ratio from 0 to 1.
		/// </summary>
		class Slider
		{
			UIWidget mSeekbarFillerWidget;
			UIWidget mSeekbarSliderWidget;
			int mSeekBarMaxW;
			float mSeekBarSx, mSeekBarEx;
			Vector3 mSliderPos = Vector3.zero;

			public Slider(UIWidget seekbarFillerWidget, UIWidget seekbarSliderWidget)
			{
				mSeekbarFillerWidget = seekbarFillerWidget;
				mSeekbarSliderWidget = seekbarSliderWidget;

				// The filler's authored width becomes the full travel range, and the filler is
				// then zeroed so the bar starts empty. For example, a filler at x -150 with width
				// 300 gives a range of -150 to 150.
				mSeekBarMaxW = mSeekbarFillerWidget.width;
				mSeekbarFillerWidget.width = 0;

				mSliderPos = mSeekbarSliderWidget.transform.localPosition;
				mSliderPos.x = mSeekBarSx = mSeekbarFillerWidget.transform.localPosition.x;
				mSeekBarEx = mSeekBarSx + mSeekBarMaxW;

				// The eased value starts at the left end and moves with QuadOut easing.
				ScrollVal = new CustomEase.EaseVal(mSeekBarSx);
				ScrollVal.SetEaseEquation(new CustomEase.EaseVal.EaseEq(CustomEase.EaseFunc.QuadOut));
			}

			public void Reset()
			{
				ScrollVal.Init(mSeekBarSx);

				mSliderPos.x = mSeekBarSx;
				mSeekbarSliderWidget.transform.localPosition = mSliderPos;

				mSeekbarFillerWidget.width = 0;
			}

			CustomEase.EaseVal ScrollVal;

			public void ScrollTo(float to)
			{
				// Jumps of more than 200 units from the current slider x take 0.3 seconds, shorter
				// ones take 0.1. For example, from -150 to 100 is 250 away, so it takes 0.3
				// seconds.
				ScrollTo(to, (200.0f < Mathf.Abs(mSliderPos.x - to)) ? 0.3f : 0.1f);
			}

			public void ScrollTo(float to, float time)
			{
				ScrollVal.To(to, time);
			}

			/// <summary>
			/// Returns true only on frames where the ease advanced. On those frames the eased x is
			/// clamped to the range, the slider is moved and the filler is resized. With a range of
			/// -150 to 150, an x of 0 gives a ratio of 0.5 and a filler width of 150.
			/// </summary>
			public bool Step(out float ratio)
			{
				if (ScrollVal.Step())
				{
					mSliderPos.x = ScrollVal.Get();
					if (mSliderPos.x < mSeekBarSx)
						mSliderPos.x = mSeekBarSx;
					else if (mSeekBarEx < mSliderPos.x)
						mSliderPos.x = mSeekBarEx;
					mSeekbarSliderWidget.gameObject.transform.localPosition = mSliderPos;

					ratio = (mSliderPos.x - mSeekBarSx) / (float)mSeekBarMaxW;
					mSeekbarFillerWidget.width = (int)(mSeekBarMaxW * ratio);

					return true;
				}
				else
				{
					// The only caller reads ratio solely when true is returned.
					ratio = 0.0f;

					return false;
				}
			}
		}

		/// <summary>
		/// The count chosen on the seekbar, from 1 to mMaxItem.
		/// </summary>
		int mNofItemToSell = 1;

		/// <summary>
		/// Used by the seekbar handlers to turn screen pixels into UI units.
		/// </summary>
		private static UIRoot mUiRoot;
		GameObject mDoubleConfirmRoot;
		GameObject mConfirmBtn;
		GameObject mCancelBtn;
		UILabel mOwnIndicatorLabel, mCurrentIndicatorLabel, mMaxIndicatorLabel;
		UITexture mItemTex;
		UILabel mItemNameLabel;
		UILabel mItemDescriptionLabel;
		GameObject mMoneyAtHand;
		UILabel mMoneyAtHandLabel;
		GameObject mSellingFor;
		UILabel mSellingForLabel;
		GameObject mSort;
		Slider mSlider;
		int mMaxItem;
		int mUnitPrice;

		/// <summary>
		/// Set once the sell request is sent. While set, confirm and cancel are ignored and Step
		/// polls the request; it is cleared when the request ends, on Show and on Hide.
		/// </summary>
		bool mTransactionStarted = false;
		AudioSource mMogumoguSe;
		/// <summary>
		/// The last count for which the tick sound played, so the sound fires only when the count
		/// changes.
		/// </summary>
		int mPrvToSell;

		bool mIsShown = false;

		/// <summary>
		/// Finds the DoubleConfirm child and its widgets by fixed names, then wires the buttons and
		/// the seekbar's press and drag. It leaves the panel inactive at y -580, the same spot Hide
		/// tweens it back to.
		/// </summary>
		public DoubleconfirmView(Transform trans)
		{
			mUiRoot = trans.root.GetComponent<UIRoot>();

			Transform t = trans.Find("DoubleConfirm");
			mDoubleConfirmRoot = t.gameObject;

			mConfirmBtn = t.Find("ConfirmBtn").gameObject;
			EventListener.Get(mConfirmBtn).mOnClick = ConfirmClicked;

			mCancelBtn = t.Find("CancelBtn").gameObject;
			EventListener.Get(mCancelBtn).mOnClick = CancelClicked;

			mMoneyAtHand = t.Find("MoneyAtHand").gameObject;
			mMoneyAtHandLabel = mMoneyAtHand.transform.Find("Val").GetComponent<UILabel>();
			mSellingFor = t.Find("SellingFor").gameObject;
			mSellingForLabel = mSellingFor.transform.Find("Val").GetComponent<UILabel>();

			mOwnIndicatorLabel = t.Find("Indicators/Own").GetComponent<UILabel>();
			mCurrentIndicatorLabel = t.Find("Indicators/Current").GetComponent<UILabel>();
			mMaxIndicatorLabel = t.Find("Indicators/Max").GetComponent<UILabel>();

			mItemDescriptionLabel = t.Find("ItemDescription").GetComponent<UILabel>();
			mItemTex = t.Find("ItemIconM").GetComponent<UITexture>();
			mItemNameLabel = t.Find("ItemName").GetComponent<UILabel>();
			mSlider =
				new Slider
					(t.Find("SeekbarFiller").GetComponent<UIWidget>(),
						t.Find("SeekbarSlider").GetComponent<UIWidget>());

			mDoubleConfirmRoot.transform.localPosition = new Vector3(0.0f, -580.0f, 0.0f);
			mDoubleConfirmRoot.SetActive(false);

			// No item is set yet, so mUnitPrice is 0 and the price label reads 0.
			ResetSeekbar();

			EventListener evl = EventListener.Get(t.Find("Seekbar").gameObject);
			evl.mOnPress = OnPressSeekbar;
			evl.mOnDrag = OnDragSeekbar;
		}

		public void Uninit()
		{
			mUiRoot = null;
		}

		/// <summary>
		/// Returns the panel to a one-item sale: the slider and filler go back to the start, the
		/// count label shows 1 and the price shows one unit price. The panel is also moved back to
		/// its hidden y.
		/// </summary>
		void ResetSeekbar()
		{
			mConfirmBtnEnabled = false;

			mSellingForLabel.text = "0";

			mNofItemToSell = 1;
			mPrvToSell = 1;

			mSlider.Reset();

			mCurrentIndicatorLabel.text = "1個";

			mSellingForLabel.text = (mNofItemToSell * mUnitPrice).ToString();

			mDoubleConfirmRoot.transform.localPosition = new Vector3(0.0f, -580.0f, 0.0f);
		}


		/// <summary>
		/// The sound manager's cleanup is paused while the seekbar is held and resumed on release.
		/// Both press and release scroll the slider to the pointer.
		/// </summary>
		void OnPressSeekbar(GameObject go, bool state)
		{
			if (state)
				SoundManager.GetInstance().PauseCleanUp();
			else
				SoundManager.GetInstance().ResumeCleanUp();
			// Centres the pointer x on the screen and scales it to UI units. On a 1280-wide screen
			// with an adjustment of 1, a pointer at 900 gives 260, which is used directly as the
			// slider's local x.
			float x = (Input.mousePosition.x - Screen.width / 2f) * mUiRoot.pixelSizeAdjustment;
			mSlider.ScrollTo(x);
		}

		void OnDragSeekbar(GameObject go, Vector2 delta)
		{
			float x = (Input.mousePosition.x - Screen.width / 2f) * mUiRoot.pixelSizeAdjustment;
			// Dragging always uses the short 0.1-second ease so the slider follows the finger
			// closely.
			mSlider.ScrollTo(x, 0.1f);
		}

		public void Step()
		{
			// Hide only tweens the panel away and leaves it active, so this block keeps running
			// after Hide.
			if (mDoubleConfirmRoot.activeSelf)
			{
				float ratio;

				if (mSlider.Step(out ratio))
				{
					// Maps the ratio onto the range 1 to mMaxItem. With mMaxItem 10, a ratio of
					// 0.5 gives 1 + (int)4.5 = 5, a ratio of 1 gives 10 and a ratio of 0 gives 1.
					mNofItemToSell = 1 + (int)(((float)mMaxItem - 1) * ratio);
					mCurrentIndicatorLabel.text = mNofItemToSell + "個";

					if (mPrvToSell != mNofItemToSell)
					{
						mPrvToSell = mNofItemToSell;
						// The tick sound is created once, then replayed only when it has finished,
						// so fast dragging does not stack copies.
						if (mMogumoguSe == null)
						{
							mMogumoguSe = SoundManager.GetInstance().Play("mogumogu",
								 SoundManager.VOL_SE, "Sound/SeSystem/sys_touch04", 1.0f, 1.0f, false, SoundManager.PlayMode.Normal, 0.0f);
						}
						else if (!mMogumoguSe.isPlaying)
							mMogumoguSe.Play();
					}
					mSellingForLabel.text = (mNofItemToSell * mUnitPrice).ToString();
				}

				// Polled every frame, whether or not the slider moved.
				TransactionPending();
			}
		}


		/// <summary>
		/// Fills the panel for one item: the icon through TextureAssetCallBack, the owned and max
		/// counts (both set to the stack size), the name and the description. It then resets the
		/// seekbar so the count returns to 1 at the new unit price.
		/// </summary>
		public void SetItemInfo(ItemData itemData)
		{
			TextureAssetCallBack callBack = new TextureAssetCallBack(ref mItemTex, string.Empty, itemData.fileIconS, null);

			EventListener.Get(mItemTex.gameObject).mItemData = itemData;

			mMaxItem = itemData.num;

			string t = mMaxItem + "個";
			mOwnIndicatorLabel.text = t;
			mMaxIndicatorLabel.text = t;
			mItemNameLabel.text = itemData.name;

			// The marker [br] stands for a line break. Descriptions that contain one are drawn at
			// 0.7 scale, and every marker becomes a newline.
			if (-1 == itemData.flavorText.IndexOf("[br]"))
				mItemDescriptionLabel.transform.localScale = Vector3.one;
			else
				mItemDescriptionLabel.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			mItemDescriptionLabel.text = itemData.flavorText.Replace("[br]", "\n");

			mUnitPrice = itemData.price;

			ResetSeekbar();
		}

		/// <summary>
		/// Also the back-button path. It slides the panel away, clears list selections and slides
		/// the list back in.
		/// </summary>
		public void CancelClicked(GameObject go)
		{
			if (mTransactionStarted)
				return;

			Hide();

			mItemSelectView.ResetSelections();
			mItemSelectView.Show();
		}

		void ConfirmClicked(GameObject btn)
		{

			if (mTransactionStarted == true)
				return;

			TransactionConfirming();
		}

		/// <summary>
		/// Opens the common window with TransactionProceeds as its callback. It then replaces the
		/// window body with the item name from mBaseCardsData[0], the count and the total; 3 items
		/// at 50 each shows 150.
		/// </summary>
		void TransactionConfirming()
		{
			MonoSingleton<CommonWindow>.GetInstance().Open("WarehouseSelExec", TransactionProceeds);

			MonoSingleton<CommonWindow>.GetInstance().SetBodyStr("「" + mItemSelectView.mBaseCardsData[0].name + "」" + "x" + mNofItemToSell + "個"
				+ " = " + mNofItemToSell * mUnitPrice + "花幣" + "\n\n確定要販售嗎？");
		}

		void TransactionProceeds()
		{
			if (mTransactionStarted == true)
				return;

			// Setting the flag first makes a repeated callback do nothing and starts
			// TransactionPending's polling in Step.
			mTransactionStarted = true;

			MonoSingleton<RequestManager>.GetInstance().RequestOrderSellItem(mItemSelectView.mBaseCardsData[0].stdId, mNofItemToSell, true);
			Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_WAREHOUSE_ITEM);
		}

		/// <summary>
		/// Waits until RequestManager reports no request in flight. It then reloads the list and
		/// opens the result window. In that window's body, the [RStone] to [/RStone] section is cut
		/// out and the [BFlora] and [AFlora] placeholders are filled.
		/// </summary>
		void TransactionPending()
		{
			if (mTransactionStarted == false)
				return;

			if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
			{
				mTransactionStarted = false;

				mItemSelectView.ReloadTheList();

				MonoSingleton<CommonWindow>.GetInstance().Open("WarehouseCnfSell", TransactionSucceed);

				UserStatus instance = Singleton<UserStatus>.GetInstance();

				string targetS = "[RStone]";
				string targetE = "[/RStone]";
				string body = MonoSingleton<CommonWindow>.GetInstance().GetBodyStr();

				// Both markers must be present in the body; otherwise IndexOf gives -1 and
				// Substring throws.
				int index = body.IndexOf(targetS);
				int index2 = body.IndexOf(targetE);
				body = body.Substring(0, index) + body.Substring(index2 + targetE.Length);

				int toBe = 0;
				// Money is read after the request has ended. With money 1000 and a sale of 150,
				// [BFlora] becomes 850 and [AFlora] becomes 1000.
				int asIs = instance.playerState.money;
				int delta = mNofItemToSell * mUnitPrice;
				toBe = asIs - delta;

				body = body.Replace("[BFlora]", toBe.ToString());

				body = body.Replace("[AFlora]", asIs.ToString());

				MonoSingleton<CommonWindow>.GetInstance().SetBodyColor(ArpgExtensions.mColorWhite);

				MonoSingleton<CommonWindow>.GetInstance().SetBodyStr(body);

			}
		}

		/// <summary>
		/// Runs when the result window closes. It returns to the list the same way CancelClicked
		/// does.
		/// </summary>
		void TransactionSucceed()
		{
			Hide();

			mItemSelectView.ResetSelections();
			mItemSelectView.Show();
		}

		public bool IsDoubleConfirmBroughtUp()
		{
			return true;
		}

		public bool IsShown()
		{
			return mIsShown;
		}

		/// <summary>
		/// Registers the gamepad view over confirm, cancel and the menu's return button the first
		/// time, and restarts it on later calls. It then activates the panel and tweens it from its
		/// hidden y to the origin over 0.3 seconds.
		/// </summary>
		public void Show()
		{
			KeyboardGamepad.ViewIds startid = KeyboardGamepad.ViewIds.MY_ROOM_ITEM_WAREHOUSE_CONFIRM_START;

			if (KeyboardGamepad.ViewExist(startid) == false)
			{
				Transform t = mDoubleConfirmRoot.transform;

				Collider[] colliders = new Collider[]
				{
					t.BrutalFind("ConfirmBtn", true).collider,
					t.BrutalFind("CancelBtn", true).collider,
					GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn", true).collider
				};

				KeyboardGamepad.StartAView(startid, colliders, true);
			}
			else
			{
				KeyboardGamepad.RestartExistView(startid);
			}

			mTransactionStarted = false;

			mDoubleConfirmRoot.SetActive(true);

			TweenPosition tp = TweenPosition.Begin(mDoubleConfirmRoot, 0.3f, Vector3.zero);
			tp.method = UITweener.Method.EaseOut;

			// The sort frame is looked up by name once and cached. Hide depends on this, because
			// it uses mSort without a lookup of its own.
			if (mSort == null)
				mSort = GameObject.Find("CardSortFrame");
			mSort.SetActive(false);

			mIsShown = true;
		}

		/// <summary>
		/// Slides the panel back to y -580 but leaves it active, and shows the sort frame again.
		/// Show must have run first so that mSort is set.
		/// </summary>
		public void Hide()
		{
			KeyboardGamepad.DisableTillNextView();
			mTransactionStarted = false;

			TweenPosition tp = TweenPosition.Begin(mDoubleConfirmRoot, 0.3f, new Vector3(0.0f, -580.0f, 0.0f));
			tp.method = UITweener.Method.EaseOut;

			mSort.SetActive(true);
			mIsShown = false;
		}

		bool mConfirmBtnEnabled = false;

		/// <summary>
		/// Moves the confirm button between y -216 when enabled and -350 when disabled, over 0.2
		/// seconds. A call with the current state, or with the button already at the target y, does
		/// nothing.
		/// </summary>
		void activateConfirmBtn(bool endabled)
		{
			if (mConfirmBtnEnabled == endabled)
				return;
			mConfirmBtnEnabled = endabled;

			Vector3 to = mConfirmBtn.transform.localPosition;

			if (endabled)
			{
				if (to.y == -216.0f)
					return;

				mConfirmBtn.SetActive(endabled);
				to.y = -216.0f;
			}
			else
			{
				if (to.y == -350.0f)
					return;

				to.y = -350.0f;
			}

			TweenPosition tp = TweenPosition.Begin(mConfirmBtn, 0.2f, to);
			tp.Play();
		}

		/// <summary>
		/// 現在アタマにある花弁数で、上書き
		/// </summary>
		public void UpdateMoneyAtHand()
		{
			// Called when a card is picked, before the panel is filled and shown.
			mMoneyAtHandLabel.text = Singleton<UserStatus>.GetInstance().playerState.money.ToString();
		}
	}

	/// <summary>
	/// Owns the scrolling card list: the cached item details, the filtered subset on screen and the
	/// pooled card objects built from the prefab. ItemObjHolder's static helpers do the caching,
	/// filtering, selection and per-frame card updates.
	/// </summary>
	class ItemSelectView
	{
		GameObject mRootObj;
		GameObject mCardListPos;
		GameObject mCardList;
		UIPanel mScrollPanel;
		UIScrollView mDragablePanel;

		bool mIsInitialized = false;

		public List<ItemData> mBaseCardsData = new List<ItemData>();

		List<ItemDetail> mCachedCardsDetail = new List<ItemDetail>();
		List<ItemDetail> mFilteredCardsDetail = new List<ItemDetail>();

		ItemObjHolder[] mItemObjHolder;

		bool mIsShown = false;

		MenuSortCondition.SortMethod[] mSortMethodFilter;
		MenuSortCondition.Type[] mSortTypeFilter;

		CustomEase.EaseVal mReloadListAlphaEase = new CustomEase.EaseVal(1.0f);

		UIWidget mScrollAreaHackWidget;

		public ItemSelectView(Transform root, GameObject itemPrefab, Camera _camera)
		{
			mRootObj = root.gameObject;

			Transform t = root.Find("SelectItem");
			mCardListPos = t.Find("Anchor -Left/CardListPos").gameObject;
			mCardList = mCardListPos.transform.Find("CardList").gameObject;

			// Destroy the original to make sure (hopefully) that it won't get clicked...
			Object.Destroy(mCardList.transform.Find("ItemFrameMiddle").gameObject);

			mDragablePanel = mCardList.GetComponent<UIScrollView>();

			float pixScrl = NGUITools.FindInParents<UIRoot>(root.gameObject).GetPixelSizeAdjustment(Screen.height);

			mScrollPanel = mCardList.GetComponent<UIPanel>();

			Vector4 clipRange = mScrollPanel.clipRange;
			Log.i(Screen.width + "/" + Screen.height + "r:" + clipRange);

			// The clip width becomes the screen width in UI units times the camera's viewport
			// width, centred at half that width. For example, 1280 pixels with an adjustment of 1
			// and a viewport width of 0.5 gives a width of 640 centred at 320.
			clipRange.z = Screen.width * pixScrl * _camera.rect.width * 1f;
			clipRange.x = clipRange.z * 0.5f;

			mScrollPanel.clipRange = clipRange;

			// スクロールエリア調整だよ
			mScrollAreaHackWidget = ItemObjHolder.AttachScrollAreaHack(mCardList);

			// カードを複製するー
			ItemObjHolder.DupCards(ref mItemObjHolder, itemPrefab, root, mCardList);

			// The list is first populated here; Show then calls InitCardList(true) again straight
			// away.
			InitCardList();
		}

		public GameObject CardListObj
		{
			get
			{
				return mCardList;
			}
		}

		public void Uninit()
		{
			mRootObj = null;
			mCardListPos = null;
			mCardList = null;
			mScrollPanel = null;
			mDragablePanel = null;

			// Each pooled card created by DupCards is released in turn.
			for (int i = 0, I = mItemObjHolder.Length; i < I; ++i)
				mItemObjHolder[i].Uninit();
		}

		public void ReloadTheList()
		{
			InitCardList(true);
		}

		public void InitAndResetSelection()
		{
			// One chained assignment clears both the view's flag and ItemObjHolder's static flag.
			mIsInitialized = ItemObjHolder.mDontResetSelection = false;
		}

		// リストのスクロールコントロールが空白になったり表示されたりしたときの
		// 画面更新のためのアニメを行っているよ
		public void ReloadListAnim()
		{
			if (mReloadListAlphaEase.Step() == true)
			{
				mScrollPanel.alpha = mReloadListAlphaEase.Get();

				// Once the fade passes half its progress with the list not yet initialized, the
				// list is recached and regenerated, so the swap happens mid-fade.
				if (mIsInitialized == false && 0.5f < mReloadListAlphaEase.GetProgress())
				{
					mIsInitialized = true;

					ResetSelections();
					ItemObjHolder.CacheItemDetails(mCachedCardsDetail);
					GenCardList();

					// スクロール領域の調整
					CardObjHolder.UpdateScrollAreaHack(mScrollAreaHackWidget, 0);
				}
			}
		}

		/// <summary>
		/// List内のセルの初期位置などを修正
		/// </summary>
		public void InitLayout()
		{
			// Matches the start of Show's slide-in tween, so the first frame does not jump.
			mCardListPos.transform.localPosition = new Vector3(1200.0f, 32.0f, 0.0f);
		}

		void TweenPosBegin(GameObject go, Vector3 fromPos, Vector3 toPos)
		{
			TweenPosition tp = TweenPosition.Begin(go, 0.5f, toPos);
			tp.from = fromPos;
			tp.method = UITweener.Method.EaseOut;
		}

		public bool IsShown()
		{
			return mIsShown;
		}

		public void Show()
		{
			TweenPosBegin(mCardListPos, new Vector3(1200.0f, 32.0f, 0.0f), new Vector3(0.0f, 32.0f, 0.0f));
			mIsShown = true;
			ViewStart();
		}

		/// <summary>
		/// The gamepad view is disabled only if the list was shown; the list then slides out to x
		/// -1550 over 0.5 seconds.
		/// </summary>
		public void Hide()
		{
			if (mIsShown)
				KeyboardGamepad.DisableTillNextView();
			mIsShown = false;

			TweenPosBegin(mCardListPos, new Vector3(0.0f, 32.0f, 0.0f), new Vector3(-1550.0f, 32.0f, 0.0f));
		}

		/// <summary>
		/// U3D4.2.0でNGUIが5月に修正?したかもしれないのでなくなるはずなんだが・・・（苦笑)
		/// </summary>
		public void ResetPanelPosition()
		{
			mDragablePanel.ResetPositionHack(1.0f);
		}

		public void Step()
		{
			// Called each frame to refresh the pooled card objects against the filtered details as
			// the panel scrolls.
			ItemObjHolder.UpdateCardsWhileScrolling(mRootObj, mScrollPanel, mItemObjHolder, mFilteredCardsDetail);
		}
		
		public void SetSortType()
		{
			// ソート条件の窓表示にいるよ
			int sortType = Singleton<UserStatus>.GetInstance().SortType;
			// Opens the sort window for items; SortWinClose() runs when the window closes.
			MenuController.mMenuSortCondition.Show(
				MenuSortCondition.WIN_TYPE.ITEM,
				sortType, 
				new MenuSortCondition.EnableSetting(mSortMethodFilter, mSortTypeFilter, new MenuSortCondition.Attribute[0], null), 
				new MenuSortCondition.ForceActivateSetting(null, null, null, null),
				SortWinClose);
		}
		
		void GenCardList()
		{
			// Passing false skips the changed-setting check, so the list is always rebuilt.
			SortWinClose(false);
		}
		
		/// <summary>
		/// Restarts the list's gamepad view after the sort window. The list is rebuilt only if the
		/// chosen setting differs from the one stored in UserStatus.
		/// </summary>
		void SortWinClose()
		{
			Debug.LogError("*** <color=red>MY ROOM ITEM WAREHOUSE (RE)START after SORT</color>");
			ViewStart();
			SortWinClose(true);
		}

		void SortWinClose(bool checkSortCondition)
		{
			if (checkSortCondition && (Singleton<UserStatus>.GetInstance().SortType == MenuController.mMenuSortCondition.GetSortSetting()))
				return;
			
			// Stores the window's setting before sorting, so the next check compares against it.
			Singleton<UserStatus>.GetInstance().SortType = MenuController.mMenuSortCondition.GetSortSetting();
			
			FilterNPopulateCardList();
			
			// スクロール領域の調整
			ItemObjHolder.UpdateScrollAreaHack(mScrollAreaHackWidget, 0);
			
			ResetPanelPosition();
		}
	
		public GameObject[] GetCardGos()
		{
			int I = mItemObjHolder.Length;
			GameObject[] objs = new GameObject[I];
			for (int i = 0; i < I; ++i)
				objs[i] = mItemObjHolder[i].mGo;
			return objs;
		}

		void ViewStart()
		{
			// The first call registers the sort frame, the return button and then every pooled
			// card's collider; later calls restart the existing view.
			Transform t = mRootObj.transform.BrutalFind("SelectItem", true);

			KeyboardGamepad.ViewIds startid = KeyboardGamepad.ViewIds.MY_ROOM_ITEM_WAREHOUSE_START;

			if (KeyboardGamepad.ViewExist(startid) == false)
			{
				Collider[] colliders = new Collider[]
				{
					t.BrutalFind("CardSortFrame", true).collider,
					GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn", true).collider
				};

				// 「アイテムボックス」の場合
				KeyboardGamepad.StartAView(startid, colliders, true);

				GameObject[] gos = GetCardGos();
				for (int i = 0, I = gos.Length; i < I; ++i)
					KeyboardGamepad.AddCollider(KeyboardGamepad.ViewIds.MY_ROOM_ITEM_WAREHOUSE_START, gos[i].collider, false);
			}
			else
			{
				KeyboardGamepad.RestartExistView(startid);
			}
		}

		public void ResetSelections()
		{
			ItemObjHolder.ResetSelections(mCachedCardsDetail, mItemObjHolder, mBaseCardsData);
		}

		public void FilterNPopulateCardList()
		{
			// もろもろのフィルタリングをします

			CollectionSort<ItemDetail>.Sort(mCachedCardsDetail, MenuController.mMenuSortCondition.GetSortCondition());
			if (!MenuController.mMenuSortCondition.IsOrderAsc())
				mCachedCardsDetail.Reverse();

			ItemObjHolder.PopulateCardList(mRootObj, mCachedCardsDetail, mItemObjHolder, mFilteredCardsDetail, MenuController.mMenuSortCondition.GetItemTypeFilter(), NoCardCb);
		}

		void NoCardCb()
		{

		}

		/** 選んだカードの詳細を出します */
		public void DetailCard(int idx)
		{
			// idx is taken as a position in the enumeration order of UserStatus.itemStock, not in
			// the sorted list.
			ItemData itemData = Singleton<UserStatus>.GetInstance().itemStock.ElementAt(idx).Value;

			ItemObjHolder.DetailCard(itemData);
		}

		/// <summary>
		/// カードを選んだ時の挙動。
		/// 演算画面では、小インジケータの表示と、＋ボタン等の操作の制御があります。
		/// </summary>
		/// <param name="idx">カード位置</param>
		public void CardSelected(int idx)
		{
			ItemData itemData = Singleton<UserStatus>.GetInstance().itemStock.ElementAt(idx).Value;
			// SelectCard fills mBaseCardsData. When the card is valid, the list hides and the
			// confirm panel gets fresh money, the first selected item and is shown.
			bool validCard = ItemObjHolder.SelectCard(mCachedCardsDetail, mItemObjHolder, ref mBaseCardsData, idx, itemData);

			if (validCard)
			{
				Hide();

				ItemOverall.mDoubleConfirmView.UpdateMoneyAtHand();

				ItemOverall.mDoubleConfirmView.SetItemInfo(mBaseCardsData[0]);
				ItemOverall.mDoubleConfirmView.Show();
			}
		}

		// データを展開するか、破棄する・・・
		public void InitCardList(bool forceInitialise = false)
		{
			// Returns without changes until the item stock has arrived.
			if (Singleton<UserStatus>.GetInstance().itemStock == null)
			{
				Log.e("CardStock is not received.");
				return;
			}

			ResetSelections();

			// Item details are recached on the first call or when forced; otherwise the cache from
			// earlier is kept.
			if (!mIsInitialized || forceInitialise)
			{
				mIsInitialized = true;
				// フィルタリングしてリストをCachedCardに、キャッシュ格納
				ItemObjHolder.CacheItemDetails(mCachedCardsDetail);
			}

			mSortMethodFilter = new MenuSortCondition.SortMethod[]{
				MenuSortCondition.SortMethod.Time,				//入手順
				MenuSortCondition.SortMethod.Rarity,				//レアリティ
			};
			
			mSortTypeFilter = new MenuSortCondition.Type[]{
				MenuSortCondition.Type.Sword,
				MenuSortCondition.Type.Hammer,
				MenuSortCondition.Type.Staff,
			};
			
			int	body = Singleton<UserStatus>.GetInstance().SortType;
			// The window's activation setting enables only Time sorting, unlike mSortMethodFilter,
			// which SetSortType passes when the window is opened.
			MenuController.mMenuSortCondition.InitActivateSetting(MenuSortCondition.WIN_TYPE.ITEM, body, 
				new MenuSortCondition.EnableSetting(new MenuSortCondition.SortMethod[]{MenuSortCondition.SortMethod.Time}, mSortTypeFilter, null, new MenuSortCondition.Order[1]));

			Singleton<UserStatus>.GetInstance().SortType = MenuController.mMenuSortCondition.GetSortSetting();

			GenCardList();

			// スクロール領域の調整
			ItemObjHolder.UpdateScrollAreaHack(mScrollAreaHackWidget, 0);
		}
	}
}
