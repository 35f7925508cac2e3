/*
 * Runs the potion and magic workshop menu as a step machine driven by Update. When m_step changes,
 * Update runs that step's one-time entry actions, then polls the current step each frame to decide
 * the next one. Factory and item data come from the UserStatus singleton and go to the banner,
 * item list, detail page and production page. m_type picks which factory is shown and indexes the
 * two-element lookup tables. Button handlers open CommonWindow dialogs whose callbacks send
 * RequestManager orders and hold the machine in a wait step until the request finishes, after
 * which it returns to BEGIN and re-reads state. SetBegin opens the menu, and SetEnd or SetReturn
 * start a short hide countdown, after which Update deactivates the GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static GameData;

//--------------------------------------------------------------------------
// 薬/魔法屋メニューUI
//--------------------------------------------------------------------------
public class MenuFactoryMain : MonoBhvEx
{
	/// <summary>
	/// Tutorial popups opened at several steps with the tut*TypeTbl entries for the current m_type.
	/// </summary>
	public MenuCommonTutorial m_tutorial;
	/// <summary>
	/// Reset by SetBegin and set on the first ITEM_PRODUCTION entry, so the production-complete
	/// tutorial opens at most once per opening of the menu.
	/// </summary>
	private bool m_isExecCompTut = false;
    public MenuFactoryItemList m_itemList;
    public MenuFactoryCreate m_create;
    public MenuFactoryDetail m_detail;
    public MenuBtnFairy m_btnFairy;
    /// <summary>
    /// Badge on the upgrade button; LateInit finds it under the banner when it is not assigned, and
    /// UpdateBtnUpgrade shows it only while the upgrade materials are held.
    /// </summary>
    public GameObject m_goBadgeUpgrade;
    public MenuFactoryChara m_chara;


    // バナーでアタッチされているスクリプト
    GameObject mMenuFactoryFirmExpandingLvUpObj;
    /// <summary>
    /// Banner component found by name in OnInit; Update waits for its object to go inactive before
    /// hiding the menu.
    /// </summary>
    MenuFacilityInfo m_factoryBanner;

    // m_type の値
    public enum FactoryType { POTION = 0, MAGIC = 1 }

    // 自分の状態
    int m_type = 100;

    /// <summary>
    /// m_stepHis holds the step whose entry actions last ran and starts at MAX, so the first Update
    /// always sees a change from NO.
    /// </summary>
    STEP m_step = STEP.NO;
    STEP m_stepHis = STEP.MAX;
    /// <summary>
    /// Step recorded before leaving for ITEM_DETAIL or UPGRADE_FACTORY_DETAIL; SetReturn reads it
    /// to send the upgrade page back to ITEM_PRODUCTION or to ITEM_SEL.
    /// </summary>
    STEP m_lastStep = STEP.NO;

    /// <summary>
    /// Set by the create, receive and upgrade paths so the wait steps route through RELOAD_DATAS;
    /// cleared by the cancel and spirit paths.
    /// </summary>
    bool m_isReload = false;                         // リロードをかける必要がある
    /// <summary>
    /// Time.time value until which receive, cancel, spirit and upgrade-button presses are ignored;
    /// 0 means unblocked, float.MaxValue means blocked until UnBlockReceiveOrCancel.
    /// </summary>
    float mBlockReveiceOrCancel = 0f;
    /// <summary>
    /// float.MaxValue means no hide is pending; any other value is the time set by SetEndAnim, and
    /// while it is set Update skips all step handling.
    /// </summary>
    float mHideCntDown = float.MaxValue;
	/// <summary>
	/// Set when a cancel is confirmed, so that WAIT_SERVER lifts the input block the cancel dialog
	/// put in place.
	/// </summary>
	bool m_productionCanceled = false;
	/// <summary>
	/// Set by serverFairyFailedCb; WAIT_SERVER_FAIRY then skips the fairy animation and unblocks
	/// input instead.
	/// </summary>
	bool mServerFairyFailed = false;

	/// <summary>
	/// Maps m_type to the navigator character passed to m_chara.SetBegin.
	/// </summary>
	private readonly Dictionary<int, GameData.NAVI_CHARA_TYPE> charaTypeTbl = new Dictionary<int, GameData.NAVI_CHARA_TYPE>()
	{
		{ 0, NAVI_CHARA_TYPE.PHARMACY },
		{ 1, NAVI_CHARA_TYPE.MAGIC },
	};

	private readonly string[] bgmTypeTbl = new string[]
	{
		"eff_facility_drug01",
		"eff_facility_magic01"
	};
	
	/// <summary>
	/// Receive dialog keys indexed by m_type; the opened body is passed through string.Format with
	/// the product name as {0}.
	/// </summary>
	private readonly string[] receiveCommentTypeTbl = new string[]
	{
		"FactoryDrugCnfReceive",
		"FactoryMagicCnfReceive"
	};

	/// <summary>
	/// Local tutorial flags indexed by m_type: the show, play, receive and level-up tables are
	/// written when the menu begins, production starts, a product is received and an upgrade is
	/// requested.
	/// </summary>
	private readonly GameData.SEQ_TUTORIAL_FLAG[] tutShowTbl = new GameData.SEQ_TUTORIAL_FLAG[]
	{
		SEQ_TUTORIAL_FLAG.SHOW_PHARMACY,
		SEQ_TUTORIAL_FLAG.SHOW_MAGIC,
	};
	private readonly GameData.SEQ_TUTORIAL_FLAG[] tutPlayTbl = new GameData.SEQ_TUTORIAL_FLAG[]
	{
		SEQ_TUTORIAL_FLAG.PLAY_PHARMACY,
		SEQ_TUTORIAL_FLAG.PLAY_MAGIC,
	};
	private readonly GameData.SEQ_TUTORIAL_FLAG[] tutReceiveTbl = new GameData.SEQ_TUTORIAL_FLAG[]
	{
		SEQ_TUTORIAL_FLAG.RECEIVE_PHARMACY,
		SEQ_TUTORIAL_FLAG.RECEIVE_MAGIC,
	};
	private readonly GameData.SEQ_TUTORIAL_FLAG[] tutLvUpTbl = new GameData.SEQ_TUTORIAL_FLAG[]
	{
		SEQ_TUTORIAL_FLAG.LVUP_PHARMACY,
		SEQ_TUTORIAL_FLAG.LVUP_MAGIC,
	};

    /// <summary>
    /// Tutorial popups indexed by m_type, opened after BEGIN, on the first ITEM_PRODUCTION entry,
    /// on ITEM_DETAIL entry and after receiving.
    /// </summary>
    private readonly GameData.SEQ_TUTORIAL_TYPE[] tutTypeTbl = new GameData.SEQ_TUTORIAL_TYPE[]
	{
		SEQ_TUTORIAL_TYPE.FCT_PHARMACY,
		SEQ_TUTORIAL_TYPE.FCT_MAGIC,
	};
	private readonly GameData.SEQ_TUTORIAL_TYPE[] tutCompTypeTbl = new GameData.SEQ_TUTORIAL_TYPE[]
	{
		SEQ_TUTORIAL_TYPE.FCT_PHARMACY_COMP,
		SEQ_TUTORIAL_TYPE.FCT_MAGIC_COMP,
	};
	private readonly GameData.SEQ_TUTORIAL_TYPE[] tutDetailTypeTbl = new GameData.SEQ_TUTORIAL_TYPE[]
	{
		SEQ_TUTORIAL_TYPE.FCT_PHARMACY_DETAIL,
		SEQ_TUTORIAL_TYPE.FCT_MAGIC_DETAIL,
	};
	private readonly GameData.SEQ_TUTORIAL_TYPE[] tutReceiveTypeTbl = new GameData.SEQ_TUTORIAL_TYPE[]
	{
		SEQ_TUTORIAL_TYPE.FCT_PHARMACY_RECEIVE,
		SEQ_TUTORIAL_TYPE.FCT_MAGIC_RECEIVE,
	};
    
    //--------------------------------------------------------------------------
    public int type
    {
		// Write-only; the value indexes every two-element table (0 potion, 1 magic). It must be
		// set before SetBegin, because at the default 100 the table lookups in Update's BEGIN
		// handling index out of range.
		set { m_type = value; }
    }

	//--------------------------------------------------------------------------
	// unityメソッド
	//--------------------------------------------------------------------------
    // 初期化（一回のみ）
	protected override void OnInit()
	{
		// Finds the banner under this transform and links the detail page back to this menu, then
		// hides the whole menu so it stays inactive until SetBegin.
		Dorbetor.Log.i("MenuSelDrug Start.");
		m_factoryBanner = ArpgExtensions.BrutalFind(transform, "MenuFactoryBanner", true).GetSafeComponent<MenuFacilityInfo>();
		m_factoryBanner.Init();

		// 詳細ページ初期化
		m_detail.Init();
		m_detail.mMenuFactoryMain = this;

        gameObject.SetActive(false);
	}

    protected override void LateInit()
    {
        m_btnFairy.Init();
        m_itemList.Init();

        // Hooks the item list's grade callback to SetDecideFacility, so that button takes the same
        // guarded path as the banner's upgrade button.
        m_itemList.mGoToFactoryGradeCb = SetDecideFacility;

        // 生成中ページの初期化
        m_create.Init();
		m_create.menuBtnFairyRef = m_btnFairy;
        if (m_goBadgeUpgrade == null)
        {
            m_goBadgeUpgrade = ArpgExtensions.BrutalFind(transform, "MenuFactoryBanner/BtnFrame/Badge", true).gameObject;
        }
        

        // 話者者初期化
        m_chara.Init();
        // The level-up expansion object is looked up and hidden once here.
        mMenuFactoryFirmExpandingLvUpObj = ArpgExtensions.BrutalFind(transform, "MenuFactoryFirmExpandingLvUp", true).gameObject;
        mMenuFactoryFirmExpandingLvUpObj.SetActive(false);
    }

    protected override void UnLateInit()
    {
        // 妖精の初期化
        m_btnFairy.Uninit();

        // 作成リストの初期化
        m_itemList.Uninit();

        // 生成詳細ページ初期化
        m_detail.Uninit();

        // 生成中ページの初期化
        m_create.Uninit();

        // 話者初期化
        m_chara.Uninit();
    }

	// 各文に更新メソッド
	void Update()
	{
        // 非表示のカウントダウンが終わり、各ページが閉じていたら無効化する
		if (mHideCntDown < Time.time && m_detail.gameObject.activeSelf == false && m_create.gameObject.activeSelf == false && m_factoryBanner.gameObject.activeSelf == false) {
			// Disabling waits for both the 0.55 second countdown and for the detail, production
			// and banner objects to be inactive.
			EventSetActiveFalse();
		}

        // 各文による初期化
        if (mHideCntDown != float.MaxValue)
        {
            return;
        }
        // Entry actions run once per change of m_step; assigning the same value again does not
        // rerun them.
        if (m_step != m_stepHis)
        {
            m_stepHis = m_step;
            switch (m_step)
            {
                case STEP.NO:
                    break;
                case STEP.BEGIN:
					// BEGIN entry records the first-visit tutorial flag and refreshes the badge;
					// the choice of next step is made in the polling switch below.
					Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(tutShowTbl[m_type]);
					UpdateBtnUpgrade();
                    break;
				case STEP.ITEM_SEL:
					m_factoryBanner.SetBegin();
					m_chara.SetBegin(charaTypeTbl[m_type]);
                    m_itemList.SetBegin();
                    m_detail.Deactivate(isEnableInput: false);
					break;
				case STEP.ITEM_PRODUCTION:
					m_factoryBanner.SetBegin();
					m_chara.SetBegin(charaTypeTbl[m_type]);
					m_create.SetBegin(m_type);

					if (m_isExecCompTut == false) {
						m_tutorial.Open(tutCompTypeTbl[m_type]);
						m_isExecCompTut = true;
					}

					// The production page has no recipe in view, so the cost shown is 0.
					SetData(0);
                    break;
                case STEP.ITEM_DETAIL:
                    UserStatus userStatus = Singleton<UserStatus>.GetInstance();

                    m_detail.SetViewMode(MenuFactoryDetail.ViewMode.ItemProduction);

                    // selectedItemId indexes this factory's item list and is at least 0 here,
                    // because ITEM_SEL moves on only when it is above -1.
                    FactoryItem item = userStatus.gameFactoryItems[m_type][m_itemList.selectedItemId];
                    m_detail.recipe = item.recipe;
                    m_detail.SetHeading1(TextResSwapper.GetMsg("MenuFactoryMainProductionHeading1", true, new string[]
					{
						"[item]", item.name
					}));
					m_detail.SetConfirmBtnLabel(TextResSwapper.GetMsg("MenuFactoryMainProductionConfirmBtnLabel"));

                    m_detail.Activate(isEnableInput: false);
                    m_factoryBanner.SetEnd();
                    // The cost shown is the recipe price, and the holdings are the player's count
                    // of the product's stdId.
                    SetData(item.recipe.price, item.name, userStatus.ItemNum(item.stdId));

					m_tutorial.Open(tutDetailTypeTbl[m_type]);
                    break;

                case STEP.UPGRADE_FACTORY_DETAIL:
                    {
                        m_detail.SetViewMode(MenuFactoryDetail.ViewMode.FirmExpanding);

                        UserStatus us = Singleton<UserStatus>.GetInstance();
                        // Upgrade entry: the detail page lists what the current factory level
                        // brings, compared with the items unlocked at lower levels.
                        int currentLv = us.playerFactories[(int)m_type].lv;

						List<GameData.FactoryItem> srcFactoryItems = us.gameFactoryItems[(int)m_type];
						int itemsCount = srcFactoryItems.Count;

						// 下位レベルで解放済みの錬成素材リストと、今のレベルで解放される錬成素材リストを構築
						List<GameData.FactoryItem> lowerLevelItemList = new List<GameData.FactoryItem>();
						List<GameData.FactoryItem> currLevelItemList = new List<GameData.FactoryItem>();
						// Items unlocking below the current level go to one list and items
						// unlocking exactly at it go to the other; items with higher unlock levels
						// are ignored.
						for (int i = 0; i < itemsCount; i++) {
							var fi = srcFactoryItems[i];
							if (fi.unlockLv < currentLv) {
								lowerLevelItemList.Add(fi);
							} else if (fi.unlockLv == currentLv) {
								currLevelItemList.Add(fi);
							}
						}

						// 下位レベルの錬成素材リストを元に、個数がUpした、または単価がDownした錬成素材を、今のレベルの錬成素材リストから抽出
						// 個数の比較を単価の比較より優先している。
						List<GameData.FactoryItem> currLevelItemList_Diff_Num = new List<GameData.FactoryItem>();
						List<GameData.FactoryItem> currLevelItemList_Diff_Price = new List<GameData.FactoryItem>();
						List<GameData.FactoryItem> currLevelItemList_Diff_New = new List<GameData.FactoryItem>();
						int lowerLevelCount = lowerLevelItemList.Count;
						int currLevelCount = currLevelItemList.Count;
						// Each current-level item is compared with the first lower-level item of
						// the same name. Example at level 3: A with num 1 at level 1 and num 2 at
						// level 3 goes to Num. B with equal num and price 80 against 100 goes to
						// Price. C with no lower entry goes to New. An item with neither more num
						// nor a lower price goes to no list.
						for (int i = 0; i < currLevelCount; i++) {
							bool find = false;
							for (int j = 0; j < lowerLevelCount; j++) {
								if (currLevelItemList[i].name == lowerLevelItemList[j].name) {
									find = true;
									if (lowerLevelItemList[j].num < currLevelItemList[i].num) {
										currLevelItemList_Diff_Num.Add(currLevelItemList[i]);
									} else if (currLevelItemList[i].recipe.price < lowerLevelItemList[j].recipe.price) {
										currLevelItemList_Diff_Price.Add(currLevelItemList[i]);
									}
									break;
								}
							}
							if (find == false) {
								currLevelItemList_Diff_New.Add(currLevelItemList[i]);
							}
						}

                        m_detail.ConstructBenefitList(currLevelItemList_Diff_New, currLevelItemList_Diff_Price, currLevelItemList_Diff_Num);

                        // The factory's upgrade recipe becomes the detail recipe, so IsShortMat
                        // and IsShortMoney later test the upgrade cost.
                        m_detail.recipe = Singleton<UserStatus>.GetInstance().playerFactories[m_type].upGradeRecipe;
                        m_detail.SetUpgradeLv(currentLv);
                        m_detail.SetConfirmBtnLabel(GetText("MenuFactoryMainUpgradeConfirmBtnLabel"));

                        m_detail.Activate(isEnableInput: false);
                        SetData(Singleton<UserStatus>.GetInstance().playerFactories[m_type].upGradeRecipe.price);

                        m_chara.SetEnd();
                        break;
                    }
                case STEP.UPGRADE_FACTORY_COMP_ANIM:
                    {
                        // FactoryUpgraded runs when the animation ends and moves the machine to
                        // RELOAD_DATAS; this step has no polling of its own.
                        m_detail.StartFactoryUpgradedAnim(FactoryUpgraded);
                        UpdateBtnUpgrade();
                        break;
                    }
                case STEP.RELOAD_DATAS:
                    break;
            }
        }

        // 各文による更新
        switch (m_step)
        {
            case STEP.NO:
                break;
            case STEP.BEGIN:
                // BEGIN waits for any outstanding request and any open dialog, so the decision
                // below reads the factory state after the last request.
                if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                {
                    return;
                }
                if (MonoSingleton<CommonWindow>.GetInstance().GetActive())
                {
                    return;
                }
                SetData(0);

                // 制作中データがあるなら製作中ステップへ
                if (Singleton<UserStatus>.GetInstance().playerFactories[m_type].createNum > 0)
                {
                    m_step = STEP.ITEM_PRODUCTION;
                }
                else
                {
                    m_step = STEP.ITEM_SEL;
                }
				m_tutorial.Open(tutTypeTbl[m_type]);
                break;
            case STEP.ITEM_SEL:
                // Moves on only when the detail page is closed and an item has been picked.
                if (m_detail.gameObject.activeSelf == false && -1 < m_itemList.selectedItemId)
                {
                    m_itemList.SetEnd();
                    m_lastStep = m_step;
                    m_step = STEP.ITEM_DETAIL;
                }
                break;
            case STEP.ITEM_DETAIL:
                // Material shortage is checked before money, so a player short of both sees only
                // the material error. IsDecide is cleared in every branch so that each press is
                // handled once.
                if (m_detail.IsDecide)
                {
                    if (m_detail.IsShortMat())
                    {
                        MonoSingleton<CommonWindow>.GetInstance().Open("CmnErrShortMat", null, null);
                        SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_no01", 1f, 1f);
                        m_detail.IsDecide = false;
                    }
                    else
                    {
                        if (m_detail.IsShortMoney())
                        {
                            MonoSingleton<CommonWindow>.GetInstance().Open("CmnErrShortMoney", null, null);
                            SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_no01", 1f, 1f);
                            m_detail.IsDecide = false;
                        }
                        else
                        {
							KeyboardGamepad.DisableTillNextView();
                            SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_yes01", 1f, 1f);
                            SelCreateCallBack();
							KeyboardGamepad.DisableTillNextView();
							m_detail.IsDecide = false;
                        }
                    }
                }
                break;
            case STEP.UPGRADE_FACTORY_DETAIL:
                // Same checks and order as ITEM_DETAIL, but confirming sends the upgrade request
                // through SelUpGradeCallBack.
                if (m_detail.IsDecide)
                {
                    if (m_detail.IsShortMat())
                    {
                        MonoSingleton<CommonWindow>.GetInstance().Open("CmnErrShortMat", null, null);
                        SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_no01", 1f, 1f);
                        m_detail.IsDecide = false;
                    }
                    else
                    {
                        if (m_detail.IsShortMoney())
                        {
                            MonoSingleton<CommonWindow>.GetInstance().Open("CmnErrShortMoney", null, null);
                            SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_no01", 1f, 1f);
                            m_detail.IsDecide = false;
                        }
                        else
                        {
                            SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_yes01", 1f, 1f);
							KeyboardGamepad.DisableTillNextView();
							SelUpGradeCallBack();
							m_detail.IsDecide = false;
                        }
                    }
                }
                break;
			case STEP.UPGRADE_FACTORY_COMP:
				// The completion animation starts only after the upgrade request has finished.
				if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()) {
					m_step = STEP.UPGRADE_FACTORY_COMP_ANIM;
				}
				break;
			case STEP.UPGRADE_FACTORY_COMP_ANIM:
                break;
            case STEP.WAIT_SERVER_FAIRY:
                if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                {
                    // On success the fairy animation plays and input stays blocked until
                    // m_create.animEndTime; on failure the block is lifted at once and the menu
                    // restarts at BEGIN.
                    if (!mServerFairyFailed)
                    {
                        SoundManager.GetInstance().PlayOneShot("Sound/SeMenu/menu_facility_fairy01",1,1);
                        m_create.SetProductionAnim(MenuFactoryCreate.ProductionState.UseFairy);
                        BlockReceiveOrCancel(m_create.animEndTime);
                        // Both spirit callbacks clear m_isReload before entering this step.
                        if (m_isReload)
                        {
                            m_step = STEP.RELOAD_DATAS;
                            m_isReload = false;
                        }
                        else
                        {
                            m_step = STEP.BEGIN;
                        }
                    }
                    else
                    {
                        UnBlockReceiveOrCancel();
                        m_step = STEP.BEGIN;
                    }
                }
                break;
            case STEP.WAIT_SERVER:
                if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                {
                    // After a create or receive, m_isReload routes through RELOAD_DATAS; after a
                    // confirmed cancel, the input block from the dialog is lifted here.
                    if (m_isReload)
                    {
                        UnBlockReceiveOrCancel();
                        m_step = STEP.RELOAD_DATAS;
                        m_isReload = false;
                    }
                    else
                    {
                        if (m_productionCanceled) {
                            m_productionCanceled = false;
                            UnBlockReceiveOrCancel();
                        }
                        m_step = STEP.BEGIN;
                    }
                }
                break;
            case STEP.RELOAD_DATAS:
                // Waits out any remaining request, then BEGIN re-reads the factory state and picks
                // the page.
                if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                {
                    m_step = STEP.BEGIN;
                }
                break;
        }
	}

	/// <summary>
	/// True in ITEM_SEL and ITEM_PRODUCTION, the steps where SetReturn closes the whole menu
	/// instead of going back a page; each read logs the step.
	/// </summary>
	public bool camReturn
	{
		get
		{
            UnityEngine.Debug.Log("m_step(" + m_step + ")");

            if (m_step == STEP.ITEM_SEL)
			{
				return true;
			}
			if (m_step == STEP.ITEM_PRODUCTION)
			{
				return true;
			}
			return false;
		}
	}
	/// <summary>
	/// Detail pages fall back to the list or production page. Top-level pages set MAX, which
	/// neither switch in Update handles, and start the hide countdown.
	/// </summary>
	public void SetReturn()
	{
		switch (m_step)
		{
			case STEP.ITEM_SEL:
				m_itemList.SetEnd();
				SetEndAnim();
				m_step = STEP.MAX;
				break;
			case STEP.ITEM_DETAIL:
				m_detail.Deactivate(isEnableInput: false);
				m_step = STEP.ITEM_SEL;
				break;
			case STEP.ITEM_PRODUCTION:
				m_create.SetEnd(isWithoutEffect: false);
				m_step = STEP.MAX;
				SetEndAnim();
				break;
			case STEP.UPGRADE_FACTORY_DETAIL:
				m_detail.Deactivate(isEnableInput: false);
                if (m_lastStep == STEP.ITEM_PRODUCTION) {
                    m_step = STEP.ITEM_PRODUCTION;
                } else {
                    m_step = STEP.ITEM_SEL;
                }
				break;
            case STEP.UPGRADE_FACTORY_COMP_ANIM:
                // Only the detail page is closed here; the step itself is left unchanged.
                m_detail.Deactivate(false);
                break;
		}
	}

	public bool isEnd
    {
        get
        {
            // Becomes true after EventSetActiveFalse deactivates the menu.
            return !gameObject.activeSelf;
        }
    }

    // 初期化
    void SetData(int _price, string itemName = null, int nofItemsHolding = 0)
    {
        // 100 is the unset value of m_type, so nothing is shown until the type property has been
        // assigned.
        if (m_type == 100)
        {
            Dorbetor.Log.e("Factory type is not setting.");
            return;
        }

        UserStatus us = Singleton<UserStatus>.GetInstance();

        // Upgrade button state and the level title come from the player's factory record; money,
        // cost and holdings go to the detail page.
        m_factoryBanner.SetBtnEnable(us.playerFactories[m_type].canUpGrade,"機能拡張");
        m_factoryBanner.SetTitle("施設Lv." + us.playerFactories[m_type].lv);

        m_detail.SetMoneyAtHand(us.playerState.money);
        m_detail.SetProductionCost(_price);
        m_detail.SetItemHolding(itemName, nofItemsHolding);

        m_itemList.type = m_type;
    }

    public void SetBegin()
    {
		// Ignored while the menu is already open. Otherwise every page starts hidden, and clearing
		// mHideCntDown lets Update run the machine from BEGIN.
		if (gameObject.activeSelf == true) {
			return;
		}
        SecureInit();

        mHideCntDown = float.MaxValue;
        m_detail.gameObject.SetActive(false);
        m_create.gameObject.SetActive(false);
		m_itemList.gameObject.SetActive(false);
		m_chara.gameObject.SetActive(false);

		gameObject.SetActive(true);

		// 施設拡張のチュートリアルを実行したかどうか.
		m_isExecCompTut = false;
		m_step = STEP.BEGIN;
	}

    public void SetEnd()
    {
		if (gameObject.activeSelf == false) {
			return;
		}
        SetEndAnim();
    }

    void SetEndAnim()
    {
        m_factoryBanner.SetEnd();
        m_itemList.SetEnd();
        m_create.SetEnd(isWithoutEffect: false);
        m_detail.Deactivate(isEnableInput: false);
        m_btnFairy.Deactivate(false);
        m_chara.SetEnd();

		// Update disables the menu no earlier than 0.55 seconds from now.
		mHideCntDown = Time.time + 0.55f;
	}

    public void EventSetActiveFalse()
    {
		Dorbetor.Log.d(name + ": Set Active false.");

        m_isDecide = false;
        // 錬成所のバナーを初期の状態へ
        m_factoryBanner.SetBegin();
        // SetBegin followed by SetEnd returns the banner to its initial state before the menu
        // object is deactivated.
        m_factoryBanner.SetEnd();

        gameObject.SetActive(false);
    }

    //--------------------------------------------------------------------------
    // 施設拡張ボタン
    public void SetDecideFacility()
    {
        var rm = MonoSingleton<RequestManager>.GetInstance();
        // Ignored during a request, an input block or the item detail page. Otherwise the current
        // page is closed, and m_lastStep records where SetReturn should come back to.
        if (rm.GetIsRequesting() || Time.time < mBlockReveiceOrCancel)
        {
            return;
        }
        if (m_step == STEP.ITEM_DETAIL)
        {
            return;
        }
        m_factoryBanner.SetDecide();
        Dorbetor.Log.i("Decide facility.");
        if (m_step == STEP.ITEM_PRODUCTION) {
            m_create.SetEnd(isWithoutEffect: false);
        }
        else if (m_step == STEP.ITEM_SEL)
        {
            m_itemList.SetEnd();
        }
        m_lastStep = m_step;
        m_step = STEP.UPGRADE_FACTORY_DETAIL;

    }

	// 施設拡張ボタンの配色操作関数
	void UpdateBtnUpgrade()
	{
		// 最高レベルになったらそもそもボタン自体がいらないのでは?という気がするが、アセット作成者がボタンは存在しているということなのでこれに従っておく。

		GameData.RecipeData r = Singleton<UserStatus>.GetInstance().playerFactories[m_type].upGradeRecipe;
        
        // The badge is shown only while the player holds the materials for the upgrade recipe.
        m_goBadgeUpgrade.SetActive(Singleton<UserStatus>.GetInstance().IsHaveRecipeMaterial(r));
	}

    //--------------------------------------------------------------------------
    // サムシングファントム妖精
    public void SetDecideSpirit()
    {
        // Acts only on the production page. Checks run in order: already finished, then spirit
        // stock, then CP. Example: with 0 spirits, cp 50 and cost 30 the CP dialog opens with
        // [cost] 30 and [stock] 50; with cp 20 the shortage dialog offers OpenCpPurchase instead.
        if (m_step == STEP.ITEM_PRODUCTION)
        {
            if (Time.time < mBlockReveiceOrCancel)
            {
                return;
            }

            string str;
            bool isTimeOver = Utility.GetRemainTime(Singleton<UserStatus>.GetInstance().playerFactories[m_type].createEndTime, out str);
            int nofSpirit = Singleton<UserStatus>.GetInstance().StdIdNum(StdId.ITEM_SPIRIT);

            int cp = Singleton<UserStatus>.GetInstance().playerState.cp;
            int cost = Singleton<UserStatus>.GetInstance().playerHomePub.spiritCp;

            if (isTimeOver)
            {
                // もう終わってるコメント
                MonoSingleton<CommonWindow>.GetInstance().Open("FactoryErrUseSpiritComp",null,null);
            }
            else
            {
                if (nofSpirit > 0)
                {
                    // スピリットで終わらせるコメント
                    BlockReceiveOrCancel();
                    MonoSingleton<CommonWindow>.GetInstance().Open(
                        "FactorySelUseSpirit",
                        SelUseSpiritCallBack,
                        UnBlockReceiveOrCancel);
                    // The body is read back from the opened window, and its placeholder is
                    // replaced with the stock count.
                    string bdStr = MonoSingleton<CommonWindow>.GetInstance().GetBodyStr();
                    bdStr = bdStr.Replace("[stock]", nofSpirit.ToString());
                    MonoSingleton<CommonWindow>.GetInstance().SetBodyStr(bdStr);
                }
                else if (cost <= cp)
                {
                    // CPで終わらせるコメント
                    BlockReceiveOrCancel();
                    MonoSingleton<CommonWindow>.GetInstance().Open(
                        "FactorySelUseCp",
                        SelUseCPCallBack,
                        UnBlockReceiveOrCancel);
                    string bdStr = MonoSingleton<CommonWindow>.GetInstance().GetBodyStr();
                    bdStr = bdStr.Replace("[cost]", cost.ToString());
                    bdStr = bdStr.Replace("[stock]", cp.ToString());
                    MonoSingleton<CommonWindow>.GetInstance().SetBodyStr(bdStr);
                }
                else
                {
                    // CPが足りませんコメント
                    MonoSingleton<CommonWindow>.GetInstance().Open("FactoryErrShortCp", OpenCpPurchase, null);
                    string bdStr = MonoSingleton<CommonWindow>.GetInstance().GetBodyStr();
                    bdStr = bdStr.Replace("[cost]", cost.ToString());
                    bdStr = bdStr.Replace("[stock]", cp.ToString());
                    MonoSingleton<CommonWindow>.GetInstance().SetBodyStr(bdStr);
                }
            }
        }
        else
        {
            // エラー出す
            Dorbetor.Log.e("Can't use spirit at this step. :" + m_step);
        }
    }

    /// <summary>
    /// With the default float.MaxValue, Time.time never passes the block, so it lasts until
    /// UnBlockReceiveOrCancel; a finite time lets it expire on its own. Collider input is disabled
    /// with the same time.
    /// </summary>
    void BlockReceiveOrCancel(float timer = float.MaxValue)
    {
        mBlockReveiceOrCancel = timer;
        KeyboardGamepad.EnablingColliders(false, timer);
	}
	public void UnBlockReceiveOrCancel()
	{
		mBlockReveiceOrCancel = 0f;
		KeyboardGamepad.EnablingColliders(true, float.MaxValue);
	}

	//--------------------------------------------------------------------------
	// 生成確定
	public void SetDecideFactoryCreate()
    {
        // 生成中のダイアログをだす
        var rm = MonoSingleton<RequestManager>.GetInstance();
        // Same guard as SetDecideFacility: nothing happens during a request or an input block.
        if (rm.GetIsRequesting() || Time.time < mBlockReveiceOrCancel)
        {
            return;
        }
        // A stdId above 0 marks a factory with a product in progress; otherwise the press does
        // nothing.
        if (Singleton<UserStatus>.GetInstance().playerFactories[m_type].stdId > 0)
        {
            string str;
            bool isTimerOver = Utility.GetRemainTime(Singleton<UserStatus>.GetInstance().playerFactories[m_type].createEndTime, out str);

            if (isTimerOver)
            {
                // 完了してるので受け取り
                rm.RequestOrderFactoryComplete(m_type, SelReceiveCallBack,true);
            }
            else
            {
                CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();
                // The block is set only when the dialog opens, so closing the dialog always
                // clears it.
                if (!cw.GetActive())
                {
                    BlockReceiveOrCancel();
                    cw.Open("FactorySelCancel", SelCancelCallBack, UnBlockReceiveOrCancel);
                }
            }
        }
    }

    public string GetFactorySelCreateMessage()
    {
        string _message = string.Empty;

        // Creation time in seconds of the selected recipe, so a valid selectedItemId is required.
        int sec = Singleton<UserStatus>.GetInstance().gameFactoryItems[m_type][m_itemList.selectedItemId].recipe.createTime;

        // Exactly 3600 passes this test, so the hour part is written. Zero minutes and seconds
        // are then skipped, which gives "1時間後に".
        if (sec >= 60 * 60)
        {
            _message += sec / (60 * 60) + "時間";
        }
        // Example: 90 seconds writes no hours, min 1 and _sec 30, giving 1分30秒後に; a value of 0 or
        // less takes the else branch instead.
        if (sec >= 60)
        {
            int min = (sec % (60 * 60)) / 60;
            if (min > 0)
            {
                _message += min + "分";
            }
        }
        if (sec > 0)
        {
            int _sec = sec % 60;
            if (_sec > 0)
            {
                _message += _sec + "秒";
            }
            _message += "後に";
        }
        else
        {
            _message = "すぐに";
        }
        _message += "取りにきてくださいね！";

        return _message;
    }

    /// <summary>
    /// Sends the cancel request, closes the production page without its effect and waits in
    /// WAIT_SERVER. Because m_isReload is false and m_productionCanceled is set, that step lifts
    /// the input block.
    /// </summary>
    public void SelCancelCallBack()
    {
        Dorbetor.Log.i("SelCancelCallBack.");

        // キャンセル
		m_productionCanceled = true;
        MonoSingleton<RequestManager>.GetInstance().RequestOrderFactoryCancel(m_type, true);
        m_create.SetEnd(isWithoutEffect: true);
        m_step = STEP.WAIT_SERVER;
        m_isReload = false;
    }

    public void SelReceiveCallBack()
    {
        Dorbetor.Log.i("SelReceiveCallBack.");

        // 受け取りのダイアログを呼び出す
        MonoSingleton<CommonWindow>.GetInstance().Open(receiveCommentTypeTbl[m_type], SelReceiveEndAnim,null);
        // The dialog body is formatted with the factory's createName as {0}; SelReceiveEndAnim
        // runs when the dialog is confirmed.
        MonoSingleton<CommonWindow>.GetInstance().SetBodyStr(string.Format(MonoSingleton<CommonWindow>.GetInstance().GetBodyStr(), Singleton<UserStatus>.GetInstance().playerFactories[m_type].createName));

		m_tutorial.Open(tutReceiveTypeTbl[m_type]);

		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(tutReceiveTbl[m_type]);

		UserStatus userStatus = Singleton<UserStatus>.GetInstance();
		// Both checks read the same tutorialStep, so at most one step write is sent: step 7 on the
		// magic factory becomes 8, and step 10 on the potion factory becomes 11.
		int tutorialStep = userStatus.playerBasic.tutorialStep;
        if(tutorialStep == 7 && m_type == 1)
        {
            // 魔法成長
            MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null, 8, true);
        }
		if (tutorialStep == 10 && m_type == 0) {
			// 完了
			MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null, 11, true);
		}
    }
    /// <summary>
    /// Closes the production page and reloads through WAIT_SERVER and RELOAD_DATAS.
    /// </summary>
    private void SelReceiveEndAnim()
    {
        m_create.SetEnd(false);
        m_step = STEP.WAIT_SERVER;
        m_isReload = true;
    }

    public void SelUseSpiritCallBack()
    {
        // The spirit path passes 1 and the CP path passes 0 as the second argument. Both clear the
        // failure flag after sending and wait in WAIT_SERVER_FAIRY without a reload.
        MonoSingleton<RequestManager>.GetInstance().RequestOrderFactoryUseSpirit(m_type, 1, serverFairyFailedCb, true);
        m_step = STEP.WAIT_SERVER_FAIRY;
        m_isReload = false;
        mServerFairyFailed = false;
    }
    public void SelUseCPCallBack()
    {
        MonoSingleton<RequestManager>.GetInstance().RequestOrderFactoryUseSpirit(m_type, 0, serverFairyFailedCb, true);
        m_step = STEP.WAIT_SERVER_FAIRY;
        m_isReload = false;
        mServerFairyFailed = false;
    }

    void serverFairyFailedCb()
    {
        // Failure callback of the spirit request; WAIT_SERVER_FAIRY reads the flag once the
        // request ends.
        mServerFairyFailed = true;
    }

    //--------------------------------------------------------------------------
    // 施設拡張
    public void SelUpGradeCallBack()
    {
		// m_detail is passed with the upgrade request; UPGRADE_FACTORY_COMP waits for the request,
		// then starts the completion animation.
		MonoSingleton<RequestManager>.GetInstance().RequestOrderFactoryUpGrade(m_type, m_detail);
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(tutLvUpTbl[m_type]);

        m_step = STEP.UPGRADE_FACTORY_COMP;
        m_isReload = true;
    }

    //--------------------------------------------------------------------------
    // 生成開始
    public void SelCreateCallBack()
    {
        // 生成開始
        FactoryItem item = Singleton<UserStatus>.GetInstance().gameFactoryItems[m_type][m_itemList.selectedItemId];
        // Sends the item's stdId, num and recipe. m_isReload routes WAIT_SERVER through
        // RELOAD_DATAS, so that BEGIN sees createNum and opens the production page.
        MonoSingleton<RequestManager>.GetInstance().RequestOrderFactoryCreate(m_type, item.stdId, item.num, item.recipe, true);
        m_detail.Deactivate(isEnableInput: false);
        m_step = STEP.WAIT_SERVER;
        m_isReload = true;

		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(tutPlayTbl[m_type]);
    }

    //--------------------------------------------------------------------------
    // プレミアム設定
    public void OpenCpPurchase()
    {
        // CPをかう
        CpPurchase.StartPurchasingSomeCp(OpenBtnReturn, CloseBtnReturn);
    }

    /// <summary>
    /// Purchase callbacks look up MenuBg by name on every call and do nothing when it is not found.
    /// </summary>
    void OpenBtnReturn()
    {
        // モデルをシャッターから外す処理
        GameObject menuBg = GameObject.Find("MenuBg");
        if (menuBg != null)
        {
            menuBg.GetComponent<MenuBg>().OpenBtnReturn(false);
        }
    }

    void CloseBtnReturn()
    {
        GameObject menuBg = GameObject.Find("MenuBg");

        if(menuBg != null){
            menuBg.GetComponent<MenuBg>().CloseBtnReturn();
        }
    }

    // 施設拡張UPのアニメ演出が終った時
    void FactoryUpgraded()
    {
        FactoryUpgradedConfirm();
    }

    /// <summary>
    /// From the detail or upgrade page this returns to ITEM_SEL; on the list or production page it
    /// only closes the detail page.
    /// </summary>
    public void ToSelItem()
    {
        if (m_step == STEP.ITEM_SEL)
        {
            m_detail.Deactivate(isEnableInput: false);
        }
        else if (m_step == STEP.ITEM_DETAIL)
        {
            m_step = STEP.ITEM_SEL;
        }
        else if (m_step == STEP.ITEM_PRODUCTION)
        {
            m_detail.Deactivate(isEnableInput: false);
        }
        else if (m_step == STEP.UPGRADE_FACTORY_DETAIL)
        {
            m_step = STEP.ITEM_SEL;
        }
    }
    private void FactoryUpgradedConfirm()
    {
        m_factoryBanner.SetEnd();
        m_detail.Deactivate(isEnableInput: false);
        // RELOAD_DATAS leads back to BEGIN, which refreshes the level title and the upgrade badge.
        m_step = STEP.RELOAD_DATAS;
    }
	//--------------------------------------------------------------------------
	// 内部クラス定義
	//--------------------------------------------------------------------------
	// ステップ
    private enum STEP
    {
        /// <summary>
        /// Initial step; no entry action or polling work.
        /// </summary>
        NO,                     // なんもなし

        BEGIN,                  // 開始
        ITEM_SEL,               // アイテム選択中
        ITEM_DETAIL,            // アイテム詳細
        ITEM_PRODUCTION,        // 生産中
        UPGRADE_FACTORY_DETAIL, // 施設拡張

        UPGRADE_FACTORY_COMP,   // 施設拡張完了待ち
        UPGRADE_FACTORY_COMP_ANIM,// 施設拡張完了アニメ

        WAIT_SERVER,            // サーバ待ち
        WAIT_SERVER_FAIRY,      // 妖精サーバ待ち
        RELOAD_DATAS,           // リロードのみ

        /// <summary>
        /// Set by SetReturn when closing; neither switch in Update handles it, so the machine idles
        /// until SetBegin sets BEGIN.
        /// </summary>
        MAX,
    }
}
