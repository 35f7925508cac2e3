/*
 * Runs a card-picking screen: it lists the user's card stock, filters and sorts it for the current
 * menu mode (train, evolution or add-on) and for whether a base or a material card is being
 * picked, and keeps the picks in baseCardsData. LateInit finds the child widgets and creates
 * reusable card views. Show then activates the object and rebuilds the list through InitCardList,
 * which filters through FilterNPopulateCardList and refreshes the totals through RecalcCard, then
 * starts the slide-in and registers keyboard and gamepad colliders. A finished pick in SelectCard
 * or a confirm click saves locally, slides the panel out and sets m_isDecide, and Update steps the
 * slide until the panel is hidden. Most list work goes through static CardObjHolder helpers, which
 * share the static mode with this class.
 */
using UnityEngine;
using System.Collections.Generic;


public class MenuSelBaseCard : MonoBhvEx {
	//====================
	// passed by init func
	public Camera m_camera;
	public GameObject m_cardPrefab;

	/// <summary>
	/// Cards the user has picked so far, filled by CardObjHolder.SelectCardNew and cleared by
	/// ResetSelections; GetBaseCardData reads index 0, so it needs at least one pick.
	/// </summary>
	private List<CardData> mBaseCardsData = new List<CardData>();

	private List<CardDetail> mDObjs = new List<CardDetail>(); // CardDetail cache from user obtained card list
	/// <summary>
	/// Update and LockUnLockUpdate redraw the visible views from this list, not from mDObjs.
	/// </summary>
	private List<CardDetail> mFilteredDObjs = new List<CardDetail>(); // (intentionally dupped) CardDetail cache from user obtained card list; used to populate CardList based on user desire

	// pirvate members
	private GameObject mCardList = null;
	private GameObject mCardListPos = null;
	private GameObject mConfirmBtn = null;

	private GameObject mSellingForObj = null;
	private UILabel mSellingForLabel = null;
	private TweenAlpha mSellingForTA = null;
	private GameObject mExpGainedObj = null;
	private UILabel mExpGainedLabel = null;
	private GameObject mRareStoneObj = null;
	private UILabel mRareStoneLabel = null;

	private UILabel mCardInfoLbl = null;
	private GameObject mSortFrameObj = null;
	private UILabel mNoCardLabel = null;

	private ProceduralTweenPos mPosEv = null;
	private TweenPosition mSortFrameAnim = null;
	private TweenAlpha mCardInfoAnim = null;
	/// <summary>
	/// Reusable card views created by DupCards in LateInit and released in UnLateInit; GetCardGos
	/// returns them in this order.
	/// </summary>
	private CardObjHolder[] mVObjs = null;
	private UIPanel mScrollPanel = null;
	private MenuCardDetail mCardDetail = null;
	private UIScrollView mDragablePanel = null;

	/// <summary>
	/// While false, the next InitCardList rebuilds the detail cache from cardStock; while true, it
	/// only refreshes equip markers.
	/// </summary>
	private bool mIsInitialized = false;
	private bool mFilterEquiped = false;

	/// <summary>
	/// Card the selection is made for; price, exp and stone totals and most mode filters read it,
	/// and when it is null GetAmountSelling returns 0, so confirm stays hidden.
	/// </summary>
	public CardData mTagCard;
	public MenuCommonTutorial m_tutorial;

	/// <summary>
	/// Sort methods offered by SetSortType; set only during a full InitCardList rebuild.
	/// </summary>
	private MenuSortCondition.SortMethod[] mSortMethodFilter;
	private MenuSortCondition.Type[] mSortTypeFilter;
	private UIWidget mScrollAreaHackWidget;
	private MenuController mMenuController;

	/// <summary>
	/// Forwards to the static CardObjHolder.mode, so setting it changes the mode for every user of
	/// CardObjHolder.
	/// </summary>
	public CardObjHolder.MODE mode {
		get{ return CardObjHolder.mode; }
		set{ CardObjHolder.mode = value; }
	}

	public bool FilterEquiped {
		get{ return mFilterEquiped; }
		set{ mFilterEquiped = value; }
	}

	public List<CardData> baseCardsData {
		get{ return mBaseCardsData; }
	}

	public MenuController menuController {
		set{ mMenuController = value; }
	}

	#region MNMT

	/// <summary>
	/// Forces a full cache rebuild on the next Show without touching
	/// CardObjHolder.mDontResetSelection.
	/// </summary>
	public void ResetList() {
		mIsInitialized = false;
	}

	/// <summary>
	/// Same as ResetList, but also clears the flag that ConfirmClicked sets in MULTI mode.
	/// </summary>
	public void InitAndResetSelection() {
		mIsInitialized = CardObjHolder.mDontResetSelection = false;
	}

	/// <summary>
	/// The screen starts hidden and undecided; Show is what activates it.
	/// </summary>
	protected override void OnInit() {
		Dorbetor.Log.level(Dorbetor.Log.LEVEL.DEBUG);
		Dorbetor.Log.i("Sel Card Start.");

		m_isDecide = false;

		base.gameObject.SetActive(false);
	}

	protected override void LateInit() {
		// Children are looked up by fixed names and paths, so renaming them in the prefab breaks
		// this lookup; Show relies on these fields being set.
		mCardDetail = base.transform.parent.Find("MenuCardDetail").GetSafeComponent<MenuCardDetail>();

			mCardListPos = base.transform.BrutalFind("Anchor -Left/CardListPos").gameObject;
			mCardList = mCardListPos.transform.Find("CardList").gameObject;
			mDragablePanel = mCardList.GetSafeComponent<UIScrollView>();
			mCardInfoLbl = base.transform.Find("SelCardInfo").GetSafeComponent<UILabel>();
			mNoCardLabel = base.transform.Find("NoCardInfo").GetSafeComponent<UILabel>();
			mSortFrameObj = base.transform.Find("CardSortFrame").gameObject;
			mConfirmBtn = base.transform.Find("ConfirmBtn").gameObject;
			// Parks the confirm button off-screen at y -370 until a pick gives a price above zero.
			ActivateConfirmBtn(false);

			mSellingForObj = base.transform.Find("SellingFor").gameObject;
			mSellingForLabel = mSellingForObj.transform.SafeFind("Val").GetComponent<UILabel>();
			mSellingForTA = mSellingForLabel.transform.GetComponent<TweenAlpha>();
			mExpGainedObj = base.transform.Find("ExpGained").gameObject;
			mExpGainedLabel = mExpGainedObj.transform.SafeFind("Val").GetComponent<UILabel>();
			mRareStoneObj = base.transform.Find("RareStone").gameObject;
			mRareStoneLabel = mRareStoneObj.transform.SafeFind("Val").GetComponent<UILabel>();

			EventListener.Get(mConfirmBtn).mOnClick = ConfirmClicked;

		// CardList mC Delete
		UnityEngine.GameObject.Destroy(mCardList.transform.Find("CardFrameMiddle").gameObject);

		// ========================
		// == Scroll over terms
		// ========================
		float fad = NGUITools.FindInParents<UIRoot>(this.gameObject).GetPixelSizeAdjustment(Screen.height);

		mScrollPanel = mCardList.GetSafeComponent<UIPanel>();
		Vector4 vec4 = mScrollPanel.clipRange;
		// set x to center of unclipped screen
		Dorbetor.Log.i(Screen.width + "/" + Screen.height + "r:" + vec4);
		// Clip width is the screen width in pixels converted to UI units by the root's pixel
		// adjustment, scaled by the camera's viewport width, and x is set to half of it; for
		// example 1280 px, adjustment 0.5 and rect width 1 give width 640 and centre 320.
		vec4.z = Screen.width * fad * m_camera.rect.width;
		vec4.x = vec4.z * 0.5f;
		mScrollPanel.clipRange = vec4;


		mScrollAreaHackWidget = CardObjHolder.AttachScrollAreaHack(mCardList);


		// Tapping a card view calls SelectCard and a detail request calls DetailCardNew, each with
		// the view's CardDetail as the object argument.
		CardObjHolder.DupCards(ref mVObjs, m_cardPrefab, this.transform, mCardList, new VoidObjDelegate(SelectCard), new VoidObjDelegate(DetailCardNew));


		// ==============
		// == Animation instancing
		// ==============
		mPosEv = new ProceduralTweenPos(new Vector3(-1200f , 32 , 0f ) , new Vector3(0f , 32 , 0f ) , mCardListPos.transform);
	}

	protected override void UnLateInit() {
		// Every view holder is uninitialised before the references below are dropped.
		for (int i = 0, imax = mVObjs.Length; i < imax; i++) {
			mVObjs[i].Uninit();
		}

		// HACK these uninits avoid OnDestroy issue, related to Datum (and perhaps others)
		mMenuController = null;
		m_camera = null;
		m_cardPrefab = null;
		mCardList = null;
		mCardListPos = null;
		mConfirmBtn = null;
		mSellingForObj = null;
		mSellingForLabel = null;
		mSellingForTA = null;
		mExpGainedObj = null;
		mExpGainedLabel = null;
		mRareStoneObj = null;
		mRareStoneLabel = null;
		mCardInfoLbl = null;
		mSortFrameObj = null;
		mNoCardLabel = null;
		mSortFrameAnim = null;
		mCardInfoAnim = null;
		mScrollPanel = null;
		mCardDetail = null;
		mDragablePanel = null;
	}

	/// <summary>
	/// Used by Show to register each card's collider with the keyboard and gamepad view.
	/// </summary>
	public GameObject[] GetCardGos() {
		int len = mVObjs.Length;
		GameObject[] gos = new GameObject[len];

		for (int i = 0; i < len; i++) {
			gos[i] = mVObjs[i].mGo;
		}

		return gos;
	}

	// Call before Update func runs
	public void Show() {
		// with this repeatly invoked calls, unecessary view updates are omitted
		if (gameObject.activeSelf) return;

		// need cardstock for init
		if (Singleton<UserStatus>.GetInstance().cardStock == null) {
			// Without cardStock the screen is left inactive, so a later Show call tries again.
			Dorbetor.Log.e("CardStock is not received.");
			return;
		}

		base.gameObject.SetActive(true);

		SecureInit();

		InitCardList();

		// 位置を成形
		mDragablePanel.ResetPositionHack(1f);

		// アニメーション開始
		SetBeginAnim();


		// The first Show builds the input view from the sort frame, confirm button, menu return
		// button and every card collider; later calls restart that view, so colliders are not
		// added twice.
		KeyboardGamepad.ViewIds viewId = KeyboardGamepad.ViewIds.BLACKSMITH_CARD_SEL_START;
		if (!KeyboardGamepad.ViewExist(viewId)) {
			KeyboardGamepad.StartAView(viewId, new Collider[] {mSortFrameObj.collider , mConfirmBtn.collider, GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn").collider}, true, false);

			GameObject[] objs = GetCardGos();

			for (int i = 0, imax = objs.Length; i < imax; i++) {
				KeyboardGamepad.AddCollider(KeyboardGamepad.ViewIds.BLACKSMITH_CARD_SEL_START, objs[i].collider, false);
			}
		}
		else {
			KeyboardGamepad.RestartExistView(viewId);
		}
	}

	void Update () {
		// Advances the list slide tween, passing EventSetSeqTutorial and EventSetActiveFalse as
		// its callbacks, then refreshes the cards in view while scrolling.
		mPosEv.Step(EventSetSeqTutorial , EventSetActiveFalse);

		CardObjHolder.UpdateCardsWhileScrolling(base.gameObject, mScrollPanel, mVObjs, mFilteredDObjs);
	}



	/// <summary>
	/// Confirm path: saves local data before starting the slide-out.
	/// </summary>
	public void SetEnd() {
		// ここでローカルに保存する。
		Singleton<LocalSaveData>.GetInstance().Save();

		SetEndAnim();
	}

	#endregion

	/// <summary>
	/// Order matters: selections are reset first, then the cache is rebuilt or its equip markers
	/// refreshed, flags are cleared, the sort window is primed, and only then GenCardList filters
	/// and RecalcCard updates the totals for the reset picks.
	/// </summary>
	private void InitCardList(bool forceInit = false) {
		CardObjHolder.ResetSelections(mDObjs, mFilteredDObjs, mVObjs, mBaseCardsData);

		// Setup Card
		if (!mIsInitialized || forceInit) {
			mIsInitialized = true;

			// mDObjs is rebuilt from the whole card stock; SetFocus passes forceInit to reach this
			// branch even after the first run.
			CardObjHolder.CacheCardDetails(ref mDObjs, Singleton<UserStatus>.GetInstance().cardStock);
			mSortMethodFilter = new MenuSortCondition.SortMethod[] {
				MenuSortCondition.SortMethod.Time,
				MenuSortCondition.SortMethod.Rarity,
				MenuSortCondition.SortMethod.Atk,
				MenuSortCondition.SortMethod.SpAtk,
				MenuSortCondition.SortMethod.Def,
				MenuSortCondition.SortMethod.SpDef,
			};
			mSortTypeFilter = new MenuSortCondition.Type[] {
				MenuSortCondition.Type.Sword,
				MenuSortCondition.Type.Hammer,
				MenuSortCondition.Type.Staff,
				MenuSortCondition.Type.Armor,
				MenuSortCondition.Type.Helmet,
				MenuSortCondition.Type.Ring,
				MenuSortCondition.Type.Amulet,
				MenuSortCondition.Type.Etc,
			};
		}
		else {
			// Cached entries are kept and only their equipped markers follow the current
			// equipCardIds.
			List<long> equippedIds = Singleton<UserStatus>.GetInstance().equipCardIds;
			CardObjHolder.UpdateMyEqMarker(ref mDObjs, equippedIds);
		}

		// #TUTORIAL#強制フォーカスアイテム#
		List<int> ids = m_tutorial.focusCardList;
		// Clears every cost-over flag and marks as focused the cards whose stdId is in the
		// tutorial's focus list; entries with no card data keep their flags, and the
		// remove-equipped placeholder keeps its focus state.
		for (int i = 0, imax = mDObjs.Count; i < imax; ++i) {
			CardDetail obj = mDObjs[i];
			if (obj.mCardData != null) obj.mCardData.mIsCostover = false;

			if (obj.mCardData != null && obj.mId != CardObjHolder.RemoveEqedCardId) {
				obj.mIsFocus = ids.Contains(obj.mCardData.stdId);
			}
		}

		int sortType = Singleton<UserStatus>.GetInstance().SortType;
		// The sort window is primed for the EQUIP window type with a single default method slot
		// and the type filter; order is the enum's first value in BASE mode and Desc otherwise.
		MenuController.mMenuSortCondition.InitActivateSetting(MenuSortCondition.WIN_TYPE.EQUIP, sortType,
			new MenuSortCondition.EnableSetting(new MenuSortCondition.SortMethod[1], mSortTypeFilter, null,
				new MenuSortCondition.Order[] {
					// dunno why enum conversion is not allowed
					CardObjHolder.mode == CardObjHolder.MODE.BASE ? 0 : MenuSortCondition.Order.Desc
				}
			)
		);
		// Stores the resolved setting so that SortWinClose(true) later rebuilds only when the user
		// changes it.
		Singleton<UserStatus>.GetInstance().SortType = MenuController.mMenuSortCondition.GetSortSetting();

		GenCardList();

		RecalcCard();

		// In BASE mode, a MenuController mode other than the three listed leaves the label text
		// unchanged.
		if (CardObjHolder.mode == CardObjHolder.MODE.BASE) {
			if (mMenuController.Mode == MenuController.MODE.TRAIN) {
				mCardInfoLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("TrainInfoSelBase", true);
			}
			else if (mMenuController.Mode == MenuController.MODE.ADDON) {
				mCardInfoLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("AddonSelBase", true);
			}
			else if (mMenuController.Mode == MenuController.MODE.EVOLUTION) {
				mCardInfoLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("EvoSelBase", true);
			}
		} else {
			mCardInfoLbl.text = Singleton<TextResourceManager>.GetInstance().GetText("TrainInfoSelMaterial", true);
		}
	}

	/// <summary>
	/// The label turns red and blinks when the player's money is strictly below the amount; with
	/// 500 money, 600 is red and 500 stays white.
	/// </summary>
	private void SetSellingFor(int amountSelling) {
		mSellingForLabel.text = amountSelling.ToString();

		if (Singleton<UserStatus>.GetInstance().playerState.money < amountSelling) {
			mSellingForLabel.color = new Color32(210, 0, 0, 255);
			mSellingForTA.enabled = true;
		} else {
			mSellingForLabel.color = ArpgExtensions.mColorWhite;
			mSellingForTA.enabled = false;
		}
	}

	/// <summary>
	/// Drops the remove-equipped placeholder, sorts mDObjs in place, builds the filters from mode
	/// and sort window, then PopulateCardList fills mFilteredDObjs and the views.
	/// </summary>
	private void FilterNPopulateCardList() {
		CardObjHolder.DetroyRemoveEqCard(mDObjs);

		CollectionSort<CardDetail>.Sort(mDObjs, MenuController.mMenuSortCondition.GetSortCondition(MenuController.mMenuSortCondition.IsOrderAsc()));

		CardObjHolder.PopulateCardFilters filters = new CardObjHolder.PopulateCardFilters();

		bool isBase = CardObjHolder.mode == CardObjHolder.MODE.BASE;

		// Only material picking greys out equipped, otherwise-equipped and locked cards and shows
		// add-on indicators; base picking shows them normally.
		filters.showAddOnIndicator = !isBase;
		filters.greyIsEquiped = !isBase;
		filters.greyIsEqByOthers = !isBase;
		filters.greyIsLocked = !isBase;

		filters.limitShowTypes = MenuController.mMenuSortCondition.GetTypeFilter(MenuSortCondition.WIN_TYPE.EQUIP);
		filters.limitShowAttribute = MenuController.mMenuSortCondition.GetAttributeFilter();

		filters.mAsc = MenuController.mMenuSortCondition.IsOrderAsc();

		// Train: the tag card is excluded, base picks grey cards at max level, and cost-999 cards
		// are hidden.
		if (mMenuController.Mode == MenuController.MODE.TRAIN) {
			// Hide self clone
			if (mTagCard != null) filters.excludeIds = new long[] { mTagCard.id };

			filters.greyLvMaxout = isBase;

			// For a material pick below the tag card's limit-break max, cards with its stdId are
			// marked, plus the limit stone matching its rarity; rarities other than R, SR and SSR
			// leave the stone unset.
			if (!isBase && mTagCard.limitbreak < mTagCard.limitbreakMax) {
				filters.indicateLimitBreakMat = mTagCard.stdId;

				if (mTagCard.rarity == CardData.RARITY.R) {
					filters.indicateLimitStone = StdId.LIMIT_STONE_R;
				} else if (mTagCard.rarity == CardData.RARITY.SR) {
					filters.indicateLimitStone = StdId.LIMIT_STONE_SR;
				} else if (mTagCard.rarity == CardData.RARITY.SSR) {
					filters.indicateLimitStone = StdId.LIMIT_STONE_SSR;
				}
			}

			// Hid cost999
			filters.hideCost999 = true;

			filters.showExpRStone = !isBase;
			filters.baseCard = mTagCard;
		}
		else if (mMenuController.Mode == MenuController.MODE.EVOLUTION) {
			// Hide BASE_MAX
			filters.hideEvoMaxIs0 = true;

			// Evolution: cards with evo max 0 are hidden, maxed ones greyed, and cards without
			// material are flagged.
			filters.greyEvoMaxout = true;
			filters.indicateEvoNoMat = true;
		}
		else if (mMenuController.Mode == MenuController.MODE.ADDON) {
			// Hide self clone
			if (mTagCard != null) {
				filters.excludeIds = new long[] { mTagCard.id };
				// Hide diffrenet range on filter
				filters.mRangeFilter = StdId.TellRange(mTagCard.stdId);
			}

			filters.addOnFilter = mTagCard;

			// Material picks hide other types and grey cards with no add-on attached; base picks
			// flag full slots and hide cards with no slots or evo max 0.
			filters.hideDiffType = !isBase;

			filters.indicateNoMoreSlot = isBase;
			filters.hideSlotIs0 = isBase;

			// Hide evo0
			filters.hideEvoMaxIs0 = isBase;

			filters.greyHasNoAddonAttached = !isBase;
		}

		// Equip id lists drive the greying rules set above.
		filters.eqIds = Singleton<UserStatus>.GetInstance().equipCardIds;
		filters.allEqIds = Singleton<UserStatus>.GetInstance().allCardIdsButCurrentSet;

		CardObjHolder.PopulateCardList(
			base.gameObject, mDObjs, mVObjs, mFilteredDObjs, filters,
			Singleton<UserStatus>.GetInstance().allActorsCardIds, null
		);

		// An empty filtered list shows the no-card message instead.
		if (mFilteredDObjs.Count == 0) {
			mNoCardLabel.text = Singleton<TextResourceManager>.GetInstance().GetText("CardSelNoCard", true);
			mNoCardLabel.gameObject.SetActive(true);
		}
		else {
			mNoCardLabel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the no-card window, whose return goes to the menu controller, and fills the {0} slot
	/// of its body text with a prefix chosen by pick type and menu mode.
	/// </summary>
	private void NoCardCb() {
		var win = MonoSingleton<CommonWindow>.GetInstance();
		var tr = Singleton<TextResourceManager>.GetInstance();

		win.Open("MenuNoCardMsg", mMenuController.SetReturn);

		if (CardObjHolder.mode == CardObjHolder.MODE.BASE) {
			if (mMenuController.Mode == MenuController.MODE.TRAIN) {
				win.SetBodyStr(string.Format(win.GetBodyStr(), tr.GetText("MenuNoCardMsgPrefixBaseTrain", false)));
			}
			else if (mMenuController.Mode == MenuController.MODE.EVOLUTION) {
				win.SetBodyStr(string.Format(win.GetBodyStr(), tr.GetText("MenuNoCardMsgPrefixBaseEvo", false)));
			}
			else if (mMenuController.Mode == MenuController.MODE.ADDON) {
				win.SetBodyStr(string.Format(win.GetBodyStr(), tr.GetText("MenuNoCardMsgPrefixBaseAddon", false)));
			}
		}
		else {
			if (mMenuController.Mode == MenuController.MODE.TRAIN) {
				win.SetBodyStr(string.Format(win.GetBodyStr(), tr.GetText("MenuNoCardMsgPrefixMatTrain", false)));
			}
			else if (mMenuController.Mode == MenuController.MODE.EVOLUTION) {
				win.SetBodyStr(string.Format(win.GetBodyStr(), tr.GetText("MenuNoCardMsgPrefixMatEvo", false)));
			}
			else if (mMenuController.Mode == MenuController.MODE.ADDON) {
				win.SetBodyStr(string.Format(win.GetBodyStr(), tr.GetText("MenuNoCardMsgPrefixMatAddon", false)));
			}
		}
	}

	public void ResetSelection() {
		CardObjHolder.ResetSelections(mDObjs, mFilteredDObjs, mVObjs, mBaseCardsData);
	}

	public void ConfirmClicked(GameObject go) {
		if (CardObjHolder.mode == CardObjHolder.MODE.MULTI) {
			// The flag is cleared again by InitAndResetSelection.
			CardObjHolder.mDontResetSelection = true;
		}

		SetEnd();

		m_isDecide = true;
	}

	#region MPMT

	/// <summary>
	/// A null payload is ignored; each accepted tap recalculates the totals, and when SelectCardNew
	/// reports the choice complete, the screen saves and closes as ConfirmClicked does.
	/// </summary>
	public void SelectCard(GameObject go, object obj) {
		if (obj == null) return;

		CardDetail detail = (CardDetail) obj;
		bool choiceEnd = CardObjHolder.SelectCardNew(mVObjs, ref mBaseCardsData, detail, mDObjs, mFilteredDObjs);

		RecalcCard();

		// multiple = confirm button
		// single = forced confirm
		if (choiceEnd) {
			// ここでローカルに保存する。
			Singleton<LocalSaveData>.GetInstance().Save();

			SetEndAnim();
			m_isDecide = true;
		}
	}

	/// <summary>
	/// Exp comes from UserStatus for the tag card's attribute and the picks; stones are the sum of
	/// each pick's rareSpirit; both stay 0 without a tag card, and confirm shows only when the
	/// price is above 0.
	/// </summary>
	private void RecalcCard() {
		UserStatus us = Singleton<UserStatus>.GetInstance();
		int amountSelling = GetAmountSelling();
		int totalTrainExp = 0;
		int totalRareStone = 0;

		if (mTagCard != null) {
			totalTrainExp = us.GetTotalTrainGainExp(mTagCard.attr, mBaseCardsData);

			for (int i = 0, imax = mBaseCardsData.Count; i < imax; ++i) {
				GameData.TrainGrowFunc growFunc = us.gameTrain.growFuncs[mBaseCardsData[i].growType];
				totalRareStone += mBaseCardsData[i].rareSpirit;
			}
		}

		SetSellingFor(amountSelling);
		mExpGainedLabel.text = totalTrainExp.ToString();
		mRareStoneLabel.text = totalRareStone.ToString();

		ActivateConfirmBtn(amountSelling > 0);
	}
	#endregion

	#region MNMT

	/// <summary>
	/// A null payload is logged as an error; the placeholder card passes its special id through,
	/// and any other card passes its index in cardStock, not its card id, or nothing if no entry
	/// matches.
	/// </summary>
	private void DetailCardNew(GameObject go, object obj) {
		if (obj == null) {
			Debug.LogError(go.name + "; not clickable");
			return;
		}

		CardDetail detail = (CardDetail)obj;
		if (detail.mCardData.stdId == CardObjHolder.RemoveEqedCardId) {
			DetailCard(CardObjHolder.RemoveEqedCardId);
		}
		else {
			List<CardData> cardStock = Singleton<UserStatus>.GetInstance().cardStock;

			for (int i = 0, imax = cardStock.Count; i < imax; ++i) {
				if (cardStock[i].id == detail.mCardData.id) {
					DetailCard(i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// The argument is either the placeholder id or an index into cardStock.
	/// </summary>
	private void DetailCard(int _id) {
		CardObjHolder.DetailCard(_id, true, LockUnLockUpdate);
	}

	/// <summary>
	/// Run after a lock change in the detail view, so the visible views match the new lock state.
	/// </summary>
	private void LockUnLockUpdate() {
		CardObjHolder.UpdateCurrentCards(base.gameObject, mScrollPanel, mVObjs, mFilteredDObjs, null, SelectCard);
	}

	/// <summary>
	/// Price is the tag card's grow-type price at index level minus 1, clamped to 0, times the pick
	/// count; level 5 with price[4] = 100 and 3 picks gives 300, and levels 0 and 1 both use index
	/// 0.
	/// </summary>
	private int GetAmountSelling() {
		if (mTagCard == null) return 0;

		int level = mTagCard.level - 1 < 0 ? 0 : mTagCard.level - 1;
		int growType = mTagCard.growType;

		GameData.TrainGrowFunc trainGT = Singleton<UserStatus>.GetInstance().gameTrain.growFuncs[growType];

		return trainGT.price[level] * mBaseCardsData.Count;
	}

	/// <summary>
	/// Closing this window calls SortWinClose(), which rebuilds only when the setting changed.
	/// </summary>
	private void SetSortType() {
		int sortType = Singleton<UserStatus>.GetInstance().SortType;

		MenuController.mMenuSortCondition.Show(MenuSortCondition.WIN_TYPE.EQUIP, sortType, new MenuSortCondition.EnableSetting(mSortMethodFilter, null, null, null), new MenuSortCondition.ForceActivateSetting(), SortWinClose);
	}

	/// <summary>
	/// Always rebuilds, skipping the changed-setting check.
	/// </summary>
	private void GenCardList() {
		SortWinClose(false);
	}
	private void SortWinClose() {
		SortWinClose(true);
	}

	private void SortWinClose(bool checkSortCondition) {
		// Returns early when the stored sort type already matches the window; otherwise stores it,
		// refilters, and resets the scroll position and scroll area.
		if (checkSortCondition && Singleton<UserStatus>.GetInstance().SortType == MenuController.mMenuSortCondition.GetSortSetting()) return;

		Singleton<UserStatus>.GetInstance().SortType = MenuController.mMenuSortCondition.GetSortSetting();

		FilterNPopulateCardList();
		mDragablePanel.ResetPositionHack(1f);
		CardObjHolder.UpdateScrollAreaHack(mScrollAreaHackWidget, 0);
	}

	public CardData GetBaseCardData() {
		// Throws ArgumentOutOfRangeException when nothing has been picked.
		return mBaseCardsData[0];
	}
	#endregion

	#region ANIM
	/// <summary>
	/// Slides the list in over 0.3 s, the sort frame from y 360 to 273, and fades in the info
	/// label; MULTI mode shows confirm and raises the three total panels to y -284, while other
	/// modes zero and hide them.
	/// </summary>
	private void SetBeginAnim() {
		mMachineState = MachineState.Activating;

		mPosEv.Activate(0.3f);

		SetTweenPosition(mSortFrameObj, ref mSortFrameAnim, new Vector3(396f, 360f, 0f), new Vector3(396f, 273f, 0f), 0.4f, UITweener.Method.EaseIn);
		SetTweenAlpha(mCardInfoLbl.gameObject, ref mCardInfoAnim, 0f, 1f, 0.4f, UITweener.Method.EaseIn);

		if (CardObjHolder.mode == CardObjHolder.MODE.MULTI) {
			mConfirmBtn.SetActive(true);
			mSellingForObj.SetActive(true);
			mExpGainedObj.SetActive(true);
			mRareStoneObj.SetActive(true);
			
			Vector3 v = mSellingForObj.transform.localPosition;
			v.y = -284;
			TweenPosition.Begin(mSellingForObj, 0.5f, v).Play();
			v = mExpGainedObj.transform.localPosition;
			v.y = -284;
			TweenPosition.Begin(mExpGainedObj, 0.5f, v).Play();
			v = mRareStoneObj.transform.localPosition;
			v.y = -284;
			TweenPosition.Begin(mRareStoneObj, 0.5f, v).Play();
		} else {
			mSellingForLabel.text = mExpGainedLabel.text = mRareStoneLabel.text = "0";
			mConfirmBtn.SetActive(false);
			mSellingForObj.SetActive(false);
			mExpGainedObj.SetActive(false);
			mRareStoneObj.SetActive(false);
		}

	}
	private void SetEndAnim() {
		// Keyboard input is disabled first so nothing is chosen during the slide-out; the total
		// panels drop to y -370, the same height as the hidden confirm button.
		KeyboardGamepad.DisableTillNextView();

		mMachineState = MachineState.Deactivating;

		mPosEv.Deactivate(0.3f);

		SetTweenPosition(mSortFrameObj, ref mSortFrameAnim, new Vector3(396f, 273f, 0f), new Vector3(396f, 360f, 0f), 0.25f, UITweener.Method.EaseIn);
		SetTweenAlpha(mCardInfoLbl.gameObject, ref mCardInfoAnim, 1f, 0f, 0.25f, UITweener.Method.EaseIn);

		ActivateConfirmBtn(false);
		Vector3 v = mSellingForObj.transform.localPosition;
		v.y = -370;
		TweenPosition.Begin(mSellingForObj, 0.5f, v).Play();
		v = mExpGainedObj.transform.localPosition;
		v.y = -370;
		TweenPosition.Begin(mExpGainedObj, 0.5f, v).Play();
		v = mRareStoneObj.transform.localPosition;
		v.y = -370;
		TweenPosition.Begin(mRareStoneObj, 0.5f, v).Play();
	}

	/// <summary>
	/// Final step of closing; deactivating lets the next Show pass its active check.
	/// </summary>
	public void EventSetActiveFalse() {
		mMachineState = MachineState.Deactivated;
		Dorbetor.Log.d(name + ": Set Active false.");
		m_isDecide = false;
		base.gameObject.SetActive(false);
	}
	#endregion
	private void EventSetSeqTutorial() {
		// Marks the screen active and opens the tutorial sequence chosen by pick type and menu
		// mode.
		mMachineState = MachineState.Activated;

		// #TUTORIAL#訓練と進化用になるようおまけ追加#
		if (CardObjHolder.mode == CardObjHolder.MODE.BASE) {
			switch(mMenuController.Mode) {
			case MenuController.MODE.TRAIN:
				m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.TRAIN_SEL_BASE);
				break;
			case MenuController.MODE.EVOLUTION:
				m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.EVO_SEL_BASE);
				break;
			case MenuController.MODE.ADDON:
				m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.ADDON_SEL_BASE);
				break;
			}
		} else {
			switch (mMenuController.Mode) {
			case MenuController.MODE.TRAIN:
				m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.TRAIN_SEL_MAT);
				break;
			case MenuController.MODE.EVOLUTION:
				m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.EVO_SEL_BASE);
				break;
			case MenuController.MODE.ADDON:
				m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.ADDON_SEL_MAT);
				break;
			}
		}
	}

	/// <summary>
	/// y -278 means shown and -370 hidden; a button already at the target returns early so the
	/// tween is not restarted, and hiding leaves the object active but off-screen.
	/// </summary>
	public void ActivateConfirmBtn(bool endabled) {
		Vector3 v = mConfirmBtn.transform.localPosition;
		if (endabled) {
			if (v.y == -278) return;
			mConfirmBtn.SetActive(endabled);
			v.y = -278;
		}
		else {
			if (v.y == -370) return;
			v.y = -370;
		}

		TweenPosition.Begin(mConfirmBtn, 0.2f, v).Play();
	}

	/// <summary>
	/// Full rebuild, including the card cache from cardStock.
	/// </summary>
	public void SetFocus() {
		InitCardList(true);
	}
}
