/*
 * Drives the map screen as a per-frame state machine. Update switches on a STEP value, doing
 * one-time setup on the first frame a step is entered and polling on later frames, while m_mode
 * records which screen the connection steps should lead to: area list, dungeon list, category
 * frames, dungeon info, event page or ranking. Start reads one-shot start requests left in
 * UserStatus to pick the first world, area and mode. The LOGIN, CONNECT and CONNECT2 steps then
 * load server data through RequestManager and wait until GetIsRequesting turns false. UI buttons
 * call the public Set* methods, which only change m_step or m_mode, and the next Update reacts;
 * choosing a dungeon leads through EqSetSwitch to ActionSettings being filled and the matching or
 * adventure scene being loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapController : Base
{
    /// <summary>
    /// MODE is set by Start, the selection steps and SetReturn, and read by CONNECT2 to decide
    /// which data to request and which step to enter once loading finishes; its values start at
    /// STEP.NO (0), so AREA is 1 and the rest follow in order.
    /// </summary>
    public enum MODE
    {
        NO = (int)STEP.NO,
        AREA,
        DUNGEON,
        EVENT_WEBPAGE,
        MAP_FETCH_RANKING_DATA,
        DUNGEON_CATEGORY,
        INFO,
        
        MAX,
        
    };
    /// <summary>
    /// True while the chosen dungeon is one of the player's own MULTI or SPECIAL dungeons reached
    /// from the FRIEND world; getRealWid then swaps the world id, and WAIT_MATCHING copies the flag
    /// to UserStatus. DUNGEON_SEL clears it on every frame it runs.
    /// </summary>
    private bool mIsJoinMultiDungeon;
    MODE m_mode;
    public MODE Mode { get { return m_mode; } }
    STEP m_step;
    /// <summary>
    /// World 1 is used when neither a start request nor the player's singleStartingWid picks
    /// another world in Start.
    /// </summary>
    int m_worldId = 1;
    /// <summary>
    /// m_stepHis starts at STEP.NO and Start sets m_step to LOGIN, so the first Update after boot
    /// sees a change and runs LOGIN's entry code.
    /// </summary>
    STEP m_stepHis;
    /// <summary>
    /// Step to go back to when the total-info panel closes; SetOpenTotalInfo stores it, and
    /// TOTAL_INFO restores it and resets this field to NO.
    /// </summary>
    STEP m_stepCloseTotalInfo = STEP.NO;
    int m_areaId;
    public int areaId { get { return m_areaId; } }
    int m_dungeonId;
    public int dungeonId { get { return m_dungeonId; } }
    /// <summary>
    /// Recomputed from the current world and area on every read; the OPEN and SINGLE branches of
    /// SetSeqAction use it as the outer key into playerDungeons.
    /// </summary>
    public int dungeonLoc { get { return Quest.GetDungeonLoc(m_worldId, m_areaId); } }
    // reference
    public MapBg m_mapBg;
    public MapAreaSel m_areaSel;
    public MapBoostSel m_boostSel;
    public MapDungeonCategory m_dungeonCategory;
    public MapDungeonSel m_dungeonSel;
    // use per world-ids(GameData.WORLD_ID)
    MapDungeonInfo m_dungeonInfo;
    public MapDungeonInfo m_dungeonInfoSingle;
    public MapDungeonInfo m_dungeonInfoMulti;
    public MapFriendSel m_friendSel;
    public MapGhostSel m_ghostSel;
    public MapEvent m_mapEvent;
    public MenuTotalInfo m_totalInfo;
    public GameObject m_goSideDunSingle;
    public GameObject m_goSideDunMulti;
    public GameObject m_goSideDunMultiClosed;
    public GameObject m_goSideDunSp;
    public GameObject m_goSideDunSpClosed;
    public GameObject m_goSideDunJoin;
    public GameObject m_goSideDunJoinClosed;
    public GameObject m_goFocusBoost;


    /// <summary>
    /// Wraps the panel that shows an event page through WebGUI, together with its header close and
    /// return buttons and a gamepad select handler that closes it.
    /// </summary>
    public class EventWebview
    {
        private GameObject mRootGo;
        private GameObject mWvBtnReturnGo;
        private GameObject mWvBtnCloseGo;

        /// <summary>
        /// Looks up the two header buttons under the given root once, and starts with the panel and
        /// its return button hidden; the return button appears only when the page asks for it
        /// through WebGuiEnableBack.
        /// </summary>
        public EventWebview(Transform root)
        {
            mRootGo = root.gameObject;
            mWvBtnReturnGo = root.BrutalFind("Header/BtnReturn").gameObject;
            mWvBtnCloseGo = root.BrutalFind("Header/BtnClose").gameObject;
            mRootGo.SetActive(false);
            mWvBtnReturnGo.SetActive(false);
        }

        /// <summary>
        /// Activates the panel, points both header buttons at the caller's handlers and registers
        /// four functions the page can call. WebGuiClose and the gamepad select button both route
        /// through SetCloseCode, so page-driven and pad-driven closes run the same handler as a tap
        /// on the close button. Colliders are disabled here and only Hide enables them again, so
        /// every Show must be paired with a Hide.
        /// </summary>
        public void Show(string url, VoidDelegate btnCloseCb, VoidDelegate btnReturnCb,
                         WebGUI.callfromjs toDungeonSpCb, WebGUI.callfromjs toRankingCb)
        {
            mRootGo.SetActive(true);
            EventListener.Get(mWvBtnCloseGo).mOnClick = btnCloseCb;
            EventListener.Get(mWvBtnReturnGo).mOnClick = btnReturnCb;
            WebGUI.Init(url, Utility.GetWebRect(62f));
            WebGUI.addFunction("WebGuiClose", (ArrayList _arg) =>
            {
                SetCloseCode();
                return null;
            });
            WebGUI.addFunction("WebGuiToDungeonSp", toDungeonSpCb);
            WebGUI.addFunction("WebGuiToRanking", toRankingCb);
            // The page passes one integer argument: any nonzero value is logged as on, and the
            // button is shown only when the value is above zero, so 1 shows it and 0 hides it.
            WebGUI.addFunction("WebGuiEnableBack", (ArrayList _arg) =>
            {
                int onOff = (int)_arg[0];
                if (onOff != 0)
                    Dorbetor.Log.screen("Back button ON");
                else
                    Dorbetor.Log.screen("Back button OFF");
                if (mWvBtnReturnGo != null)
                    mWvBtnReturnGo.SetActive(onOff > 0);
                return null;
            });
            // Pushing an event, rather than setting one as Start does, layers the close action on
            // top of the map's own select handler; Hide removes it again by matching the
            // SetCloseCode callback.
            KeyboardGamepad.push(new KeyboardGamepad.Event
            {
                mSelectBtnCb = SetCloseCode,
            });
            KeyboardGamepad.EnablingColliders(false);
        }

        /// <summary>
        /// Sends OnClick to the close button, so whatever handler Show attached
        /// (EventWvCloseClicked in this controller) runs exactly as for a tap.
        /// </summary>
        void SetCloseCode() { mWvBtnCloseGo.SendMessage("OnClick"); }

        /// <summary>
        /// Undoes Show: colliders are re-enabled so map buttons work again, the handlers are
        /// cleared so stale callbacks cannot fire, WebGUI is torn down, the gamepad event is
        /// removed and the panel is hidden.
        /// </summary>
        public void Hide()
        {
            KeyboardGamepad.EnablingColliders(true);
            EventListener.Get(mWvBtnCloseGo).mOnClick = null;
            EventListener.Get(mWvBtnReturnGo).mOnClick = null;
            WebGUI.Destroy();
            KeyboardGamepad.removeEventContainsCb(SetCloseCode);
            mRootGo.SetActive(false);
        }

        /// <summary>
        /// The EVENT_WEBPAGE step polls this every frame to notice that the page has been closed.
        /// </summary>
        public bool activeSelf { get { return mRootGo.activeSelf; } }
    }
    /// <summary>
    /// Connecting indicator under the UI root, shown by SetDispIndicator while requests or
    /// downloads run or while m_enableConnect forces it on.
    /// </summary>
    private GameObject m_goConnect;
    private bool m_enableConnect;
    private EventWebview mEventWebview;

    /// <summary>
    /// Member order matters: Update sets HomeInfo.postponedPopup when the numeric value is 20 or
    /// more, which in this order covers EQ_SET_SWITCH and every step after it. Inserting or moving
    /// members before EQ_SET_SWITCH changes which steps postpone pop-ups.
    /// </summary>
    enum STEP
    {
        NO,

        LOGIN,
        CONNECT,
        CONNECT2,

        AREA_SEL,

        DUNGEON_CATEGORY,
        DUNGEON_SEL,
        DUNGEON_RESEL,
        DUNGEON_INFO,

        EVENT_WEBPAGE,
        EVENT_GO_QUEST,
        EVENT_GO_RANKING,
        
        BOOST_SEL,

        FRIEND_LIST_REQ,
        FRIEND_CALL,

        GHOST_LIST_REQ,
        GHOST_CALL,
        
        MAP_FETCH_RANKING_DATA,
        MAP_FETCH_RANKING_DATA2,
        MAP_RANKING,

        /// <summary>
        /// These steps are entered through SetNextStepCb, which EqSetSwitch receives when it is
        /// built; the WAIT cases in Update then finish starting the chosen dungeon.
        /// </summary>
        EQ_SET_SWITCH,
        EQ_SET_SWITCH_WAIT_BEGIN,
        EQ_SET_SWITCH_WAIT_JOIN_DATA,
        EQ_SET_SWITCH_WAIT_JOIN_WIN_CB,

        INFO_DIRECT,
        WAIT_JOIN_WIN_CB,
        WAIT_JOIN_DATA,
        WAIT_MATCHING,
        MATCHING_ERROR,
        RETURN_HOME,
        REDIR_2_FRIEND,

        TOTAL_INFO,
        
        MAX
    };

    List<int> m_userList = null;
    public MenuCommonTutorial m_tutorial;
    /// <summary>
    /// Set on the first DUNGEON_SEL entry, so the list tutorial is opened at most once per
    /// controller lifetime.
    /// </summary>
    bool m_isExecTutorial;

    public MenuHomeInfo m_HomeInfo;
    /// <summary>
    /// Objects shown only once the player's tutorialStep reaches the threshold checked in CONNECT2.
    /// </summary>
    public List<GameObject> m_closeInTutorialList;

    EqSetSwitch mEqSetSwitch;

    string m_loadSceneName;
    /// <summary>
    /// Both delays start at float.MaxValue, meaning nothing is pending. SetChangeAction and
    /// LoadLevel replace them with a time a fraction of a second ahead, after which Update and
    /// SetDispIndicator act on them.
    /// </summary>
    float mHomeCallDelay = float.MaxValue;
    float mNextSceneDelay = float.MaxValue;
    string mNextSceneName;
    /// <summary>
    /// Makes MATCHING_ERROR add the ticket to the black list only once per entry into that step.
    /// </summary>
    bool mBlackListAdded;
    /// <summary>
    /// Join entry chosen in the FRIEND world: DungeonSelOrCatDungeonSelected sets it, JoiningGameCb
    /// and WAIT_JOIN_DATA read it, and MATCHING_ERROR blacklists its ticket.
    /// </summary>
    Quest.DungeonJoin mTmpDungeonJoin;

    public GameObject m_goEffRoot;
    /// <summary>
    /// Loader of the current background effect, replaced on each new effect and dropped in
    /// OnDestroy.
    /// </summary>
    PrefabAssetCallBack m_effCb = null;

    /// <summary>
    /// Callback handed to EqSetSwitch so it can move this controller to a step passed as an int;
    /// the value is cast without a range check, so it must be a STEP member.
    /// </summary>
    private void SetNextStepCb(int nextStep)
    {
        m_step = (STEP)nextStep;
    }

    /// <summary>
    /// Wires the scene before Start runs. Each serialized reference left null in the inspector is
    /// looked up under MapPanel by name and then initialised. m_dungeonSel gets its title callback
    /// before Init and is initialised before its prefabs are copied to m_dungeonCategory.
    /// isReloadMap is raised here so that CONNECT2 clears cached map data on every fresh load of
    /// this scene.
    /// </summary>
    private void Awake()
    {
        Singleton<UserStatus>.GetInstance().isReloadMap = true;
        Dorbetor.Log.level(Dorbetor.Log.LEVEL.VERBOSE);
        Dorbetor.Log.w("MapController: " + gameObject.name);
        ArpgExtensions.GamepadInputInit(false);
        Input.multiTouchEnabled = false;
        Boot.Init();
        Transform rootTran = GameObject.Find("MapPanel").transform;
        if (m_HomeInfo == null)
        {
            m_HomeInfo = rootTran.BrutalFind("MapBg/Head/HomeInfo", true).GetComponent<MenuHomeInfo>();
        }

        // Banner taps go to ClickBanner, and the home-call window drives SetChangeAction,
        // IsForceConnect and HomeCallClosedCb, so those public methods can run between Update
        // calls.
        m_HomeInfo.clickBannerCb = ClickBanner;
        MenuHomeCall homeCall = rootTran.BrutalFind("HomeCall", true).GetComponent<MenuHomeCall>();
        homeCall.isForceConnectCb = IsForceConnect;
        homeCall.setChangeActionCb = SetChangeAction;
        homeCall.closeWinCb = HomeCallClosedCb;
        m_HomeInfo.Init();

        if (m_mapBg == null)
        {
            m_mapBg = rootTran.SafeFind("MapBg").GetSafeComponent<MapBg>();
        }
        if (m_areaSel == null)
        {
            m_areaSel = rootTran.SafeFind("MapAreaSel").GetSafeComponent<MapAreaSel>();
        }
        m_areaSel.Init();
        if (m_boostSel == null)
        {
            m_boostSel = rootTran.SafeFind("MapBoostSel").GetSafeComponent<MapBoostSel>();
        }
        m_boostSel.Init();
        if (m_dungeonSel == null)
        {
            m_dungeonSel = rootTran.SafeFind("MapDungeonSel").GetSafeComponent<MapDungeonSel>();
        }
        m_dungeonSel.mSetWorldTitleCb = m_mapBg.SetWorldTitle;
        m_dungeonSel.Init();
        m_dungeonCategory.Init();
        m_dungeonCategory.prefab = m_dungeonSel.prefab;
        m_dungeonCategory.prefabMulti = m_dungeonSel.prefabMulti;

        mEventWebview = new EventWebview(rootTran.BrutalFind("EventWebview", true));
    }

    /// <summary>
    /// Finishes the setup that depends on Awake, then works out where the map should open. The
    /// start requests in UserStatus are applied in a fixed order and later ones overwrite earlier
    /// ones: start world, then start dungeon (which jumps to INFO_DIRECT), then event-page area,
    /// then ranking area. Each is reset after use (to NO, 0 or -1) so reopening the map does not
    /// replay it.
    /// </summary>
    private void Start()
    {
        Transform rootTran = GameObject.Find("MapPanel").transform;
        m_dungeonInfoSingle.Init();
        m_dungeonInfoMulti.Init();
        if (m_friendSel == null)
        {
            m_friendSel = rootTran.SafeFind("MapFriendSel").GetSafeComponent<MapFriendSel>();
        }
        m_friendSel.Init();
        if (m_ghostSel == null)
        {
            m_ghostSel = rootTran.SafeFind("MapGhostSel").GetSafeComponent<MapGhostSel>();
        }
        m_ghostSel.Init();
        if (m_mapEvent == null)
        {
            m_mapEvent = rootTran.BrutalFind("MapEvent", true).GetComponent<MapEvent>();
        }
        m_mapEvent.Init();
        m_mapEvent.mapController = this;
        // EqSetSwitch keeps SetNextStepCb and the EQ_SET_SWITCH value; Update calls its Step every
        // frame and OnDestroy calls Uninit.
        mEqSetSwitch = new EqSetSwitch(rootTran.BrutalFind("EqSetSwitch", true),
            SetNextStepCb, (int)STEP.EQ_SET_SWITCH);

        Transform uiRoot = GameObject.Find("UI Root (2D)").transform;
        //インジゲーター
        Transform indicatorTran = Utility.FindChild(uiRoot, "Indicator");
        m_goConnect = indicatorTran.SafeFind("IndConnect").gameObject;
        m_goConnect.SetActive(false);
        MonoSingleton<CommonWindow>.GetInstance().Load();
        Singleton<TextResourceManager>.GetInstance().Load();
        //マップ描画モード
        m_mode = MODE.AREA;
        //起動ステップ
        m_step = STEP.LOGIN;
        //選択エリア情報
        Singleton<LocalSaveData>.GetInstance().Load();
        UserStatus userStatus = Singleton<UserStatus>.GetInstance();
        // A start-world value above NO means another scene asked the map to open inside a given
        // world.
        if ((int)userStatus.mMapStartWorldId > 0)
        {
            Quest.Dungeon dna;
            // For NORMAL_MAX the world and area come from the dungeon stored in ActionSettings;
            // any other world opens at its first area, e.g. world 3 gives area id 301 through
            // ReConstructAreaId.
            if (userStatus.mMapStartWorldId == GameData.WORLD_ID.NORMAL_MAX)
            {
                dna = ActionSettings.getDungeon();
                m_worldId = m_areaSel.selectedWorldId = dna.worldId;
                m_areaId = dna.areaId;
            }
            else
            {
                m_worldId = m_areaSel.selectedWorldId = (int)userStatus.mMapStartWorldId;
                m_areaId = MapController.ReConstructAreaId(m_worldId, 1);
            }
            userStatus.mMapStartWorldId = GameData.WORLD_ID.NO;
            // World ids above 90 open as category frames, all others as the dungeon list.
            if (90 < m_worldId)
                m_mode = MODE.DUNGEON_CATEGORY; // 村や特殊クエはカテゴリー（フレーム）表示になる
            else
                m_mode = MODE.DUNGEON;
            m_mapBg.SetBegin();
        }
        else
        {
            // Without a start world, a positive singleStartingWid picks the world, while the area
            // and the AREA mode stay at their defaults.
            int swid = 0;
            if (userStatus.playerState != null)
            {
                swid = userStatus.playerState.singleStartingWid;
            }
            if (0 < swid)
            {
                m_worldId = m_areaSel.selectedWorldId = swid;
            }
        }
        if (0 < userStatus.mMapStartDungeonId)
        {
            m_worldId = Quest.GetDungeonWorld(userStatus.mMapStartDungeonId);
            m_areaId = Quest.GetDungeonArea(userStatus.mMapStartDungeonId);
            m_dungeonId = userStatus.mMapStartDungeonId;
            userStatus.mMapStartDungeonId = 0;
            m_step = STEP.INFO_DIRECT;
        }
        if (0 < userStatus.mMapStartFromEventHpAreaId)
        {
            m_worldId = (int)GameData.WORLD_ID.SPECIAL;
            m_areaId = userStatus.mMapStartFromEventHpAreaId;
            userStatus.mMapStartFromEventHpAreaId = -1;
            m_mode = MODE.EVENT_WEBPAGE;
            m_mapBg.SetBegin();
        }
        if (0 < userStatus.mMapStartFromRankingAreaId)
        {
            m_worldId = (int)GameData.WORLD_ID.SPECIAL;
            m_areaId = userStatus.mMapStartFromRankingAreaId;
            userStatus.mMapStartFromRankingAreaId = -1;
            m_mode = MODE.MAP_FETCH_RANKING_DATA;
            m_mapBg.SetBegin();
        }
        // Side buttons start in their closed state; CONNECT opens each one once its content is
        // unlocked.
        m_goSideDunSingle.SetActive(false);
        m_goSideDunMulti.SetActive(false);
        m_goSideDunMultiClosed.SetActive(true);
        m_goSideDunSp.SetActive(false);
        m_goSideDunSpClosed.SetActive(true);
        m_goSideDunJoin.SetActive(false);
        m_goSideDunJoinClosed.SetActive(true);
        m_isExecTutorial = false;
        // BGM starts here only if boot has already finished; otherwise CONNECT starts it when it
        // first requests master data.
        if (Boot.isFinishedBoot())
        {
            SoundManager.GetInstance().PlayAb(SoundManager.KEY_BGM, SoundManager.VOL_BGM, "bgm_map01", true);
        }

        // Cached so the gamepad select callback SetReturnBtnCode can click the return button.
        mReturnBtnTran = m_mapBg.transform.BrutalFind("Head/ReturnPanel/BtnReturn", true);

        GamepadInput.Start(null);
        KeyboardGamepad.@set(new KeyboardGamepad.Event
        {
            mSelectBtnCb = SetReturnBtnCode,
        });
    }

    /// <summary>
    /// ワールドIDとエリア番号からエリアIDを組み立てる
    /// フレンド(1000)は 9900 + エリア番号
    /// </summary>
    public static int ReConstructAreaId(int wid, int aid)
    {
        // Worked values: world 3 with area 2 gives 302, and world 1000 with area 5 gives 9905.
        // Callers pass area number 1 to get the first area of a world.
        if (wid == 1000)
        {
            // フレンズ
            return 9900 + aid; //"99"
        }
        return wid * 100 + aid;
    }

    /// <summary>
    /// Only refreshes the ghost actors when the home-call window closes during ghost selection; in
    /// every other step the call does nothing.
    /// </summary>
    public void HomeCallClosedCb()
    {
        if (m_step == STEP.GHOST_CALL)
        {
            m_ghostSel.UpdateActor(true);
        }
    }

    /// <summary>
    /// Forces the connecting indicator on or off; SetDispIndicator shows the indicator while this
    /// flag is set, even when no request is running.
    /// </summary>
    public void IsForceConnect(bool toggle)
    {
        m_enableConnect = toggle;
    }
    
    /// <summary>
    /// Picks the next scene from the dungeon in ActionSettings, Adventure when it has a
    /// before-dungeon story and ActionMain otherwise, and schedules it half a second ahead through
    /// mHomeCallDelay. Open map panels are ended so they can close during that delay. Update
    /// performs the switch, and for ActionMain it also waits until MenuMatching reports a
    /// connection.
    /// </summary>
    public void SetChangeAction()
    {
        if (ActionSettings.getDungeon().enableBeforeAdv)
        {
            AdvController.m_dungeonId = ActionSettings.getDungeon().stdId;
            AdvController.m_advType = AdvData.TYPE.BEFORE_DUNGEON;
            m_loadSceneName = SceneName.Adventure.ToString();
        }
        else
        {
            m_loadSceneName = SceneName.ActionMain.ToString();
        }
        mHomeCallDelay = Time.time + 0.5f;
        if (m_areaSel.gameObject.activeSelf) m_areaSel.SetEnd();
        if (m_mapBg.gameObject.activeSelf) m_mapBg.SetEnd();
        if (m_friendSel.gameObject.activeSelf) m_friendSel.SetEnd();
        if (m_ghostSel.gameObject.activeSelf) m_ghostSel.SetEnd();
        if (m_dungeonSel.gameObject.activeSelf) m_dungeonSel.SetEnd();
        // Both info panels are ended unconditionally because m_dungeonInfo may point at either
        // one, or still be null.
        m_dungeonInfoSingle.SetEnd();
        m_dungeonInfoMulti.SetEnd();
    }

    /// <summary>
    /// Maps a banner action to navigation; several actions have empty cases and do nothing on this
    /// screen. Cases that only set m_step take effect on the next Update.
    /// </summary>
    public void ClickBanner(GameData.BANNER_ACTION _act, string _value)
    {
        switch (_act)
        {
            case GameData.BANNER_ACTION.NO:
                break;
            case GameData.BANNER_ACTION.GACHA:
                Dorbetor.Scene.LoadLevel(SceneName.Gacha.ToString());
                break;
            case GameData.BANNER_ACTION.SHOP:
                break;
            case GameData.BANNER_ACTION.SP_DUNGEON:
                m_areaSel.SetWorldSp();
                break;
            case GameData.BANNER_ACTION.WEB:
                Application.OpenURL(_value);
                break;
            case GameData.BANNER_ACTION.WEB_VIEW:
                string myUrl1 = _value;
                // The tokens [NoticeUrl] and [HelpUrl] in the banner value are replaced with the
                // configured URLs, and the total-info panel then opens with the result.
                myUrl1 = myUrl1.Replace("[NoticeUrl]", Utility.NoticeURL());
                myUrl1 = myUrl1.Replace("[HelpUrl]", Utility.HelpURL());
                Singleton<UserStatus>.GetInstance().totalInfoUrl = myUrl1;
                SetOpenTotalInfo();
                break;
            case GameData.BANNER_ACTION.MULTI_DUNGEON:
                m_areaSel.SetWorldMulti();
                break;
            case GameData.BANNER_ACTION.GROUP_CHAT:
                Singleton<UserStatus>.GetInstance().m_isMoveChat = true;
                Dorbetor.Scene.LoadLevel(SceneName.Friend.ToString());
                break;
            case GameData.BANNER_ACTION.LINE_INVITE:
                break;
            case GameData.BANNER_ACTION.LINE_WEB:
                string myUrl2 = _value;
                Application.OpenURL(myUrl2);
                break;
            case GameData.BANNER_ACTION.CP_PURCHASE:
                SetCpPurchase();
                break;
            case GameData.BANNER_ACTION.DUNGEON_INFO:
                int did = 0;
                // A non-numeric value is ignored. Otherwise the id is parked in UserStatus, and
                // INFO_DIRECT reads and clears it on entry, the same path Start uses for a start
                // dungeon.
                if (int.TryParse(_value, out did))
                {
                    Singleton<UserStatus>.GetInstance().mMapStartWorldId = GameData.WORLD_ID.NO;
                    Singleton<UserStatus>.GetInstance().mMapStartDungeonId = did;
                    m_step = STEP.INFO_DIRECT;
                }
                break;
            case GameData.BANNER_ACTION.TRADE_SPIRIT:
                break;
            case GameData.BANNER_ACTION.TRADE_CHANGE:
                break;
            case GameData.BANNER_ACTION.TRADE_ACCEPT:
                break;
            case GameData.BANNER_ACTION.MISSION:
                break;
            case GameData.BANNER_ACTION.FRIEND_DUNGEON:
                break;
            case GameData.BANNER_ACTION.TRAIN:
                break;
            case GameData.BANNER_ACTION.EVO:
                break;
            case GameData.BANNER_ACTION.ADDON:
                break;
            case GameData.BANNER_ACTION.PHARMACY:
                break;
            case GameData.BANNER_ACTION.MAGIC:
                break;
            case GameData.BANNER_ACTION.FRIEND:
                break;
            case GameData.BANNER_ACTION.PICKUP_USER:
                // Empty or non-numeric values are skipped; the detail reply arrives in
                // RequestFriendDetailCb.
                int resPlayerId = 0;
                if (!string.IsNullOrEmpty(_value) &&
                    int.TryParse(_value, out resPlayerId))
                {
                    MonoSingleton<RequestManager>.GetInstance().
                        RequestFriendDetail(RequestFriendDetailCb, resPlayerId);
                }
                break;
        }
    }
    
    /// <summary>
    /// Runs the step machine once per frame after boot. While the boost selector is shown
    /// everything else pauses, including the step bookkeeping. After the switch, EqSetSwitch is
    /// stepped, the indicator is refreshed and a pending SetChangeAction is carried out; cases that
    /// return early skip all of these for that frame.
    /// </summary>
    private void Update()
    {
        if (!Boot.isFinishedBoot())
        {
            return;
        }
        if (m_boostSel.isShown)
        {
            if (m_boostSel.IsDecide)
            {
                m_boostSel.SetEnd();
            }
            return;
        }
        bool inited = false;
        // inited is true only on the first frame of a step, so each case runs its setup once and
        // polls afterwards. Setting m_step to its current value does not re-run setup, but leaving
        // and coming back does, as TOTAL_INFO does.
        if (m_step != m_stepHis)
        {
            m_stepHis = m_step;
            inited = true;
            // For example, EQ_SET_SWITCH (20) and WAIT_MATCHING postpone pop-ups, while
            // MAP_RANKING (19) does not.
            m_HomeInfo.postponedPopup = (20 <= (int)m_step);
        }

        switch (m_step)
        {
            // Opens a dungeon's info panel directly, after Start or a DUNGEON_INFO banner. Entry
            // requests the world, area and dungeon data. Once all replies are in, it prepares the
            // list UI behind the info panel and hands over to LOGIN with mode INFO, so the usual
            // CONNECT and CONNECT2 path ends in DUNGEON_INFO.
            case STEP.INFO_DIRECT:
                if (inited)
                {
                    UserStatus bannerUs = Singleton<UserStatus>.GetInstance();
                    if (0 < bannerUs.mMapStartDungeonId)
                    {
                        m_worldId = Quest.GetDungeonWorld(bannerUs.mMapStartDungeonId);
                        m_areaId = Quest.GetDungeonArea(bannerUs.mMapStartDungeonId);
                        m_dungeonId = bannerUs.mMapStartDungeonId;
                        bannerUs.mMapStartDungeonId = 0;
                    }
                    RequestManager instance = MonoSingleton<RequestManager>.GetInstance();
                    instance.RequestPlayerWorlds();
                    // The FRIEND world has no areas of its own; its content comes from the MULTI
                    // and SPECIAL areas plus the join list.
                    if (m_worldId == (int)GameData.WORLD_ID.FRIEND)
                    {
                        instance.RequestPlayerAreas((int)GameData.WORLD_ID.MULTI, false, true);
                        instance.RequestPlayerAreas((int)GameData.WORLD_ID.SPECIAL, true, true);
                        instance.RequestPlayerDungeonJoins(m_worldId, 0, true);
                    }
                    else
                    {
                        instance.RequestPlayerAreas(m_worldId);
                    }
                    if (m_worldId != (int)GameData.WORLD_ID.SPECIAL)
                    {
                        instance.RequestPlayerAreas((int)GameData.WORLD_ID.SPECIAL);
                    }
                    // Ghosts are fetched only when none are cached yet and only for world ids from
                    // 90 up.
                    if (Singleton<UserStatus>.GetInstance().playerGhosts == null &&
                        m_worldId >= 90)
                    {
                        instance.RequestPlayerGhosts(0, 0, 0, true);
                    }
                    // 洞でもエリア情報からDungeonを取る
                    getDungeonList();
                }
                if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false)
                {
                    UserStatus us = Singleton<UserStatus>.GetInstance();
                    // Category worlds need their selected area taken from the loaded areas,
                    // because CONNECT2 and getDungeonList read m_dungeonCategory.selArea.
                    if (90 < m_worldId)
                    {
                        m_dungeonCategory.worldId = m_worldId;
                        m_dungeonCategory.selArea = us.playerAreas[m_worldId][m_areaId];
                    }
                    else
                    {
                        m_areaSel.selectedAreaId = m_areaId;
                        //UIへのデータセットはINFOで
                        m_areaSel.selectedAreaId = -1;
                    }
                    m_areaSel.selectedWorldId = m_worldId;
                    //UIへのデータセット
                    m_mapBg.SetData();
                    //背景画像セット
                    m_mapBg.SetAreaBg(m_worldId, m_areaId);
                    SetBgEffect(m_worldId, m_areaId);
                    //ワールド名を上のバーに表示
                    SetWorldTitle(m_worldId);
                    //UIへのデータセット
                    m_dungeonSel.SetBegin(false, m_worldId, m_areaId, true);
                    // Marks the target dungeon as selected in the list so that going back from the
                    // info panel shows it.
                    m_dungeonSel.m_list.SetSelected(m_worldId,
                        new Quest.Dungeon { areaId = m_areaId, id = m_dungeonId }, true);

                    m_step = STEP.LOGIN;
                    m_mode = MODE.INFO;
                    m_mapBg.SetBegin(); // level load通信中はGUI見えない
                }
                break;
            // LOGIN does no work of its own; entering it restarts the connection sequence, which
            // INFO_DIRECT relies on.
            case STEP.LOGIN:
                if (inited)
                {
                    m_step = STEP.CONNECT;
                }
                break;
            // The first time in a session, when master data is absent, every base request is
            // queued and BGM starts; later visits only refresh the current actor, basic data and
            // tutorial sequence. The step then waits for all replies before reading which content
            // is unlocked.
            case STEP.CONNECT:
                if (inited)
                {
                    RequestManager instance = MonoSingleton<RequestManager>.GetInstance();
                    if (!instance.GetIsEnableMasterData())
                    {
                        //通信
                        instance.RequestMasterData();
                        instance.RequestSeqTutorial();
                        instance.RequestPlayerBasic();
                        instance.RequestPlayerState();
                        instance.RequestPlayerActors();
                        instance.RequestCurrentActor();
                        instance.RequestTradeShopMenu();
                        instance.RequestActTutorial();
                        instance.RequestGetLookMissionState();
                        instance.RequestGetFlagsData();
                        if (!MonoSingleton<AppModuleScript>.Exists())
                        {
                            MonoSingleton<AppModuleScript>.GetInstance().initPurchase();
                        }
                        // ここでBGMを再生することにした
                        SoundManager.GetInstance().PlayAb(SoundManager.KEY_BGM, SoundManager.VOL_BGM, "bgm_map01", true);
                    }
                    else
                    {
                        //通信
                        instance.RequestCurrentActor(); // selectFriend2Data用
                        instance.RequestPlayerBasic(); // 昔のappId/appNo対応用
                        instance.RequestSeqTutorial();
                    }
                }
                // Each side button is switched to its open form only when its content is unlocked;
                // the single button has no closed variant to hide.
                if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false)
                {
                    if (Singleton<UserStatus>.GetInstance().GetIsOpenContent(GameData.SEQ_TUTORIAL_CONTENT.DUN_SINGLE))
                        m_goSideDunSingle.SetActive(true);
                    if (Singleton<UserStatus>.GetInstance().GetIsOpenContent(GameData.SEQ_TUTORIAL_CONTENT.DUN_MULTI))
                    {
                        m_goSideDunMulti.SetActive(true);
                        m_goSideDunMultiClosed.SetActive(false);
                    }
                    if (Singleton<UserStatus>.GetInstance().GetIsOpenContent(GameData.SEQ_TUTORIAL_CONTENT.DUN_SP))
                    {
                        m_goSideDunSp.SetActive(true);
                        m_goSideDunSpClosed.SetActive(false);
                    }
                    if (Singleton<UserStatus>.GetInstance().GetIsOpenContent(GameData.SEQ_TUTORIAL_CONTENT.DUN_JOIN))
                    {
                        m_goSideDunJoin.SetActive(true);
                        m_goSideDunJoinClosed.SetActive(false);
                    }
                    //レベルアップダイアログ起動時、ミッションバナーに反映するために、
                    //ミッションバナー表示より先にレベルアップダイアログを起動
                    m_HomeInfo.Show();
                    m_step = STEP.CONNECT2;
                }
                break;
            // Entry queues requests chosen by m_mode, and polling waits for them and then moves to
            // the step that shows that mode. EVENT_WEBPAGE and MAP_FETCH_RANKING_DATA modes are
            // set only by Start, and they fall back to the dungeon list when the area has no event
            // URL.
            case STEP.CONNECT2:
                if (inited)
                {
                    ArpgExtensions.UnlockTuts();
                    RequestManager instance = MonoSingleton<RequestManager>.GetInstance();
                    instance.RequestRarityTBox();
                    // isReloadMap is raised in Awake, so cached map data is cleared on each scene
                    // load before the new requests go out.
                    if (Singleton<UserStatus>.GetInstance().isReloadMap)
                    {
                        Singleton<UserStatus>.GetInstance().ClearMapData();
                    }
                    // Objects in m_closeInTutorialList are shown only once tutorialStep is at
                    // least 15 and are hidden below that.
                    bool dispAdd = Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep >= 15;
                    for (int i = 0; i < m_closeInTutorialList.Count; i++)
                    {
                        m_closeInTutorialList[i].SetActive(dispAdd);
                    }
                    //エリア内(のGacha)に未受取り情報を表示する値の取得
                    instance.RequestItemStock();
                    instance.RequestCardStock();
                    //通信
                    switch (m_mode)
                    {
                        case MODE.AREA:
                        case MODE.EVENT_WEBPAGE:
                        case MODE.MAP_FETCH_RANKING_DATA:
                        case MODE.DUNGEON_CATEGORY:
                            instance.RequestPlayerWorlds();
                            if (m_worldId == (int)GameData.WORLD_ID.FRIEND)
                            {
                                instance.RequestPlayerAreas((int)GameData.WORLD_ID.MULTI, false, true);
                                instance.RequestPlayerAreas((int)GameData.WORLD_ID.SPECIAL, true, true);
                                instance.RequestPlayerDungeonJoins(m_worldId, 0, true);
                            }
                            else
                            {
                                instance.RequestPlayerAreas(m_worldId);
                            }
                            if (m_worldId != (int)GameData.WORLD_ID.SPECIAL)
                            {
                                instance.RequestPlayerAreas((int)GameData.WORLD_ID.SPECIAL);
                            }
                            getDungeonList();
                            break;
                        case MODE.DUNGEON:
                            Dorbetor.Log.d("connect2;\nm_mode(" + m_mode + "), m_worldId(" + 
                                ((GameData.WORLD_ID)m_worldId) + "), m_areaId(" + m_areaId +
                                ")\t<color=red>real wid(" + 
                                ((GameData.WORLD_ID)(m_dungeonCategory.selArea == null ? -1 : m_dungeonCategory.selArea.worldId)) + 
                                "), aid(" + (m_dungeonCategory.selArea == null ? -1 : m_dungeonCategory.selArea.id) + ")</color>");
                            getDungeonList();
                            break;
                        // INFO mode needs only the current world's areas and dungeons; the other
                        // modes go through getDungeonList, which also handles the FRIEND world.
                        case MODE.INFO:
                            instance.RequestPlayerAreas(m_worldId);
                            instance.RequestPlayerDungeons(m_worldId, m_areaId,
                                Quest.WorldId2QuestStartMode(m_worldId));
                            break;
                    }
                }
                if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false)
                {
                    switch (m_mode)
                    {
                        case MODE.AREA:
                            m_step = STEP.AREA_SEL;
                            break;
                        case MODE.DUNGEON_CATEGORY:
                            // 洞はFrameリストで表示
                            m_step = STEP.DUNGEON_CATEGORY;
                            break;
                        case MODE.DUNGEON:
                            m_step = STEP.DUNGEON_SEL;
                            break;
                        case MODE.INFO:
                            m_step = STEP.DUNGEON_INFO;
                            break;
                        case MODE.EVENT_WEBPAGE:
                        case MODE.MAP_FETCH_RANKING_DATA:
                            UserStatus us = Singleton<UserStatus>.GetInstance();
                            // The selected area is taken from the freshly loaded areas by world
                            // and area id, and its eventUrl decides whether the event page or
                            // ranking comes next.
                            m_dungeonCategory.selArea = us.playerAreas[m_worldId][m_areaId];
                            if (string.IsNullOrEmpty(m_dungeonCategory.selArea.eventUrl))
                            {
                                m_step = STEP.DUNGEON_SEL;
                            }
                            else
                            {
                                if (m_mode == MODE.EVENT_WEBPAGE)
                                    m_step = STEP.EVENT_WEBPAGE;
                                else if (m_mode == MODE.MAP_FETCH_RANKING_DATA)
                                    m_step = STEP.MAP_FETCH_RANKING_DATA;
                            }
                            //背景画像セット
                            m_mapBg.SetData();
                            m_mapBg.SetAreaBg(m_worldId, m_areaId);
                            SetBgEffect(m_worldId, m_areaId);
                            m_mapBg.SetBegin();
                            break;
                    }
                }
                break;
            // Shows the area map with the world buttons. Choosing an area reconnects in DUNGEON or
            // DUNGEON_CATEGORY mode. Switching to another world only reloads that world's area map
            // in AREA mode. Back and home buttons are handled by SetReturn and SetGoHome.
            case STEP.AREA_SEL:
                if (inited)
                {
                    //ワールド選択可能
                    WorldBtnToggle(true);
                    //UIへのデータセット
                    m_mapBg.SetData();
                    //画面表示
                    m_mapBg.SetBegin();
                    m_areaSel.SetData(m_worldId);
                    //背景画像セット
                    m_mapBg.SetAreaBg("menu_bg_system");
                    //ワールド名を上のバーに表示
					SetWorldTitle(0);
                }
                if (0 < m_areaSel.selectedAreaId)
                {
                    m_worldId = m_areaSel.selectedWorldId;
                    m_areaId = m_areaSel.selectedAreaId;
                    m_areaSel.SetEnd();
                    if (90 < m_worldId)
                        m_mode = MODE.DUNGEON_CATEGORY; // 村や特殊クエはカテゴリー（フレーム）表示になる
                    else
                        m_mode = MODE.DUNGEON;
                    m_step = STEP.CONNECT;
                }
                else if (0 < m_areaSel.selectedWorldId &&
                    m_areaSel.selectedWorldId != m_worldId)
                {
                    m_areaSel.HideMap();
                    m_worldId = m_areaSel.selectedWorldId;
                    m_areaId = m_areaSel.selectedAreaId;
                    m_mode = MODE.AREA;
                    m_step = STEP.CONNECT;
                }
                break;
            // Shows the category frames for world ids above 90 and polls the category's machine
            // state. While it is Activated, the step reacts to an area picked in the area
            // selector, a frame picked (selArea) or a dungeon picked directly. Once it is
            // Deactivated, the step goes to DUNGEON_RESEL if an area is pending, or home
            // otherwise.
            case STEP.DUNGEON_CATEGORY:
                if (inited)
                {
                    WorldBtnToggle(true);
                    m_mapBg.SetData();
					//背景画像セット
					m_mapBg.SetAreaBg(m_worldId, m_areaId);
					SetBgEffect(m_worldId, m_areaId);
                    //ワールド名を上のバーに表示
                    SetWorldTitle(m_worldId);
					//カテゴリーレイアウト
                    m_dungeonCategory.worldId = m_worldId;
                    m_dungeonCategory.Activate();

                    // With AutoPlay set, the scripted click-through in setAutoPlay starts on each
                    // entry to this step.
                    if (Singleton<UserStatus>.GetInstance().AutoPlay)
                    {
                        StartCoroutine(setAutoPlay());
                    }
                }

                if (m_dungeonCategory.machineState == MonoBhvEx.MachineState.Activated)
                {
                    // Deactivating here and returning lets a later frame see Deactivated and move
                    // to DUNGEON_RESEL; the early return also skips the end-of-Update work for
                    // this frame.
                    if (0 < m_areaSel.selectedAreaId)
                    {
                        //ダンジョンセレクト画面なしにAreaSelectに戻る
                        m_dungeonCategory.Deactivate();
                        return;
                    }
                    else
                    {
                        Quest.Area areas = m_dungeonCategory.selArea;
                        if (areas != null)
                        {
                            m_dungeonCategory.Deactivate();
                            // An area without an event URL goes straight to its quest list; an
                            // area with one goes to the ranking data first.
                            if (string.IsNullOrEmpty(areas.eventUrl))
                            {
                                m_step = STEP.EVENT_GO_QUEST;
                            }
                            else
                            {
                                m_step = STEP.MAP_FETCH_RANKING_DATA;
                            }
                        }
                        // 以下、洞・走にてダンジョンを直接選択した際
                        if (-1 < m_dungeonCategory.selDungeonId &&
                            0 < m_dungeonCategory.selDungeonId)
                        {
                            // In the FRIEND world, a dungeon from the join list opens the
                            // equipment-set view first, and the step passed second leads on to
                            // JoiningGameCb.
                            bool openEqSet = false;
                            if (DungeonSelOrCatDungeonSelected(m_dungeonCategory.selDungeonId,
                                                               m_dungeonCategory.joinMultiWorldId,
                                                               ref openEqSet))
                            {
                                m_dungeonCategory.Deactivate();
                                if (openEqSet)
                                {
                                    StartEqSetView();
                                    mEqSetSwitch.Show((int)STEP.DUNGEON_CATEGORY,
                                                      (int)STEP.EQ_SET_SWITCH_WAIT_JOIN_WIN_CB,
                                                      mTmpDungeonJoin.dungeon);
                                }
                            }
                        }
                    }
                }
                else if (m_dungeonCategory.machineState == MonoBhvEx.MachineState.Deactivated)
                {
                    if (0 < m_areaSel.selectedAreaId)
                    {
                        m_step = STEP.DUNGEON_RESEL;
                    }
                    else
                    {
                        SetStepGoHome();
                    }
                }
                break;
            // Builds the page address by appending the area's eventUrl to the notice URL and opens
            // the web view. Once the view is hidden, the step returns to the category, unless a
            // page callback has already moved m_step elsewhere.
            case STEP.EVENT_WEBPAGE:
                if (inited)
                {
                    Quest.Area areas = m_dungeonCategory.selArea;
                    string url = Utility.NoticeURL() + areas.eventUrl;
                    mEventWebview.Show(url, EventWvCloseClicked, EventWvCloseClicked,
                                       EventWvToDungeonSpClicked, EventWvToRankingClicked);
                }
                if(!mEventWebview.activeSelf) m_step = STEP.DUNGEON_CATEGORY;
                break;
            case STEP.EVENT_GO_QUEST:
                // Completes in one frame: takes the selected area, switches to DUNGEON mode and
                // restarts the connection sequence to load that area's dungeons.
                Quest.Area area = m_dungeonCategory.selArea;
                m_areaId = area.id;
                m_mode = MODE.DUNGEON;
                m_step = STEP.CONNECT;
                break;
            case STEP.EVENT_GO_RANKING:
                m_step = STEP.MAP_FETCH_RANKING_DATA;
                break;
            // Shows the dungeon list and, once per controller, the list tutorial for the current
            // world. The tutorial's arrow is enabled only when its focus matches this world (for
            // example, focus DUN_SOLO with a world id under 90), and the same flag is given to the
            // category view.
            case STEP.DUNGEON_SEL:
                if (inited)
                {
                    WorldBtnToggle(true);
                    m_mapBg.SetData();
					//背景画像セット
					m_mapBg.SetAreaBg(m_worldId, m_areaId);
					SetBgEffect(m_worldId, m_areaId);
                    if (!m_isExecTutorial)
                    {
                        switch ((GameData.WORLD_ID)m_worldId)
                        {
                            case GameData.WORLD_ID.MULTI:
                                m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.DUNGEON_MULTI_LIST);
                                break;
                            case GameData.WORLD_ID.SPECIAL:
                                m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.DUNGEON_SP_LIST);
                                break;
                            case GameData.WORLD_ID.FRIEND:
                                m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.DUNGEON_JOIN_LIST);
                                break;
                            default:
                                m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.DUNGEON_SINGLE_LIST);
                                break;
                        }
                        m_isExecTutorial = true;
                    }
                    bool enableArrow = false;
                    if (m_tutorial.tutorial != null)
                    {
                        GameData.SEQ_TUTORIAL_FOCUS foc = m_tutorial.tutorial.focus;
                        if ((foc == GameData.SEQ_TUTORIAL_FOCUS.DUN_SOLO && m_worldId < 90) ||
                            (foc == GameData.SEQ_TUTORIAL_FOCUS.DUN_MULTI && m_worldId == (int)GameData.WORLD_ID.MULTI) ||
                            (foc == GameData.SEQ_TUTORIAL_FOCUS.DUN_SP && m_worldId == (int)GameData.WORLD_ID.SPECIAL) ||
                            (foc == GameData.SEQ_TUTORIAL_FOCUS.DUN_JOIN && m_worldId == (int)GameData.WORLD_ID.FRIEND))
                        {
                            enableArrow = true;
                        }
                    }
                    Dorbetor.Log.d("request ghost list for multi-dungeon");
                    // Ghosts are re-requested on every entry to this step, whatever the world.
                    MonoSingleton<RequestManager>.GetInstance().RequestPlayerGhosts(0, 0, 0, true);
                    m_dungeonCategory.enableArrow = enableArrow;
                    m_dungeonSel.SetBegin(enableArrow, m_worldId, m_areaId);
                }
                // Reset on every frame while the list is shown; DungeonSelOrCatDungeonSelected
                // raises it again when a join-list pick turns out to be the player's own multi
                // dungeon.
                mIsJoinMultiDungeon = false;
                if (0 < m_areaSel.selectedAreaId)
                {
                    m_step = STEP.DUNGEON_RESEL;
                    m_dungeonSel.SetEnd();
                    return;
                }
                else
                {
                    bool openEqSet = false;
                    if (DungeonSelOrCatDungeonSelected(m_dungeonSel.selectedId,
                                                       m_dungeonSel.joinMultiWorldId,
                                                       ref openEqSet))
                    {
                        m_dungeonSel.SetEnd();
                        if (openEqSet)
                        {
                            StartEqSetView();
                            mEqSetSwitch.Show((int)STEP.DUNGEON_SEL,
                                              (int)STEP.EQ_SET_SWITCH_WAIT_JOIN_WIN_CB,
                                              mTmpDungeonJoin.dungeon);
                        }
                    }
                }
                break;
            // Waits until the dungeon list has closed, then applies the area chosen in the area
            // selector. It clears the background effect and resets the selector's area to -1 so
            // the choice is not applied twice. It then reconnects in category mode for world ids
            // above 90, and in AREA mode otherwise.
            case STEP.DUNGEON_RESEL:
                if (m_dungeonSel.gameObject.activeSelf == false &&
                0 < m_areaSel.selectedAreaId)
                {
                    m_worldId = m_areaSel.selectedWorldId;
                    m_areaId = m_areaSel.selectedAreaId;
                    m_areaSel.SetEnd();
                    m_step = STEP.CONNECT;
                    m_areaSel.selectedAreaId = -1;
                    SetBgEffect((string)null, true);
                    if (90 < m_worldId)
                        m_mode = MODE.DUNGEON_CATEGORY; // 村や特殊クエはカテゴリー（フレーム）表示になる
                    else
                        m_mode = MODE.AREA;
                }
                break;
            // On entry, the real world (MULTI or SPECIAL for joined dungeons) is used to find the
            // dungeon and pick the matching info panel. After that the panel's act value is
            // polled, and each handled action ends the panel and moves on.
            case STEP.DUNGEON_INFO:
                if (inited)
                {
                    WorldBtnToggle(false);
                    int wid = getRealWid();
                    int loc = Quest.GetDungeonLoc(wid, m_areaId);
                    int sid = Quest.GetDungeonStdId(wid, m_areaId, m_dungeonId);
                    Quest.Dungeon rqsDungeon = Singleton<UserStatus>.GetInstance().playerDungeons[loc][sid];
                    m_dungeonInfo = rqsDungeon.hasMeetingRoom ? m_dungeonInfoMulti : m_dungeonInfoSingle;
                    //UIへのデータセット
                    m_mapBg.SetData();
                    m_dungeonInfo.SetBegin(m_worldId, m_dungeonSel.selectedAreaId,
                                           dungeonId, mIsJoinMultiDungeon,
                                           m_dungeonSel.joinMultiWorldId);
                }
                switch (m_dungeonInfo.act)
                {
                    case MapDungeonInfo.ACT.NO:
                        break;
                    case MapDungeonInfo.ACT.DECIDE:
                        m_dungeonInfo.SetEnd();
                        m_areaId = m_dungeonInfo.areaId;
                        // HACK: 本当 MapDungeonInfoのdecideCb
                        int jmwid = mIsJoinMultiDungeon ? (int)GameData.WORLD_ID.MULTI : m_worldId;
                        int jloc = Quest.GetDungeonLoc(jmwid, m_areaId);
                        int jsid = Quest.GetDungeonStdId(jmwid, m_areaId, m_dungeonId);
                        Dorbetor.Log.e("info.decideCb;\nloc(" + jloc + "), stdId(" + jsid + ")" +
                        ", m_worldId(" + ((GameData.WORLD_ID)m_worldId) +
                        "), joinMultiWid(" + ((GameData.WORLD_ID)jmwid) +
                        "), m_areaId(" + m_areaId + ")" +
                        ", m_dungeonId(" + m_dungeonId + ")");
                        Quest.Dungeon jdungeon = Singleton<UserStatus>.GetInstance().playerDungeons[jloc][jsid];
                        // Towers skip friend calling: SetNoFriendCall sends an empty friend list
                        // and then starts the same OPEN flow.
                        if (jdungeon.dungeonType == GameData.DUNGEON_TYPE.TOWER)
                        {
                            SetNoFriendCall();
                        }
                        else
                        {
                            SetSeqAction(Matching.ConnectType.OPEN);
                        }
                        break;
                    case MapDungeonInfo.ACT.FRIEND_CALL:
                        m_dungeonInfo.SetEnd();
                        m_step = STEP.FRIEND_LIST_REQ;
                        break;
                    case MapDungeonInfo.ACT.GHOST_CALL:
                        m_dungeonInfo.SetEnd();
                        m_step = STEP.GHOST_LIST_REQ;
                        break;
                    case MapDungeonInfo.ACT.MAP_EVENT:    // 第二期イベントダンジョンの場合はここに入ってこない
                        m_dungeonInfo.SetEnd();
                        m_step = STEP.MAP_FETCH_RANKING_DATA;
                        break;
                }
                break;
            // Entry activates the boost selector; while its isShown is true, Update returns before
            // reaching this case. A decision ends it and reloads through CONNECT.
            case STEP.BOOST_SEL:
                if (inited)
                    m_boostSel.gameObject.SetActive(true);
                if (m_boostSel.IsDecide)
                {
                    m_step = STEP.CONNECT;
                    m_boostSel.SetEnd();
                }
                break;
            // Requests the adventure buddy list and waits for the reply before the friend selector
            // opens.
            case STEP.FRIEND_LIST_REQ:
                if (inited)
                {
                    MonoSingleton<RequestManager>.GetInstance().RequestAdventureBuddies();
                }
                if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false)
                {
                    m_step = STEP.FRIEND_CALL;
                }
                break;
            case STEP.FRIEND_CALL:
                if (inited)
                {
                    m_friendSel.EventSetActiveFalse();
                    m_friendSel.Show();

                    PlayerData.DispGachaMessage = false;
                }
                // IsDecide is cleared after handling so one decision opens one window. With
                // friends selected, the confirm window calls SetFriendCall on confirm; with none,
                // a notice asks the player to choose.
                if (m_friendSel.IsDecide)
                {
                    if (0 < m_friendSel.selectFriendList.Count)
                    {
                        SetWindowSelFriendCall();
                    }
                    else
                    {
                        //友達が選択されていないとき
                        MonoSingleton<CommonWindow>.GetInstance().Open("MapCnfShortFriend");
                    }
                    m_friendSel.IsDecide = false;
                }
                break;
            // The ghost list is fetched for the exact world, area and dungeon before the ghost
            // selector opens.
            case STEP.GHOST_LIST_REQ:
                if (inited)
                {
                    MonoSingleton<RequestManager>.GetInstance().RequestPlayerGhosts(m_worldId, m_areaId, dungeonId, true);
                }
                if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false)
                {
                    m_step = STEP.GHOST_CALL;
                }
                break;
            case STEP.GHOST_CALL:
                if (inited)
                {
                    m_ghostSel.Show(m_worldId, m_areaId, dungeonId);
                    //招待者一覧をクリア
                    Singleton<UserStatus>.GetInstance().mInitMapInviteFrndIds = null;
                    PlayerData.DispGachaMessage = true;
                }
                if (m_ghostSel.IsDecide)
                {
                    // Exactly one ghost must be chosen; zero or more than one opens a notice
                    // instead of starting the dungeon.
                    if (m_ghostSel.selectFriendLen == 1)
                    {
                        SetSeqAction(Matching.ConnectType.SINGLE);
                    }
                    else
                    {
                        MonoSingleton<CommonWindow>.GetInstance().Open("MapCnfShortGhost");
                    }
                    m_ghostSel.IsDecide = false;
                }
                break;
            // Ranking data is fetched in two rounds, event data first and then rewards, list and
            // user data, because the second batch is queued only after the first has fully
            // completed.
            case STEP.MAP_FETCH_RANKING_DATA:
                if (inited)
                {
                    RequestManager instance = MonoSingleton<RequestManager>.GetInstance();
                    instance.RequestRankingEventData();
                }
                if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false)
                {
                    m_step = STEP.MAP_FETCH_RANKING_DATA2;
                }
                break;
            case STEP.MAP_FETCH_RANKING_DATA2:
                if (inited)
                {
                    RequestManager instance = MonoSingleton<RequestManager>.GetInstance();
                    instance.RequestRankingRewardList();
                    instance.RequestRankingListData();
                    instance.RequestRankingUserData();
                }
                if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false)
                {
                    m_step = STEP.MAP_RANKING;
                }
                break;
            // Shows the event panel for the selected category area and returns to the category
            // once that panel starts deactivating; the area id string is built only for the log
            // line.
            case STEP.MAP_RANKING:
                if (inited)
                {
                    Quest.Area ara = m_dungeonCategory.selArea;
                    int wid = ara.worldId;
                    int aid = ara.id;
                    UserStatus us = Singleton<UserStatus>.GetInstance();
                    string strMsg = string.Empty;
                    foreach (Quest.Area ar in us.playerAreas[wid].Values)
                        strMsg += ar.id + ", ";
                    Debug.Log("<color=yellow>info.eventCb</color>; wid(" + m_worldId +
                    "/" + ((GameData.WORLD_ID)m_worldId) +
                    "), joinMultiWid(" + wid + "/" + ((GameData.WORLD_ID)wid) +
                    "), aid(" + aid + ")\n" + strMsg);
                    m_mapEvent.area = m_dungeonCategory.selArea;
                    m_mapEvent.Activate();
                }
                if (m_mapEvent.machineState == MonoBhvEx.MachineState.Deactivating)
                {
                    m_step = STEP.DUNGEON_CATEGORY;
                }
                break;
            case STEP.WAIT_JOIN_WIN_CB:
                break;
            // Once requests are done and matching has a connection, counts a try on the joined
            // dungeon, drops the temporary join and starts the action scene.
            case STEP.WAIT_JOIN_DATA:
                if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false
                    && MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION)
                {
                    Dorbetor.Log.i("Set dungeon at join.");
                    mTmpDungeonJoin.dungeon.nbTry++;
                    mTmpDungeonJoin = null;
                    MenuMatching.SetActionScene();
                }
                break;
            // Creates the matching menu once and forces the indicator on. When matching is
            // connected and no request is pending, it records the play flag for this world type,
            // passes the join flag to UserStatus and starts the action scene. The world type comes
            // from getRealWid, so joined multi dungeons count as MULTI or SPECIAL.
            case STEP.WAIT_MATCHING:
                if (inited)
                {
                    MenuMatching.Create(SceneName.Map.ToString());
                    m_enableConnect = true;
                }
                if (MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION
                    && MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false)
                {
                    int wid = getRealWid();
                    switch ((GameData.WORLD_ID)wid)
                    {
                        case GameData.WORLD_ID.MULTI:
                            Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_DUN_MULTI);
                            break;
                        case GameData.WORLD_ID.SPECIAL:
                            Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_DUN_SPECIAL);
                            break;
                        case GameData.WORLD_ID.FRIEND:
                            Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_DUN_JOIN);
                            break;
                        default:
                            Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_DUN_SINGLE);
                            break;
                    }
                    Singleton<UserStatus>.GetInstance().mIsJoinMultiDungeon = mIsJoinMultiDungeon;
                    MenuMatching.SetActionScene();
                    m_enableConnect = false;
                }
                break;
            // Adds the failed join's ticket to the black list once per entry, skipping a null join
            // and tickets already listed; the step stays put until m_step is changed elsewhere.
            case STEP.MATCHING_ERROR:
                if (inited)
                {
                    mBlackListAdded = false;
                }
                if (!mBlackListAdded)
                {
                    UserStatus userStatus = Singleton<UserStatus>.GetInstance();
                    if (mTmpDungeonJoin != null &&
                        !userStatus.DungeonJoinsBlackList.Contains(mTmpDungeonJoin.ticketId))
                        userStatus.DungeonJoinsBlackList.Add(mTmpDungeonJoin.ticketId);
                    mBlackListAdded = true;
                }
                break;

            // Ends every map panel on entry, then waits until all report hidden and the category
            // is deactivated or was never activated. It then clears the effects and loads the
            // Friend scene in chat mode.
            case STEP.REDIR_2_FRIEND:
                if (inited)
                {
                    // チャットをフルスクリーンにしたので、画面遷移を追加
                    m_dungeonSel.SetEnd();
                    m_dungeonCategory.Deactivate();
                    m_areaSel.SetEnd();
                    m_mapBg.SetEnd();
                }
                if (m_areaSel.isHidden && m_mapBg.isHidden && m_dungeonSel.isHidden &&
                    (m_dungeonCategory.machineState == MonoBhvEx.MachineState.Deactivated ||
                    m_dungeonCategory.machineState == MonoBhvEx.MachineState.Inited))
                {
                    if (EndEffect())
                    {
                        Singleton<UserStatus>.GetInstance().m_isMoveChat = true;
                        Dorbetor.Scene.LoadLevel(SceneName.Friend.ToString());
                    }
                }
                break;

            // Polled every frame; because EndEffect always returns true, the Menu scene loads on
            // the first frame the area selector and background are hidden and the category is
            // inactive.
            case STEP.RETURN_HOME:
                if (inited)
                {
                    // ボタンを連続して押された時のことを考えてWorldを選べなくしてから元へ戻る
                    m_areaSel.SetEnd();
                    m_mapBg.SetEnd();
                }
                MonoBhvEx.MachineState curDungState = m_dungeonCategory.machineState;
                if (m_areaSel.isHidden && m_mapBg.isHidden &&
                    (curDungState == MonoBhvEx.MachineState.Deactivated ||
                    curDungState == MonoBhvEx.MachineState.Inited))
                {
                    if (EndEffect())
                    {
                        Dorbetor.Scene.LoadLevel(SceneName.Menu.ToString());
                    }
                }
                break;

            // These steps run their action on every frame they are current; _SetSeqAction and
            // JoiningGameCb both change m_step or load a scene, so each normally runs once.
            case STEP.EQ_SET_SWITCH_WAIT_JOIN_DATA:
                _SetSeqAction(ActionSettings.matchingType);
                break;

            case STEP.EQ_SET_SWITCH_WAIT_JOIN_WIN_CB:
                JoiningGameCb();
                break;

            case STEP.EQ_SET_SWITCH_WAIT_BEGIN:
                _SetSeqAction(ActionSettings.matchingType);
                break;
            // Shows the total-info panel on entry and, once it is hidden, returns to the step
            // saved by SetOpenTotalInfo. Returning counts as a step change, so that step's entry
            // code runs again.
            case STEP.TOTAL_INFO:
                if (inited)
                {
                    m_totalInfo.gameObject.SetActive(true);
                }
                else
                {
                    if (!m_totalInfo.gameObject.activeSelf)
                    {
                        m_step = m_stepCloseTotalInfo;
                        m_stepCloseTotalInfo = STEP.NO;
                    }
                }
                break;
            default:
                break;
        }

        // EqSetSwitch is stepped every frame, after the step switch has run.
        mEqSetSwitch.Step();
        
        // The indicator and any delayed scene load are checked only once a step is set.
        if (m_step != STEP.NO)
        {
            SetDispIndicator();
        }
        
        // After the half-second delay, ActionMain starts only once matching is connected, and any
        // other scene loads directly; the delay is not reset here, so the check repeats every
        // frame until the scene changes.
        if (mHomeCallDelay < Time.time)
        {
            if (m_loadSceneName.CompareTo(SceneName.ActionMain.ToString()) == 0)
            {
                if (MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION)
                    MenuMatching.SetActionScene();
            }
            else
            {
                Dorbetor.Scene.LoadLevel(m_loadSceneName);
            }
        }
    }

    /// <summary>
    /// ワールドの違いを統一して情報を取る 
    /// </summary>
    private void getDungeonList()
    {
        // The category's selected area takes precedence over m_worldId, so an area picked in a
        // category world is loaded under its own world. FRIEND requests MULTI dungeons with its
        // own argument set plus the join list.
        RequestManager instance = MonoSingleton<RequestManager>.GetInstance();
        int wid = m_worldId;
        if (m_dungeonCategory.selArea != null)
        {
            wid = m_dungeonCategory.selArea.worldId;
        }
        if (wid == (int)GameData.WORLD_ID.FRIEND)
        {
            instance.RequestPlayerDungeons((int)GameData.WORLD_ID.MULTI,
                m_areaId, 2, false, true);
            instance.RequestPlayerDungeonJoins(wid, 0, true);
        }
        else
        {
            // The start mode is still derived from m_worldId, not from the area's world.
            instance.RequestPlayerDungeons(wid, m_areaId,
                Quest.WorldId2QuestStartMode(m_worldId));
        }
    }

    /// <summary>
    /// 選択しているダンジョンのワールドIDを通常のマルチにして返す
    /// </summary>
    private int getRealWid()
    {
        // Examples: when not joining, m_worldId is returned; when joining with joinMultiWorldId
        // SPECIAL, SPECIAL is returned; when joining with any other value, MULTI is returned.
        int wid = m_worldId;
        if (mIsJoinMultiDungeon)
        {
            if (m_dungeonSel.joinMultiWorldId == (int)GameData.WORLD_ID.SPECIAL)
            {
                wid = m_dungeonSel.joinMultiWorldId;
            }
            else
            {
                wid = (int)GameData.WORLD_ID.MULTI;
            }
        }
        return wid;
    }

    /// <summary>
    /// ワールドIDを通常のワールドIDに変更する
    /// </summary>
    /// <param name="wid"></param>
    private void validateWid(ref int wid)
    {
        // FRIEND areas are looked up under MULTI in playerAreas; every other id passes through
        // unchanged.
        if (wid == (int)GameData.WORLD_ID.FRIEND)
        {
            wid = (int)GameData.WORLD_ID.MULTI;
        }
    }

    /// <summary>
    /// 選択されたダンジョンがフレンドかそうでないかでTrue or False
    /// </summary>
    /// <param name="selId">ダンジョンのId</param>
    /// <param name="joinMultiWorldId">選択されたのがシングルかマルチフレンドかを区別するためのId</param>
    /// <returns></returns>
    private bool DungeonSelOrCatDungeonSelected(int selId, int joinMultiWorldId, ref bool openEqSet)
    {
        // Returns false and changes nothing when selId is 0 or below, and outside the FRIEND world
        // any positive id goes straight to DUNGEON_INFO. In FRIEND, the id is first searched among
        // the player's own MULTI or SPECIAL dungeons of the current area, and a hit opens the info
        // panel as a joined multi dungeon. Otherwise the join-list entry with that dungeon id goes
        // into mTmpDungeonJoin (null when none matches), and openEqSet asks the caller to show the
        // equipment-set view.
        bool ret = false;
        if (0 < selId)
        {
            m_dungeonId = selId;
            Dorbetor.Log.e("find dungeon by the selected idx;" +
                "\nm_dungeonId(" + m_dungeonId + "), m_worldId(" +
                ((GameData.WORLD_ID)m_worldId) +
                "), joinMultiWorldId(" + ((GameData.WORLD_ID)m_dungeonSel.joinMultiWorldId) + ")");
            if (m_worldId == (int)GameData.WORLD_ID.FRIEND)
            {
                UserStatus userStatus = Singleton<UserStatus>.GetInstance();
                bool joinedMatch = false;
                // PlayerDungeonに格納されているマルチダンジョンに入っている場合, シングルと同じ詳細表示
                if (joinMultiWorldId ==
                            (int)GameData.WORLD_ID.MULTI ||
                    joinMultiWorldId ==
                            (int)GameData.WORLD_ID.SPECIAL)
                {
                    int joinLoc = Quest.GetDungeonLoc(joinMultiWorldId,
                                                     m_areaId);
                    Dorbetor.Log.e("dungeonLoc(" + joinLoc + "), dungeonId(" + dungeonId + ")");
                    if (userStatus.playerDungeons.ContainsKey(joinLoc))
                    {
                        // The dictionary values are copied to a list and scanned linearly for the
                        // selected dungeon id.
                        List<Quest.Dungeon> joinDungeons = userStatus.playerDungeons[joinLoc].Values.ToList();
                        for (int pdIdx = 0, pdIdxMax = joinDungeons.Count; pdIdx < pdIdxMax; pdIdx++)
                        {
                            if (joinDungeons[pdIdx].id == m_dungeonId)
                            {
                                joinedMatch = true;
                                ret = true;
                                m_mode = MODE.INFO;
                                mIsJoinMultiDungeon = true;
                                m_step = STEP.DUNGEON_INFO;
                                break;
                            }
                        }
                    }
                }
                if (!joinedMatch)
                {
                    mTmpDungeonJoin = null;
                    for (int pdIdx = 0, pdIdxMax = userStatus.playerDungeonJoins.Count; pdIdx < pdIdxMax; pdIdx++)
                    {
                        Quest.DungeonJoin isCurrentDJ = userStatus.playerDungeonJoins[pdIdx];
                        if (m_dungeonId == isCurrentDJ.dungeon.id)
                        {
                            mTmpDungeonJoin = isCurrentDJ;
                            break;
                        }
                    }
                    ret = true;
                    openEqSet = true;
                }
            }
            else
            {
                ret = true;
                m_mode = MODE.INFO;
                m_step = STEP.DUNGEON_INFO;
            }
        }
        return ret;
    }

    private void SetWaitMatchingOnError()
    {
        m_step = STEP.DUNGEON_INFO;
    }

    private void SetWaitMatchingJoinOnError()
    {
        m_step = STEP.DUNGEON_SEL;
    }

    /// <summary>
    /// With false, all four world buttons are hidden. With true, the current world's own button is
    /// hidden and the other three are placed at offsets 170, -10 and -190 in that order; in MULTI,
    /// for example, single gets 170, join gets -10 and special gets -190. Single worlds fall to the
    /// default case and hide the single button.
    /// </summary>
    private void WorldBtnToggle(bool toggle)
    {
        //画面帰りなどでリセット
        if (toggle == false)
        {
            m_mapBg.SetActiveBtnSingle(false);
            m_mapBg.SetActiveBtnMulti(false);
            m_mapBg.SetActiveBtnSp(false);
            m_mapBg.SetActiveBtnJoin(false);
        }
        else
        {
            float btnMargin = 170.0f;
            float btnMarginMulti = -10.0f;
            float btnMarginSp = -190.0f;
            switch ((GameData.WORLD_ID)m_worldId)
            {
                case GameData.WORLD_ID.SPECIAL:
                    m_mapBg.SetActiveBtnSingle(true, btnMargin);
                    m_mapBg.SetActiveBtnMulti(true, btnMarginMulti);
                    m_mapBg.SetActiveBtnJoin(true, btnMarginSp);
                    m_mapBg.SetActiveBtnSp(false);
                    break;
                case GameData.WORLD_ID.MULTI:
                    m_mapBg.SetActiveBtnSingle(true, btnMargin);
                    m_mapBg.SetActiveBtnMulti(false);
                    m_mapBg.SetActiveBtnJoin(true, btnMarginMulti);
                    m_mapBg.SetActiveBtnSp(true, btnMarginSp);
                    break;
                case GameData.WORLD_ID.FRIEND:  // フレンド
                    m_mapBg.SetActiveBtnSingle(true, btnMargin);
                    m_mapBg.SetActiveBtnMulti(true, btnMarginMulti);
                    m_mapBg.SetActiveBtnJoin(false);
                    m_mapBg.SetActiveBtnSp(true, btnMarginSp);
                    break;
                default:
                    m_mapBg.SetActiveBtnSingle(false);
                    m_mapBg.SetActiveBtnMulti(true, btnMargin);
                    m_mapBg.SetActiveBtnJoin(true, btnMarginMulti);
                    m_mapBg.SetActiveBtnSp(true, btnMarginSp);
                    break;
            }
        }
    }

    /// <summary>
    /// Prepares ActionSettings for joining another player's room: the joined dungeon with a counted
    /// try, no user list, JOIN matching, cleared invites and CPUs, and the join's ticket id. It
    /// then waits for matching. mTmpDungeonJoin must already be set, as
    /// DungeonSelOrCatDungeonSelected does before the equipment-set view opens.
    /// </summary>
    private void JoiningGameCb()
    {
        Quest.Dungeon dungeon = mTmpDungeonJoin.dungeon;
        dungeon.nbTry++;
        ActionSettings.setDungeon(dungeon);
        ActionSettings.setUserList(null);
        ActionSettings.matchingType = Matching.ConnectType.JOIN;
        ActionSettings.clearInviteDatas();
        ActionSettings.clearCpuDatas();
        ActionSettings.ticketId = mTmpDungeonJoin.ticketId;

        m_step = STEP.WAIT_MATCHING;
    }

    /// <summary>
    /// Clears the list selection and the dungeon id, then shows the dungeon list again.
    /// </summary>
    private void NotJoiningGameCb()
    {
        m_dungeonSel.ResetSelected();
        m_dungeonId = 0;
        m_step = STEP.DUNGEON_SEL;
    }

    #region CommonUserStatus Methods
    /// <summary>
    /// Fills the shared player-detail window; every button handler below only dismisses it, and the
    /// close handler does nothing, so from the map the window is view-only.
    /// </summary>
    private void RequestFriendDetailCb(PlayerData.Detail playerDetail)
    {
        MonoSingleton<CommonUserStatus>.GetInstance().
             SetData(playerDetail, new PlayerDetailBtnCb(CommonUserStatusCloseCb),
                                   new PlayerDetailBtnCb(CancelBtnCb),
                                   new PlayerDetailBtnCb(ChatBtnCb),
                                   new PlayerDetailBtnCb(FriendRequestingBtnCb),
                                   new PlayerDetailBtnCb(LimitReachedBtnCb),
                                   new PlayerDetailBtnCb(UnfriendBtnCb),
                                   new PlayerDetailBtnCb(YesBtnsCb),
                                   new PlayerDetailBtnCb(NoBtnsCb),
                                   null);
    }
    private void CancelBtnCb(PlayerData.Detail playerDetail)
    {
        MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
    }
    private void ChatBtnCb(PlayerData.Detail playerDetail)
    {
        MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
    }
    private void FriendRequestingBtnCb(PlayerData.Detail playerDetail)
    {
        MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
    }
    private void LimitReachedBtnCb(PlayerData.Detail playerDetail)
    {
        MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
    }
    private void UnfriendBtnCb(PlayerData.Detail playerDetail)
    {
        MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
    }
    private void YesBtnsCb(PlayerData.Detail playerDetail)
    {
        MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
    }
    private void NoBtnsCb(PlayerData.Detail playerDetail)
    {
        MonoSingleton<CommonUserStatus>.GetInstance().Dismiss();
    }
    private void CommonUserStatusCloseCb(PlayerData.Detail playerDetail)
    {
    }
    #endregion

    Transform mReturnBtnTran;
    /// <summary>
    /// Registered in Start as the gamepad select callback; it sends OnClick to the map's return
    /// button so the pad runs the same handler as a tap.
    /// </summary>
    public void SetReturnBtnCode()
    {
        mReturnBtnTran.SendMessage("OnClick");
    }
    /// <summary>
    /// 戻るボタン
    /// マップ内(multi...などのワールドにいるとき場所によって戻る先が違う)
    /// </summary>
    public void SetReturn()
    {
        // Back navigation. It is ignored while a request is running, and an open boost selector is
        // closed first with nothing else done. Otherwise each step moves one level up, mostly by
        // ending its panel and reconnecting in the parent mode; steps that are not listed only
        // trigger the return-button effect.
        if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
        {
            return;
        }
        if (m_boostSel.isShown)
        {
            m_boostSel.SetEnd();
            return;
        }
        switch (m_step)
        {
            case STEP.AREA_SEL:
                if (!m_areaSel.isMapTexReady)
                {
                    return;
                }
                if (m_areaSel.isAreaSelEvActive)
                {
                    return;
                }
                SetStepGoHome();
                break;
            case STEP.DUNGEON_CATEGORY:
                if (m_dungeonCategory.machineState == MonoBhvEx.MachineState.Activated)
                {
                    m_dungeonCategory.Deactivate();
                }
                break;
            case STEP.DUNGEON_SEL:
                m_dungeonSel.SetEnd();
                // Category worlds go back either to the frames for a normal area, at the world's
                // first area (world 95 gives 9501), or to the ranking panel when the area has an
                // event URL.
                if (90 < m_worldId)
                {
                    Quest.Area areas = m_dungeonCategory.selArea;
                    // 通常の洞はワンステップでメインマップに戻る
                    if (string.IsNullOrEmpty(areas.eventUrl))
                    {
                        m_mode = MODE.DUNGEON_CATEGORY;
                        m_areaId = MapController.ReConstructAreaId(m_worldId, 1);
                        m_step = STEP.CONNECT;
                    }
                    else
                    {
                        m_step = STEP.MAP_RANKING;
                    }
                }
                else
                {
                    // Normal worlds clear the background effect and reconnect in AREA mode at the
                    // world's first area.
                    m_mode = MODE.AREA;
                    SetBgEffect((string)null, true);
                    m_areaId = MapController.ReConstructAreaId(m_worldId, 1);
                    m_step = STEP.CONNECT;
                }
                break;
            case STEP.DUNGEON_INFO:
                // Going back from the info panel reloads the dungeon list through CONNECT.
                m_dungeonInfo.SetEnd();
                m_mode = MODE.DUNGEON;
                m_step = STEP.CONNECT;
                break;
            case STEP.EVENT_WEBPAGE:
                EventWvCloseClicked(null);
                break;
            case STEP.MAP_RANKING:
                m_mapEvent.Deactivate();
                break;
            case STEP.BOOST_SEL:
                m_boostSel.SetEnd();
                m_step = STEP.CONNECT;
                break;

            case STEP.FRIEND_LIST_REQ:
                break;
            case STEP.FRIEND_CALL:
                // The friend selector is ended only when it reports not active; otherwise this
                // back press does nothing here.
                if (!m_friendSel.isActive())
                {
                    m_friendSel.SetEnd();
                    m_step = STEP.DUNGEON_INFO;
                }
                break;

            case STEP.GHOST_LIST_REQ:
                m_step = STEP.DUNGEON_INFO;
                break;
            case STEP.GHOST_CALL:
                m_ghostSel.SetEnd();
                m_step = STEP.DUNGEON_INFO;
                break;

            // Hides the equipment-set view and pauses gamepad navigation until the next view,
            // without changing m_step here.
            case STEP.EQ_SET_SWITCH:
                mEqSetSwitch.Hide();
                KeyboardGamepad.DisableTillNextView();
                break;
            default:
                break;
        }
        m_mapBg.SetEnableBtnReturnEff();
    }

    /// <summary>
    /// Gamepad input stays disabled until the next view, so a repeated press cannot act during the
    /// trip home.
    /// </summary>
    void SetStepGoHome()
    {
        m_step = STEP.RETURN_HOME;
        KeyboardGamepad.DisableTillNextView();
    }

    /// <summary>
    /// Homeに帰るボタン
    /// </summary>
    public void SetGoHome()
    {
        // Same guards as SetReturn. Each listed step then ends its own panel, and its background
        // effect where one is shown, and enters RETURN_HOME, which loads the Menu scene once the
        // panels are hidden. Unlisted steps, such as the connection and matching steps, ignore the
        // button.
        if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
        {
            return;
        }
        if (m_boostSel.isShown)
        {
            m_boostSel.SetEnd();
            return;
        }

        switch (m_step)
        {
            case STEP.AREA_SEL:
                if (!m_areaSel.isMapTexReady)
                {
                    return;
                }
                if (m_areaSel.isAreaSelEvActive)
                {
                    return;
                }
                SetStepGoHome();
                break;
            case STEP.MAP_RANKING:
                m_mapEvent.Deactivate();
                SetBgEffect((string)null, true);
                SetStepGoHome();
                break;
            case STEP.DUNGEON_CATEGORY:
                m_dungeonCategory.Deactivate(true);
                SetBgEffect((string)null, true);
                SetStepGoHome();
                break;
            case STEP.DUNGEON_SEL:
                m_dungeonSel.SetEnd();
                SetBgEffect((string)null, true);
                SetStepGoHome();
                break;
            case STEP.DUNGEON_INFO:
                // Both info panels are ended because m_dungeonInfo may point at either one.
                m_dungeonInfoSingle.SetEnd();
                m_dungeonInfoMulti.SetEnd();
                SetStepGoHome();
                break;
            case STEP.BOOST_SEL:
                m_boostSel.SetEnd();
                SetStepGoHome();
                break;

            case STEP.FRIEND_LIST_REQ:
                SetStepGoHome();
                break;
            case STEP.FRIEND_CALL:
                m_friendSel.SetEnd();
                SetStepGoHome();
                break;

            case STEP.GHOST_LIST_REQ:
                SetStepGoHome();
                break;
            case STEP.GHOST_CALL:
                m_ghostSel.SetEnd();
                SetStepGoHome();
                break;

            case STEP.EQ_SET_SWITCH:
                mEqSetSwitch.Hide();
                SetStepGoHome();
                break;
            default:
                break;
        }
        m_mapBg.SetEnableBtnReturnEff();
    }

    /// <summary>
    /// ブーストボタンが押下された
    /// </summary>
    public void SetBtnBoost()
    {
        // Opens the boost selector only when the player holds at least one boost item; otherwise a
        // notice window opens. While the selector is shown, Update pauses the step machine.
        Dorbetor.Log.i("Click Boost");

        // ブーストアイテムを持っているかチェック
        List<ItemData> ds = Singleton<UserStatus>.GetInstance().CategorisedItemStock(ItemData.TYPE.BOOST, ItemData.TYPE.BOOST);
        if (ds.Count == 0)
        {
            MonoSingleton<CommonWindow>.GetInstance().Open("MapNoBoostItem");
            return;
        }

        m_boostSel.SetBegin();
        //マップ画面を不透明にしたのでボタンエフェクトも必要
        m_mapBg.SetEnableBtnBoostEff();

        if (m_goFocusBoost != null)
        {
            m_goFocusBoost.SetActive(false);
        }
    }

    /// <summary>
    /// フレンドを召喚するをタッチ
    /// </summary>
    public void SetFriendCall()
    {
        // Sends the selected friend ids and continues with the INVITE flow.
        MonoSingleton<RequestManager>.GetInstance().RequestOrderFriendCall(m_friendSel.selectFriendList);
        SetSeqAction(Matching.ConnectType.INVITE);
    }
    /// <summary>
    /// 招待する友人を未選択の場合にダンジョンへ進む
    /// </summary>
    public void SetNoFriendCall()
    {
        // Sends an empty friend-call list and then starts the OPEN flow; DUNGEON_INFO uses this
        // for towers.
        MonoSingleton<RequestManager>.GetInstance().RequestOrderFriendCall(new List<int>());
        SetSeqAction(Matching.ConnectType.OPEN);
    }

    /// <summary>
    /// フレンドコール確認用のウィンドウを開く
    /// </summary>
    private void SetWindowSelFriendCall()
    {
        // Opens the confirm window with SetFriendCall as its confirm handler, then puts the chosen
        // friends' names in front of the window's own body text. At most four names are listed,
        // each looked up in both the friend list and the map-invite friend list; the rest are
        // given as a count. For example, six selected friends give four names plus a count of 2.
        int maxFriendShow = 4;

        CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();
        UserStatus us = Singleton<UserStatus>.GetInstance();
        cw.Open("MapSelFriendCall", SetFriendCall);
        string bodyAddStr = string.Empty;
        List<int> selectFriendList = m_friendSel.selectFriendList;
        List<PlayerData.Friend> playerFriends = us.playerFriends;
        List<PlayerData.Friend> initMapInvFrnds = us.mInitMapInvtFrndFrnds;
        int max = selectFriendList.Count;
        if (max > maxFriendShow)
        {
            max = maxFriendShow;
        }
        for (int select = 0; select < max; select++)
        {
            for (int friendIdx = 0, friendMax = playerFriends.Count; friendIdx < friendMax; friendIdx++)
            {
                if (playerFriends[friendIdx].id == selectFriendList[select])
                {
                    bodyAddStr += playerFriends[friendIdx].name + "さん[br]";
                }
            }
            if (initMapInvFrnds != null)
            {
                for (int friendIdx = 0, friendMax = initMapInvFrnds.Count; friendIdx < friendMax; friendIdx++)
                {
                    if (initMapInvFrnds[friendIdx].id == selectFriendList[select])
                    {
                        bodyAddStr += initMapInvFrnds[friendIdx].name + "さん[br]";
                    }
                }
            }
        }
        if (max < selectFriendList.Count)
        {
            bodyAddStr += "他、" + (selectFriendList.Count - max) + "名";
        }
        bodyAddStr += cw.GetBodyStr();
        cw.SetBodyStr(bodyAddStr);
    }

    /// <summary>
    /// Resolves the dungeon for the chosen match type from playerDungeons and opens the
    /// equipment-set view for it. Two step values are passed: the step this flow starts from and
    /// the EQ_SET_SWITCH_WAIT step that continues it. INVITE and SINGLE first take the area from
    /// the info panel; INVITE resolves the world through getRealWid, while OPEN and SINGLE use
    /// dungeonLoc. The stored matching type is read back by the WAIT steps.
    /// </summary>
    private void SetSeqAction(Matching.ConnectType _type)
    {
        ActionSettings.matchingType = _type;
        Quest.Dungeon dungeon = null;
        switch (_type)
        {
            case Matching.ConnectType.INVITE:
                //間違ってマップに戻ってきたときにChackMarkを表示させないように。
                //普段指の選択でEndでチェックマークをクリアしていたが、タイミングを変更して削除。
                if (m_friendSel.endAvailable)
                {
                    m_friendSel.SetEnd();
                }
                m_areaId = m_dungeonInfo.areaId; // HACK: 他と違い直に代入
                int flWid = getRealWid();
                int flLoc = Quest.GetDungeonLoc(flWid, m_areaId);
                int flSid = Quest.GetDungeonStdId(flWid, m_areaId, m_dungeonId);
                Dorbetor.Log.e("openEqWin(" + _type + ");\nloc(" + flLoc +
                    "), stdId(" + flSid + "), m_worldId(" + ((GameData.WORLD_ID)m_worldId) +
                    "), joinMultiWid(" + ((GameData.WORLD_ID)flWid) +
                    "), m_areaId(" + m_areaId + ")" +
                    ", m_dungeonId(" + m_dungeonId + ")\nus.playerDungeons(" +
                    (Singleton<UserStatus>.GetInstance().playerDungeons == null ? 
                    "null" : Singleton<UserStatus>.GetInstance().playerDungeons.Count.ToString()) + ")");
                dungeon = Singleton<UserStatus>.GetInstance().playerDungeons[flLoc][flSid];
                mEqSetSwitch.Show((int)STEP.FRIEND_CALL,
                                  (int)STEP.EQ_SET_SWITCH_WAIT_JOIN_DATA,
                                  dungeon);
                StartEqSetView();
                break;

            case Matching.ConnectType.OPEN:
                int soloSid = Quest.GetDungeonStdId(m_worldId, m_areaId, m_dungeonId);
                Dorbetor.Log.e("openEqWin(" + _type + ");\nloc(" + dungeonLoc + "), stdId(" + soloSid + "), m_worldId("
                + ((GameData.WORLD_ID)m_worldId) + "), m_areaId(" + m_areaId + "), m_dungeonId(" + m_dungeonId
                + ")\nus.playerDungeons(" + (Singleton<UserStatus>.GetInstance().playerDungeons == null ? 
                "null" : Singleton<UserStatus>.GetInstance().playerDungeons.Count.ToString())+ ")");
                dungeon = Singleton<UserStatus>.GetInstance().playerDungeons[dungeonLoc][soloSid];
                mEqSetSwitch.Show((int)STEP.DUNGEON_INFO,
                                  (int)STEP.EQ_SET_SWITCH_WAIT_JOIN_DATA,
                                  dungeon);
                StartEqSetView();
                break;

            case Matching.ConnectType.SINGLE:
                m_ghostSel.SetEnd();
                m_areaId = m_dungeonInfo.areaId; // HACK: 他と違い直に代入
                int ghSid = Quest.GetDungeonStdId(m_worldId, m_areaId, m_dungeonId);
                Dorbetor.Log.e("openEqWin(" + _type + ");\nloc(" + dungeonLoc + "), stdId(" + ghSid + "), m_worldId("
                + ((GameData.WORLD_ID)m_worldId) + "), m_areaId(" + m_areaId + "), m_dungeonId(" + m_dungeonId
                + ")\nus.playerDungeons(" + (Singleton<UserStatus>.GetInstance().playerDungeons == null ? 
                "null" : Singleton<UserStatus>.GetInstance().playerDungeons.Count.ToString()) + ")");
                dungeon = Singleton<UserStatus>.GetInstance().playerDungeons[dungeonLoc][ghSid];
                mEqSetSwitch.Show((int)STEP.GHOST_CALL,
                                  (int)STEP.EQ_SET_SWITCH_WAIT_BEGIN,
                                  dungeon);
                StartEqSetView();
                break;
        }
    }
    /// <summary>
    /// The first call registers a gamepad view listing the equipment-set buttons and the map header
    /// buttons it may move between; later calls restart that existing view.
    /// </summary>
    private void StartEqSetView()
    {
        KeyboardGamepad.ViewIds vid = KeyboardGamepad.ViewIds.EQ_SET_SWITCH_START;
        if (!KeyboardGamepad.ViewExist(vid))
        {
            Transform mapBgTran = GameObject.Find("MapBg").transform;
            Transform headTran = mapBgTran.BrutalFind("Head");
            Transform eqSetWrapTran = mEqSetSwitch.rootTran.BrutalFind("Wrapper");
            KeyboardGamepad.StartAView(vid, new Collider[] {
                eqSetWrapTran.BrutalFind("CloseBtn").collider,
                eqSetWrapTran.BrutalFind("RightBtn").collider,
                eqSetWrapTran.BrutalFind("SubmitBtn").collider,
                eqSetWrapTran.BrutalFind("LeftBtn").collider,
                headTran.BrutalFind("HomeBtn").collider,
                headTran.BrutalFind("HomeInfo/Boost/BtnBoost").collider,
                headTran.BrutalFind("ReturnPanel/BtnReturn").collider
            });
        }
        else
        {
            KeyboardGamepad.RestartExistView(vid);
        }
    }

    // ゴーストのランダム取得
    private List<PlayerData.Friend> GetRandomGhostFriends()
    {
        // Picks min(count, 3) distinct ghosts by drawing random indices and rejecting repeats: 5
        // ghosts give 3 distinct picks, 2 ghosts give both in random order, and 0 give an empty
        // list. Unity's integer Random.Range excludes its upper bound, so every drawn index is
        // valid.
        List<PlayerData.Friend> retGhosts = new List<PlayerData.Friend>();
        var playerGhosts = Singleton<UserStatus>.GetInstance().playerGhosts;
        var lenPlayerGhosts = playerGhosts.Count;
        var num = Mathf.Min(lenPlayerGhosts, 3);
        if (num == 0) return retGhosts;
        var ghIds = new List<int>();
        do
        {
            var idx = UnityEngine.Random.Range(0, lenPlayerGhosts);
            var is_add = true;
            for (int i = 0, iMax = ghIds.Count; i < iMax; i++)
            {
                if (ghIds[i] == idx)
                {
                    is_add = false;
                    break;
                }
            }
            if (is_add)
            {
                ghIds.Add(idx);
            }
        } while (ghIds.Count < num);
        for (int i = 0, iMax = ghIds.Count; i < iMax; i++)
        {
            retGhosts.Add(playerGhosts[ghIds[i]]);
        }
        return retGhosts;
    }
    /// <summary>
    /// Finishes a dungeon start after the equipment-set view. It looks up the dungeon and fills
    /// ActionSettings with the dungeon, the user id list and invite or CPU data according to the
    /// match type. It then counts a try and either loads the pre-dungeon Adventure scene or waits
    /// for matching.
    /// </summary>
    private void _SetSeqAction(Matching.ConnectType _type)
    {
        m_areaId = m_dungeonInfo.areaId; // HACK: 他と違い直に代入
        int wid = getRealWid();
        int loc = Quest.GetDungeonLoc(wid, m_areaId);
        int sid = Quest.GetDungeonStdId(wid, m_areaId, m_dungeonId);
        Dorbetor.Log.e("set action dungeon;\nloc(" + loc + "), stdId(" + sid + ")" +
        ", m_worldId(" + ((GameData.WORLD_ID)m_worldId) +
        ") joinMultiWid(" + ((GameData.WORLD_ID)wid) +
        "), m_areaId(" + m_areaId + ")" +
        ", m_dungeonId(" + m_dungeonId + ")\nus.playerDungeons(" +
        (Singleton<UserStatus>.GetInstance().playerDungeons == null ? "null" : 
        Singleton<UserStatus>.GetInstance().playerDungeons.Count.ToString()) + ")");
        Quest.Dungeon rqsDungeon = Singleton<UserStatus>.GetInstance().playerDungeons[loc][sid];
        List<int> ids = new List<int>();
        switch (_type)
        {
            case Matching.ConnectType.INVITE:
                ActionSettings.setInviteDatas(m_friendSel.selectFriendDataList);
                ids = m_friendSel.selectFriendList;
                ActionSettings.setCpuDatas(GetRandomGhostFriends());
                break;
            case Matching.ConnectType.OPEN:
                // 塔は、ソロでもCPUダミー入っているので対人でもないので除く
                if (rqsDungeon.dungeonType == GameData.DUNGEON_TYPE.TOWER &&
                    m_worldId == (int)GameData.WORLD_ID.SPECIAL)
                {
                    // For towers in SPECIAL the matching type becomes SINGLE while the OPEN data
                    // path continues, so invites are still cleared and random ghosts still fill
                    // the CPU slots.
                    ActionSettings.matchingType = Matching.ConnectType.SINGLE;
                }
                ActionSettings.clearInviteDatas();
                //フレンドマルチ以外はCPUプレイヤーを強制で持ってくる
                List<PlayerData.Friend> cpuFriend = GetRandomGhostFriends();
                // The random ghosts fill the CPU slots, and their ids make up the user list.
                for (int i = 0; i < cpuFriend.Count; i++)
                {
                    ids.Add(cpuFriend[i].id);
                }
                ActionSettings.setCpuDatas(cpuFriend);
                break;
            case Matching.ConnectType.SINGLE:
                ActionSettings.clearInviteDatas();
                //選択されたゴーストを格納
                List<PlayerData.Friend> ghostDatasList = m_ghostSel.selectFriendDataList;
                for (int k = 0; k < ghostDatasList.Count; k++)
                {
                    ids.Add(ghostDatasList[k].id);
                }
                ActionSettings.setCpuDatas(ghostDatasList);
                break;
        }
        rqsDungeon.nbTry++;
        ActionSettings.setDungeon(rqsDungeon);
        ActionSettings.setUserList(ids);
        if (rqsDungeon.enableBeforeAdv)
        {
            AdvController.m_dungeonId = rqsDungeon.stdId;
            AdvController.m_advType = AdvData.TYPE.BEFORE_DUNGEON;
            Dorbetor.Scene.LoadLevel(SceneName.Adventure.ToString());
        }
        else
        {
            m_step = STEP.WAIT_MATCHING;
        }
    }
    /// <summary>
    /// ワールド名を上のバーに表示する
    /// </summary>
    private void SetWorldTitle(int _worldId)
    {
        // Ids 1 to 89 show the single title, and MULTI, FRIEND and SPECIAL show their own titles.
        // The FRIEND test reads the m_worldId field, so the call with 0 from AREA_SEL shows the
        // join title while the current world is FRIEND. Any other id uses the area selector's
        // world name, falling back to the first playerWorlds entry, or null if neither exists.
        if (0 < _worldId && _worldId < 90) // ADV
        {
            string titleS = Singleton<TextResourceManager>.GetInstance().GetTextOrg("MapDungeonSelGameTypeSingle");
            m_mapBg.SetWorldTitle(titleS);
        }
        else if (_worldId == (int)GameData.WORLD_ID.MULTI)
        {
            m_mapBg.SetWorldTitle(Singleton<TextResourceManager>.GetInstance().GetTextOrg("MapDungeonSelGameTypeMulti"));
        }
        else if (m_worldId == (int)GameData.WORLD_ID.FRIEND)
        {
            m_mapBg.SetWorldTitle(Singleton<TextResourceManager>.GetInstance().GetTextOrg("MapDungeonSelGameTypeJoin"));
        }
        else if (_worldId == (int)GameData.WORLD_ID.SPECIAL)
        {
            m_mapBg.SetWorldTitle(Singleton<TextResourceManager>.GetInstance().GetTextOrg("MapDungeonSelGameTypeSpecial"));
        }
        else
        {
            string title = m_areaSel.currentWorldName;
            if (string.IsNullOrEmpty(title))
            {
                UserStatus userStatus = Singleton<UserStatus>.GetInstance();
                if (userStatus.playerWorlds != null)
                {
                    foreach (KeyValuePair<int, Quest.World> item in userStatus.playerWorlds)
                    {
                        title = item.Value.title;
                        break;
                    }
                }
            }
            m_mapBg.SetWorldTitle(title);
        }
    }

    /// <summary>
    /// Schedules a scene load 0.3 seconds ahead and forces the indicator on; asking again for the
    /// same scene name does not push the time back. SetDispIndicator performs the load once
    /// requests and downloads are idle.
    /// </summary>
    private void LoadLevel(string sceneName)
    {
        if (mNextSceneName != sceneName)
        {
            mNextSceneName = sceneName;
            mNextSceneDelay = Time.time + 0.3f;
            m_enableConnect = true;
        }
    }

    /// <summary>
    /// Shows the connecting indicator while a request or an asset download is running, or while
    /// m_enableConnect is set. A scene scheduled by LoadLevel loads on any idle frame after its
    /// delay has passed.
    /// </summary>
    private void SetDispIndicator()
    {

        bool dispIndicator = MonoSingleton<RequestManager>.GetInstance().
            GetIsRequesting() || AssetbundleLoader2.getInstance().isDownloading();
        if (!dispIndicator && mNextSceneDelay < Time.time)
        {
            Dorbetor.Scene.LoadLevel(mNextSceneName);
        }
        m_goConnect.SetActive(dispIndicator || m_enableConnect);
    }

    /// <summary>
    /// Hides the web view and leaves m_step alone, so on the next frame EVENT_WEBPAGE sees the view
    /// closed, unless a callback has already changed the step.
    /// </summary>
    private void EventWvCloseClicked(GameObject go)
    {
        mEventWebview.Hide();
    }

    /// <summary>
    /// Deactivates the event panel and goes to the selected area's quest list through
    /// EVENT_GO_QUEST.
    /// </summary>
    public void MapEventTop2Quest()
    {
        m_mapEvent.Deactivate();
        m_step = STEP.EVENT_GO_QUEST;
    }
    /// <summary>
    /// WebView内ボタンからフレームへ飛ぶ 
    /// </summary>
    private Hashtable EventWvToDungeonSpClicked(ArrayList args)
    {
        // The step is set before the view is hidden, so the EVENT_WEBPAGE poll does not send the
        // player back to the category.
        m_step = STEP.EVENT_GO_QUEST;
        EventWvCloseClicked(null);
        return null;
    }
    /// <summary>
    /// WebView内ボタンからランキングへ飛ぶ
    /// </summary>
    private Hashtable EventWvToRankingClicked(ArrayList args)
    {
        m_step = STEP.EVENT_GO_RANKING;
        EventWvCloseClicked(null);
        return null;
    }
    void OnGUI()
    {
    }

    /// <summary>
    /// Looks up the area (FRIEND under MULTI) and loads its background effect only if fileEff
    /// contains "eff_bg_"; other areas leave the current effect in place. The loop stops at the
    /// first area with a matching id.
    /// </summary>
    private void SetBgEffect(int wid, int aid)
    {
        UserStatus us = Singleton<UserStatus>.GetInstance();
        validateWid(ref wid);
        if (us.playerAreas.ContainsKey(wid))
        {
            foreach (Quest.Area area in us.playerAreas[wid].Values)
            {
                if (aid == area.id)
                {
                    if (area.fileEff.Contains("eff_bg_"))
                    {
                        SetBgEffect(area.fileEff, true);
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Last effect name passed with rememberLastEff, so that a repeated call for the same name can
    /// return early.
    /// </summary>
    string mPrvEffName = null;

    /// <summary>
    /// Null or empty removes every effect under m_goEffRoot, and the literal text "null" does
    /// nothing beyond being remembered. Any other name clears the old effect and loads the named
    /// one from the "Adv/" path. With rememberLastEff, repeating the last name returns at once, so
    /// a null call clears effects only when a different name was set before it.
    /// </summary>
    private void SetBgEffect(string _abName, bool rememberLastEff = true)
    {
        //無条件に強制消去しまっているため、重複チェックを付加
        if (rememberLastEff)
        {
            if (mPrvEffName == _abName)
            {
                return;
            }
            else
            {
                mPrvEffName = _abName;
            }
        }

        if (string.IsNullOrEmpty(_abName))
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount stays stable and
            // the index loop reaches every child.
            for (int childIdx = 0, childLen = m_goEffRoot.transform.childCount; childIdx < childLen; childIdx++)
            {
                Transform child = m_goEffRoot.transform.GetChild(childIdx);
                Destroy(child.gameObject);
            }
        }
        else if(_abName.CompareTo("null") != 0)
        {
            // Clears the old children without touching mPrvEffName, so the name remembered just
            // above stays in place.
            SetBgEffect(null, false);

            m_goEffRoot.SetActive(true);
            m_effCb = new PrefabAssetCallBack(ref m_goEffRoot, _abName, "Adv/" + _abName, null);
			float multi = 1.0f;
			// Screens with a width-to-height ratio under 1.5 are scaled down in proportion: 4:3
			// gives 1.333 / 1.5, about 0.89, while 16:9 (about 1.78) keeps a scale of 1.0.
			float heightPer = (float)Screen.width / (float)Screen.height;
            if (heightPer < 1.5f) 
            { // 2048x1536あたHeight前提で合わせている
                multi = heightPer / 1.5f;
            }
            m_goEffRoot.transform.localScale = new Vector3(multi, multi, multi);
        }
    }

    /// <summary>
    /// Removes all effect children and always returns true; RETURN_HOME and REDIR_2_FRIEND load
    /// their scene only through this result.
    /// </summary>
    private bool EndEffect()
    {
        Transform trans = m_goEffRoot.transform;
        if (0 < trans.childCount)
        {
            foreach (Transform child in trans)
            {
                Destroy(child.gameObject);
            }
        }
        return true;
    }

    /// <summary>
    /// Releases EqSetSwitch's resources and drops the effect loader when the controller is
    /// destroyed.
    /// </summary>
    public void OnDestroy()
    {
        if (null != mEqSetSwitch)
        {
            mEqSetSwitch.Uninit();
        }
        m_effCb = null;
    }

    /// <summary>
    /// 参加(フレンド届き)ダンジョン一覧を最新の状態にする
    /// </summary>
    public void RefreshJoinDungeons()
    {
        // Acts only in the FRIEND world: it pauses gamepad navigation, reselects that world in the
        // area selector and requests the join list again.
        GameData.WORLD_ID selWid = (GameData.WORLD_ID)m_areaSel.selectedWorldId;
        if (selWid != GameData.WORLD_ID.FRIEND)
            return;
        KeyboardGamepad.DisableTillNextView();
        m_areaSel.SetWorldJoin();
        RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
        rm.RequestPlayerDungeonJoins(m_worldId, 0, true);
    }

    /// <summary>
    /// 招待メッセージよりのフレンド遷移
    /// </summary>
    public void Jump2FriendScene()
    {
        // Acts only in the FRIEND world; REDIR_2_FRIEND then ends the panels and opens the Friend
        // scene in chat mode.
        GameData.WORLD_ID selWid = (GameData.WORLD_ID)m_areaSel.selectedWorldId;
        if (selWid != GameData.WORLD_ID.FRIEND)
            return;
        KeyboardGamepad.DisableTillNextView();
        m_step = STEP.REDIR_2_FRIEND;
    }

    ///
    /// TUTORIAL用
    /// 

    // ワールド切り替えボタン　シングル
    public void SetWorldSingle()
    {
        // Switching to single works only from MULTI, SPECIAL or FRIEND, so from a single world the
        // button does nothing. The switch also resets the category selection and records a
        // tutorial flag.
        GameData.WORLD_ID selWid = (GameData.WORLD_ID)m_areaSel.selectedWorldId;
        if (selWid != GameData.WORLD_ID.MULTI && selWid != GameData.WORLD_ID.SPECIAL && selWid != GameData.WORLD_ID.FRIEND)
            return;  // 通常のシングル解放後のシングル切り替え無効
        m_areaSel.SetWorldSingle();
        m_dungeonCategory.ResetSelData();
        Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_DUN_SINGLE);
    }
    // ワールド切り替えボタン　マルチ
    public void SetWorldMulti()
    {
        // Each world-switch method does nothing when its world is already selected; otherwise it
        // asks the area selector to switch and records the matching tutorial flag.
        GameData.WORLD_ID selWid = (GameData.WORLD_ID)m_areaSel.selectedWorldId;
        if (selWid == GameData.WORLD_ID.MULTI)
            return;
        m_areaSel.SetWorldMulti();
        Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_DUN_MULTI);
    }
    // ワールド切り替えボタン　スペシャル
    public void SetWorldSp()
    {
        GameData.WORLD_ID selWid = (GameData.WORLD_ID)m_areaSel.selectedWorldId;
        if (selWid == GameData.WORLD_ID.SPECIAL)
            return;
        m_areaSel.SetWorldSp();
        Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_DUN_SPECIAL);
    }
    // ワールド切り替えボタン　フレンド
    public void SetWorldJoin()
    {
        GameData.WORLD_ID selWid = (GameData.WORLD_ID)m_areaSel.selectedWorldId;
        if (selWid == GameData.WORLD_ID.FRIEND)
            return;
        m_areaSel.SetWorldJoin();
        Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_DUN_JOIN);
    }
    // ワールド切り替えボタン　マルチ閉じ
    public void SetWorldMultiClosed()
    {
        // The closed variants only open a window explaining that the content is not open yet.
        MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeSubDunMultiClosed", null, null);
    }
    // ワールド切り替えボタン　SP閉じ
    public void SetWorldSpClosed()
    {
        MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeSubDunSpClosed", null, null);
    }
    // ワールド切り替えボタン　JOIN閉じ
    public void SetWorldJoinClosed()
    {
        MonoSingleton<CommonWindow>.GetInstance().Open("MenuHomeSubDunJoinClosed", null, null);
    }

    public void SetCpPurchase()
    {
        mEqSetSwitch.JumpBuyCpCallBack();
    }

    /// <summary>
    /// Scripted click-through started from DUNGEON_CATEGORY when UserStatus.AutoPlay is set, with
    /// one- or two-second waits between actions. It clicks the first category frame whose texture
    /// name contains "water", then the dungeon frame whose title label contains a fixed text. It
    /// then runs either the friend-call flow (select all, decide, confirm) or the home-call OK
    /// flow, and finally decides and proceeds through the equipment-set view. Every step depends on
    /// these GameObject.Find paths and names.
    /// </summary>
    private IEnumerator setAutoPlay()
    {
        yield return new WaitForSeconds(2f);
        GameObject parent = GameObject.Find("MapDungeonCategory/MapDungeonFrameList/List");
        foreach (Transform t in parent.transform)
        {
            UITexture tex = t.GetComponent<UITexture>();
            if (tex!=null && tex.mainTexture.name.Contains("water"))
            {
                m_dungeonCategory.ItemClicked(null, t.GetComponent<MapDungeonCatItem>().mArea);
                break;
            }
        }
        yield return new WaitForSeconds(1f);
        parent = GameObject.Find("MapDungeonSel/MapDungeonFrameList/List");
        foreach (Transform t in parent.transform)
        {
            Transform tt = t.Find("TitleFrame/Title");
            if (tt != null && tt.GetComponent<UILabel>().text.Contains("荒々しき激流"))
            {
                t.GetComponent<MapDungeonFrameTarget>().OnClick();
                break;
            }
        }
        yield return new WaitForSeconds(1f);
        if(GameObject.Find("BtnCall")!=null)
        {
            //召喚ボタン
            m_dungeonInfo.SetBtnFriendCall();
            yield return new WaitForSeconds(1f);
            //メニュー表示されていたら閉じる
            GameObject go = GameObject.Find("MenuCommonWindow");
            // Up to two open common windows are dismissed with their first button before the call
            // button is pressed again.
            if (go != null)
            {
                go.GetComponent<MenuCommonWindow>().OnClickBtn1();
                yield return new WaitForSeconds(1f);
                go = GameObject.Find("MenuCommonWindow");
                if (go != null)
                {
                    go.GetComponent<MenuCommonWindow>().OnClickBtn1();
                    yield return new WaitForSeconds(1f);
                }
                //選ぶボタン
                m_dungeonInfo.SetBtnFriendCall();
                yield return new WaitForSeconds(1f);
            }
            //すべて選択
            GameObject.Find("MapFriendSel").GetComponent<MapFriendSel>().SelAll();
            yield return new WaitForSeconds(1f);
            //決定後の画面表示
            GameObject.Find("MapFriendSel").GetComponent<MapFriendSel>().SetDecide();
            yield return new WaitForSeconds(1f);
            //タップする
            go = GameObject.Find("MenuCommonWindow");
            go.GetComponent<MenuCommonWindow>().OnClickBtn1();
        }
        else if (GameObject.Find("HomeCall/Window/BtnOk")!=null)
        {
            // When the home-call window is showing instead, OK and then Proceed are pressed and
            // the coroutine ends there.
            GameObject.Find("HomeCall").GetComponent<MenuHomeCall>().OnClickOk();
            yield return new WaitForSeconds(1f);
            GameObject.Find("HomeCall").GetComponent<MenuHomeCall>().Proceed();
            yield break;
        }
        //決定ボタン
        m_dungeonInfo.SetBtnDecide();
        yield return new WaitForSeconds(1f);
        //メニュー表示されていたら閉じる
        GameObject go2 = GameObject.Find("MenuCommonWindow");
        if (go2 != null)
        {
            go2.GetComponent<MenuCommonWindow>().OnClickBtn1();
            yield return new WaitForSeconds(1f);
            go2 = GameObject.Find("MenuCommonWindow");
            if (go2 != null)
            {
                go2.GetComponent<MenuCommonWindow>().OnClickBtn1();
                yield return new WaitForSeconds(1f);
            }
            //決定ボタン
            m_dungeonInfo.SetBtnDecide();
            yield return new WaitForSeconds(1f);
        }
        mEqSetSwitch.Proceed(null);
    }
    /// <summary>
    /// Saves the current step so TOTAL_INFO can return to it, and rerun its entry code, when the
    /// panel closes.
    /// </summary>
    public void SetOpenTotalInfo()
    {
        m_stepCloseTotalInfo = m_step;
        m_step = STEP.TOTAL_INFO;
    }
}
