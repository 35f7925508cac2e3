/*
 * Runs the menu scene as a per-frame state machine. Awake wires up every menu sub-screen. Update
 * then advances m_step, running a step's setup code only on the first frame after the step changes
 * and polling its sub-screen on every other frame. Most moves work by setting m_mode and returning
 * to STEP.CONNECT: there SetRequest queues the server requests for that mode, and once requests,
 * assets, text resources and the common window are all ready, m_mode is mapped onto the screen's
 * own step. SetReturn and BlackSmith2Home handle going back, unwinding the card-selection state
 * that MenuSelBaseCard shares with the train, evolution and addon screens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MenuController : Base
{
    /// <summary>
    /// Destination screen chosen by the home menu, by redirects or by the startup chain.
    /// STEP.CONNECT turns each value into a STEP through its switch. LINE_INVITATION is handled by
    /// a separate check after that switch.
    /// </summary>
    public enum MODE
    {
        NO,
        LOGIN_BONUS_SP,
        LOGIN_BONUS,
        LOGIN_BONUS_VIEW,
        TOTAL_INFO,
        EVENT_ADVENTURE,
        EVENT_WEB,
        HOME,
        TRAIN,
        EVOLUTION,
        ADDON,
        PHARMACY,
        MAGIC,
        EQUIP,
        WAREHOUSE,
        ITEM,
        GACHA,
        MSG_SETTING,
        LINE_INVITATION,
        SERIAL_CODE,
        USER_INFO,
        INVITATION,
        MODEL_TRANSFER,
        PRESENT_BOX,
        MESSAGE,
        MISSION,
        ITEM_SHOP,
        RARE_CHANGE,
        EVENT_CHANGE,
        EVENT_REWARD,
        DUNGEON,

        MAX
    };

    /// <summary>
    /// Screen states run by Update. Several modes share one step and branch on m_mode inside it:
    /// TRAIN, EVOLUTION and ADDON all start at SEL_INIT_CARD; PHARMACY and MAGIC share FACTORY;
    /// ITEM_SHOP, RARE_CHANGE, EVENT_CHANGE and EVENT_REWARD share ITEM_SHOP.
    /// </summary>
    public enum STEP
    {
        NO,
        INIT,
        CHECK_ATOM_CODE,
        CONNECT,
        LOGIN_BONUS_SP,
        LOGIN_BONUS,
        TOTAL_INFO,
        EVENT_ADVENTURE,
        EVENT_WEB,
        HOME_MAIN,
        SEL_MODE,
        SEL_INIT_CARD,
        SEL_CARD,
        SEL_MATS,
        SEL_TRAIN_LVUP_TABLE_REQUEST,
        SEL_TRAIN,
        SEL_EVO,
        SEL_ADDON,
        FACTORY,
        TRAIN_ANIME,
        EVOLUTION_ANIME,
        ADDON_ANIME,
        EQUIP,
        WAREHOUSE,
        ITEM,
        GACHA,
        MSG_SETTING,
        LINE_INVITATION,
        SERIAL_CODE,
        USER_INFO,
        INVITATION,
        MODEL_TRANSFER,
        PRESENT_BOX,
        MESSAGE,
        MISSION,
        ITEM_SHOP,
        EXIT,

        MAX
    }

    /// <summary>
    /// m_mode says where the flow is headed and decides which requests SetRequest sends. m_step is
    /// the state Update runs. Any write to m_step, including one through the public Step setter,
    /// triggers the new step's setup on the next frame, because Update compares m_step with
    /// m_stepHis.
    /// </summary>
    MODE m_mode;
    STEP m_step;

    public MenuBg m_menuBg;

    /// <summary>
    /// Every sub-screen reference is read in Awake without a null check, so all of them must be
    /// assigned in the scene. Awake either initialises each one or only deactivates its GameObject.
    /// </summary>
    public TrainSelMode m_selMode;
    public MenuTrainSel m_trainSel;
    public MenuSelBaseCard m_selBaseCard;
    public MenuEvoSel m_evoSel;
    public MenuAddonSel m_addonSel;
    public MenuFactoryMain m_factoryMain;
    public MenuEquipMain m_equipMain;
    public MenuWarehouseMain m_warehouseMain;
    public MenuMsgSetting m_menuMsgSetting;
    public MenuLineInvitation m_menuLineInvitation;
    public MenuUserInfo m_menuUserInfo;
    public MenuInvitation m_menuInvitation;
    public MenuModelTransfer2 m_menuModelTransfer;
    public MenuPresentBox m_menuPresentBox;
    public MenuMessage m_menuMessage;
    public MenuMission m_menuMission;
    public MenuShop m_menuShop;
    public MenuLoginBonus m_menuLoginBonus;
    public MenuLoginBonusSp m_menuLoginBonusSp;
    public MenuTotalInfo m_menuTotalInfo;

    public MenuHomeMain m_homeMain;
    public MenuEvoMain m_evoMain;
    public MenuTrainMain m_trainMain;
    public MenuAddonMain m_addonMain;

    /// <summary>
    /// Both fields are static, so they keep their values while the Adventure scene is loaded from
    /// EVENT_ADVENTURE and the menu scene is built again. Once an event adventure has played,
    /// mShowEventAdventure stays true and the adventure is skipped on later visits. mShowEventUrl
    /// carries that event's page over to EVENT_WEB.
    /// </summary>
    static bool mShowEventAdventure = false;
    static string mShowEventUrl = string.Empty;
    /// <summary>
    /// Connection indicator found under SystemPanel in Awake. SetDispConnect shows and hides it at
    /// the end of every Update.
    /// </summary>
    GameObject m_goConnect;

    /// <summary>
    /// Starts at MAX. Start sets m_step to NO, so the first booted Update sees a change and runs
    /// NO's setup.
    /// </summary>
    MenuController.STEP m_stepHis = MenuController.STEP.MAX;

    readonly string ip_addr = "172.16.1.128";

    /// <summary>
    /// Seconds written to ArpgExtensions.pauseSetReturnFor when HOME_MAIN hands off to another
    /// mode.
    /// </summary>
    readonly float DISABLE_RETURN_TIME = 0.5f;

    /// <summary>
    /// Static, so other code can set it before this scene loads. INIT reads it in place of the
    /// login-bonus chain and resets it to HOME. The PRESENT_BOX return also consumes it, and
    /// ToEqWarehouseCb sets it to WAREHOUSE.
    /// </summary>
    public static MODE mInitModeRedirect = MODE.HOME;

    /// <summary>
    /// While true, SetDispConnect keeps the connection indicator visible. GACHA sets it on every
    /// frame, and MenuHomeMain can toggle it through isForceConnectCb.
    /// </summary>
    bool m_isForceConnect;
    /// <summary>
    /// Static, set in Awake from the MenuSortCondition child of MenuPanel and cleared in OnDestroy.
    /// </summary>
    public static MenuSortCondition mMenuSortCondition;

    public MODE Mode { get { return m_mode; } }
    public STEP Step { get { return m_step; } set { m_step = value; } }

    public MenuSelBaseCard BaseCard { get { return m_selBaseCard; } }

    public bool isForceConnect { set { m_isForceConnect = value; } }

	/// <summary>
	/// Method form of the isForceConnect setter. Awake needs it so it can hand it to
	/// m_homeMain.isForceConnectCb as a delegate.
	/// </summary>
	public void IsForceConnect(bool toggle) {
		m_isForceConnect = toggle;
	}
	
	/// <summary>
	/// Hides the age verification on the user info screen before home main opens the purchase
	/// screen.
	/// </summary>
	public void showPurchaseMain(){
		m_menuUserInfo.HideAgeVerification();
		m_homeMain.PressOpenCpPurchase();
	}

    public MenuCommonTutorial m_tutorial;

    /// <summary>
    /// Resets global input state and drops the Stage asset bundle, then sets up the sub-screens.
    /// Some of them get menuBg or menuController before their Init call and others after it, so
    /// moving these lines can change what each Init sees.
    /// </summary>
    void Awake()
    {
        ArpgExtensions.disableSetReturn = false;
        ArpgExtensions.GamepadInputInit(false);
        Input.multiTouchEnabled = false;
        if (AssetbundleLoader2.isEnable)
        {
            AssetbundleLoader2.getInstance().unload("Stage", false);
        }
        Boot.Init();

        // GameObject.Find returns null when no MenuPanel exists, and reading .transform then
        // throws, so the scene must contain that object.
        Transform parent = GameObject.Find("MenuPanel").transform;

        mMenuSortCondition = ArpgExtensions.GetSafeComponent<MenuSortCondition>(ArpgExtensions.BrutalFind(parent, "MenuSortCondition"));
        mMenuSortCondition.Init();

        m_menuBg.Init();

        // These panels are only deactivated here and not initialised. Their steps switch them on
        // later, and most of those steps end when the panel deactivates itself.
        m_selMode.gameObject.SetActive(false);
        m_trainSel.Init();
        m_selBaseCard.Init();
        m_evoSel.Init();
        m_addonSel.Init();
        m_factoryMain.Init();
        m_equipMain.menuBg = m_menuBg;
        m_equipMain.menuController = this;
        m_equipMain.Init();
        m_warehouseMain.Init();
        m_menuMsgSetting.Init();
        m_menuLineInvitation.Init();
        m_menuUserInfo.menuBg = m_menuBg;
        m_menuUserInfo.Init();
        m_menuInvitation.mMenuTotalInfo = m_menuTotalInfo;
        m_menuInvitation.Init();
        // Lets the present box jump straight to the equipment warehouse through ToEqWarehouseCb.
        m_menuPresentBox.mToEqWarehouseCb = ToEqWarehouseCb;
        m_menuPresentBox.Init();
        m_menuMessage.gameObject.SetActive(false);
        m_menuMission.Init();
        m_menuMission.menuController = this;
        m_menuShop.gameObject.SetActive(false);
        m_menuLoginBonus.gameObject.SetActive(false);
        m_menuLoginBonusSp.Init();
        m_menuTotalInfo.gameObject.SetActive(false);

        m_homeMain.Init();
        m_homeMain.menuBg = m_menuBg;
        m_homeMain.menuController = this;
        // Passes the method as a callback, so home main can force the connection indicator on or
        // off.
        m_homeMain.isForceConnectCb = this.IsForceConnect;

        m_evoMain.Init();
        m_evoMain.menuBg = m_menuBg;

        m_trainMain.Init();

        m_addonMain.gameObject.SetActive(false);

        m_evoSel.menuController = this;
        m_trainSel.menuController = this;
        m_addonSel.menuController = this;
        m_menuBg.menuController = this;
        m_selBaseCard.menuController = this;
        m_menuUserInfo.menuController = this;

        Transform systemPanel = GameObject.Find("UI Root (2D)/Camera/SystemPanel").transform;
        Transform indicator = Utility.FindChild(systemPanel, "Indicator");
        // SafeFind is used on IndConnect, so a missing indicator child fails here in Awake and not
        // later inside SetDispConnect.
        m_goConnect = indicator.SafeFind("IndConnect").gameObject;
        m_goConnect.SetActive(false);
        // CONNECT waits until both CommonWindow.isReady and TextResourceManager.isReady are true,
        // so these loads must start before the first Update reaches CONNECT.
        CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();
        cw.Load();

        Singleton<TextResourceManager>.GetInstance().Load();

        Singleton<LocalSaveData>.GetInstance().Load();

        // The card detail panel starts hidden and is not kept in a field.
        GameObject m_cardDetial = parent.Find("MenuCardDetail").gameObject;
        m_cardDetial.SetActive(false);

        {
            // Preloads the system and menu sound queues so the first menu sounds are already
            // loaded.
            SoundManager sound = SoundManager.GetInstance();
            sound.PreLoad(AudioClipQueue.TYPE.SYS);
            sound.PreLoad(AudioClipQueue.TYPE.MENU);
        }
    }

    /// <summary>
    /// Starting at NO drives Update through NO and then INIT. The return button transform is cached
    /// for SetReturnBtnCode, which is registered as the gamepad select-button callback.
    /// </summary>
    void Start()
    {
        m_step = STEP.NO;
        mReturnBtnTran = ArpgExtensions.BrutalFind(m_menuBg.transform, "BtnReturnFrame/ReturnBtn");
        KeyboardGamepad.set(new KeyboardGamepad.Event { mSelectBtnCb = SetReturnBtnCode });
    }
    Transform mReturnBtnTran;

    /// <summary>
    /// Runs nothing until Boot reports that boot has finished. isSetupStep is true only on the
    /// first frame after m_step changes. For example, if INIT sets CONNECT on frame 5, then on
    /// frame 6 m_stepHis still holds INIT, so CONNECT's setup calls SetRequest once. From frame 7
    /// on it only polls. Every transition therefore takes at least one frame.
    /// </summary>
    void Update()
    {   
        if (!Boot.isFinishedBoot())
        {
            return;
        }

        bool isSetupStep = false;
        if (m_step != m_stepHis)
        {
            m_stepHis = m_step;
            isSetupStep = true;
        }
        switch (m_step)
        {
            // m_mode is still its default NO at this point, so the SetRequest call in INIT's setup
            // takes the MODE.NO branch and loads the initial player and master data.
            case STEP.NO:
                {
                    if (isSetupStep)
                    {
                        m_step = STEP.INIT;
                    }
                }
                break;
            case STEP.INIT:
                {
                    if (isSetupStep)
                    {
                        SetRequest();
                    }
                    else if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        UserStatus user = Singleton<UserStatus>.GetInstance();
                        // A pending redirect skips the login-bonus chain and goes straight to that
                        // screen, with the return button closed. The redirect is reset to HOME so
                        // it is used only once.
                        if (mInitModeRedirect != MODE.HOME)
                        {
                            m_mode = mInitModeRedirect;
                            mInitModeRedirect = MODE.HOME;
                            m_menuBg.SetData();
                            m_menuBg.OpenBtnReturn(false);
                        }
                        else
                        {
                            // A player whose tutorialStep is below 15 goes straight to HOME.
                            // Everyone else starts the chain LOGIN_BONUS_SP, LOGIN_BONUS,
                            // TOTAL_INFO, EVENT_ADVENTURE, EVENT_WEB, HOME.
                            if (user.playerBasic.tutorialStep < 15)
                            {
                                m_mode = MODE.HOME;
                            }
                            else
                            {
                                m_menuBg.SetData();
                                m_mode = MODE.LOGIN_BONUS_SP;
                            }
                        }
                        {
                            // Creates the opened-content flag tables only once, sized by
                            // MenuFoot's BTN_NUM and REQUEST_TYPE.MAX, so flags set earlier in the
                            // session are kept.
                            if (user.openedMainContentTbl == null)
                            {
                                user.openedMainContentTbl = new bool[(int)MenuFoot.MODE.BTN_NUM];
                                user.openedSubContentTbl = new bool[(int)MenuFoot.REQUEST_TYPE.MAX];
                            }
                        }
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.CONNECT:
                {
                    // Setup queues the requests for m_mode. Each frame then waits for four
                    // conditions: RequestManager idle, menu assets received, text resources ready
                    // and common window ready. Example: m_mode HOME queues player state, card
                    // stock and item stock; when all four hold, the switch picks HOME_MAIN. A mode
                    // with no case here leaves the step in CONNECT.
                    if (isSetupStep)
                    {
                        SetRequest();
                    }
                    if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()
                        && m_menuBg.GetIsReceivedAssets()
                        && Singleton<TextResourceManager>.GetInstance().isReady
                        && MonoSingleton<CommonWindow>.GetInstance().isReady
                        )
                    {
                        switch (m_mode)
                        {
                            case MODE.LOGIN_BONUS_SP:
                                m_step = STEP.LOGIN_BONUS_SP;
                                break;
                            case MODE.LOGIN_BONUS:
                            case MODE.LOGIN_BONUS_VIEW:
                                m_step = STEP.LOGIN_BONUS;
                                break;
                            case MODE.TOTAL_INFO:
                                m_step = STEP.TOTAL_INFO;
                                break;
                            case MODE.EVENT_ADVENTURE:
                                m_step = STEP.EVENT_ADVENTURE;
                                break;
                            case MODE.EVENT_WEB:
                                m_step = STEP.EVENT_WEB;
                                break;

                            case MODE.HOME:
                                m_step = STEP.HOME_MAIN;
                                break;

                            case MODE.TRAIN:
                            case MODE.EVOLUTION:
                            case MODE.ADDON:
                                m_step = STEP.SEL_INIT_CARD;
                                break;

                            case MODE.PHARMACY:
                            case MODE.MAGIC:
                                m_step = STEP.FACTORY;
                                break;

                            case MODE.EQUIP:
                                m_step = STEP.EQUIP;
                                break;

                            case MODE.WAREHOUSE:
                                m_step = STEP.WAREHOUSE;
                                break;
                            case MODE.ITEM:
                                m_step = STEP.ITEM;
                                break;

                            case MODE.GACHA:
                                // Card lists are rebuilt before entering gacha. causeReload is
                                // false, so the cached stock is kept.
                                UpdateCardListBroadcasting(false);
                                m_step = STEP.GACHA;
                                break;

                            case MODE.MSG_SETTING:
                                m_step = STEP.MSG_SETTING;
                                break;

                            case MODE.SERIAL_CODE:
                                {
                                    m_step = STEP.SERIAL_CODE;
                                }
                                break;

                            case MODE.USER_INFO:
                                m_step = STEP.USER_INFO;
                                break;

                            case MODE.INVITATION:
                                m_step = STEP.INVITATION;
                                break;

                            case MODE.MODEL_TRANSFER:
                                m_step = STEP.MODEL_TRANSFER;
                                break;

                            case MODE.PRESENT_BOX:
                                m_step = STEP.PRESENT_BOX;
                                break;

                            case MODE.MESSAGE:
                                m_step = STEP.MESSAGE;
                                break;

                            case MODE.MISSION:
                                m_step = STEP.MISSION;
                                break;

                            case MODE.ITEM_SHOP:
                            case MODE.RARE_CHANGE:
                            case MODE.EVENT_CHANGE:
                            case MODE.EVENT_REWARD:
                                m_step = STEP.ITEM_SHOP;
                                break;
                        }
                    }
                    // LINE_INVITATION uses the same four readiness conditions but is checked
                    // outside the switch.
                    if (m_mode == MODE.LINE_INVITATION && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()
                    && m_menuBg.GetIsReceivedAssets()
                    && Singleton<TextResourceManager>.GetInstance().isReady
                    && MonoSingleton<CommonWindow>.GetInstance().isReady)
                    {
                        m_step = STEP.LINE_INVITATION;
                    }
                }
                break;
            case STEP.LOGIN_BONUS_SP:
                {
                    // The special login-bonus screen is activated only when UserStatus holds its
                    // data. Without data, the screen is deactivated at once, so the state check
                    // below passes on the same frame.
                    if (isSetupStep)
                    {
                        if (Singleton<UserStatus>.GetInstance().playerLoginBonusSps != null)
                        {
                            m_menuLoginBonusSp.Activate(false);
                        }
                        else
                        {
                            m_menuLoginBonusSp.Deactivate(true);
                        }
                    }
                    // Once the screen is Deactivated or back to Inited, the flow returns through
                    // CONNECT with mode LOGIN_BONUS, so SetRequest now asks for the normal login
                    // bonus.
                    if (m_menuLoginBonusSp.machineState == MonoBhvEx.MachineState.Deactivated
                            || m_menuLoginBonusSp.machineState == MonoBhvEx.MachineState.Inited)
                    {
                        m_step = STEP.CONNECT;
                        m_mode = MODE.LOGIN_BONUS;
                    }
                }
                break;
            case STEP.LOGIN_BONUS:
                {
                    // SetBegin runs only when bonus data exists. Otherwise the panel stays
                    // inactive, and the first check below ends the step on the same frame.
                    if (isSetupStep)
                    {
                        if (Singleton<UserStatus>.GetInstance().playerLoginBonus != null)
                        {
                            m_menuLoginBonus.SetBegin();
                        }
                    }

                    // Inactive panel: the bonus is cleared so it is not shown again. If
                    // GetIsNextDay is true for the stored totalInfoDate, the flow goes to
                    // TOTAL_INFO, or to HOME in view mode; otherwise it skips to EVENT_ADVENTURE.
                    if (!m_menuLoginBonus.gameObject.activeSelf)
                    {
                        Singleton<UserStatus>.GetInstance().playerLoginBonus = null;
                        m_step = STEP.CONNECT;
                        if (Utility.GetIsNextDay(Singleton<UserStatus>.GetInstance().totalInfoDate))
                        {
                            if (Singleton<UserStatus>.GetInstance().mLoginBonusViewMode)
                            {
                                Singleton<UserStatus>.GetInstance().mLoginBonusViewMode = false;
                                m_mode = MODE.HOME;
                            }
                            else
                            {
                                // Builds the notice page address from the notice base URL and the
                                // UrlTotalInfo text resource. TOTAL_INFO loads that page.
                                Singleton<UserStatus>.GetInstance().totalInfoUrl = Utility.NoticeURL()
                                    + Singleton<TextResourceManager>.GetInstance().GetTextOrg("UrlTotalInfo");

                                m_mode = MODE.TOTAL_INFO;
                            }
                        }
                        else
                        {
                            m_mode = MODE.EVENT_ADVENTURE;
                        }
                    }
                    else if (m_menuLoginBonus.isEnd)
                    {
                        m_menuLoginBonus.gameObject.SetActive(false);

                        Singleton<UserStatus>.GetInstance().playerLoginBonus = null;
                        m_step = STEP.CONNECT;

                        if (Singleton<UserStatus>.GetInstance().mLoginBonusViewMode)
                        {
                            Singleton<UserStatus>.GetInstance().mLoginBonusViewMode = false;
                            m_mode = MODE.HOME;
                        }
                        else
                        {
                            Singleton<UserStatus>.GetInstance().totalInfoUrl = Utility.NoticeURL()
                                + Singleton<TextResourceManager>.GetInstance().GetTextOrg("UrlTotalInfo");

                            m_mode = MODE.TOTAL_INFO;
                        }
                    }
                }
                break;
            case STEP.TOTAL_INFO:
                {
                    if (isSetupStep)
                    {
                        m_menuTotalInfo.gameObject.SetActive(true);
                        // Stamps totalInfoDate with the server's current time. The LOGIN_BONUS
                        // branch passes this value to GetIsNextDay when deciding whether to show
                        // the notice page again.
                        Singleton<UserStatus>.GetInstance().totalInfoDate = Singleton<UserStatus>.GetInstance().playerBasic.now();
                        m_menuBg.CloseHeader();
                    }
                    // The total info panel closes itself, and after that the chain moves on to the
                    // event adventure.
                    if (!m_menuTotalInfo.gameObject.activeSelf)
                    {
                        m_step = STEP.CONNECT;
                        m_mode = MODE.EVENT_ADVENTURE;
                    }
                }
                break;
            case STEP.EVENT_ADVENTURE:
                {
                    if (isSetupStep)
                    {
                        // During a tutorialStep below 21, or after an adventure has already played
                        // this session, or when no matching story view exists, the flow skips to
                        // EVENT_WEB.
                        bool isTutorial = (Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep < 21);

                        List<PlayerData.StoryView> storyViews = Singleton<UserStatus>.GetInstance().playerHomeStoryViews;
                        PlayerData.StoryView view = this.getShowAdventure(storyViews);

                        if (!mShowEventAdventure && !isTutorial && view != null)
                        {
                            // The adventure target goes through static fields on AdvController
                            // before the Adventure scene loads. m_backToMenu is set so the flow
                            // comes back to the menu. No step change follows, because the scene is
                            // replaced.
                            AdvController.m_dungeonId = view.stdId;
                            AdvController.m_advType = AdvData.TYPE.BEFORE_DUNGEON;
                            AdvController.m_backToMenu = true;
                            mShowEventUrl = view.url;
                            // Replaces the placeholders in the view's URL with the notice and help
                            // base URLs before the page is stored for EVENT_WEB.
                            mShowEventUrl = mShowEventUrl.Replace("[NoticeUrl]", Utility.NoticeURL());
                            mShowEventUrl = mShowEventUrl.Replace("[HelpUrl]", Utility.HelpURL());
                            MonoSingleton<RequestManager>.GetInstance().RequestHomeStoryEnd(view.stdId, null, true);
                            mShowEventAdventure = true;
                            Dorbetor.Log.d("ShowEventAdventure play id:" + view.stdId + " url:" + view.url);
                            Dorbetor.Scene.LoadLevel("Adventure", false);
                        }
                        else
                        {
                            m_step = STEP.CONNECT;
                            m_mode = MODE.EVENT_WEB;
                        }
                    }
                }
                break;
            case STEP.EVENT_WEB:
                {
                    if (isSetupStep)
                    {
                        // No stored page leads straight to HOME. Otherwise the page opens in the
                        // total info panel, and the stored URL is cleared so it opens only once.
                        if (mShowEventUrl == string.Empty)
                        {
                            m_step = STEP.CONNECT;
                            m_mode = MODE.HOME;
                        }
                        else
                        {
                            Singleton<UserStatus>.GetInstance().totalInfoUrl = mShowEventUrl;
                            m_menuTotalInfo.gameObject.SetActive(true);
                            m_menuBg.CloseHeader();
                            Dorbetor.Log.d("ShowEventWeb url:" + mShowEventUrl);
                            mShowEventUrl = string.Empty;
                        }
                    }
                    if (!m_menuTotalInfo.gameObject.activeSelf)
                    {
                        m_step = STEP.CONNECT;
                        m_mode = MODE.HOME;
                    }
                }
                break;
            case STEP.HOME_MAIN:
                {
                    if (isSetupStep)
                    {
                        // Home main is started. When UserStatus.AutoPlay is set, the setAutoPlay
                        // coroutine also runs.
                        m_homeMain.SetBegin();
                        m_menuBg.SetData();
                        if (Singleton<UserStatus>.GetInstance().AutoPlay)
                        {
                            StartCoroutine(setAutoPlay());
                        }
                    }
                    // Home main reports the chosen screen through GetSelectedMode. The return
                    // button is paused for DISABLE_RETURN_TIME, and the flow goes through CONNECT
                    // so that mode's requests are sent.
                    if (m_homeMain.GetSelectedMode() != MODE.NO)
                    {
                        m_mode = m_homeMain.GetSelectedMode();
                        m_menuBg.SetData();
                        ArpgExtensions.pauseSetReturnFor = DISABLE_RETURN_TIME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.SEL_MODE:
                {
                    if (isSetupStep)
                    {
                        m_selMode.gameObject.SetActive(true);
                    }
                    if (m_selMode.GetMode() != MODE.NO)
                    {
                        m_mode = m_selMode.GetMode();
                        m_menuBg.SetData();
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            // These three steps share the card list in m_selBaseCard. Setup sets it up either for
            // a base card or for materials. When the player decides, the flow goes on to the
            // mode's own selection screen.
            case STEP.SEL_INIT_CARD:
            case STEP.SEL_CARD:
            case STEP.SEL_MATS:
                {
                    if (isSetupStep)
                    {
                        // Material picking needs a target card. Training uses MULTI with up to
                        // GameData.TRAIN_MAT_MAX cards. Addon uses MAT. Equipped cards are
                        // filtered out in both.
                        if (m_step == STEP.SEL_MATS)
                        {
                            if ((m_mode == MODE.TRAIN && m_trainSel.tagCard != null)
                            || (m_mode == MODE.ADDON && m_addonSel.tagCard != null))
                            {
                                m_selBaseCard.mode = m_mode == MODE.TRAIN ?
                                        CardObjHolder.MODE.MULTI :
                                        CardObjHolder.MODE.MAT;
                                m_selBaseCard.FilterEquiped = true;
                                CardObjHolder.MaxSelectable = GameData.TRAIN_MAT_MAX;
                                if (m_mode == MODE.ADDON)
                                {
                                    // Chained assignment: the chosen target becomes the base card
                                    // of the main screen and of the card list, and the sort
                                    // category is switched to the materials category.
                                    m_addonMain.baseCard = m_selBaseCard.mTagCard = m_addonSel.tagCard;
                                    Singleton<UserStatus>.GetInstance().SetSortCategory = UserStatus.SortCategory.AddonMat;
                                }
                                else if (m_mode == MODE.TRAIN)
                                {
                                    m_trainMain.baseCard = m_selBaseCard.mTagCard = m_trainSel.tagCard;
                                    Singleton<UserStatus>.GetInstance().SetSortCategory = UserStatus.SortCategory.TrainingMat;
                                }
                            }
                        }
                        else
                        {
                            // Base selection clears the target, shows equipped cards too and picks
                            // the base sort category for the current mode.
                            m_selBaseCard.mTagCard = null;
                            m_selBaseCard.mode = CardObjHolder.MODE.BASE;
                            m_selBaseCard.FilterEquiped = false;
                            if (m_mode == MODE.ADDON)
                            {
                                Singleton<UserStatus>.GetInstance().SetSortCategory = UserStatus.SortCategory.AddonBase;
                            }
                            else if (m_mode == MODE.TRAIN)
                            {
                                Singleton<UserStatus>.GetInstance().SetSortCategory = UserStatus.SortCategory.TrainingBase;
                            }
                            else if (m_mode == MODE.EVOLUTION)
                            {
                                Singleton<UserStatus>.GetInstance().SetSortCategory = UserStatus.SortCategory.EvolutionBase;
                            }
                        }
                        m_selBaseCard.Show();
                    }
                    // Training first fetches its level-up table. Evolution and addon go straight
                    // to their selection screens.
                    if (m_selBaseCard.IsDecide)
                    {
                        switch (m_mode)
                        {
                            case MODE.TRAIN:
                                if (!m_trainSel.IsDecide)
                                {
                                    m_step = STEP.SEL_TRAIN_LVUP_TABLE_REQUEST;
                                }
                                break;
                            case MODE.EVOLUTION:
                                m_step = STEP.SEL_EVO;
                                break;
                            case MODE.ADDON:
                                m_step = STEP.SEL_ADDON;
                                break;
                        }
                    }
                }
                break;
            // Every entry into SEL_TRAIN passes through here, including the return from
            // TRAIN_ANIME, so the grow table is fetched again before training resumes.
            case STEP.SEL_TRAIN_LVUP_TABLE_REQUEST:
                {
                    if (isSetupStep)
                    {
                        MonoSingleton<RequestManager>.GetInstance().RequestEquipGrowTable();
                    }
                    if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        m_step = STEP.SEL_TRAIN;
                    }
                }
                break;
            case STEP.SEL_TRAIN:
                {
                    if (isSetupStep)
                    {
                        ArpgExtensions.disableSetReturn = false;
                        // With no target yet, or when picking a base card, the first selected card
                        // becomes the target. Otherwise the selection counts as materials.
                        if (m_trainSel.tagCard == null || m_trainSel.mCardSelType == MenuTrainSel.CardSelType.Base)
                        {
                            if (m_selBaseCard != null && 0 < m_selBaseCard.baseCardsData.Count)
                            {
                                m_trainSel.tagCard = m_selBaseCard.baseCardsData[0];
                            }
                        }
                        else
                        {
                            // After a training run, orderTrain.afterCard holds the updated copy of
                            // the target. It replaces the held card only when the ids match.
                            var order = Singleton<UserStatus>.GetInstance().orderTrain;
                            if (order != null && order.afterCard.id == m_trainSel.tagCard.id)
                            {
                                m_trainSel.tagCard = order.afterCard;
                            }
                            // A fresh list is copied from the selection, and the same instance
                            // goes to both m_trainSel and m_trainMain. A Clear on either one
                            // therefore empties both.
                            List<CardData> matCards = new List<CardData>();
                            for (int i = 0, iMax = m_selBaseCard.baseCardsData.Count; i < iMax; i++)
                            {
                                matCards.Add(m_selBaseCard.baseCardsData[i]);
                            }
                            m_trainSel.matCards = matCards;
                            m_trainMain.matCards = matCards;
                        }
                        m_trainSel.SetBegin();
                    }
                    if (m_trainSel.IsDecide)
                    {
                        // Example: deciding with 0 materials goes back to SEL_CARD or SEL_MATS,
                        // depending on the selection type. Deciding with 3 materials goes to
                        // TRAIN_ANIME.
                        if (m_trainSel.matCards.Count == 0)
                        {
                            if (m_trainSel.mCardSelType == MenuTrainSel.CardSelType.Base)
                            {
                                m_step = STEP.SEL_CARD;
                            }
                            else
                            {
                                m_step = STEP.SEL_MATS;
                            }
                        }
                        else
                        {
                            m_step = STEP.TRAIN_ANIME;
                        }
                        m_trainSel.SetEnd();
                    }
                }
                break;
            case STEP.SEL_EVO:
                {
                    if (isSetupStep)
                    {
                        ArpgExtensions.disableSetReturn = false;
                        // The first selected card becomes the evolution base on both the selection
                        // and the main screen. An empty selection keeps the previous card.
                        if (m_selBaseCard.baseCardsData.Count > 0)
                        {
                            CardData cardData = m_selBaseCard.baseCardsData[0];
                            m_evoMain.baseCard = m_evoSel.cardData = cardData;
                        }
                        m_evoSel.SetBegin();
                    }
                    // Base type goes back to base card selection. ProceedEvo plays the evolution.
                    // Any other type leaves the step unchanged.
                    if (m_evoSel.IsDecide)
                    {
                        if (m_evoSel.mCardSelType == MenuEvoSel.CardSelType.Base)
                        {
                            m_step = STEP.SEL_CARD;
                        }
                        else if (m_evoSel.mCardSelType == MenuEvoSel.CardSelType.ProceedEvo)
                        {
                            m_step = STEP.EVOLUTION_ANIME;
                        }
                    }
                }
                break;
            case STEP.SEL_ADDON:
                {
                    if (isSetupStep)
                    {
                        ArpgExtensions.disableSetReturn = false;
                        // Same pattern as SEL_TRAIN: the first selected card becomes the addon
                        // target when none is set or a base is being picked. Otherwise it becomes
                        // the single material, or null when nothing is selected.
                        if (m_addonSel.tagCard == null || m_addonSel.mCardSelType == MenuAddonSel.CardSelType.Base)
                        {
                            if (m_selBaseCard != null && 0 < m_selBaseCard.baseCardsData.Count)
                            {
                                m_addonSel.tagCard = m_selBaseCard.baseCardsData[0];
                            }
                        }
                        else
                        {
                            if (m_selBaseCard.baseCardsData.Count == 0)
                            {
                                m_addonMain.matCard = m_addonSel.matCard = null;
                            }
                            else
                            {
                                m_addonMain.matCard = m_addonSel.matCard = m_selBaseCard.baseCardsData[0];
                            }
                        }
                        m_addonSel.SetBegin();
                    }
                    if (m_addonSel.IsDecide)
                    {
                        // No material means going back to card selection, for base or material
                        // depending on the type. A material starts the addon.
                        if (m_addonSel.matCard == null)
                        {
                            if (m_addonSel.mCardSelType == MenuAddonSel.CardSelType.Base)
                            {
                                m_step = STEP.SEL_CARD;
                            }
                            else
                            {
                                m_step = STEP.SEL_MATS;
                            }
                        }
                        else
                        {
                            m_step = STEP.ADDON_ANIME;
                        }
                        m_addonSel.SetEnd();
                    }
                }
                break;
            case STEP.FACTORY:
                {
                    if (isSetupStep)
                    {
                        switch (m_mode)
                        {
                            // Factory type 0 for PHARMACY and 1 for MAGIC, matching the factory
                            // items requested for each mode in SetRequest.
                            case MODE.PHARMACY: m_factoryMain.type = 0; break;
                            case MODE.MAGIC: m_factoryMain.type = 1; break;
                        }
                        m_factoryMain.SetBegin();
                    }
                    if (m_factoryMain.isEnd == true)
                    {
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.TRAIN_ANIME:
                {
                    // The main screen plays the training. It deactivates itself when done, and the
                    // step also waits until requests are idle.
                    if (isSetupStep)
                    {
                        m_trainMain.gameObject.SetActive(true);
                    }

                    if (!m_trainMain.gameObject.activeSelf && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        {
                            var user = Singleton<UserStatus>.GetInstance();
                            bool cardBasketCheck = false;
                            List<CardData> cardList = new List<CardData>() { m_selBaseCard.mTagCard };
                            var equip = user.equipCardIds;
                            for (int i = 0, iMax = cardList.Count; i < iMax; i++)
                            {
                                for (int j = 0, jMax = equip.Count; j < jMax; j++)
                                {
                                    if (cardList[i].id == equip[j])
                                    {
                                        cardBasketCheck = true;
                                        i = j = 999;
                                    }
                                }
                            }
                            // Back to the grow table request and then SEL_TRAIN. The selection and
                            // the shared material list are cleared, but the target card stays set,
                            // so SEL_TRAIN can swap in orderTrain.afterCard.
                            m_step = STEP.SEL_TRAIN_LVUP_TABLE_REQUEST;
                            {
                                m_selBaseCard.baseCardsData.Clear();
                                m_selBaseCard.ResetSelection();
                                m_trainSel.matCards.Clear();
                                UpdateCardListBroadcasting(false);
                            }
                        }
                    }
                }
                break;
            case STEP.EVOLUTION_ANIME:
                {
                    if (isSetupStep)
                    {
                        m_evoMain.gameObject.SetActive(true);
                    }

                    if (!m_evoMain.gameObject.activeSelf && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        {
                            var user = Singleton<UserStatus>.GetInstance();
                            bool cardBasketCheck = false;
                            List<CardData> cardList = m_selBaseCard.baseCardsData;
                            var equip = user.equipCardIds;
                            for (int i = 0, iMax = cardList.Count; i < iMax; i++)
                            {
                                for (int j = 0, jMax = equip.Count; j < jMax; j++)
                                {
                                    if (cardList[i].id == equip[j])
                                    {
                                        cardBasketCheck = true;
                                        i = j = 999;
                                    }
                                }
                            }
                            CardData card = m_evoSel.cardData;
                            // For example, evo 3 with evoMax 3 gives true, so the card cannot
                            // evolve again.
                            bool maxEvo = (card.evoMax <= card.evo);
                            {
                                // Back to SEL_EVO with the selection reset. For a maxed card,
                                // SetReturn then runs while m_step is SEL_EVO, so its SEL_EVO
                                // branch applies if its guards pass, and mode stays EVOLUTION.
                                m_step = STEP.SEL_EVO;
                                m_selBaseCard.ResetSelection();
                                UpdateCardListBroadcasting(false);
                            }
                            if (maxEvo)
                            {
                                SetReturn();
                                m_mode = MODE.EVOLUTION;
                            }
                        }
                    }
                }
                break;
            case STEP.ADDON_ANIME:
                {
                    if (isSetupStep)
                    {
                        m_addonMain.SetBegin();
                    }

                    if (!m_addonMain.gameObject.activeSelf
                        && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        {
                            var user = Singleton<UserStatus>.GetInstance();
                            bool cardBasketCheck = false;
                            List<CardData> cardList = new List<CardData>() { m_selBaseCard.mTagCard };
                            var equip = user.equipCardIds;
                            for (int i = 0, iMax = cardList.Count; i < iMax; i++)
                            {
                                for (int j = 0, jMax = equip.Count; j < jMax; j++)
                                {
                                    if (cardList[i].id == equip[j])
                                    {
                                        cardBasketCheck = true;
                                        i = j = 999;
                                    }
                                }
                            }
                            // Back to SEL_ADDON with the selection and material cleared. The
                            // target card stays, so SEL_ADDON's setup takes its material branch,
                            // finds no selection and sets matCard to null.
                            m_step = STEP.SEL_ADDON;
                            {
                                m_selBaseCard.baseCardsData.Clear();
                                m_selBaseCard.ResetSelection();
                                m_addonSel.matCard = null;
                                UpdateCardListBroadcasting(false);
                            }
                        }
                    }
                }
                break;
            case STEP.EQUIP:
                {
                    if (isSetupStep)
                    {
                        // Each of these panels is switched on at setup. When it switches itself
                        // off, the flow returns HOME through CONNECT.
                        m_equipMain.gameObject.SetActive(true);
                    }
                    if (m_equipMain.gameObject.activeSelf == false)
                    {
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.WAREHOUSE:
                {
                    if (isSetupStep)
                    {
                        // WAREHOUSE and ITEM share one panel and differ only in sell mode and sort
                        // category.
                        m_warehouseMain.GetComponent<MenuWarehouseMain>().SellMode = MenuWarehouseMain.SELL_MODE.EQUIPMENT;
                        Singleton<UserStatus>.GetInstance().SetSortCategory = UserStatus.SortCategory.SellEq;
                        m_warehouseMain.gameObject.SetActive(true);
                    }
                    if (m_warehouseMain.gameObject.activeSelf == false)
                    {
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.ITEM:
                {
                    if (isSetupStep)
                    {
                        m_warehouseMain.GetComponent<MenuWarehouseMain>().SellMode = MenuWarehouseMain.SELL_MODE.ITEM;
                        Singleton<UserStatus>.GetInstance().SetSortCategory = UserStatus.SortCategory.SellItem;
                        m_warehouseMain.gameObject.SetActive(true);
                    }
                    if (m_warehouseMain.gameObject.activeSelf == false)
                    {
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.GACHA:
                {
                    // Keeps the connection indicator on every frame. No step change out of GACHA
                    // is made in this method.
                    isForceConnect = true;
                }
                break;
            case STEP.MSG_SETTING:
                {
                    // The message settings panel opens only when requests are idle. The step ends
                    // once the panel is inactive and requests are idle.
                    if (isSetupStep && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        m_menuMsgSetting.gameObject.SetActive(true);
                    }

                    if (m_menuMsgSetting.gameObject.activeSelf == false
                        && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.LINE_INVITATION:
                {
                    if (isSetupStep && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        m_menuLineInvitation.SetBegin();
                    }

                    if (m_menuLineInvitation.gameObject.activeSelf == false
                        && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.SERIAL_CODE:
                {
                    if (isSetupStep && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        // Serial code entry reuses the total info panel, loading the UrlSerialCode
                        // page instead of the notice page.
                        Singleton<UserStatus>.GetInstance().totalInfoUrl = Utility.NoticeURL()
                            + Singleton<TextResourceManager>.GetInstance().GetTextOrg("UrlSerialCode");
                        m_menuTotalInfo.gameObject.SetActive(true);
                        m_menuBg.CloseHeader();
                    }
                    if (!m_menuTotalInfo.gameObject.activeSelf)
                    {
                        m_step = STEP.CONNECT;
                        m_mode = MODE.HOME;
                    }
                }
                break;
            case STEP.USER_INFO:
                {
                    // User info, invitation and model transfer all use Show at setup and poll
                    // IsHidden, with requests idle, before going home.
                    if (isSetupStep && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        m_menuUserInfo.Show();

                    }

                    if (m_menuUserInfo.IsHidden()
                        && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.INVITATION:
                {
                    if (isSetupStep && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        m_menuInvitation.Show();
                    }

                    if (m_menuInvitation.IsHidden()
                        && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.MODEL_TRANSFER:
                {
                    if (isSetupStep && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        m_menuModelTransfer.Show();
                    }

                    if (m_menuModelTransfer.IsHidden()
                        && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.PRESENT_BOX:
                {
                    if (isSetupStep)
                    {
                        m_menuPresentBox.gameObject.SetActive(true);
                    }

                    // After the present box closes, the card lists are rebuilt before returning
                    // home.
                    if (!m_menuPresentBox.gameObject.activeSelf
                        && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        UpdateCardListBroadcasting(false);
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.MESSAGE:
                {
                    if (isSetupStep)
                    {
                        m_menuMessage.SetBegin();
                    }

                    // Message and mission screens signal completion with isEnd. The controller
                    // then deactivates them itself.
                    if (m_menuMessage.isEnd
                        && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        m_menuMessage.gameObject.SetActive(false);
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.MISSION:
                {
                    if (isSetupStep)
                    {
                        m_menuMission.SetBegin();
                    }

                    if (m_menuMission.isEnd
                        && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                    {
                        m_menuMission.gameObject.SetActive(false);
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.ITEM_SHOP:
                {
                    if (isSetupStep)
                    {
                        // Maps the mode to a trade type, and -1 means none. Example: RARE_CHANGE
                        // selects RARECARD_EXCHANGE_TICKET. When shopMenuList has that key, the
                        // shop opens with that menu's navi character. When the key is missing, an
                        // error is logged and the flow goes home.
                        int type = -1;
                        switch (m_mode)
                        {
                            case MODE.ITEM_SHOP:
                                type = (int)GameData.TRADE_TYPE.ITEM_SPEED;
                                break;
                            case MODE.RARE_CHANGE:
                                type = (int)GameData.TRADE_TYPE.RARECARD_EXCHANGE_TICKET;
                                break;
                            case MODE.EVENT_CHANGE:
                                type = (int)GameData.TRADE_TYPE.EVENTCARD_EXCHANGE_TICKET;
                                break;
                            case MODE.EVENT_REWARD:
                                type = (int)GameData.TRADE_TYPE.EVENT_REWARD;
                                break;
                            default:
                                Dorbetor.Log.e("TradeType is not setting." + m_mode.ToString());
                                break;
                        }
                        GameData.TradeMenu menu;
                        if (type >= 0 && Singleton<UserStatus>.GetInstance().shopMenuList.TryGetValue(type, out menu))
                        {
                            m_menuShop.SetBegin(type, (GameData.NAVI_CHARA_TYPE)menu.navi);
                        }
                        else if (type >= 0)
                        {
                            Dorbetor.Log.e("TradeType is not in shop menu list." + m_mode.ToString());
                            m_mode = MODE.HOME;
                            m_step = STEP.CONNECT;
                        }
                    }
                }
                break;
        }

        // Runs every frame after the step logic, whichever case ran.
        SetDispConnect();
    }

    /// <summary>
    /// Rebuilds the lists in the card selection, equipment and warehouse screens. Every call in
    /// this file passes false, so the cached card and item stock is never dropped here.
    /// </summary>
    void UpdateCardListBroadcasting(bool causeReload = false)
    {
        if (causeReload)
        {
            Singleton<UserStatus>.GetInstance().cardStock = null;
            Singleton<UserStatus>.GetInstance().itemStock = null;
        }

        m_selBaseCard.InitAndResetSelection();
        m_equipMain.InitAndResetSelection();
        m_warehouseMain.InitAndResetSelection();
    }

    /// <summary>
    /// Sets the redirect to WAREHOUSE and then goes back. The PRESENT_BOX branch of SetReturn reads
    /// that redirect, moves m_mode to WAREHOUSE and resets the redirect to HOME.
    /// </summary>
    void ToEqWarehouseCb() {
        mInitModeRedirect = MODE.WAREHOUSE;
        SetReturn();
    }

    /// <summary>
    /// Tells the local notification object that the app is losing focus, if one exists, and then
    /// quits.
    /// </summary>
    public void ExitApp()
    {
        GameObject localNotification = GameObject.Find("LocalNotification");
        if (localNotification != null)
        {
            localNotification.GetComponent<CommonLocalNotification>().AppFocus(false);
        }

        Application.Quit();
    }

    /// <summary>
    /// Goes straight from any card screen back to HOME. The train, evolution and addon selections
    /// are only torn down while their screen is Activated; otherwise nothing happens. Any other
    /// step skips the switch and still resets the selection and goes home.
    /// </summary>
    public void BlackSmith2Home(GameObject go)
    {
        if (ArpgExtensions.isSetReturnDisabled)
        {
            return;
        }
        switch (m_step)
        {
            case STEP.SEL_TRAIN:
                {
                    if (m_trainSel.machineState != MonoBhvEx.MachineState.Activated)
                    {
                        return;
                    }
                    m_trainSel.SetEnd();
                    // Clears the target, both material lists and the main screen's base card, so
                    // the next training starts empty.
                    m_trainSel.tagCard = null;
                    if (m_trainSel.matCards != null)
                    {
                        m_trainSel.matCards.Clear();
                    }
                    m_trainMain.baseCard = null;
                    if (m_trainMain.matCards != null)
                    {
                        m_trainMain.matCards.Clear();
                    }
                }
                break;
            case STEP.SEL_EVO:
                {
                    if (m_evoSel.machineState != MonoBhvEx.MachineState.Activated)
                    {
                        return;
                    }
                    m_evoSel.SetEnd();
                    m_evoMain.baseCard = null;
                }
                break;
            case STEP.SEL_ADDON:
                {
                    if (m_addonSel.machineState != MonoBhvEx.MachineState.Activated)
                    {
                        return;
                    }
                    m_addonSel.SetEnd();
                    m_addonSel.tagCard = null;
                    m_addonSel.matCard = null;
                    m_addonMain.baseCard = null;
                    m_addonMain.matCard = null;
                }
                break;
            case STEP.SEL_CARD:
                {
                    m_selBaseCard.SetEnd();
                }
                break;
        }
       
            {
                m_selBaseCard.ResetSelection();
                m_selBaseCard.baseCardsData.Clear();
            }
            // Blocks gamepad input until the next view appears, so the same press does not act
            // again on the home screen.
            KeyboardGamepad.DisableTillNextView();
        
            m_step = STEP.CONNECT;
            m_mode = MODE.HOME;
    }
    /// <summary>
    /// Gamepad select handler. On the home screen with no tutorial shown, it plays a sound and asks
    /// to confirm exiting the app. Anywhere else, it sends OnClick to the return button, which
    /// takes the same path as a touch press.
    /// </summary>
    public void SetReturnBtnCode()
    {
        bool isAppExit = !m_tutorial.gameObject.activeSelf && m_step == MenuController.STEP.HOME_MAIN;
        if (isAppExit)
        {
            SoundManager.GetInstance().SimplePlaySE("Sound/SeSystem/sys_touch02");
            CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();
            cw.Open("ExitApp", ExitApp, null);
        }
        else
        {
            mReturnBtnTran.SendMessage("OnClick");
        }
    }
    /// <summary>
    /// Steps back one level from the current step. Nothing happens while returns are disabled,
    /// while the scene is switching, while a request is in flight or while AppButtonManager is
    /// locked.
    /// </summary>
    public void SetReturn()
    {
        if (ArpgExtensions.isSetReturnDisabled)
        {
            return;
        }
        if (mIsSwitchingScene || MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
        {
            return;
        }
        if( AppButtonManager.getInstance().isLock())
        {
            return;
        }
        switch (m_step)
        {
            // Leaving base card selection goes home. Training drops its target and main material
            // list, and addon drops its target and main material.
            case STEP.SEL_CARD:
                m_selBaseCard.SetEnd();
                switch (m_mode)
                {
                    case MODE.TRAIN:
                        m_trainSel.tagCard = null;
                        m_trainMain.matCards = null;
                        m_step = STEP.CONNECT;
                        m_mode = MODE.HOME;
                        break;
                    case MODE.EVOLUTION:
                        m_step = STEP.CONNECT;
                        m_mode = MODE.HOME;
                        break;
                    case MODE.ADDON:
                        m_addonSel.tagCard = null;
                        m_addonMain.matCard = null;
                        m_step = STEP.CONNECT;
                        m_mode = MODE.HOME;
                        break;
                }
                break;

            case STEP.SEL_INIT_CARD:
            case STEP.SEL_MATS:
                {
                    // Only acts once the card list is Activated. Material modes confirm with a
                    // null sender and clear the selection, with no step change made here. Base
                    // mode drops the training target and materials and goes home.
                    if (m_selBaseCard.machineState != MonoBhvEx.MachineState.Activated)
                    {
                        return;
                    }
                    m_selBaseCard.SetEnd();
                    switch (m_selBaseCard.mode)
                    {
                        case CardObjHolder.MODE.MULTI:
                            m_selBaseCard.ConfirmClicked(null);
                            m_selBaseCard.ResetSelection();
                            m_selBaseCard.baseCardsData.Clear();
                            break;
                        case CardObjHolder.MODE.MAT:
                            m_selBaseCard.ConfirmClicked(null);
                            m_selBaseCard.ResetSelection();
                            m_addonSel.matCard = null;
                            m_addonMain.matCard = null;
                            break;
                        case CardObjHolder.MODE.BASE:
                            m_trainSel.tagCard = null;
                            if (m_trainSel.matCards.Count != 0)
                            {
                                m_trainSel.matCards.Clear();
                            }
                            if (m_trainMain.matCards != null)
                            {
                                m_trainMain.matCards.Clear();
                            }
                            m_step = STEP.CONNECT;
                            m_mode = MODE.HOME;
                            break;
                    }
                }
                break;
            case STEP.SEL_TRAIN:
                {
                    if (m_trainSel.machineState != MonoBhvEx.MachineState.Activated)
                    {
                        return;
                    }
                    m_trainSel.SetEnd();
                    m_selBaseCard.ResetSelection();
                    // With materials chosen, the flow returns to material picking in MULTI mode
                    // and clears the materials. Without materials, it returns to base selection
                    // and drops the target.
                    if (m_trainSel.matCards.Count != 0)
                    {
                        m_step = STEP.SEL_MATS;
                        m_trainSel.matCards.Clear();
                        if (m_trainMain.matCards != null)
                        {
                            m_trainMain.matCards.Clear();
                        }
                        m_selBaseCard.mode = CardObjHolder.MODE.MULTI;
                    }
                    else
                    {
                        m_step = STEP.SEL_CARD;
                        m_trainSel.tagCard = null;
                        if (m_trainMain.matCards != null)
                        {
                            m_trainMain.matCards.Clear();
                        }
                    }
                }
                break;
            case STEP.SEL_EVO:
                {
                    if (m_evoSel.machineState != MonoBhvEx.MachineState.Activated)
                    {
                        return;
                    }
                    m_evoSel.SetEnd();
                    m_selBaseCard.ResetSelection();
                    m_step = STEP.SEL_CARD;
                }
                break;
            case STEP.SEL_ADDON:
                {
                    if (m_addonSel.machineState != MonoBhvEx.MachineState.Activated)
                    {
                        return;
                    }
                    m_addonSel.SetEnd();
                    m_selBaseCard.ResetSelection();
                    // No material means going back to base selection with the target dropped. A
                    // chosen material means going back to material picking with it still set.
                    if (m_addonSel.matCard == null)
                    {
                        m_addonSel.tagCard = null;
                        m_step = STEP.SEL_CARD;
                    }
                    else
                    {
                        m_step = STEP.SEL_MATS;
                    }
                }
                break;
            case STEP.FACTORY:
                {
                    // The factory screen handles its own back step, and its isEnd drives the exit
                    // in Update.
                    m_factoryMain.SetReturn();
                }
                break;
            case STEP.EQUIP:
                {
                    UserStatus user = Singleton<UserStatus>.GetInstance();
                    // When the screen can't return as a whole, its inner back step runs instead.
                    // Every early exit clears mEq2ExchangeShop, so a later plain back does not
                    // jump to the shop.
                    if (m_equipMain.canReturn)
                    {
                        if (m_equipMain.isEqSetSwitching)
                        {
                            mEq2ExchangeShop = false;
                            return;
                        }
                        // The screen is left only after SendEquipData returns true and a weapon,
                        // an armor and a helmet are all equipped. Example: weapon and armor but no
                        // helmet keeps the player on EQUIP.
                        if (m_equipMain.SendEquipData())
                        {
                            if (m_mode == MODE.HOME)
                            {
                                mEq2ExchangeShop = false;
                                return;
                            }
                            bool existWeapon = false;
                            bool existBody = false;
                            bool existHead = false;
                            List<long> equipCardIds = user.equipCardIds;
                            for (int i = 0; i < equipCardIds.Count; i++)
                            {
                                // An id of 0 is an empty slot and is skipped before GetCard is
                                // called.
                                if (equipCardIds[i] == 0)
                                    continue;

                                CardData card = user.GetCard(equipCardIds[i]);

                                if (card.type == CardData.TYPE.WEAPON)
                                    existWeapon = true;
                                else if (card.type == CardData.TYPE.ARMOR)
                                    existBody = true;
                                else if (card.type == CardData.TYPE.HELMET)
                                    existHead = true;
                            }
							if(!existWeapon || !existBody || !existHead)
							{
								mEq2ExchangeShop = false;
								return;
							}
                            
                            {
                                m_equipMain.SetEnd();
                                m_step = STEP.CONNECT;
                              // Arriving through Eq2ExchangeShop sends the player on to the rare
                              // exchange shop. Otherwise the player goes home.
                              if (mEq2ExchangeShop)
                                {
                                    mEq2ExchangeShop = false;
                                    m_mode = MODE.RARE_CHANGE;
                                    m_menuBg.SetData();
                                }
                                else
                                {
                                    m_mode = MODE.HOME;
                                }
                            }
                        }
                    }
                    else{
                        mEq2ExchangeShop = false;
                        m_equipMain.SetReturn();
					} 
                    
                }
                break;
            case STEP.WAREHOUSE:
                {
                    // Both sell screens leave only when GetIsReturn allows it. Only the equipment
                    // warehouse rebuilds the card lists when leaving.
                    if (m_warehouseMain.GetIsReturn())
                    {
                        UpdateCardListBroadcasting(false);
                        m_warehouseMain.SetEnd();
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.ITEM:
                {
                    if (m_warehouseMain.GetIsReturn())
                    {
                        m_warehouseMain.SetEnd();
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.GACHA:
                {
                    break;
                }
            case STEP.MSG_SETTING:
                {
                    if (m_menuMsgSetting.IsReturnable())
                    {
                        // The step change happens in MsgSettingTryHideCb, and only if hiding
                        // succeeds.
                        m_menuMsgSetting.Hide(false,  MsgSettingTryHideCb);
                    }
                }
                break;
            case STEP.LINE_INVITATION:
                {
                    if (m_menuLineInvitation.IsReturnable())
                    {
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                        m_menuLineInvitation.SetEnd();
                    }
                }
                break;
            case STEP.SERIAL_CODE:
                {
                }
                break;
            case STEP.USER_INFO:
                {
                    if (m_menuUserInfo.IsReturnable())
                    {
                        m_menuUserInfo.Hide(false);
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.INVITATION:
                {
                    if (m_menuInvitation.IsReturnable())
                    {
                        m_menuInvitation.Hide(false);
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.MODEL_TRANSFER:
                {
                    if (m_menuModelTransfer.IsReturnable())
                    {
                        m_menuModelTransfer.Hide();
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.PRESENT_BOX:
                {
                    if (m_menuPresentBox.IsReturnable())
                    {
                        UpdateCardListBroadcasting(false);
                        m_menuPresentBox.Hide(false);
                        // Goes to the redirect target, which is usually HOME. A non-HOME redirect,
                        // such as WAREHOUSE from ToEqWarehouseCb, is used once, reset and followed
                        // by a menu background refresh.
                        m_mode = mInitModeRedirect;
                        if (mInitModeRedirect != MODE.HOME)
                        {
                            mInitModeRedirect = MODE.HOME;
                            m_menuBg.SetData();
                        }
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.MESSAGE:
                {
                    m_menuMessage.SetEnd();
                    m_mode = MODE.HOME;
                    m_step = STEP.CONNECT;
                }
                break;
            case STEP.MISSION:
                {
                    // SetEnd reports whether the mission screen can close, and the step moves only
                    // then.
                    if (m_menuMission.SetEnd())
                    {
                        UpdateCardListBroadcasting(false);
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.ITEM_SHOP:
                {
                    // The shop closes only when requests are idle and SetEnd agrees. Because of
                    // the && order, SetEnd is not called while a request is running.
                    if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()
                           && m_menuShop.SetEnd()
                    )
                    {
                        UpdateCardListBroadcasting(false);
                        m_mode = MODE.HOME;
                        m_step = STEP.CONNECT;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Sets the flag and tries the EQUIP return. If the equipment checks pass, the flow goes to
    /// RARE_CHANGE; if not, the flag is cleared.
    /// </summary>
    public void Eq2ExchangeShop()
    {
        mEq2ExchangeShop = true;
        SetReturn();
    }
    private bool mEq2ExchangeShop = false;

    void MsgSettingTryHideCb(bool success)
    {

        // Blocks gamepad input until the next view, then goes home through CONNECT.
        if (success)
        {
            KeyboardGamepad.DisableTillNextView();
            m_mode = MODE.HOME;
            m_step = STEP.CONNECT;
        }
    }

    /// <summary>
    /// Recomputed in every SetDispConnect call. SetReturn reads it to block going back during a
    /// scene switch.
    /// </summary>
    bool mIsSwitchingScene = false;
    void SetDispConnect()
    {
        // The indicator is shown while a scene switch, sub-menu switch, request, forced connect,
        // invitation code request, LINE connection or asset download is in progress. Touch
        // guarding is turned on only when it appears because of a scene switch.
        mIsSwitchingScene = m_menuUserInfo.isSwitchingScene || m_homeMain.isSwitchingScene;
        if (mIsSwitchingScene || m_homeMain.isSubMenuSwitching || MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() || m_isForceConnect
                || m_menuInvitation.IsRequestingInviCode() || m_menuLineInvitation.IsLineConnecting()
                || AssetbundleLoader2.getInstance().isDownloading())
        {
            if (!m_goConnect.activeSelf)
            {
                m_goConnect.SetActive(true);
                if (mIsSwitchingScene)
                {
                    ArpgExtensions.BrutalFind(m_goConnect, "IndGuardTouch").gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if (m_goConnect.activeSelf)
            {
                m_goConnect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reopens the login bonus for viewing. CONNECT's setup calls RequestLoginBonusView, and the
    /// flow then enters LOGIN_BONUS, whose view flag path returns to HOME.
    /// </summary>
    public void ReRequestLoginBonus()
    {
        Step = STEP.CONNECT;
        m_mode = MODE.LOGIN_BONUS_VIEW;
        m_homeMain.SetEnd();
    }

    /// <summary>
    /// Queues the requests for m_mode, and RequestManager tracks them. After that it always
    /// requests missing item base data, and player state when none is cached.
    /// </summary>
    void SetRequest()
    {
        RequestManager req = MonoSingleton<RequestManager>.GetInstance();
        switch (m_mode)
        {
            case MODE.NO:
                {
                    // On first entry with no master data, it loads master data, tutorials, player
                    // data, the shop menu, flags and missions, and sets up purchasing when no
                    // AppModuleScript exists. Later entries refresh only the player, tutorial,
                    // mission and shop menu data.
                    if (!req.GetIsEnableMasterData())
                    {
                        req.RequestMasterData();
                        req.RequestSeqTutorial();
                        req.RequestPlayerBasic(false);
                        req.RequestPlayerActors(false);
                        req.RequestCurrentActor(false);
                        req.RequestTradeShopMenu();
                        req.RequestActTutorial();
                        req.RequestGetLookMissionState();
                        req.RequestGetFlagsData(true);
                        if (!MonoSingleton<AppModuleScript>.Exists())
                        {
                            MonoSingleton<AppModuleScript>.GetInstance().initPurchase();
                        }
                    }
                    else
                    {
                        req.RequestSeqTutorial();
                        req.RequestPlayerBasic(false);
                        req.RequestPlayerActors(false);
                        req.RequestCurrentActor(false);
                        req.RequestGetLookMissionState();
                        req.RequestTradeShopMenu();
                    }
                }
                break;
            case MODE.LOGIN_BONUS_SP:
                MonoSingleton<RequestManager>.GetInstance().RequestLoginBonusSp();
                break;
            case MODE.LOGIN_BONUS:
                MonoSingleton<RequestManager>.GetInstance().RequestLoginBonus();
                break;
            case MODE.LOGIN_BONUS_VIEW:
                MonoSingleton<RequestManager>.GetInstance().RequestLoginBonusView();
                break;
            case MODE.TOTAL_INFO:
                break;
            case MODE.EVENT_ADVENTURE:
                // The empty callback means this step ignores the response. EVENT_ADVENTURE reads
                // playerHomeStoryViews afterwards.
                MonoSingleton<RequestManager>.GetInstance().RequestHomeStory(delegate { });
                break;
            case MODE.HOME:
                req.RequestPlayerState(false);
                req.RequestCardStock(false);
                req.RequestItemStock(false);
                break;
            case MODE.TRAIN:
                req.RequestCurrentActor(false);
                req.RequestCardStock(false);
                req.RequestItemStock(false);
                req.RequestGameNaviCharas(GameData.NAVI_CHARA_TYPE.TRAIN, false);
                break;
            case MODE.EVOLUTION:
                req.RequestCurrentActor(false);
                req.RequestCardStock(false);
                req.RequestItemStock(false);
                req.RequestGameNaviCharas(GameData.NAVI_CHARA_TYPE.EVO, false);
                break;
            case MODE.ADDON:
                req.RequestCurrentActor(false);
                req.RequestCardStock(false);
                req.RequestItemStock(false);
                req.RequestGameNaviCharas(GameData.NAVI_CHARA_TYPE.ADDON, false);
                break;
            case MODE.PHARMACY:
                req.RequestItemStock(false);
                req.RequestCardStock(false);
                req.RequestGameFactoryItems((int)MenuFactoryMain.FactoryType.POTION);
                req.RequestGameNaviCharas(GameData.NAVI_CHARA_TYPE.PHARMACY, false);
                break;
            case MODE.MAGIC:
                req.RequestItemStock(false);
                req.RequestCardStock(false);
                req.RequestGameFactoryItems((int)MenuFactoryMain.FactoryType.MAGIC);
                req.RequestGameNaviCharas(GameData.NAVI_CHARA_TYPE.MAGIC, false);
                break;
            case MODE.EQUIP:
                req.RequestCurrentActor(false);
                req.RequestCardStock(false);
                req.RequestItemStock(false);
                break;
            case MODE.WAREHOUSE:
                req.RequestItemStock(false);
                req.RequestCurrentActor(false);
                req.RequestCardStock(false);
                break;
            case MODE.ITEM:
                req.RequestItemStock(false);
                req.RequestCurrentActor(false);
                break;
            case MODE.GACHA:
                break;
            case MODE.MSG_SETTING:
                req.RequestMsgSetting(false);
                req.RequestAutoWords(null);
                break;
            case MODE.LINE_INVITATION:
                // Clears the old invitation data first, so the response handler fills an empty
                // screen.
                m_menuLineInvitation.Clear();
                req.RequestLineInvitationReward(null, m_menuLineInvitation.RewardListResponse);
            break;
            case MODE.PRESENT_BOX:
                req.RequestCardStock(false);
                break;
            case MODE.MESSAGE:
                req.RequestMessageHeads(true);
                break;
            case MODE.MISSION:
                MonoSingleton<RequestManager>.GetInstance().RetrieveMissionList(true);
                req.RequestGameNaviCharas(GameData.NAVI_CHARA_TYPE.MISSION_LIST, false);
                req.RequestGameNaviCharas(GameData.NAVI_CHARA_TYPE.MISSION_CLEAR, false);
                break;
            case MODE.ITEM_SHOP:
                RequestShopNavi((int)GameData.TRADE_TYPE.ITEM_SPEED);
                break;
            case MODE.RARE_CHANGE:
                RequestShopNavi((int)GameData.TRADE_TYPE.RARECARD_EXCHANGE_TICKET);
                break;
            case MODE.EVENT_CHANGE:
                RequestShopNavi((int)GameData.TRADE_TYPE.EVENTCARD_EXCHANGE_TICKET);
                break;
            case MODE.EVENT_REWARD:
                RequestShopNavi((int)GameData.TRADE_TYPE.EVENT_REWARD);
                break;
        }
        RequestItemBase();
        if (Singleton<UserStatus>.GetInstance().playerState == null)
        {
            req.RequestPlayerState(false);
        }
    }

    /// <summary>
    /// Requests the navi character for the shop's trade type. Nothing is sent when shopMenuList
    /// lacks that type.
    /// </summary>
    void RequestShopNavi(int _type)
    {
        UserStatus user = Singleton<UserStatus>.GetInstance();
        if (!user.shopMenuList.ContainsKey(_type))
        {
            return;
        }
        GameData.TradeMenu menu = user.shopMenuList[_type];
        MonoSingleton<RequestManager>.GetInstance().RequestGameNaviCharas((GameData.NAVI_CHARA_TYPE)menu.navi, false);
    }

    void RequestItemBase()
    {
        // Skips the request when the dictionary already exists. Otherwise it collects each base
        // item whose StdIdNum is 0. Example: a table of 4 ids where 2 report 0 requests those 2,
        // and all nonzero sends nothing.
        if (Singleton<UserStatus>.GetInstance().itemBaseDict != null)
        {
            return;
        }
        List<int> reqItemIds = new List<int>();
        for (int i = 0; i < StdId.baseItemTbl.Length; i++)
        {
            if (Singleton<UserStatus>.GetInstance().StdIdNum(StdId.baseItemTbl[i]) == 0)
                reqItemIds.Add(StdId.baseItemTbl[i]);
        }
        if (reqItemIds.Count == 0)
        {
            return;
        }

        MonoSingleton<RequestManager>.GetInstance().RequestItemBase(reqItemIds);
    }

    void OnDestroy()
    {

        // Clears the static sort-condition reference, so it does not outlive this scene.
        mMenuSortCondition.Uninit();
        mMenuSortCondition = null;

        m_menuBg.Uninit();
    }

    //auto playing
    IEnumerator setAutoPlay()
    {
        // Started from HOME_MAIN in auto-play mode. Random.value lies in 0 to 1 inclusive, so n
        // ranges 0 to 30 polling rounds one second apart.
        yield return new WaitForSeconds(1);
        int n = (int)(UnityEngine.Random.value * 30);
        for (int i = 0; i < n; i++)
        {
            GameObject tmpGO;
            // When the invite OK button appears, it clicks through the dialogs one second apart
            // and ends the coroutine, skipping the dungeon switch below.
            if ((tmpGO = GameObject.Find("HomeCall/Window/BtnOk")) != null)
            {
                //genki select
                GameObject.Find("HomeCall").GetComponent<MenuHomeCall>().OnClickOk();
                yield return new WaitForSeconds(1);

                //genki yes
                tmpGO = GameObject.Find("MenuCommonWindow");
                if (tmpGO != null)
                {
                    tmpGO.GetComponent<MenuCommonWindow>().OnClickBtn1();
                    yield return new WaitForSeconds(1);

                    //refrection accept
                    tmpGO = GameObject.Find("MenuCommonWindow");
                    if (tmpGO != null)
                    {
                        tmpGO.GetComponent<MenuCommonWindow>().OnClickBtn1();
                        yield return new WaitForSeconds(1);
                    }

                    //genki
                    GameObject.Find("HomeCall").GetComponent<MenuHomeCall>().OnClickOk();
                    yield return new WaitForSeconds(1);
                }

                //change part select
                GameObject.Find("HomeCall").GetComponent<MenuHomeCall>().Proceed();
                yield return new WaitForSeconds(1);

                //yes
                tmpGO = GameObject.Find("MenuCommonWindow");
                if (tmpGO != null)
                {
                    tmpGO.GetComponent<MenuCommonWindow>().OnClickBtn1();
                    yield return new WaitForSeconds(1);

                    //change part
                    GameObject.Find("HomeCall").GetComponent<MenuHomeCall>().Proceed();
                }
                yield break;
            }
            else
            {
                Dorbetor.Log.d("wait invited");
                yield return new WaitForSeconds(1);
            }
        }

        //open multi change window
        m_homeMain.PressOpenSubMenuDungeon();

        yield return new WaitForSeconds(1);
        m_homeMain.SetChangeMapMulti();

        m_homeMain.PressCloseSubMenuDungeon();

    }

    /// <summary>
    /// Returns on the first element in either case. Type 5 is returned, otherwise the result of
    /// searching that element's own views. A null or empty list returns null.
    /// </summary>
    PlayerData.StoryView getShowAdventure(List<PlayerData.StoryView> svs)
    {
        if (svs == null)
        {
            return null;
        }
        foreach (PlayerData.StoryView view in svs)
        {
            if (view.type == 5)
            {
                return view;
            }
            else
            {
                return this.getShowAdventure(view.views);
            }
        }
        return null;
    }
}
