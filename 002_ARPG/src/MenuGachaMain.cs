/*
 * Builds and runs the gacha top menu. It turns the user's banner list into a strip of tabs and one
 * banner view per banner, each loaded from its own asset bundle. A step machine, advanced each
 * LateUpdate, waits for the bundles, shows the list, sends draw and lineup requests, and brings
 * the menu back after the result screen, the probability page or the lineup view. GenGachaData is
 * the shared rebuild: it tears down the old views and builds new ones from UserStatus.
 * mBannerDatas, mBanners and the tabs share one index, held in mCurrtBannerIdx. Click handlers act
 * only while mStep is BannerList.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuGachaMain : MonoBhvEx
{
	// 外部から設定される
	private GachaController mGachaController;
	/// <summary>
	/// Set from outside. Polled in the GachaAnim step through Hidden(), and hidden again by
	/// RestoreFromGachaResult.
	/// </summary>
	private GachaResult mGachaResult;
	private GachaBg mGachaBg;
	private MenuTotalInfo m_menuTotalInfo;
	/// <summary>
	/// Banner data after filtering and sorting in GenGachaData. Entry i matches mBanners[i] and tab
	/// i, and the click callbacks carry that index i.
	/// </summary>
	private List<GachaData.Banner> mBannerDatas;
	public MenuCommonTutorial m_tutorial;
	public UILabel m_rsLbl;
	public UILabel m_gpLbl;
	public UILabel m_cpLbl;
	private GachaLineUpList mGachaLineUpList; // ガチャのラインナップ

	public List<GachaData.Banner> gachaList { get { return mBannerDatas; } }
	public GachaController gachaController { set { mGachaController = value; } }
	public GachaResult gachaResult { set { mGachaResult = value; } }
	public GachaBg gachaBg { get { return mGachaBg; } set { mGachaBg = value; } }

	private void Awake () {
		// The lineup list is found by a deep search for "MenuSelBaseCard" below this object.
		// OpenLineUpView shows it and CloseLineUp hides it.
		mGachaLineUpList = gameObject.GetComponent<Transform>().BrutalFind ("MenuSelBaseCard", true).GetComponent<GachaLineUpList>();
	}

	/// <summary>
	/// Selects the branch that LateUpdate runs each frame. The button and banner callbacks return
	/// early unless it is BannerList.
	/// </summary>
	private Step mStep;
	public Step step { get { return mStep; } }

	/// <summary>
	/// Makes sure SetUpData runs only once per build of the banner views. OnActivate and
	/// RestoreFromGachaResult clear it so the setup runs again.
	/// </summary>
	private bool isBannerLoaded;
	/// <summary>
	/// Becomes true once the keyboard/gamepad view is registered. It is reset each time Wait4Banner
	/// hands over to BannerList, so the view is registered again after every rebuild.
	/// </summary>
	private bool isBtnCtrlrSetted;

	private GachaTop mGachaTop;
	private GachaBanner[] mBanners;
	private Transform mBannerWrapper;
	private GameObject mDebugPanelGo;
	private List<DebugGacha> mDebugGachas;
	private UIButtonColor mProbabilityBtnClr;
	private UIButtonColor mBuyCpBtnClr;
	private GameObject mLineUpBtn;

	////////////////////////////////////////////////////////////////////////////////

	protected override void OnInit () {
		// The menu stays hidden until DelayActive or OnActivate turns it on.
		gameObject.SetActive (false);
	}

	protected override void LateInit () {
		// Has to run first, because the lineup button setup at the end of this method reads
		// mBannerDatas and mCurrtBannerIdx, which it fills.
		GenGachaData ();
		m_menuTotalInfo = transform.BrutalFind ("MenuTotalInfo", true).GetComponent<MenuTotalInfo>();
		m_menuTotalInfo.gameObject.SetActive(false);

		// Gacha TOP
		var Gachatop_new = transform.BrutalFind ("GachaTop_New", true);
		var probBtnT = Gachatop_new.BrutalFind ("ProbabilityTableBtn", true);
		var buyCpT = Gachatop_new.BrutalFind ("GachaPointBase/ButtonBuyCP", true);
		mLineUpBtn = Gachatop_new.BrutalFind ("gachalineup", true).gameObject;
		
		mProbabilityBtnClr = probBtnT.GetComponent<UIButtonColor>();
		mBuyCpBtnClr = buyCpT.GetComponent<UIButtonColor>();
		EventListener.Get (probBtnT.gameObject).mOnClick = new VoidDelegate (ProbabilityTableBtnClicked);
		EventListener.Get (buyCpT.gameObject).mOnClick = new VoidDelegate (CpPurchaseBtnClicked);
		EventListener.Get (mLineUpBtn).mOnClick = new VoidDelegate (GachaLineUpBtnClicked);
		// The lineup button follows the banner selected at start. TabClickedCb updates it whenever
		// the tab changes.
		mLineUpBtn.SetActive (mBannerDatas[mCurrtBannerIdx].isDisplayLineUp);
	}

	private void GenGachaData () {
		var isGachaMedalExist = true;
		var gachaBanner = Singleton<UserStatus>.GetInstance().gachaBanner;

		mBannerDatas = new List<GachaData.Banner>();
		// Copies the user's banners and drops every Debug entry. A Noah entry is kept only while
		// the medal flag is set.
		for (var i = 0; i < gachaBanner.Count; i++) {
			// 大本のデバッグ用ガチャ情報
			var banner = gachaBanner[i];
			if (banner.isNoah && !isGachaMedalExist) {
				continue;
			}
			if (banner.gachaType == GachaData.Banner.GachaType.Debug) {
				continue;
			}
			mBannerDatas.Add (banner);
		}
		// ガチャ種別, 優先度順にソートする
		CollectionSort<GachaData.Banner>.Sort (mBannerDatas, "sortGachaType, sortPriority");

		// アクティブにするガチャのインデックスを補正
		var uStt = Singleton<UserStatus>.GetInstance();
		// -999 means no start banner was requested. If a banner's gachaID matches, its index after
		// sorting becomes the current one; when several match, the last one wins. The id is reset
		// to -999 afterwards, so a later rebuild, for example after a draw, keeps the tab the user
		// was on.
		if (uStt.mGachaStartId != -999) {
			for (int i = 0, j = mBannerDatas.Count; i < j; i++) {
				if (mBannerDatas[i].gachaID == uStt.mGachaStartId) {
					mCurrtBannerIdx = i;
				}
			}
			uStt.mGachaStartId = -999; // 再利用不可能な値
		}

		// 又 new() でオブジェクトを生成する時、ガーベージを避けるため、一応手綱を引く
		if (mGachaTop != null) {
			// Old views are uninitialised and their GameObjects destroyed before new ones are
			// built, so a rebuild never leaves two sets of tabs or banners under the same parents.
			mGachaTop.UnInit ();
			mGachaTop = null;
		}
		if (mBanners != null) {
			for (int i = 0, j = mBanners.Length; i < j; i++) {
				mBanners[i].UnInit ();
				mBanners[i] = null;
			}
			mBanners = null;
		}
		if (mDebugGachas != null) {
			for (int i = 0, j = mDebugGachas.Count; i < j; i++) {
				mDebugGachas[i].UnInit();
				mDebugGachas[i] = null;
			}
			mDebugGachas = null;
		}
		// Cleared so nothing points at a destroyed banner view until it is reassigned further
		// down.
		mCurrBanner = null;
		mDebugPanelGo = null;
		
		// 描画する数の計算 (大本の情報にダミーとしてデバッグバナーの分も含めている)
		var nofActualBanners = 0;
		// Counts the real banners. Only these get a GachaBanner slot and a normal tab.
		var hasDebugTabs = false;
		for (int i = 0, j = mBannerDatas.Count; i < j; i++) {
			var gachaInfo = mBannerDatas[i];
			if (gachaInfo.gachaType == GachaData.Banner.GachaType.Debug) {
				hasDebugTabs = true;
			} else {
				++nofActualBanners;
			}
		}

		// Clamps the selection to the real banners. For example, index 5 with 3 banners becomes 2.
		// With no banners it becomes -1, which leaves mCurrBanner null below.
		if (mCurrtBannerIdx >= nofActualBanners) {
			mCurrtBannerIdx = nofActualBanners - 1;
		}
		// 初期化 タブ
		var rootT = transform.BrutalFind ("GachaTop_New", true);
		// Gets one tab per real banner, plus the extra tab when the flag is set. The tab with
		// index mCurrtBannerIdx starts selected.
		mGachaTop = new GachaTop (mBannerDatas, nofActualBanners, rootT, TabClickedCb, LftBtnClick, RgtBtnClick, hasDebugTabs, mCurrtBannerIdx);

		// 初期化 各ガチャバナー
		mBanners = new GachaBanner[nofActualBanners];
		// The wrapper stays inactive until the first BannerList frame turns it on, so no banner is
		// seen before SetUpData has placed it.
		mBannerWrapper = rootT.BrutalFind ("BannerWrapper", true);
		mBannerWrapper.gameObject.SetActive (false);

		// True only when the banner selected at start is Rare. Rare is the only type that cycles
		// models with the left/right arrows.
		bool isInitActivated = false;
		for (int i = 0; i < nofActualBanners; i++) {
			var banner = mBannerDatas[i];
			var gType = banner.gachaType;
			if (gType == GachaData.Banner.GachaType.Rare) {
				// Each banner constructor starts loading its prefab bundle. The Wait4Banner step
				// polls isAbReady until every load is done.
				mBanners[i] = new GachaBannerRare (mBannerWrapper, banner.bannerPrefab);
				if (mCurrtBannerIdx == i) {
					isInitActivated = true;
				}
			}
			else if (gType == GachaData.Banner.GachaType.Normal) {
				mBanners[i] = new GachaBannerNormal (mBannerWrapper, banner.bannerPrefab);
			}
			else if (gType == GachaData.Banner.GachaType.Noah) {
				mBanners[i] = new GachaBannerNoah (mBannerWrapper, banner.bannerPrefab);
			}
		}
		// -1 leaves no current banner. isDebugTab then reports true, and LateUpdate stops stepping
		// a banner view.
		if (mCurrtBannerIdx == -1) {
			mCurrBanner = null;
		} else {
			mCurrBanner = mBanners[mCurrtBannerIdx];
		}

		if (isInitActivated) {
			mGachaTop.ShowArrow ();
		} else {
			mGachaTop.HideArrow ();
		}

		// 初期化 デバッグ用のタブと、ガチャバナー
		var nofBanners = mBannerDatas.Count;
		if (hasDebugTabs) {
			var root = mBannerWrapper.BrutalFind ("DebugGachaList", true);
			var prefab = root.BrutalFind ("DebugGacha", true).gameObject;
			prefab.SetActive (false);
			mDebugGachas = new List<DebugGacha> ();
			for (int i = 0, j = 0, k = mBannerDatas.Count; i < k; i++) {
				var info = mBannerDatas[i];
				if (info.gachaType == GachaData.Banner.GachaType.Debug) {
					mDebugGachas.Add (new DebugGacha (root, prefab, info, BannerclickedCb, i, j++));
				}
			}
			var sv = root.GetComponent<UIScrollView>();
			sv.ResetPositionHack (1f);
			mDebugPanelGo = root.gameObject;
			mDebugPanelGo.SetActive (false);
		} else {
			mBannerWrapper.BrutalFind ("DebugGachaList", true).gameObject.SetActive (false);
		}
	}

	protected override void UnLateInit() {
		if (mGachaTop != null) {
			mGachaTop.UnInit ();
		}
		mGachaTop = null;
		mCurrBanner = null;

		if (mBanners != null) {
			for (int i = 0, j = mBanners.Length; i < j; i++) {
				mBanners[i].UnInit ();
				mBanners[i] = null;
			}
		}
		mBanners = null;

		if (mDebugGachas != null) {
			for (int i = 0, j = mDebugGachas.Count; i < j; i++) {
				mDebugGachas[i].UnInit ();
				mDebugGachas[i] = null;
			}
		}
		mDebugGachas = null;

		mGachaController = null;
	}

	/// <summary>
	/// Shows the object at once and sets a deadline 0.3 s ahead. For example, at Time.time 10.0 the
	/// deadline is 10.3, and LateUpdate then calls Activate(false) and opens the gacha tutorial.
	/// </summary>
	public void DelayActive () {
		gameObject.SetActive(true);
		mDelayActivate = Time.time + 0.3f;
	}
	/// <summary>
	/// With immediate the state goes straight to Activated. Otherwise it stays Activating until the
	/// BannerList step sees the top panel's alpha reach 1. Resetting to Wait4Banner with
	/// isBannerLoaded false makes the banners run their setup again.
	/// </summary>
	protected override void OnActivate (bool immediate=false) {
		if (immediate) {
			mMachineState = MachineState.Activated;
		} else {
			mMachineState = MachineState.Activating;
		}
		mGachaTop.Show (immediate);
		mGachaBg.OpenBtnReturn();
		gameObject.SetActive(true);
		SetGachaPointState();
		// Cancels any delayed activation still pending, so LateUpdate does not activate a second
		// time.
		mDelayActivate = 0;
		isBannerLoaded = false;
		mStep = Step.Wait4Banner;
	}
	
	/// <summary>
	/// Index of the selected tab in mBannerDatas and mBanners, or -1 when there is no banner view.
	/// </summary>
	private int mCurrtBannerIdx;
	/// <summary>
	/// Time at which the delayed activation fires. 0 means nothing is pending.
	/// </summary>
	private float mDelayActivate;
	private GachaBanner mCurrBanner;
	/// <summary>
	/// The arrow buttons pass -1 or +1 to the current banner. Only the Rare banner overrides
	/// PopulateModelInfo; for the other types the call does nothing.
	/// </summary>
	private void LftBtnClick (GameObject go) {
		mCurrBanner.PopulateModelInfo (-1);
	}
	private void RgtBtnClick (GameObject go) {
		mCurrBanner.PopulateModelInfo (1);
	}
	private void LateUpdate () {
		// While a delayed activation is pending, the rest of the frame is skipped, including the
		// GachaTop fade and the step machine.
		if (mDelayActivate != 0f) {
			if (mDelayActivate < Time.time) {
				mDelayActivate = 0;
				Activate (false);
				m_tutorial.Open( GameData.SEQ_TUTORIAL_TYPE.GACHA, -1f );
			}
			return;
		}
		// The fade is stepped before the switch, so the viewAlpha checks below see this frame's
		// alpha.
		mGachaTop.Step ();
		switch (mStep) {
		case Step.Init:
			break;
		case Step.Wait4Banner:
			if (!isBannerLoaded) {
				var banners = mBanners;
				var nofBanners = banners.Length;
				// Returns every frame until every banner bundle is ready, because SetUpData looks
				// up the loaded clones by name.
				for (int i = 0; i < nofBanners; i++) {
					if (!banners [i].isAbReady) {
						return;
					}
				}
				// The bitmap font of the rare stone counter is passed to every banner for its cost
				// and title labels.
				var fontList = transform.BrutalFind ("GachaTop_New/GachaPointBase/RsBase/RsText", true).GetComponent<UILabel>().bitmapFont;
				for (int i = 0; i < nofBanners; i++) {
					// Only the banner whose index equals mCurrtBannerIdx starts active, and each
					// submit button reports its own index i to BannerclickedCb.
					banners[i].SetUpData (mBannerDatas[i], mBannerWrapper, i == mCurrtBannerIdx, BannerclickedCb, i, fontList);
				}
				isBannerLoaded = true;
			}
			mStep = Step.BannerList;
			isBtnCtrlrSetted = false;
			break;
		case Step.BannerList:
			// On the first BannerList frame this only turns the wrapper on and returns. Banner
			// stepping starts on the next frame.
			if (!mBannerWrapper.gameObject.activeSelf) {
				mBannerWrapper.gameObject.SetActive (true);
				return;
			}
			// With no current banner there is no banner view to step.
			if (!isDebugTab) {
				mCurrBanner.Step ();
			}

			// Activating and Deactivating end only here, once the top panel's fade reaches full or
			// zero alpha.
			if (mMachineState == MachineState.Activating) {
				if (mGachaTop.viewAlpha == 1) {
					mMachineState = MachineState.Activated;
				}
			} else if (mMachineState == MachineState.Deactivating) {
				if (mGachaTop.viewAlpha == 0) {
					mMachineState = MachineState.Deactivated;
				}
			}

			// Runs once each time the machine enters BannerList from Wait4Banner. Coming back
			// through CloseLineUp does not run it again.
			if (!isBtnCtrlrSetted) { // 出来た順
				isBtnCtrlrSetted = true;

				// ガチャを実行するコントローラー
				var userSt = Singleton<UserStatus>.GetInstance();
				// A one-shot flag: it is cleared first, then the dungeon's message window opens
				// and the menu BGM starts.
				if (userSt.mActionToGacha) {
					userSt.mActionToGacha = false;
					MonoSingleton<CommonWindow>.GetInstance().Open(ActionSettings.getDungeon().message_id,null,null);
					SoundManager.GetInstance().PlayAb(SoundManager.KEY_BGM, SoundManager.VOL_BGM, "bgm_menu01", true, SoundManager.PlayMode.Normal);
				}


				// The view starts with the background collider and the CP purchase button. Then
				// every tab is added, and every banner whose collider is not null.
				var viewId = KeyboardGamepad.ViewIds.GACHA_TOP;
				var xBtns = new Collider[] {
					gachaBg.collider,
					mBuyCpBtnClr.transform.collider,
				};
				KeyboardGamepad.StartAView (viewId, xBtns, true, false);

				var tabs = mGachaTop.tabs;
				for (int i = 0, j = tabs.Length; i < j; i++) {
					KeyboardGamepad.AddCollider (viewId, tabs[i].collider, false);
				}
				for (int i = 0, j = mBanners.Length; i < j; i++) {
					var coll = mBanners[i].collider;
					if (coll != null) {
						KeyboardGamepad.AddCollider (viewId, coll, false);
					}
				}
			}
			break;
		case Step.Wait4GachaData:{
			var rMgr = MonoSingleton<RequestManager>.GetInstance();
			// Waits until the request has ended and a result is stored on UserStatus. If the draw
			// fails, GachaFailedCb moves the step to GachaFailed instead.
			if (!rMgr.GetIsRequesting()) {
				var userSt = Singleton<UserStatus>.GetInstance();
				if (userSt.gachaResult == null) {
					return;
				}

				m_goConnectGuard.SetActive(false);
				mGachaController.ToGachaResult ();
				// A new banner list is requested as the result screen opens. GenGachaData reads
				// UserStatus.gachaBanner when the result is closed.
				rMgr.RequestGachaBanner (true);
				mStep = Step.GachaAnim;

				var vid = KeyboardGamepad.ViewIds.GACHA_ANIME;
				// The result screen's view is created the first time and only restarted
				// afterwards, with the result window's next button as its collider.
				if (!KeyboardGamepad.ViewExist (vid)) {
					var gos = new Collider[]{
						transform.parent.BrutalFind ("GachaResult/04_ResultWindow/WindowBg/NextButton", true).collider,
					};
					KeyboardGamepad.StartAView (vid, gos, true, false);
				} else {
					KeyboardGamepad.RestartExistView (vid);
				}
			}
			break;
		}
		case Step.GachaAnim:
			// The animation step ends when the result view reports hidden. After that the whole
			// menu is rebuilt from fresh data.
			if (mGachaResult.Hidden ()) {
				RestoreFromGachaResult ();
			}
			break;
		case Step.GachaFailed:{
			var rMgr = MonoSingleton<RequestManager>.GetInstance();
			// After a failure, the machine waits for the banner list that GachaFailedCb requested
			// before it rebuilds.
			if (!rMgr.GetIsRequesting() && Singleton<UserStatus>.GetInstance().gachaBanner != null) {
				RestoreFromGachaResult ();
			}
			break;
		}
		case Step.TotalInfo:
			// The probability page closes by turning its own object off. The menu is then rebuilt,
			// the background is shown and the menu is activated.
			if (!m_menuTotalInfo.gameObject.activeSelf) {
				RestoreFromGachaResult();
				
				mGachaBg.gameObject.SetActive(true);
				Activate (false);
			}
			break;
		case Step.Wait4GachaLineUp:{
			var rMgr = MonoSingleton<RequestManager>.GetInstance();
			// Once the lineup request has ended, the list opens sorted by weapon category and the
			// machine idles in GachaLineUp until CloseLineUp.
			if (!rMgr.GetIsRequesting()) {
				m_goConnectGuard.SetActive (false);
				OpenLineUpView (UserStatus.SortCategory.EqWeapon);
				mStep = Step.GachaLineUp;
			}
			break;
		}
		case Step.GachaLineUp:
			break;
		}
	}

	/// <summary>
	/// Without immediate the state stays Deactivating until the BannerList step sees the top
	/// panel's alpha reach 0. The arrows are hidden either way.
	/// </summary>
	protected override void OnDeactivate (bool immediate=false) {
		if (immediate) {
			mMachineState = MachineState.Deactivated;
		} else {
			mMachineState = MachineState.Deactivating;
		}

		mGachaTop.Hide (immediate);
		mGachaTop.HideArrow ();
	}

	/// <summary>
	/// Also used by the probability page. It hides the background and its return button, the tab
	/// strip, the arrows and the current banner.
	/// </summary>
	public void HideForGachaResult () {
		if (hasDebugTabs) {
			mDebugPanelGo.SetActive (false);
		}
		mGachaBg.CloseBtnReturn();
		mGachaBg.gameObject.SetActive (false);
		mGachaTop.Hide (false);
		mGachaTop.HideArrow ();
		if (!isDebugTab) {
			mCurrBanner.Hide ();
		}
	}
	/// <summary>
	/// The rebuild creates new banner objects, which must load again, so the machine goes back to
	/// Wait4Banner. Input is off until BannerList registers the keyboard view again.
	/// </summary>
	private void RestoreFromGachaResult () {
		GenGachaData();
		isBannerLoaded = false;
		KeyboardGamepad.DisableTillNextView ();
		mStep = Step.Wait4Banner;
		if (hasDebugTabs) {
			mDebugPanelGo.SetActive (isDebugTab);
		}
		mGachaResult.Hide ();
		mGachaBg.gameObject.SetActive (true);
		mGachaTop.Show (false);
		mGachaBg.OpenBtnReturn();
		SetGachaPointState();
	}

	/// <summary>
	/// Unlike HideForGachaResult, this keeps the background and its return button visible.
	/// </summary>
	public void HideForGachaLineUp () {
		if (hasDebugTabs) {
			mDebugPanelGo.SetActive (false);
		}
		mGachaTop.Hide (false);
		if (!isDebugTab) {
			mCurrBanner.Hide ();
		}
	}
	/// <summary>
	/// Goes straight back to BannerList without reloading, because the banner views were not
	/// rebuilt while the lineup was open.
	/// </summary>
	public void CloseLineUp () {
		mGachaLineUpList.gameObject.SetActive (false);
		if (!isDebugTab) {
			mCurrBanner.Show ();
		}
		mGachaTop.Show (false);
		if (hasDebugTabs) {
			mDebugPanelGo.SetActive (true);
		}
		mStep = Step.BannerList;
	}

	/// <summary>
	/// Both are derived from null checks: the debug panel object exists, or no banner view is
	/// current.
	/// </summary>
	private bool hasDebugTabs { get { return mDebugPanelGo != null; } }
	private bool isDebugTab { get { return mCurrBanner == null; } }
	private void TabClickedCb (GameObject go, object obj) {
		// Colliders stay off for 0.5 s after a tab press, so a second tap cannot hit a view that
		// is halfway through switching.
		KeyboardGamepad.EnablingColliders(false, Time.time + 0.5f);

		// obj is the index stored in the tab's listener: the banner index, or 999 for the extra
		// tab.
		var index = (int)obj;
		var nofBanners = mBanners.Length;
		if (index != 999) { // ラインナップボタン表示対象管理
			mLineUpBtn.SetActive (mBannerDatas[index].isDisplayLineUp);
		}
		var haveArrow = false;
		if (hasDebugTabs) {
			if (index == 999) {
				mDebugPanelGo.SetActive (true);
			} else {
				mDebugPanelGo.SetActive (false);
				if (mBannerDatas[index].gachaType == GachaData.Banner.GachaType.Rare) {
					haveArrow = true;
				}
			}
		} else {
			if (mBannerDatas[index].gachaType == GachaData.Banner.GachaType.Rare) {
				haveArrow = true;
			}
		}

		// ActiveTab only changes the first nofBanners tabs.
		mGachaTop.ActiveTab (index, nofBanners);
		if (haveArrow) {
			mGachaTop.ShowArrow ();
		} else {
			mGachaTop.HideArrow ();
		}

		// Shows the matching banner and hides all others. An index that matches no banner, such as
		// 999, leaves mCurrBanner null.
		mCurrtBannerIdx = -1;
		mCurrBanner = null;
		for (int i = 0; i < nofBanners; i++) {
			if (i == index) {
				mCurrtBannerIdx = i;
				mCurrBanner = mBanners[i];
				mCurrBanner.Show ();
			} else {
				mBanners[i].Hide ();
			}
		}
	}

	/// <summary>
	/// The banner chosen for a draw. After the confirm window, GachaRequestOrder and GetCwBodyStr
	/// read it.
	/// </summary>
	private GachaData.Banner m_callGacha;
	public GameObject m_goConnectGuard;
	private void BannerclickedCb (GameObject go, object obj) {
		// Clicks are ignored unless the banner list is showing and no order request is in
		// progress.
		if (mStep != Step.BannerList) {
			return;
		}
		var index = (int)obj;
		if (MonoSingleton<RequestManager>.GetInstance ().GetIsOrderRequesting()) {
			return;
		}
		if (mStep != Step.BannerList) {
			return;
		}
		
		m_callGacha = mBannerDatas[index];

		// A click on a Noah banner opens no window here.
		if (m_callGacha.isNoah) {
			return;
		}
		
		var costID = m_callGacha.costStdID;
		var userStock = Singleton<UserStatus>.GetInstance().StdIdNum(costID);
		var costValue = m_callGacha.costValue;

		// The cost is compared with the current stock of the cost item. For example, a cost of 300
		// with a stock of 300 opens the confirm window; with a stock of 299 it opens the shortfall
		// window. Only a CP shortfall offers to buy CP through SetToBuyCp.
		if (costValue <= userStock) {
			CommonWindow window = MonoSingleton<CommonWindow>.GetInstance();
			window.Open("GachaSelExec", GachaRequestOrder, null);
			window.SetHeadStr(m_callGacha.title);
			window.SetBodyStr(GetCwBodyStr(window.GetBodyStr()));
		}
		else {
			CommonWindow window = MonoSingleton<CommonWindow>.GetInstance();
			if (costID == StdId.CP) {
				window.Open("GachaErrShortCp", SetToBuyCp, null);
			} else {
				window.Open("GachaErrShortCost", null, null);
			}
			window.SetHeadStr(m_callGacha.title);
			window.SetBodyStr(GetCwBodyStr(window.GetBodyStr()));
		}
	}

	private void GachaRequestOrder()
	{
		// Called when the confirm window is accepted. Failure is routed to GachaFailedCb, and the
		// connect guard stays up until the result or the failure arrives.
		MonoSingleton<RequestManager>.GetInstance().RequestOrderGachaResult( m_callGacha, GachaFailedCb, true);
		mStep = Step.Wait4GachaData;
		KeyboardGamepad.DisableTillNextView();
		
		m_goConnectGuard.SetActive(true);

		// 通常ガチャなのでチュートリアルを通常ガチャのフラグをたてる
		if (m_callGacha.costStdID == StdId.GACHA_POINT) {
			Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_GACHA_NORMAL);
		}
		else {
			Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_GACHA);
		}
	}

	/// <summary>
	/// Hides the connect guard and requests the banner list again. The GachaFailed step rebuilds
	/// the menu once the list has arrived.
	/// </summary>
	private void GachaFailedCb ()
	{
		MonoSingleton<RequestManager>.GetInstance ().RequestGachaBanner (true);
		m_goConnectGuard.SetActive (false);
		mStep = Step.GachaFailed;
	}
	/// <summary>
	/// Replaces each placeholder with a value from m_callGacha, and reads the stock fresh. For
	/// example, "Cost [costValue]" with costValue 300 becomes "Cost 300", and "[br]" becomes a line
	/// break.
	/// </summary>
	private string GetCwBodyStr (string _src) {
		var stock = Singleton<UserStatus>.GetInstance().StdIdNum(m_callGacha.costStdID);
		var ret = _src.Replace("[br]", "\n");
		ret = ret.Replace("[info]", m_callGacha.info);
		ret = ret.Replace("[nofDraws]", m_callGacha.num.ToString ());
		ret = ret.Replace("[costName]", m_callGacha.costName);
		ret = ret.Replace("[costValue]", m_callGacha.costValue.ToString ());
		ret = ret.Replace("[stock]", stock.ToString ());
		return ret;
	}
	public void SetToBuyCp () {
		CpPurchaseBtnClicked (null);
	}

	/// <summary>
	/// True when there is no current banner. Otherwise the banner decides: the Rare banner reports
	/// true only after its model has been placed, and the base class always reports true.
	/// </summary>
	public bool isBannerReady {
		get {
			if (mCurrBanner != null) {
				return mCurrBanner.isShown;
			}
			return true;
		}
	}

	private void ProbabilityTableBtnClicked (GameObject go)
	{
		if (mStep != Step.BannerList) {
			return;
		}
		// The URL is the notice base URL plus the text resource "UrlGachaProbabilityTable". It is
		// stored on UserStatus, and the info window is opened after it.
		Singleton<UserStatus>.GetInstance().totalInfoUrl = Utility.NoticeURL(null) + Singleton<TextResourceManager>.GetInstance().GetTextOrg("UrlGachaProbabilityTable");
		HideForGachaResult ();
		m_menuTotalInfo.gameObject.SetActive(true);
		mStep = Step.TotalInfo;
	}

	private void GachaLineUpBtnClicked (GameObject go) {
		if (mStep != Step.BannerList) {
			return;
		}
		// Takes the selected tab among the banner tabs. -1 means none is selected, and the bounds
		// check below then returns.
		var index = mGachaTop.GetActiveTabIndex (mBanners.Length);
		Debug.Log ("Active Tab:" + index);

		if (index < 0 || index >= mBannerDatas.Count) {
			return;
		}
		var gachaData = mBannerDatas[index];

		Debug.Log ("Title:" + gachaData.title + " :" + gachaData.gachaID);
		GachaLineUpRequestOrder (gachaData);
	}
	private void GachaLineUpRequestOrder (GachaData.Banner banner) {
		if (mStep != Step.BannerList) {
			return;
		}
		// The lineup request shares GachaFailedCb, so a failed lineup request also ends in a
		// rebuild of the menu.
		MonoSingleton<RequestManager>.GetInstance().RequestGachaLineUp (banner, GachaFailedCb, true);
		mStep = Step.Wait4GachaLineUp;
		m_goConnectGuard.SetActive (true);
	}

	private void OpenLineUpView (UserStatus.SortCategory sortCat) {
		// Does nothing while any request is still in progress.
		if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()) {
			return;
		}
		Singleton<UserStatus>.GetInstance().SetSortCategory = sortCat;
		HideForGachaLineUp ();

		mGachaLineUpList.gameObject.SetActive (true);
	}

	private void SetGachaPointState () {
		var userStatus = Singleton<UserStatus>.GetInstance();
		// The rare stone count comes from StdIdNum, while gacha points and CP come from
		// playerState.
		m_rsLbl.text = userStatus.StdIdNum( StdId.RARE_STONE ).ToString();
		m_gpLbl.text = userStatus.playerState.gachaPoint.ToString();
		m_cpLbl.text = userStatus.playerState.cp.ToString();
	}

	private void CpPurchaseBtnClicked( GameObject go ) {
		if (mStep != Step.BannerList) {
			return;
		}
		// The purchase flow gets OpenBtnReturn, which refreshes the three counters and shows the
		// return button again, and gachaBg.CloseBtnReturn.
		CpPurchase.StartPurchasingSomeCp( OpenBtnReturn, gachaBg.CloseBtnReturn );
	}

	private void OpenBtnReturn() {
		SetGachaPointState();
		gachaBg.OpenBtnReturn();
	}

	/// <summary>
	/// Owns the tab strip, the left/right arrow buttons and the fade of the top panel's alpha.
	/// </summary>
	private class GachaTop {
		private Transform mRoot;
		private CustomEase.EaseVal mAlphaEv;
		private UIPanel mPanel;
		private EqSetSwitch.ArrowBtn mArrowBtn;
		private Tab[] mTabs;

		public GachaTop (
				List<GachaData.Banner> gachaList,
				int nofTabs,
				Transform root,
				VoidObjDelegate tabClickedCb,
				VoidDelegate lftBtnClick, VoidDelegate rgtBtnClick,
				bool hasDebugTab,
				int activateTab) {

			mRoot = root;
			mPanel = mRoot.GetComponent<UIPanel>();
			// The panel starts fully transparent and the root is turned off at the end of the
			// constructor, so Show must be called before anything is visible.
			mAlphaEv = new CustomEase.EaseVal(0f);
			mPanel.alpha = 0f;

			mArrowBtn = new EqSetSwitch.ArrowBtn (
					root.BrutalFind ("CmnBase/LeftBtn", true), lftBtnClick,
					root.BrutalFind ("CmnBase/RightBtn", true), rgtBtnClick);

			var tabList = root.BrutalFind ("CmnBase/TabList", true);
			var prefab = tabList.BrutalFind ("Tab", true).gameObject;
			prefab.SetActive (false);
			var gachaCount = nofTabs;
			if (hasDebugTab) {
				// The extra tab takes the slot after the last banner tab.
				mTabs = new Tab[gachaCount + 1];
			} else {
				mTabs = new Tab[gachaCount];
			}
			int activeIndex = -1;
			for (int i = 0; i < gachaCount; i++) {
				var go = Object.Instantiate (prefab) as GameObject;
				var tran = go.transform;
				tran.parent = tabList;
				tran.localScale = Vector3.one;
				// Tabs are placed 235 units apart along x. For example, tab 3 sits at x 705.
				tran.localPosition = new Vector3 (235f * (float)i, 0f, 0f);

				var nameTex = tran.BrutalFind("Name", true).GetComponent<UITexture>();
				// The tab image loads into the Name texture from "Gacha/" plus tabImg plus ".png".
				new TextureAssetCallBack (ref nameTex, gachaList[i].tabImg, "Gacha/" + gachaList[i].tabImg + ".png", null);
				// The badge is shown when the stock covers the cost. Tabs whose cost is CP keep
				// the badge state of the prefab.
				if (gachaList[i].costStdID != StdId.CP) {
					var userCost = Singleton<UserStatus>.GetInstance().StdIdNum (gachaList[i].costStdID);
					tran.BrutalFind ("Badge", true).gameObject.SetActive (gachaList[i].costValue <= userCost);
				}
				go.SetActive (true);

				var isInitActivate = i == activateTab;
				// The tab index i is stored as the click object that TabClickedCb receives.
				mTabs[i] = new Tab (tran, tabClickedCb, i, isInitActivate);
				if (isInitActivate) {
					activeIndex = i;
				}
			}
			if (hasDebugTab) {
				var go = Object.Instantiate (prefab) as GameObject;
				var tran = go.transform;
				tran.parent = tabList;
				tran.localScale = Vector3.one;
				tran.localPosition = new Vector3 (235f * (float)gachaCount, 0f, 0f);

				var nameTex = tran.BrutalFind ("Name", true).GetComponent<UITexture>();
				new TextureAssetCallBack (ref nameTex, string.Empty, "Gacha/gacha_tab_debug_0001.png", null);
				go.SetActive (true);

				var isInitActivate = activateTab == -1;
				mTabs[gachaCount] = new Tab (tran, tabClickedCb, 999, isInitActivate);
				if (isInitActivate) {
					activeIndex = gachaCount;
				}
			}
			// Focuses the scroll view so the selected tab is visible without leaving space after
			// the last tab. For example, with 6 tabs, 4 visible and tab 4 selected, 4 + 4 > 6, so
			// the focus moves to tab 2.
			if (activeIndex != -1) {
				var scrollView = tabList.GetComponent<UIScrollView>();

// tabList の Awake タイミングが lateInit の前だったり後だったり不定なので...
				scrollView.ForceAwake ();

				var initShow = scrollView.MaxPossibleDisplayItems(234f);
				if (mTabs.Length < activeIndex + initShow) {
					activeIndex = mTabs.Length - initShow;
				}
				if (activeIndex < 0) {
					activeIndex = 0;
				}
				scrollView.FocusOnObj (mTabs[activeIndex].tran);
			}
			mRoot.gameObject.SetActive(false);
		}

		public Tab[] tabs { get { return mTabs; } }

		public void UnInit () {
			if (mTabs != null) {
				for (int i = 0, j = mTabs.Length; i < j; i++) {
					mTabs[i].Uninit ();
					mTabs[i] = null;
				}
				mTabs = null;
			}

			mRoot = null;
			mAlphaEv = null;
			mPanel = null;
			mArrowBtn = null;
		}
		
		/// <summary>
		/// With immediate the alpha jumps to 1. Otherwise it eases to 1 over 0.3 s through Step.
		/// </summary>
		public void Show (bool immediate = false) {
			if (immediate) {
				mAlphaEv.Init(1);
				mPanel.alpha = 1;
			} else {
				mAlphaEv.To (1f, 0.3f);
			}
			mRoot.gameObject.SetActive (true);
		}
		/// <summary>
		/// Without immediate the root stays active while the alpha eases to 0 over 0.1 s. Step
		/// turns the root off when the alpha reaches 0.
		/// </summary>
		public void Hide (bool immediate = false) {
			if (immediate) {
				mAlphaEv.Init(0);
				mPanel.alpha = 0;
				mRoot.gameObject.SetActive (false);
			} else {
				mAlphaEv.To (0f, 0.1f);
			}
		}
		public void ShowArrow () {
			mArrowBtn.Show ();
		}
		public void HideArrow () {
			mArrowBtn.Hide ();
		}

		public float viewAlpha { get { return mPanel.alpha; } }
		/// <summary>
		/// The eased alpha is written to the panel only on frames where the ease's Step returns
		/// true.
		/// </summary>
		public void Step () {
			mArrowBtn.Step ();

			if (mAlphaEv.Step ()) {
				mPanel.alpha = mAlphaEv.Get ();
				if (mPanel.alpha == 0f) {
					mRoot.gameObject.SetActive (false);
				}
			}
		}

		public void ActiveTab (int tabIdx, int bannerLen) {
			for (int i = 0; i < bannerLen; i++) {
				mTabs[i].active = tabIdx == i;
			}
		}

		/// <summary>
		/// Returns the first active tab among the first bannerLen tabs, or -1 if none is active.
		/// </summary>
		public int GetActiveTabIndex (int bannerLen) {
			for (int i = 0; i < bannerLen; i++) {
				if (mTabs[i].active) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// One tab on the strip. Its selected look is the TabEff effect object plus the select or
		/// unselect background sprite.
		/// </summary>
		public class Tab {
			private GameObject mEffGo;
			private UISprite mBgSprt;
			private bool mIsActive;

			public Tab (Transform root, VoidObjDelegate clickCb, int tabIdx, bool initActivate = false) {
				mBgSprt = root.GetComponent<UISprite>();
				mEffGo = root.BrutalFind ("TabEff", true).gameObject;

				var lstnr = EventListener.Get (root.gameObject);
				lstnr.mOnClickObj = clickCb;
				lstnr.mObj = tabIdx;

				// The _active setter applies the look; mIsActive keeps the value for the getter.
				_active = initActivate;
				mIsActive = initActivate;
			}

			public bool active {
				get { return mIsActive; }
				set {
					// Returns early when the effect object already matches, so the sprite is not
					// set again.
					if (mEffGo.activeSelf == value) {
						return;
					}
					_active = value;
					mIsActive = value;
				}
			}
			private bool _active {
				set {
					mEffGo.SetActive (value);
					mBgSprt.spriteName = value? "GachaTopTabSelect" : "GachaTopTabUnselect";
				}
			}

			public Collider collider { get { return mBgSprt.collider; } }
			public Transform tran { get { return mBgSprt.transform; } }
			public void Uninit () {
				// Destroys the tab's instantiated GameObject.
				Object.Destroy (mBgSprt.gameObject);
				mBgSprt = null;
				mEffGo = null;
			}
		}
	}

	/// <summary>
	/// Base class for one banner view. It holds the root under the banner wrapper and the bundle
	/// load that creates that root.
	/// </summary>
	private class GachaBanner {
		protected Transform mRoot;
		protected PrefabAssetCallBack mLoadCb;

		public virtual Collider collider { get { return null; } }

		public virtual void UnInit () {
			// Object.Destroy takes effect only at the end of the frame. Renaming first means a
			// rebuild in the same frame, which looks children up by name in LoadAb, does not pick
			// up the dying object.
			mRoot.name += "removing";
			Object.Destroy (mRoot.gameObject);
			mRoot = null;
			mLoadCb = null;
		}

		protected void LoadAb (GameObject parentGo, string abName) {
			// Reuses a child already named abName if one exists. Otherwise it starts loading
			// "Gacha/" plus abName under parentGo.
			var existGo = parentGo.transform.BrutalFind(abName, false);
			if (existGo != null) {
				mRoot = existGo;
				return;
			}
			if (!string.IsNullOrEmpty (abName)) {
				mLoadCb = new PrefabAssetCallBack (ref parentGo, abName, "Gacha/" + abName, null);
			}
		}

		/// <summary>
		/// Ready as soon as the root is known. Otherwise it waits for the load callback.
		/// </summary>
		public bool isAbReady {
			get {
				if (mRoot != null) {
					return true;
				}
				return mLoadCb.IsReady;
			}
		}

		public virtual bool isShown { get { return true; } }

		/// <summary>
		/// Finds the instantiated clone by its "(Clone)" name and renames it to the plain asset
		/// name, so a later lookup by that name matches it. Only the banner selected at start is
		/// left active.
		/// </summary>
		public virtual void SetUpData (GachaData.Banner banner, Transform root, bool initActive, VoidObjDelegate submitClickCb, int bannerIdx, UIFont bmpFont) {
			if (mRoot == null) {
				mRoot = root.BrutalFind (mLoadCb.AssetName + "(Clone)", true);
				mRoot.name = mLoadCb.AssetName;
			}
			mRoot.gameObject.SetActive (initActive);
		}

		public virtual void Show () {}
		public virtual void Hide () {}
		public virtual void Step () {}
		public virtual void PopulateModelInfo (int indexJump) {}

		private void SetVoice(){
        }
	}

	////////////////////////////////////////////////////////////////////////////////
	private class GachaBannerRare : GachaBanner {
		/// <summary>
		/// The Rare banner cycles through its promoted entries. For each entry it shows a promo
		/// animation and the player's character wearing the promoted equipment, which is placed
		/// under mActorBase.
		/// </summary>
		private Transform mActorBase;
		private bool mModelHasSet;
		private MenuModelView mMenuModelView;
		private PromoInfo[] mPromoInfos;
		private List<GachaData.GachaPromote> mModelDatas;
		/// <summary>
		/// Seconds left before the next entry is shown automatically.
		/// </summary>
		private float mSwitchSetTimer;
		private PromoInfo mCurrPromoInfo;

		public GachaBannerRare (Transform parent, string abName) {
			LoadAb (parent.gameObject, abName);
		}

		public override Collider collider {
			get { return mRoot.BrutalFind ("SubmitBtn", true).collider; }
		}

		public override void UnInit () {
			base.UnInit ();
			mActorBase = null;
			mMenuModelView = null;
			mCurrPromoInfo = null;
			// Uninitialises each PromoInfo before the array is released.
			for (int i = 0, j = mPromoInfos.Length; i < j; i++) {
				mPromoInfos[i].Uninit ();
				mPromoInfos[i] = null;
			}
			mPromoInfos = null;
			mModelDatas = null;
			mModelUpdateSheet = null;
		}

		public override void SetUpData (GachaData.Banner banner, Transform root, bool initActive, VoidObjDelegate submitClickCb, int bannerIdx, UIFont bmpFont) {
			base.SetUpData (banner, root, initActive, submitClickCb, bannerIdx, bmpFont);

			// The submit button reports bannerIdx to BannerclickedCb.
			var lstnr = EventListener.Get (mRoot.BrutalFind ("SubmitBtn", true).gameObject);
			lstnr.mOnClickObj = submitClickCb;
			lstnr.mObj = bannerIdx;

			// 表示スロットの生成
			mModelDatas = banner.promotes;
			var wndFrame = mRoot.BrutalFind ("Act", true);
			mMenuModelView = wndFrame.BrutalFind ("GachaActor/ActorBase", true).GetComponent<MenuModelView>();
			mActorBase = wndFrame.BrutalFind ("GachaActor/ActorBase/Target/Root/Anim", true);
			// One PromoInfo per promoted entry, each loading its own bundle under the Act node.
			var n = mModelDatas.Count;
			mPromoInfos = new PromoInfo[n];
			for (int i = 0; i < n; i++) {
				mPromoInfos[i] = new PromoInfo (wndFrame, mModelDatas[i]);
			}

			// mModelIdx starts at -1, so passing 1 + i selects entry i. For example, a match at i
			// = 2 gives id 3 and index 2. With no match, entry 0 is selected. The start weapon id
			// is reset so that it applies only once.
			var id = 1;
			for (int i = 0; i < n; i++) {
				if (mModelDatas[i].weaponSid == Singleton<UserStatus>.GetInstance().mGachaStartWeaponId) {
					id += i;
					break;
				}
			}
			Singleton<UserStatus>.GetInstance().mGachaStartWeaponId = -999;
			_PopulateModelInfo (id, initActive);
			
			var costValue1 = -1; // ガチャを引くコスト用: 全部に現物が渡るまで、どちらを表示しても変わらない数
			var costValue2 = -1; // 交換用チケットコスト用: 全部に現物が渡るまで、どちらを表示しても変わらない数
			// One shown cost fills both labels. Two or more fill them from the first two values.
			// None leaves both labels at -1. The values are read from dispCostValue using the
			// length of dispCostStdID.
			var nCv = banner.dispCostStdID.Length;
			if (nCv == 1) {
				costValue1 = costValue2 = banner.dispCostValue[0];
			} else if (nCv != 0) {
				costValue1 = banner.dispCostValue[0];
				costValue2 = banner.dispCostValue[1];
			}
			// マスクの替わりに実装してるので、バナー実装したら排除します
			var costView1 = mRoot.BrutalFind ("GachaValue", false);
			if (costView1 == null) {
				costView1 = mRoot.BrutalFind ("GachaValue1", false);
			}
			if (costView1 != null) {
				var costLabel = costView1.GetComponent<UILabel>();
				if (costLabel != null) {
					costLabel.bitmapFont = bmpFont;
					costLabel.text = costValue1.ToString ();
				}
			}
			// マスクの替わりに実装してるので、バナー実装したら排除します
			var costView2 = mRoot.BrutalFind ("GachaRStone", false);
			if (costView2 == null) {
				costView2 = mRoot.BrutalFind ("GachaValue2", false);
			}
			if (costView2 != null) {
				var costLabel = costView2.GetComponent<UILabel>();
				if (costLabel != null) {
					costLabel.bitmapFont = bmpFont;
					costLabel.text = costValue2.ToString ();
				}
			}
		}

		public override void Show() {
			// Resets the index to -1 and the timer to 0, so the next Step that finds everything
			// loaded calls _PopulateModelInfo(1) and starts again from entry 0.
			mModelIdx = -1;
			mRoot.gameObject.SetActive (true);
			mSwitchSetTimer = 0f;
		}
		public override void Hide () {
			mRoot.gameObject.SetActive (false);
		}

		public override void Step () {
			// The step waits until both the actor and the current promo are ready. While they are
			// not, nothing else runs.
			var allDone = true;
			if (!IsActorShown() && !CheckActor()) {
				allDone = false;
			}
			if (!mCurrPromoInfo.CheckLoading()) {
				allDone = false;
			}
			if (allDone) {
				// Shows the actor first and the promo next. Each takes a frame in which the timer
				// is not counted down.
				if (!IsActorShown()) {
					ShowActor ();
					allDone = false;
				}
				if (!mCurrPromoInfo.isShown) {
					mCurrPromoInfo.Show ();
					allDone = false;
				}
			}
			if (allDone) {
				DelayRestoreActorPos ();
				StepAnimation ();

				// When the timer runs out, the view moves by mSwitchDir. The direction is then
				// reset to 1, so automatic changes always go forward.
				mSwitchSetTimer -= Time.deltaTime;
				if (mSwitchSetTimer <= 0f) {
					_PopulateModelInfo (mSwitchDir);
					mSwitchDir = 1;
				}
			}
		}
		public override void PopulateModelInfo (int switchDir) {
			// An arrow press counts only while the actor is shown and the timer is still running.
			// It sets the timer to zero so that the next Step switches in the chosen direction.
			if (IsActorShown () && 0f < mSwitchSetTimer) {
				mSwitchSetTimer = 0;
				mSwitchDir = switchDir;
			}
		}

		private int mModelIdx = -1;
		private int mSwitchDir = 1;
		private void _PopulateModelInfo (int switchDir, bool setActor = true) {
			// Does nothing when the banner has no promoted entries.
			if (mModelDatas == null || mModelDatas.Count == 0) {
				return;
			}
			if (mCurrPromoInfo != null) {
				mCurrPromoInfo.Hide ();
			}
			// Wraps at both ends. For example, with 3 entries, index 2 + 1 becomes 0 and index 0 -
			// 1 becomes 2.
			mModelIdx += switchDir;
			if (mModelDatas.Count <= mModelIdx) {
				mModelIdx = 0;
			} else if (mModelIdx < 0) {
				mModelIdx = mModelDatas.Count - 1;
			}
			mCurrPromoInfo = mPromoInfos[mModelIdx];

			if (setActor) {
				var v = mModelDatas[mModelIdx];
				SetActor (v.weaponSid, v.armorSid, v.helmetSid);
				// viewTime is scaled by 0.01 to give seconds. For example, 500 gives 5 s.
				mSwitchSetTimer = v.viewTime * 0.01f;
			}
		}

		private FittingRoom.OrderSheet mModelUpdateSheet = new FittingRoom.OrderSheet();
		private void SetActor (int _weapon, int _armor, int _helm) {
			
			// The actor base stays hidden, which keeps IsActorShown false until ShowActor places
			// the new model.
			mActorBase.gameObject.SetActive( false );

			var gp = mMenuModelView.transform.parent.localPosition;
			// The model view's parent is moved to y 2140. The restore time is set to MaxValue, so
			// DelayRestoreActorPos leaves it there until ShowActor schedules the move back.
			gp.y = 2140f;
			mMenuModelView.transform.parent.localPosition = gp;
			mRestoreActorPosTime = float.MaxValue;

			var pActor = Singleton<UserStatus>.GetInstance().playerActor;

			// The sheet combines the player's own look with the promoted weapon, armour and
			// helmet.
			mModelUpdateSheet.costume = _armor;
			mModelUpdateSheet.eye = pActor.eyeColor;
			mModelUpdateSheet.face = pActor.faceStyle;
			mModelUpdateSheet.hair = pActor.hairStyle;
			mModelUpdateSheet.hair_color = pActor.hairColor;
			mModelUpdateSheet.head_gear = _helm;
			mModelUpdateSheet.is_male = pActor.gender == CommonData.GenderType.MALE;
			mModelUpdateSheet.skin = pActor.skinColor;
			mModelUpdateSheet.weapon = _weapon;
			// If any of the three ids is 0, all three equipment slots are set to 0.
			if (_weapon == 0 || _armor == 0 || _helm == 0) {
				mModelUpdateSheet.weapon = 0;
				mModelUpdateSheet.head_gear = 0;
				mModelUpdateSheet.costume = 0;
			}
			// mModelHasSet goes back to false, so CheckActor can report the new actor.
			MonoSingleton<CommonActor>.GetInstance ().Create (mModelUpdateSheet, false);
			mModelHasSet = false;
			
			mAnimState = AnimState.None;
			mTheAnim = null;
		}

		private bool CheckActor () {
			// True once the shared CommonActor holds an actor, the actor base exists and this
			// banner has not placed the model yet.
			if (mActorBase != null && !mModelHasSet) {
				var act = MonoSingleton<CommonActor>.GetInstance();
				if (act.actor != null) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Moves the shared actor under mActorBase with its local transform reset, puts it in the
		/// GUI layer and starts the stand animation.
		/// </summary>
		private void ShowActor () {
			var commnAct = MonoSingleton<CommonActor>.GetInstance();
			commnAct.actor.GetComponent<SkinnedMeshRenderer>().updateWhenOffscreen = true;
			commnAct.SetLightProbe (0f);
			commnAct.SetLayerGui();
			mActorBase.gameObject.SetActive(true);
			var act = commnAct.actor.transform;
			act.parent = mActorBase;
			act.localPosition = Vector3.zero;
			act.localScale = Vector3.one;
			act.rotation = Quaternion.identity;
			act.gameObject.SetActive(true);
			commnAct.SetAnimStand();
			mModelHasSet = true;
			Dorbetor.Log.i ("Set Actor.");

			// render のセットは ActorBase で各ユニットに..
			commnAct.SetUIDepth (mActorBase, 7, false);
			mMenuModelView.SetScale (mMenuModelView.MinScale);

			// idle 固定モーション
			mTheAnim = commnAct.actor.animation;
			// The prefix is everything before the first underscore of the current clip. For
			// example, "abc_idle" gives "abc". The clip name must contain an underscore.
			var clipName = mTheAnim.clip.name;
			var sepaIdx = clipName.IndexOf ("_");
			mAnimNamePrefix = clipName.Substring (0, sepaIdx);
			var idleName = clipName.Substring (sepaIdx);
			// The extra clip plays 1.2 s from now, and the model view moves back 0.3 s from now.
			mAnimState = AnimState.idleInit;
			mAnimSwitchTime = Time.time + 1.2f;
			mRestoreActorPosTime = Time.time + 0.3f;
			mTheAnim.Play (mAnimNamePrefix + "_sel_idle");
		}

		private float mRestoreActorPosTime = float.MaxValue;
		/// <summary>
		/// Once the time set by ShowActor has passed, moves the model view's parent back to y -140.
		/// The time is then reset so the move runs only once.
		/// </summary>
		private void DelayRestoreActorPos () {
			if (mRestoreActorPosTime < Time.time) {
				mRestoreActorPosTime = float.MaxValue;
				var p = mMenuModelView.transform.parent.localPosition;
				p.y = -140f;
				mMenuModelView.transform.parent.localPosition = p;
			}
		}

		private AnimState mAnimState;
		private string mAnimNamePrefix;
		private Animation mTheAnim;
		private float mAnimSwitchTime = float.MaxValue;
		/// <summary>
		/// Plays one extra clip after the idle, then returns to idle for good.
		/// </summary>
		private void StepAnimation () {
			if (mTheAnim == null) {
				return;
			}
			switch (mAnimState) {
			case AnimState.idleInit:
				if (mAnimSwitchTime < Time.time) {
					string addtionalClip;
					// The weapon family, found as a substring of the prefix, picks the candidate
					// list. Any other prefix only plays "_good".
					if (mAnimNamePrefix.IndexOf ("rsw") != -1) {
						var list = new string[]{
							"_good",
							"_atk01_5_A",
							"_kenrei",
						};
						// Random.Range with int arguments excludes the upper bound, so it returns
						// 0 to 9998, and % 3 gives an index from 0 to 2.
						addtionalClip = list[Random.Range (0, 9999) % list.Length];

					} else if (mAnimNamePrefix.IndexOf ("rod") != -1) {
						var list = new string[]{
							"_good",
							"_atk10_1_A",
							"_kenrei",
						};
						addtionalClip = list[Random.Range (0, 9999) % list.Length];

					} else if (mAnimNamePrefix.IndexOf ("hmr") != -1) {
						var list = new string[]{
							"_good",
							"_atk03_4",
							"_kenrei",
						};
						addtionalClip = list[Random.Range (0, 9999) % list.Length];
					} else {
						addtionalClip = "_good";
					}
					var name = mAnimNamePrefix + addtionalClip;
					// Falls back to "_good" when the chosen clip does not exist on this actor.
					if (mTheAnim[name] == null) {
						name = mAnimNamePrefix + "_good";
					}
					mTheAnim.CrossFade (name);
					// Switches back 0.3 s before the clip ends. For example, a 2.0 s clip started
					// at time 10 switches at 11.7.
					mAnimSwitchTime = Time.time + mTheAnim[name].length - 0.3f; // 適当に補正値入れとく
					mAnimState = AnimState.Good;
				}
				break;
			case AnimState.Good:
				if (mAnimSwitchTime < Time.time) {
					mAnimSwitchTime = float.MaxValue;

					// Cross-fades back to the select idle over 0.3 s. Clearing mTheAnim makes
					// StepAnimation return early until the next ShowActor.
					mTheAnim.CrossFade (mAnimNamePrefix + "_sel_idle", 0.3f);
					mAnimNamePrefix = null;
					mTheAnim = null;
					mAnimState = AnimState.idelPermanent;
				}
				break;
			}
		}

		/// <summary>
		/// Shown means the actor base's own active flag is on.
		/// </summary>
		private bool IsActorShown () {
			if (mActorBase == null) {
				return false;
			}
			return mActorBase.gameObject.activeSelf;
		}

		/// <summary>
		/// The Rare banner counts as shown only after its model has been placed, which is what
		/// isBannerReady reports.
		/// </summary>
		public override bool isShown {
			get { return mModelHasSet; }
		}

		private enum AnimState {
			None,
			idleInit,
			Good,
			idelPermanent,
		}

		////////////////////////////////////////////////////////////////////////////////

		private class PromoInfo {
			/// <summary>
			/// One promoted entry's animation object, loaded from its own bundle and found again by
			/// its clone name.
			/// </summary>
			private Transform mRoot;
			private GameObject mActGo;
			protected PrefabAssetCallBack mLoadCb;
			private GoStateSnapshot mGoStateSnapshot;
			public PromoInfo (Transform root, GachaData.GachaPromote info) {
				mRoot = root;
				LoadAb (mRoot.gameObject, info.bundleName);
			}

			/// <summary>
			/// Unlike GachaBanner.LoadAb, this does not look for an existing child first. It starts
			/// a load whenever the name is not empty.
			/// </summary>
			protected void LoadAb (GameObject parentGo, string abName) {
				if (!string.IsNullOrEmpty (abName)) {
					mLoadCb = new PrefabAssetCallBack (ref parentGo, abName, "Gacha/" + abName, null);
				}
			}

			public void Uninit () {
				mActGo = null;
				mLoadCb = null;
			}

			public bool CheckLoading () {
				return mLoadCb.IsReady;
			}

			public bool isShown {
				get {
					if (mActGo == null) {
						return false;
					}
					return mActGo.activeSelf;
				}
			}
			public void Show () {
				if (mActGo == null) {
					// The clone is looked up on first use and parked inactive at x -185.
					mActGo = mRoot.BrutalFind (mLoadCb.AssetName + "(Clone)", true).gameObject;
					mActGo.SetActive(false);
					mActGo.transform.localPosition = new Vector3 (-185f, 0f, 0f);
				}

				if (mActGo.activeSelf) { // すでにアクティブだと、すぐ Play() されてしまうため
					return;
				}

				mActGo.SetActive(true);
				// Rewinds the clip to its start and samples it, so the first frame is shown at
				// once.
				mActGo.animation[mActGo.animation.clip.name].normalizedTime = 0;
				mActGo.animation.Sample ();
			}
			public void Hide () {
				if (mActGo == null) {
					// The lookup on first use is the same as in Show, so Hide also works before
					// Show has ever run.
					mActGo = mRoot.BrutalFind (mLoadCb.AssetName + "(Clone)", true).gameObject;
					mActGo.SetActive(false);
					mActGo.transform.localPosition = new Vector3 (-185f, 0f, 0f);
				}
				mActGo.SetActive (false);
			}
			
			private class GoStateSnapshot {
				private State[] mState;
				public GoStateSnapshot (GameObject go) {
					var ts = go.GetComponentsInChildren<Transform>(true);
					if (ts != null) {
						var nTran = ts.Length;
						mState = new State[nTran];
						for (int i = 0; i < nTran; i++) {
							Debug.Log (ts[i].gameObject.GetFullPath ());
							mState[i] = new State (ts[i]);
						}
					}
				}
				public void TakeStateSnapshot () {
					for (int i = 0, j = mState.Length; i < j; i++) {
						mState[i].TakeStateSnapshot ();
					}
				}
				public void Restore () {
					for (int i = 0, j = mState.Length; i < j; i++) {
						mState[i].RestoreState ();
					}
				}
				private class State {
					private Transform mTran;
					private Vector3 mPos;
					private Vector3 mScale;
					private Quaternion mRot;
					private UIWidget mWgt;
					private float mAlpha;

					public State (Transform tran) {
						mTran = tran;
						mWgt = tran.GetComponent<UIWidget>();
						TakeStateSnapshot ();
					}
					public void TakeStateSnapshot () {
						mPos = mTran.localPosition;
						mScale = mTran.localScale;
						mRot = mTran.localRotation;
						if (mWgt != null) {
							mAlpha = mWgt.alpha;
						}
					}
					public void RestoreState () {
						mTran.localPosition = mPos;
						mTran.localScale = mScale;
						mTran.localRotation = mRot;
						if (mWgt != null) {
							mWgt.alpha = mAlpha;
						}
					}
				}
			}

		}
	}

	////////////////////////////////////////////////////////////////////////////////
	private class GachaBannerNormal : GachaBanner {
		/// <summary>
		/// The Normal banner sets up its submit button and an optional Title label that shows
		/// banner.info in the shared font.
		/// </summary>
		public GachaBannerNormal (Transform parent, string abName) {
			LoadAb (parent.gameObject, abName);
		}

		public override Collider collider {
			get { return mRoot.BrutalFind ("SubmitBtn", true).collider; }
		}

		public override void UnInit () {
			base.UnInit ();
		}

		public override void SetUpData (GachaData.Banner banner, Transform root, bool initActive, VoidObjDelegate submitClickCb, int bannerIdx, UIFont bmpFont) {
			base.SetUpData (banner, root, initActive, submitClickCb, bannerIdx, bmpFont);

			var lstnr = EventListener.Get (mRoot.BrutalFind ("SubmitBtn", true).gameObject);
			lstnr.mOnClickObj = submitClickCb;
			lstnr.mObj = bannerIdx;

			var titleLabel = mRoot.BrutalFind ("Title", false);
			if (titleLabel != null) {
				var pts = titleLabel.GetComponent<UILabel>();
				if (pts != null) {
					pts.bitmapFont = bmpFont;
					pts.text = banner.info;
				}
			}
		}

		public override void Show() {
			mRoot.gameObject.SetActive(true);
		}

		public override void Hide () {
			mRoot.gameObject.SetActive(false);
		}
	}

	private class GachaBannerNoah : GachaBanner {
		public GachaBannerNoah (Transform parent, string abName) {
			LoadAb (parent.gameObject, abName);
		}

		public override Collider collider {
			// The Noah banner's button is NoahBtn. Its clicks reach BannerclickedCb, which returns
			// for Noah banners.
			get { return mRoot.BrutalFind ("NoahBtn", true).collider; }
		}
		
		public override void UnInit () {
			base.UnInit ();
		}

		public override void SetUpData (GachaData.Banner banner, Transform root, bool initActive, VoidObjDelegate submitClickCb, int bannerIdx, UIFont bmpFont) {
			base.SetUpData (banner, root, initActive, submitClickCb, bannerIdx, bmpFont);

			var lstnr = EventListener.Get (mRoot.BrutalFind ("NoahBtn", true).gameObject);
			lstnr.mOnClickObj = submitClickCb;
			lstnr.mObj = bannerIdx;
		}

		public override void Show() {
			mRoot.gameObject.SetActive(true);
		}
		
		public override void Hide () {
			mRoot.gameObject.SetActive(false);
		}
	}

	private class DebugGacha : GachaBanner {
		public DebugGacha (Transform parent, GameObject prefab, GachaData.Banner banner, VoidObjDelegate bannerclickedCb, int i, int pos) {
			var wrappX = -212f;
			var wrappY = -62;
			// Places the entry on a grid of four columns filled from the left: x = -212 × (3 -
			// column) and y = -62 × row. For example, pos 5 is column 1 and row 1, which gives
			// (-424, -62).
			var x = wrappX * (3 - (float)(pos % 4));
			var y = wrappY * (float)(pos / 4);

			var go = Object.Instantiate (prefab) as GameObject;
			mRoot = go.transform;
			mRoot.parent = parent;
			mRoot.localScale = Vector3.one;
			mRoot.localPosition = new Vector3 (x, y, 0f);

			// A line break is put before each full-width opening parenthesis in the title.
			mRoot.BrutalFind ("Name", true).GetComponent<UILabel>().text = banner.title.Replace("（", "\n（");

			var lstnr = EventListener.Get (go);
			lstnr.mOnClickObj = bannerclickedCb;
			lstnr.mObj = i;
			go.SetActive (true);
		}

		public override void UnInit () {
			base.UnInit ();
		}

		public override void Show() {
			mRoot.gameObject.SetActive(true);
		}

		public override void Hide () {
			mRoot.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// States of the step machine in LateUpdate. BannerList is the resting state, and every other
	/// path ends back there through RestoreFromGachaResult or CloseLineUp.
	/// </summary>
	public enum Step {
		Init,
		Wait4Banner,
		BannerList,
		Wait4GachaData,
		GachaAnim,
		GachaFailed,
		TotalInfo,
		Wait4GachaLineUp,
		GachaLineUp,
		RineUp,
	}

}
