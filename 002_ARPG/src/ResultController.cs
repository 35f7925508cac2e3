/*
 * Runs the result screen after a dungeon as a step machine advanced once per frame. Awake finds
 * the background, the status, reward, sub-quest and friendship panels, and the connect indicator.
 * Update waits for boot, sends server requests, and shows each panel in turn, moving on when the
 * request manager is idle or the current panel has deactivated itself. The run order is BEGIN,
 * CONNECT, GET_LV_TABLE, WAIT_ASSETS, an optional opening tutorial, then status, progress, reward,
 * sub-quest reveal and friendship request, after which the MeetingRoom scene loads. During
 * request-driven steps a connect indicator is shown while a request is in progress.
 */
using UnityEngine;

public class ResultController : Base
{
    ///==============================================================================================================================
    public enum MODE
    { 
        NO,
        RESULT,
        MAX,
    }
    /// <summary>
    /// Stays NO until the CONNECT step's requests finish, then becomes RESULT.
    /// </summary>
    public MODE Mode
    { 
        get
        { 
            return m_mode;
        }
    }
    /// <summary>
    /// Declaration order is not run order: WAIT_ASSETS goes to RESULT_BEGIN_TUT or RESULT_STATUS,
    /// and RESULT_REWARD runs before RESULT_SUB_QUEST_REVEAL.
    /// </summary>
    private enum STEP
    {
        BEGIN = 0,
        CONNECT,
        GET_LV_TABLE,
        WAIT_ASSETS,
        RESULT_STATUS,
        RESULT_PROGRESS,
        RESULT_SUB_QUEST_REVEAL,
        RESULT_REQUEST_FRIENDSHIP,
        RESULT_BEGIN_TUT,
        RESULT_REWARD,
        EXIT,
        MAX,
    };
    ///------------------------------------------------------------------------------------------------------------------------------
    private MODE m_mode = MODE.NO;
    // ステップ管理.
    private STEP m_step = STEP.BEGIN;
    /// <summary>
    /// Holds the step seen on the previous frame. MAX never runs as a step, so starting from it
    /// makes the first Update treat BEGIN as new.
    /// </summary>
    private STEP m_stepHis = STEP.MAX;
    // Result画面関連ー.
    private ResultBg m_resultBg = null;
    private ResultStatusMain m_statusMain = null;
    private ResultRewardMain m_rewardMain = null;
    private ResultSubQuestReveal mResultSubQuestReveal = null;
    private ResultRequestFriendship mResultRequestFriendship = null;

    // Indicator関連.
    private GameObject m_goConnect = null;

    // 演出系
    private int mPlayerWorldCntCache;

    /// <summary>
    /// This is public and never set in this class, so it must be assigned before SetEffect runs.
    /// </summary>
    public GameObject m_goEffRoot = null;
    private PrefabAssetCallBack m_effCb = null;
    ///------------------------------------------------------------------------------------------------------------------------------
    void Awake()
    {
        GamepadInput.Start(null);	// リザルト画面でもゲームパッドを参照する.
        
        // カットイン演出の前に描画されてしまうためマルチタッチを殺す.
        UnityEngine.Input.multiTouchEnabled = false;
        Dorbetor.Log.level(Dorbetor.Log.LEVEL.DEBUG);

        {//debug
            var debAction2D = GameObject.Find("Action2D");
            if(debAction2D != null)
            {
                // The lookup only writes a log line; no object is destroyed here.
                var debMCW = debAction2D.transform.BrutalFind("Camera/MenuCommonWindow");
                if(debMCW != null)
                {
                    Dorbetor.Log.d("found 2nd menuCommonWindow, Destroy!!!!!!!!!!!!!");
                }
            }
        }

        // Boot確認.
        Boot.Init();

        // 表示する基本情報を取得する.
        var dungeon = ActionSettings.getDungeon();

        Transform trResultPanel = GameObject.Find("ResultPanel").transform;
        m_resultBg = trResultPanel.Find("ResultBg").GetSafeComponent<ResultBg>();
        {
            // Dungeons with hasMeetingRoom set use the child ResultStatusMainMulti, others
            // ResultStatusMain. Both are driven through the same ResultStatusMain component in
            // later steps.
            string childName = (dungeon.hasMeetingRoom) ? "ResultStatusMainMulti" : "ResultStatusMain";
            m_statusMain = trResultPanel.Find(childName).GetComponent<ResultStatusMain>();
            m_statusMain.Init();
        }
        m_rewardMain = trResultPanel.Find("ResultRewardMain").GetComponent<ResultRewardMain>();
        m_rewardMain.Init();
        mResultSubQuestReveal = trResultPanel.Find("ResultSubQuestReveal").GetComponent<ResultSubQuestReveal>();
        mResultSubQuestReveal.Init();
        mResultRequestFriendship = trResultPanel.Find("ResultRequestFriendship").GetComponent<ResultRequestFriendship>();
        mResultRequestFriendship.Init();

        Transform UIroot = GameObject.Find("UI Root (2D)").transform;
        Transform trGetIndicator = Utility.FindChild(UIroot, "Indicator");
        m_goConnect = trGetIndicator.SafeFind("IndConnect").gameObject;
        // Hidden at start; from here on, SetDispConnect toggles it from the request state.
        m_goConnect.SetActive(false);

        // 汎用UIを作成.
        CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();
        cw.Load();
        Singleton<TextResourceManager>.GetInstance().Load();
        cw.SetBodyPosZ(-1380.0f);
    }
    void OnEnable()
    {
    }
    // Use this for initialization
    void Start()
    {
        // Start runs before the first Update, so the first frame enters BEGIN as a new step.
        m_step = STEP.BEGIN;
        m_stepHis = STEP.MAX;
    }
    private void DebugLog(string str)
    {
    }
    
    // Update is called once per frame
    void Update()
	{
        // Until boot finishes, no step runs and the indicator is left unchanged.
        if (Boot.isFinishedBoot() == false) return;


        // bNewStep is true only on the first frame after m_step changes. Code under it runs once
        // per step entry, while the rest of each case runs every frame.
        bool bNewStep = false;
        if (m_step != m_stepHis)
        {
            m_stepHis = m_step;
            bNewStep = true;
        }

        switch (m_step)
        {
            case STEP.BEGIN:
                {
                    if (bNewStep)
                    {
                        var dungeon = ActionSettings.getDungeon();
                        
                        //----------------------
                        // リソース読み出し.
                        //----------------------

                        // 背景画像を差し替える.
                        m_resultBg.SetAreaBg(dungeon.fileAreaBg);

                        // 背景エフェクト.
                        SetEffect(dungeon.fileEff);

                        // SE.
                        SoundManager.GetInstance().PlayAb(SoundManager.KEY_BGM, SoundManager.VOL_BGM, "bgm_stage_result01", true);
                        
                        // BEGIN ends on the first frame the request manager reports idle, which
                        // can be this same frame when SetRequest queued nothing.
                        SetRequest();
                    }
                    if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false)
                    {
                        m_step = STEP.CONNECT;
                    }
                }
                break;
            case STEP.CONNECT:
                {
                    if (bNewStep)
                    {
                        RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
                        var userStatus = Singleton<UserStatus>.GetInstance();
                        // Records how many worlds the player had, then clears the list so later
                        // reads find null.
                        if (userStatus.playerWorlds != null)
                        {
                            this.mPlayerWorldCntCache = userStatus.playerWorlds.Count;
                            userStatus.playerWorlds = null;
                        }
                        rm.RequestRarityTBox(true);

                        // Runs once on entry after the request above; the step then waits until
                        // the manager is no longer requesting.
                        this.SetTutorialStep();
                    }
                    if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false)
                    {
                        m_step = STEP.GET_LV_TABLE;
                        m_mode = MODE.RESULT;
                    }
                }
                break;
            case STEP.GET_LV_TABLE:
                {
                    if (bNewStep)
                    {
                    }

                    // 必要なデータを送信する

                    DungeonData.Result dungeonResult = Singleton<UserStatus>.GetInstance().dungeonResult;
                    // Integer division by 100, so a value of 4550 becomes 45. The request is
                    // issued on every frame of this step, and the step ends on the first frame the
                    // manager reports no request in progress.
                    int beforeSize = dungeonResult.playerBeforeExpPer / 100; // 演出用に1〜100の数値で扱う.
                    int afterSize = dungeonResult.playerAfterExpPer / 100;

                    MonoSingleton<RequestManager>.GetInstance().RequestGetLvTable(beforeSize, afterSize, true);

                    if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false)
                    {
                        m_step = STEP.WAIT_ASSETS;
                        m_mode = MODE.RESULT;
                    }
                }
                break;
			case STEP.WAIT_ASSETS:
                {
                    if (bNewStep)
                    {
                    }
                    // 再生時間は、エリア背景のアセット取得時間をもとに決める.
                    m_step = STEP.RESULT_STATUS;
                    // RESULT_STATUS is the default. The opening tutorial runs first only when the
                    // background load has already finished on this frame. The check is made once,
                    // so a slow load skips the tutorial instead of waiting.
                    if (m_resultBg.GetIsReceivedAssets())
                    {
                        m_step = STEP.RESULT_BEGIN_TUT;
                    }
                }
				break;
            case STEP.RESULT_BEGIN_TUT:
                {
                    if (bNewStep)
                    {
                        // 開幕チュートリアル
                        m_statusMain.m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.RESULT_IN);
                    }
                    // The status panel is shown only after the tutorial window closes.
                    if (m_statusMain.m_tutorial.isOpen == false)
                    {
                        m_step = STEP.RESULT_STATUS;
                    }
                }
                break;
            case STEP.RESULT_STATUS:
				{
                    if (bNewStep)
                    {
                        m_statusMain.Show();

                        // ローカル更新情報
                        SetLocal();
                    }
                    // Each panel step ends when the panel deactivates its own GameObject.
                    if (m_statusMain.gameObject.activeSelf == false)
                    {
                        m_step = STEP.RESULT_PROGRESS;
                    }
                }
				break;
            case STEP.RESULT_PROGRESS:
                {
                    if (bNewStep)
                    {
                    }
                    // Progress has no work of its own and hands over to the reward step in the
                    // same frame.
                    m_step = STEP.RESULT_REWARD;
                }
                break;
            case STEP.RESULT_REWARD:
                {
                    if (bNewStep)
                    {
                        m_rewardMain.Show();
                    }
                    if (m_rewardMain.gameObject.activeSelf == false)
                    {
                        m_step = STEP.RESULT_SUB_QUEST_REVEAL;
                    }
                }
                break;
            case STEP.RESULT_SUB_QUEST_REVEAL:
                {
                    if (bNewStep)
                    {
                        mResultSubQuestReveal.Show(null);
                    }
                    if (mResultSubQuestReveal.gameObject.activeSelf == false)
                    {
                        m_step = STEP.RESULT_REQUEST_FRIENDSHIP;
                    }
                }
                break;
            case STEP.RESULT_REQUEST_FRIENDSHIP:
                {
                    if (bNewStep)
                    {
                        mResultRequestFriendship.Show(null);
                    }
                    if (mResultRequestFriendship.gameObject.activeSelf == false)
                    {
                        // The run ends by loading the MeetingRoom scene once the friendship panel
                        // has deactivated.
                        Dorbetor.Scene.LoadLevel("MeetingRoom", true);
                    }
                }
                break;
			default:
				break;
		}

        // During the status, progress and reward steps the indicator is forced off; in every other
        // step it follows the request state.
        if (m_step != STEP.RESULT_STATUS &&
            m_step != STEP.RESULT_REWARD &&
            m_step != STEP.RESULT_PROGRESS )
        {
            SetDispConnect();
        }
        else
        {
            if (m_goConnect.activeSelf) m_goConnect.SetActive(false);
        }
	}
    ///------------------------------------------------------------------------------------------------------------------------------
    private void SetDispConnect()
    {
        if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
        {
            if (m_goConnect.activeSelf == false) m_goConnect.SetActive(true);
        }
        else
        {
            if (m_goConnect.activeSelf) m_goConnect.SetActive(false);
        }
    }
    ///------------------------------------------------------------------------------------------------------------------------------
    private void SetLocal()
    {
    }
    ///------------------------------------------------------------------------------------------------------------------------------
    private void SetEffect(string _abName)
    {
        // A null or empty name clears the current effect, and the literal "null" leaves it in
        // place. Any other name clears it and loads "Adv/<name>.prefab" under m_goEffRoot. Destroy
        // is deferred to the end of the frame, so the old children are still present until then.
        if(string.IsNullOrEmpty(_abName))
        {
            foreach( Transform tr in m_goEffRoot.transform )
            {
                Object.Destroy( tr.gameObject );
            }
        }
        else if (_abName.CompareTo("null") != 0)
        {
            foreach( Transform tr in m_goEffRoot.transform )
            {
                Object.Destroy( tr.gameObject );
            }
            m_goEffRoot.SetActive(true);
			m_effCb = new PrefabAssetCallBack(ref m_goEffRoot, string.Empty, "Adv/" + _abName + ".prefab", null);
        }
    }
    ///------------------------------------------------------------------------------------------------------------------------------
    private bool EndEffect()
    {
        if (0 < m_goEffRoot.transform.childCount)
        {
			foreach( Transform tr in m_goEffRoot.transform )
			{
				Object.Destroy( tr.gameObject );
			}
			return(true);
        }
        return (true);
    }

    private void SetRequest()
    {
        RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
        // Everything below is requested only while master data is not yet available, so with
        // master data already loaded this sends nothing.
        if (rm.GetIsEnableMasterData() == false)
        {
            rm.RequestMasterData(true);

            // オープニングチュートリアル
            rm.RequestSeqTutorial(true);

            bool bForcibly = false;
            bool bCacheClear = true;
            rm.RequestPlayerBasic(bForcibly, bCacheClear); // プロフィール.

            rm.RequestPlayerState(bForcibly, bCacheClear); // プレイヤー状態値.
            rm.RequestPlayerActors(bForcibly, bCacheClear); // 仲間リスト.
            rm.RequestCurrentActor(bForcibly, bCacheClear); // 現在の所持パーティ.
            rm.RequestTradeShopMenu(true); // 交換所一覧.
            rm.RequestActTutorial(true); // 操作チュートリアル情報.

            // ルックボーナス.
            rm.RequestGetLookMissionState( true );

            // フラグセット.
            rm.RequestGetFlagsData(true);
        }
    }

    private void SetTutorialStep()
    {
        var dungeon = ActionSettings.getDungeon();
        int tut = Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep;
        // Each check advances the stored tutorial step by one (5 to 6, 8 to 9, 11 to 12, 13 to 14)
        // when the current step and the dungeon or world match. The tut values differ, so at most
        // one write happens per call.
        if (tut == 5 && dungeon.id == 10102)
        {
            //0から数えて5番の「6.ドロドロの森にて」が終了した
            MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null, 6, true);
        }
        if (tut == 8 && dungeon.id == 10103)
        {
            //0から数えて8番の「9.鉱山の夜道にて」が終了した
            MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null, 9, true);
        }
        if (tut == 11 && dungeon.id == 10104)
        {
            //0から数えて11番の「12.シャラム達」が終了した
            MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null, 12, true);
        }
        if (tut == 13 && dungeon.worldId == 99)
        {
            //0から数えて12番の「13.からくりのからくりへ」が終了した
            MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null, 14, true);
        }
    }
}
