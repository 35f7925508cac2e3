/*
 * Runs the title screen as a per-frame state machine. Update first runs one-off entry actions each
 * time m_step differs from m_stepHis, then per-step polling that picks the next step. From NO the
 * flow branches to network error, maintenance, app update, web notice or MAIN. A tap in MAIN moves
 * to LINE_LOGIN, whose Galletec callbacks confirm or transfer the account (rebooting) or choose
 * REGIST or LOGIN. Login leads through optional Galletec registration and data requests to
 * SetProgressBar's staged downloads, then a curtain fade whose finish picks the next scene.
 * Callbacks only set m_step, and Update acts on it the following frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TitleController : MenuBase
{
	/// <summary>
	/// Public scene references; Awake and Start use them without null checks, so they must be
	/// assigned before the object wakes.
	/// </summary>
	public TitleWeb m_titleWeb;
	public TitleAct m_titleAct;
	public GameObject m_goCurtain;
	public GameObject m_goConnect;

	/// <summary>
	/// Cached in Start; WAITING_FOR_BASIC passes whether it is non-null as the first flag of
	/// RequestPlayerBasic.
	/// </summary>
	CommonWindow m_cw;
	/// <summary>
	/// Must be zero, together with no request in flight, before WAITING_FOR_BASIC can advance;
	/// AssetLoaded decrements it.
	/// </summary>
	int mAssetBundleLoadingJobCnt = 0;

	/// <summary>
	/// Created by SetEnd for the curtain fade; its finish calls EventSetActiveFalse, which destroys
	/// it.
	/// </summary>
	TweenAlpha m_endAnim;

	/// <summary>
	/// Steps of the title flow. MAX is never a real step; it serves as the initial history so the
	/// first Update treats any step as new.
	/// </summary>
	enum STEP
	{
		NO,
		WEB,
		MAINTENANCE,
		ROM_UPDATE,
		NETWORK_ERR,
		MAIN,
		LINE_LOGIN,
		LINE_LOGIN_WAIT,
		USER_AGREEMENT,
		CHANGE_PLATFORM,
		REGIST,
		LOGIN,
		LINE_REGIST,
		WAITING_FOR_BASIC,
		WAITING_FOR_END_DUNGEON,
		ReqActTutBasicData,
		StartActTut,
		Progress,
		APPROVE_PNOTE,
		NextEnd,
		END,
		MAX
	}
	/// <summary>
	/// m_step is the current step, and m_stepHis is the step whose entry actions last ran; they
	/// differ for one frame after each change.
	/// </summary>
	STEP m_step = STEP.NO;
	STEP m_stepHis = STEP.MAX;
	/// <summary>
	/// Reset to zero on every step change and on SetEnd, and grows by Time.deltaTime each frame.
	/// </summary>
	float m_stepTime = 0.0f;

	/// <summary>
	/// Found by child name in Awake and shown by ShowAccTransferView.
	/// </summary>
	TitleAccountTransfer2 mTitleAccountTransfer;
    /// <summary>
    /// Root of the download progress bar; its BootProgress component reports when a stage's bar has
    /// finished.
    /// </summary>
    public GameObject m_BootProgressBar;
    
    /// <summary>
    /// Stages of SetProgressBar, held as an int in m_downloadStep; each advance happens once the
    /// current bar has ended.
    /// </summary>
    private enum PROGRESS_STEP
    {
        FIRST_DL,
        SECOND_DL,
        NEXT_SCENE,
        SHOW_END,
        MAX,
    };

    /// <summary>
    /// Moved down by SetTopAnchor on narrow screens, together with the Revision label.
    /// </summary>
    public Transform m_trCopylight;
    public Transform m_trSoundDebug;

    private bool is_linelogin = false;
    private bool endScene = false;
    /// <summary>
    /// Index into PROGRESS_STEP; once it reaches SHOW_END, SetProgressBar does nothing.
    /// </summary>
    private int m_downloadStep = 0;
    /// <summary>
    /// True while a progress bar is animating, which blocks the next stage until
    /// BootProgress.EndFlag is set.
    /// </summary>
    private bool m_isShowProgress = false;
    /// <summary>
    /// Widgets under the progress bar that fade in, and four title widgets that fade out. Both are
    /// driven by mAlphaEv in LateUpdate and cleared entry by entry when the fade ends.
    /// </summary>
    private UIWidget[] mAlphaWgts;
    private UIWidget[] mRvsAlphaWgts;
    private CustomEase.EaseVal mAlphaEv = new CustomEase.EaseVal(0f, null);

    // Use this for initialization
    void Awake()
    {
        // ゲームパッド対応を初期化する
        ArpgExtensions.GamepadInputInit();

		// Only single touches are reported on the title screen.
		Input.multiTouchEnabled = false;

		// Boot and the shared window, text, and local save singletons are loaded before any step
		// can use them in Update.
		Boot.Init();
        MonoSingleton<CommonWindow>.GetInstance().Load();
        Singleton<TextResourceManager>.GetInstance().Load();

        Singleton<LocalSaveData>.GetInstance().Load();
        // Looked up by name under this object; the AccountTransfer2 child must exist.
        mTitleAccountTransfer = ArpgExtensions.BrutalFind(transform, "AccountTransfer2").GetComponent<TitleAccountTransfer2>();

        // Forces the first Update to treat the current step as new and run its entry block.
        m_step = STEP.NO;
        m_stepHis = STEP.MAX;

        // Needs m_titleAct and both anchor transforms assigned, since it runs in Awake.
        SetTopAnchor();

        //---[Galletec]
        MonoSingleton<AppModuleScript>.GetInstance().initGalletec();
        MonoSingleton<AppModuleScript>.GetInstance().initLINE();
    }

    public void ShowAccTransferView()
    {
        mTitleAccountTransfer.Show(this);
    }

    public void ClickBackWhenGalleTecLogin()
    {
        // Sets both step and history to MAIN, so Update does not re-run MAIN's entry actions (BGM
        // restart, version label, back-key binding).
        m_titleAct.SetSkip();
        m_stepHis = STEP.MAIN;
        m_step = STEP.MAIN;
        m_titleAct.showButtons(true);
        m_titleAct.transform.Find("Title/TitlePanel/LineLogin").gameObject.SetActive(false);
        // Releases the button lock only if one is held, so the title buttons work again.
        if (AppButtonManager.getInstance().isLock())
        {
            AppButtonManager.getInstance().unlock();
        }
    }

    public void OnClickLineLogin()
    {
        // Hides the login choice panel before the login request starts.
        m_titleAct.transform.Find("Title/TitlePanel/LineLogin").gameObject.SetActive(false);
        CallGalleTecLogin();
    }

    private void CallGalleTecLogin()
    {
        // Entering LINE_LOGIN_WAIT makes the next Update remove the SetSkipMain key binding and
        // unlock buttons, and keeps the connecting icon on.
        m_step = STEP.LINE_LOGIN_WAIT;
        MonoSingleton<AppModuleScript>.GetInstance().getGalletecManager().RequestLogin();
    }

    /// <summary>
    /// Only -1 counts as success and goes on to account confirmation. Every other code, 0 included,
    /// opens an error window whose confirm reboots with logout.
    /// </summary>
    public void GalleTecLoginCallBack(long galletecid, string token, int res)
    {
        switch (res)
        {
            case -1:
                ConfirmGalletecAccountRequest();
                break;
            default:
                MonoSingleton<CommonWindow>.GetInstance().Open("Login nice play Err",
                () =>
                {
                    Boot.reboot(Boot.Reboot.Logout);
                },null);
                break;
        }
    }

    private void ConfirmGalletecAccountRequest()
    {
        Dorbetor.Log.i("ConfirmGalleTecAccount >>>");

        // Branches on res_state. 1, 2, 3 and 5 transfer straight away, and 4 first clears the
        // stored account id. 6 and 7 ask the user, -2 to -4 show an error, and -5 wipes local
        // data. No branch handles other values such as -1 or 0.
        MonoSingleton<RequestManager>.GetInstance().ConfirmGalletecAccount(
            (GalletecConfirmGalletecAccountResponse res) =>
            {
                Dorbetor.Log.i("ConfirmGalleTecAccount !!!!");


                if (res != null)
                {
                    //res_state
                    //  -1     : 確認できました
                    //	0	無し
                    //	1	新規アカウント無し・初回
                    //	2	新規アカウント無し・要求ID有り
                    //	3	新規アカウント有り・要求ID有り
                    //	-2	要求結果・API実行エラー
                    //	-3	要求結果・継承エラー
                    //  -4	要求結果・登録IDエラー
                    //	-5	継承不可アカウント
                    //	4	新規アカウント有り・requestID無し
                    //	5	新規アカウント有り・登録PlayerID無し
                    //	6	新規アカウント有り・毎日フラグ無し
                    //	7	新規アカウント有り・毎日フラグ有り
                    if (res.res_state == 1 ||
                        res.res_state == 2 ||
                        res.res_state == 3
                        || res.res_state == 5)
                    {
                        GalletecAccountTransferRequest();
                    }
                    else if (res.res_state == 4)
                    {
                        // Clearing the id means that, if the transfer returns no account,
                        // GalletecAccountNoNeedTransfer sees an empty id and chooses REGIST rather
                        // than LOGIN.
                        Boot.SetAccountID(null, false);
                        GalletecAccountTransferRequest();
                    }
                    else if (res.res_state == 6 ||
                        res.res_state == 7)
                    {
                        // Confirm continues with the transfer, and cancel reboots with logout.
                        MonoSingleton<CommonWindow>.GetInstance().Open("GalleTecTakeOverCheck",
                            () =>
                            {
                                GalletecAccountTransferRequest();
                            },
                            () =>
                            {
                                Boot.reboot(Boot.Reboot.Logout);
                            }
                            );
                    }
                    else if (res.res_state == -2 ||
                        res.res_state == -3 ||
                             res.res_state == -4)
                    {
                        MonoSingleton<CommonWindow>.GetInstance().Open("GalleTecLoginErr",
                             () =>
                             {
                             Boot.reboot(Boot.Reboot.Logout);
                             },null);
                    }
                    else if( res.res_state == -5)
                    {
                        // On confirm the local save and account id are cleared before the logout
                        // reboot, so the next boot starts without this account.
                        MonoSingleton<CommonWindow>.GetInstance().Open("GalleTecTransferCantPlay",
                            () =>
                            {
								Singleton<LocalSaveData>.GetInstance().Reset();
                                Boot.SetAccountID(null, false);
                                Boot.reboot(Boot.Reboot.Logout);
                            }, null);
                    }
                   
                }
                else
                {
                    MonoSingleton<CommonWindow>.GetInstance().Open("GalleTecLoginErr",
                    () =>
                    {
                    Boot.reboot(Boot.Reboot.Logout);
                    },null);
                }

            }
        );
    }

    private void GalletecAccountTransferRequest()
    {
        Dorbetor.Log.i("GalletecAccountTransferRequest >>>");

        // The UUID is read before the request and written back after the local save reset in the
        // success window. The rebooted app then holds this UUID with the new account id.
        var buf_uuid = Boot.GetUUID(false);
        MonoSingleton<RequestManager>.GetInstance().RequestGalletecAccountTransfer((GalletecAccountTransferResponse res) =>
             {

                 Dorbetor.Log.i("GalletecAccountTransferRequest !!!!");

                 if (res != null)
                 {
                         // An empty account_id means there is nothing to take over, so the normal
                         // register or login path continues.
                         if (string.IsNullOrEmpty(res.account_id))
                         {
                             GalletecAccountNoNeedTransfer();
                         }
                         else
                         {
                             MonoSingleton<CommonWindow>.GetInstance().Open("GalletecTakeoverSuccess",
                                     () =>
                                     {
										 Singleton<LocalSaveData>.GetInstance().Reset();
										 Boot.SetUUID(buf_uuid, false);
                                         Boot.SetAccountID(res.account_id, false);
                                         Boot.reboot(Boot.Reboot.Logout);

                                     },null);
                         }

                 }
             }
        );
    }
    private void GalletecAccountNoNeedTransfer()
    {
        // Clears the button lock, then picks REGIST when no account id is stored and LOGIN
        // otherwise; the entry block runs on the next Update.
        AppButtonManager.getInstance().unlock();

        if (string.IsNullOrEmpty(Boot.GetAccountID(false)))
        {
            m_step = STEP.REGIST;
        }
        else
        {
            m_step = STEP.LOGIN;
        }
    }

    void Start()
    {
        // Hides the curtain, web view and connecting icon until a step turns them on.
        m_cw = MonoSingleton<CommonWindow>.GetInstance();
        m_goCurtain.SetActive(false);
        m_titleWeb.gameObject.SetActive(false);
        m_goConnect.SetActive(false);
        setBackKey();

    }

    /// <summary>
    /// Routes the gamepad or keyboard select button to OnClickBack. MAIN's entry calls this again
    /// because LINE_LOGIN replaces the binding with SetSkipMain.
    /// </summary>
    public void setBackKey()
    {
        // 物理Backキー対応
        var wkKeyEvent = new KeyboardGamepad.Event();
        wkKeyEvent.mSelectBtnCb = OnClickBack;  // 戻るキーに対応させるの
        KeyboardGamepad.set(wkKeyEvent);
    }

    void AssetLoaded()
    {
        // Pairs with the zero check in WAITING_FOR_BASIC's polling.
        mAssetBundleLoadingJobCnt--;
    }

    void setVersion()
    {

        // Placeholder text in case the revision or version resources are missing.
        string wkVer = "-";
        string wkApp = "-.-.-";

        TextAsset wAsRev = Resources.Load("revision") as TextAsset;
        if (null != wAsRev)
        {
            wkVer = wAsRev.text;
            // Removes the prefix and line breaks, so for example "Revision: 123\n" becomes "123".
            wkVer = wkVer.Replace("Revision: ", string.Empty);
            wkVer = wkVer.Replace("\r", string.Empty);
            wkVer = wkVer.Replace("\n", string.Empty);
        }
        TextAsset wAsVersion = Resources.Load("version") as TextAsset;
        if (null != wAsVersion)
        {
            wkApp = wAsVersion.text;
        }

        UILabel label = m_titleAct.transform.Find("Title/TopLeft/Revision").GetComponent<UILabel>();
        string wkServerInfo = ServerDef.simServerCheckCode;
        // The label shows only the server check code, so a code of "abc" is displayed as
        // "Ver.abc".
        label.text = string.Format("Ver.{0}", wkServerInfo);
    }

    // Update is called once per frame
    void Update()
    {
        // Entry block: runs once per step change, in the frame after the change, before that
        // frame's polling.
        if (m_stepHis != m_step)
        {
            m_stepHis = m_step;
            m_stepTime = 0.0f;

            Dorbetor.Log.i("TitleController Step:" + m_step);
            switch (m_step)
            {
                case STEP.NETWORK_ERR:
                    // The window's confirm calls RetryCallBack, which returns to the Boot scene
                    // after the usual delay.
                    MonoSingleton<CommonWindow>.GetInstance().Open("NetErrHttp", RetryCallBack, null);
                    break;
                case STEP.WEB:
                    Singleton<UserStatus>.GetInstance().titleWebUrl = Singleton<UserStatus>.GetInstance().titleWebUrl;
                    m_titleWeb.gameObject.SetActive(true);
                    break;
                case STEP.MAINTENANCE:
                    SoundManager.GetInstance().Stop(SoundManager.KEY_BGM);
                    // Title BGM stops, the maintenance view opens, and the title is shown with the
                    // version label.
                    m_titleAct.openMaintenance();
                    m_titleAct.gameObject.SetActive(true);
                    setVersion();

                    break;
                case STEP.MAIN:
                    // Shows the title, restarts the title BGM from the asset bundle, and rebinds
                    // the select button to OnClickBack.
                    m_titleAct.gameObject.SetActive(true);
                    var isMaint = Singleton<UserStatus>.GetInstance().isMaintenance;
                    setVersion();
                    SoundManager.GetInstance().Stop(SoundManager.KEY_BGM);
                    SoundManager.GetInstance().PlayAb(SoundManager.KEY_BGM, SoundManager.VOL_BGM, "bgm_title01", false, SoundManager.PlayMode.Normal);

                    setBackKey();
                    break;
                case STEP.LINE_LOGIN:
                    {
                        // Login info is reset and the select button is bound to SetSkipMain.
                        // CallGalleTecLogin then moves to LINE_LOGIN_WAIT in this same frame, so
                        // this step lasts a single frame.
                        MonoSingleton<AppModuleScript>.GetInstance().getLineManager().initLoginInfo();

                        var wkKeyEvent = new KeyboardGamepad.Event();
                        wkKeyEvent.mSelectBtnCb = SetSkipMain;  // 戻るキーに対応させるの
                        KeyboardGamepad.set(wkKeyEvent);
                        CallGalleTecLogin();
                        break;
                    }
                case STEP.LINE_LOGIN_WAIT:
                    // Drops the SetSkipMain binding added on LINE_LOGIN entry.
                    KeyboardGamepad.removeEventContainsCb(SetSkipMain);

                    AppButtonManager.getInstance().unlock();
                    break;
                case STEP.REGIST:
                    string buf_uuid = string.Empty;
                    // The registration callback moves on to LOGIN.
                    MonoSingleton<RequestManager>.GetInstance().RegistAccount(() =>
                    {
                        m_step = STEP.LOGIN;
                    }, buf_uuid);
                    break;
                case STEP.LOGIN:
                    MonoSingleton<RequestManager>.GetInstance()
                        .Login(res =>
                        {
                            // A null result means success. A non-null result is handed to the
                            // window as its message; confirm retries from REGIST and cancel
                            // reboots with logout.
                            if (res == null)
                            {
                                //アカウント登録も、ログインも通った。
                                //課金の初期化
                                MonoSingleton<AppModuleScript>.GetInstance().initPurchase();

                                // Purchases are initialised only after a successful login.
                                m_step = STEP.LINE_REGIST;
                            }
                            else
                            {
                                MonoSingleton<CommonWindow>.GetInstance()
                                    .Open(res,
                                          () =>
                                          {
                                              m_step = STEP.REGIST;
                                          },
                                          () =>
                                          {
                                              Boot.reboot(Boot.Reboot.Logout);
                                          }
                                        );
                            }
                        });
                    break;
                case STEP.LINE_REGIST:
                    //Line
                    GalletecManager _nm = MonoSingleton<AppModuleScript>.GetInstance().getGalletecManager();
                    // Without a Galletec manager the flow returns to MAIN. Without a successful
                    // Galletec login, registration is skipped and player data is fetched directly.
                    if (_nm == null)
                    {
                        m_step = STEP.MAIN;
                        break;
                    }

                    if(!_nm.IsLoginSuccess())
                    {
                        m_step = STEP.WAITING_FOR_BASIC;
                        break;
                    }

                    //---[Galletec]
                    MonoSingleton<RequestManager>.GetInstance()
                        .RegistGalletecAccount(res =>
                        {
                            // Null means the Galletec account was registered. On error, confirm
                            // retries from REGIST and cancel skips the title animation and returns
                            // to MAIN.
                            if (res == null)
                            {
                                m_step = STEP.WAITING_FOR_BASIC;
                            }
                            else
                            {
                                MonoSingleton<CommonWindow>.GetInstance()
                                    .Open(res,
                                        () =>
                                        {
                                            m_step = STEP.REGIST;
                                        },
                                        () =>
                                        {
                                            m_titleAct.SetSkip();
                                            m_step = STEP.MAIN;
                                        }
                                        );
                            }
                        });
                    
                    break;
                case STEP.WAITING_FOR_BASIC:
					// Three requests start together; the polling below waits until none is in
					// flight.
					MonoSingleton<RequestManager>.GetInstance().RequestCharaCreateData(false, true);
                    MonoSingleton<RequestManager>.GetInstance().RequestPlayerBasic((m_cw != null), true);
                    MonoSingleton<RequestManager>.GetInstance().RequestSeqTutorial(true);
                    break;
                case STEP.WAITING_FOR_END_DUNGEON:
                    // Reports the interrupted dungeon using the saved action's used-item list and
                    // continue count. The polling clears the saved action once the request is
                    // done.
                    LocalSaveData.Action _actSvData = Singleton<LocalSaveData>.GetInstance().action;
                    MonoSingleton<RequestManager>.GetInstance().RequestOrderEndDungeon(
                        true,
                        0,
                        2,
                        _actSvData.useItemList,
                        new System.Collections.Generic.List<long>(),
                        0,
                        0,
                        _actSvData.contCt,
                        0,
                        null,
                        true,
                        true
                    );
                    break;
                case STEP.USER_AGREEMENT:
                    // The agreement URL is the notice base URL plus a text resource. Exit is
                    // enabled so the view can be closed, and the polling watches for that.
                    Singleton<UserStatus>.GetInstance().titleWebUrl = Utility.NoticeURL(null) + Singleton<TextResourceManager>.GetInstance().GetTextOrg("UrlUserAgreement");
                    m_titleWeb.enableExit = true;
                    m_titleWeb.gameObject.SetActive(true);
                    break;
                case STEP.ReqActTutBasicData:
                    // アクションチュートリアルの基本情報取得
                    PlayerBasicController.PlayerBasicInfo _pbi = Singleton<UserStatus>.GetInstance().playerBasic;
                    // This step is set only from the NEXT_SCENE stage, when tutorialStep is 2 or
                    // 3, so the current-actor request is sent in both cases; player state is
                    // always requested.
                    if (_pbi.tutorialStep > 1)
                    {
                        MonoSingleton<RequestManager>.GetInstance().RequestCurrentActor(false, true);
                    }
                    MonoSingleton<RequestManager>.GetInstance().RequestPlayerState(false, true);
                    break;
                case STEP.StartActTut:
                    break;
                case STEP.Progress:
                    break;

                case STEP.NextEnd:
                    // Starts the curtain fade; this step's polling in the same frame records
                    // opened content and moves to END.
                    SetEnd();
                    break;

                case STEP.END:
                    break;
            }
        }

        // Polling block: runs every frame for the current step and decides transitions.
        switch (m_step)
        {
            case STEP.NO:
                // Checks in priority order: network error, maintenance, app update, a pending web
                // URL, then finished boot. If none holds, the step stays NO and is checked again
                // next frame.
                if (Singleton<UserStatus>.GetInstance().isNetworkError)
                {
                    m_step = STEP.NETWORK_ERR;
                    // Returning here skips the step timer and SetDispConnect for this frame.
                    return;
                }
                else if (Singleton<UserStatus>.GetInstance().isMaintenance)
                {
                    //MONO側
                    m_step = STEP.MAINTENANCE;
                }
                else if (Boot.IsAppUpdate)
                {
                    m_step = STEP.ROM_UPDATE;
                }
                else if (!string.IsNullOrEmpty(Singleton<UserStatus>.GetInstance().titleWebUrl))
                {
                    m_step = STEP.WEB;
                }
                else if (Boot.isFinishedBoot())
                {
                    m_step = STEP.MAIN;
                }
                break;
            case STEP.MAINTENANCE:
                //MONO側
                if (m_titleAct.isOpenWeb())
                {
                    //MONO側
                    Singleton<UserStatus>.GetInstance().titleWebUrl = Singleton<UserStatus>.GetInstance().titleWebUrl;
                    m_titleWeb.enableExit = true;
                    m_titleWeb.gameObject.SetActive(true);
                }
                break;
            case STEP.ROM_UPDATE:
                // Waits until the shared window is ready and not showing anything, so the update
                // window is not stacked on another one. END then ensures it is shown once.
                if (MonoSingleton<CommonWindow>.GetInstance().isReady
                    && !MonoSingleton<CommonWindow>.GetInstance().GetActive())
                {
                    Boot.showRomUpdateWindow();

                    m_step = STEP.END;
                }
                break;
            case STEP.MAIN:
				break;
            case STEP.USER_AGREEMENT:
                // The agreement step ends when the web view has been closed; buttons are then
                // unlocked and the flow returns to MAIN.
                if (m_titleWeb.gameObject.activeSelf == false) 
                {
                    m_step = STEP.MAIN;
                    AppButtonManager.getInstance().unlock();
				}
				break;
            case STEP.CHANGE_PLATFORM:
                break;
            case STEP.REGIST:
                break;
            case STEP.LOGIN:
                break;
            case STEP.LINE_REGIST:
                break;
            case STEP.WAITING_FOR_BASIC:
                // Waits for asset jobs and requests to finish. A non-zero action beginTime means a
                // dungeon session was saved unfinished, so it is reported first.
                if ((mAssetBundleLoadingJobCnt == 0) && (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()))
                {
                    // アクションの途中でみている場合
                    if (Singleton<LocalSaveData>.GetInstance().action.beginTime != 0)
                    {
                        m_step = STEP.WAITING_FOR_END_DUNGEON;
                    }
                    else
                    {
                        m_step = STEP.Progress;
                    }
                }
                break;

            case STEP.WAITING_FOR_END_DUNGEON:
                // Once the end-dungeon report is done, the saved action is reset and downloads
                // begin.
                if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                {
                    // ダンジョン途中抜けの場合は、週間ＴＯＰフラグを落とす
                    Singleton<LocalSaveData>.GetInstance().ResetAct(true);
                    m_step = STEP.Progress;
                }
                break;
            case STEP.ReqActTutBasicData:
                // Waits for the action tutorial requests to finish.
                if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                {
                    m_step = STEP.StartActTut;
                }
                break;
            case STEP.StartActTut:
                // No tutorial scene starts here; the step passes straight to NextEnd on the next
                // frame.
                m_step = STEP.NextEnd;
                break;
            case STEP.Progress:
                // Called every frame; it advances its own stage counter and eventually sets m_step
                // itself.
                SetProgressBar();
                break;

            case STEP.NextEnd:
                // Runs in the same frame as NextEnd's entry call to SetEnd.
                Singleton<UserStatus>.GetInstance().SetOpenedContent();
                m_step = STEP.END;
                break;

            case STEP.END:
                break;
        }


        m_stepTime += Time.deltaTime;

        // Also handles the delayed scene load, so it must run every frame.
        SetDispConnect();
    }

    //----------------------------------
    // グローバルタッチ用

    // Skip ボタン
    // touchボタンのハンドラはtitle act に記載だと変更できないので、
    // 扉にタッチ時にハンドラが呼ばれる形で記載する。
    // Tween アニメーション終了したら じわっと controller 側のハンドラ入るが、
    // skip 状態によっては挙動がおかしくなるので、main の時のみ入るようにしたい
    public void SetSkipMain()
    {
        // ボタンが押せないかを判定
        if (AppButtonManager.getInstance().isLock())
            return;

        // Update チェック中
        if (Boot.IsAppUpdate)
            return;

        // ネットワーク通信中
        if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
            return;

        // タッチ対応操作
        OnClickPlay();
    }

	/// <summary>
	/// Acts only in MAIN or LINE_LOGIN. In MAIN it goes on to login only when SetSkip returns true;
	/// in LINE_LOGIN a tap cancels back to MAIN.
	/// </summary>
	public void OnClickPlay()
	{
        // 通常
        if (m_step == STEP.MAIN)
        {
			bool next = m_titleAct.SetSkip();

			if (next)
			{
				SoundManager.GetInstance().PlayOneShot(SoundManager.KEY_SE, SoundManager.VOL_SE, "Sound/SeSystem/sys_touch_yes01", 1f, 1f);

                // The login request itself starts from LINE_LOGIN's entry block on the next
                // Update.
                m_step = STEP.LINE_LOGIN;
			}
        }
        else if (m_step == STEP.LINE_LOGIN)
        {
            m_titleAct.SetSkip();
            m_step = STEP.MAIN;
        }
    }

    public void SetDispUserAgreement()
    {
		Dorbetor.Log.i("Touch UserAgreement");
        Application.OpenURL("http://www.publisher.example/terms/clause2"); //利用規約のURL
        // Releases the button lock right away, since no step waits for the browser.
        AppButtonManager.getInstance().unlock();
    }
    #region Tween

    void SetEnd()
    {
        // Fades the curtain from transparent to opaque over 0.5 with ease-in.
        m_goCurtain.SetActive(true);
        SetTweenAlpha(m_goCurtain, ref m_endAnim, 0.0f, 1.0f, 0.5f, UITweener.Method.EaseIn);
        m_stepTime = 0.0f;
		// Removing the back binding stops the exit dialog from opening during the fade.
		KeyboardGamepad.removeEventContainsCb(OnClickBack);

        EventDelegate cb = new EventDelegate();
        // The finish handler is bound by method name, so EventSetActiveFalse must keep that exact
        // name.
        cb.Set(this, "EventSetActiveFalse");
        m_endAnim.onFinished.Add(cb);
    }
    #endregion
    /// <summary>
    /// Runs one download stage whenever no bar is showing. For example, FIRST_DL sends its
    /// requests; if RequestMax is above zero the bar is shown and m_downloadStep becomes 1, and
    /// frames pass until EndFlag. SECOND_DL then runs, and NEXT_SCENE sets m_step. If no request is
    /// pending, the next stage runs on the next call.
    /// </summary>
    private void SetProgressBar()
    {
        if( (int)PROGRESS_STEP.SHOW_END <= m_downloadStep)
            return; // もう表示が終わったので関数を終了する。

        var wAswork = m_BootProgressBar.GetSafeComponent<BootProgress>();

        if (m_isShowProgress ==  true)
        {
            var wkReqMng = MonoSingleton<RequestManager>.GetInstance();

            // The bar's end flag releases the wait, so this same call can start the next stage.
            if (wAswork.EndFlag == true)
            {
                m_isShowProgress = false;
            }
        }

        if(m_isShowProgress == false)
        {
            var wkReqMng = MonoSingleton<RequestManager>.GetInstance();

            switch((PROGRESS_STEP)this.m_downloadStep)
            {
                case PROGRESS_STEP.FIRST_DL:
                    //フェードアウトが終了 ~ フェードイン開始について最初のコンテンツ準備をする
                    mAlphaWgts = m_BootProgressBar.GetComponentsInChildren<UIWidget>(true); 
                    for (int i = 0, iLen = mAlphaWgts.Length; i < iLen; ++i)
                    {
                        mAlphaWgts[i].alpha = 0.0f; //透過にしておく コンテンツ非表示
                    }

                    // Four title widgets found by path fade out as the progress content fades in;
                    // each path must exist under the title object.
                    mRvsAlphaWgts = new UIWidget[0x04];
                    mRvsAlphaWgts[0] = m_titleAct.transform.BrutalFind("Touch Screen/Sprite").GetComponent<UIWidget>();
                    mRvsAlphaWgts[1] = m_titleAct.transform.BrutalFind("Title/BottomRight/BtnTakeOver").GetComponent<UIWidget>();
                    mRvsAlphaWgts[2] = m_titleAct.transform.BrutalFind("Title/BottomLeft/Txt_kiyaku").GetComponent<UIWidget>();
                    mRvsAlphaWgts[3] = m_titleAct.transform.BrutalFind("Title/TitlePanel/Btn_FirstStart").GetComponent<UIWidget>();

                    // Starts the shared 0 to 1 ease over 0.3, which LateUpdate applies to both
                    // widget sets.
                    mAlphaEv.FromTo(0.0f, 1.0f, 0.3f);
                        wkReqMng.RequestMasterData(true);
					wkReqMng.RequestSeqTutorial(true);//通常チュートリアルデータ取得
					wkReqMng.RequestPlayerBasic(false, true);
					wkReqMng.RequestPlayerActors(false, true);
					wkReqMng.RequestCurrentActor(false, true);
					wkReqMng.RequestTradeShopMenu(true);
						wkReqMng.RequestActTutorial(true); //アクションチュートリアルデータ取得
					wkReqMng.RequestGetLookMissionState(true);
					wkReqMng.RequestGetFlagsData(true);
                    break;
                case PROGRESS_STEP.SECOND_DL:
                    wkReqMng.RequestItemStock(false, true);
                    break;
                case PROGRESS_STEP.NEXT_SCENE:
                    m_BootProgressBar.SetActive(false);

                    // タップで次画面に移行できるようにしておく
                    int step = Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep;
                    // Tutorial steps 2 and 3 fetch action tutorial data first; every other step
                    // goes straight to the ending fade.
                    if (2 <= step && step <= 3)
                    {
                        m_step = STEP.ReqActTutBasicData;
                    }
                    else
                    {
                        m_step = STEP.NextEnd;
                    }
                    break;
            }

            // The bar is shown only for stages before NEXT_SCENE that left requests queued;
            // otherwise m_isShowProgress stays false and the next stage runs on the next call.
            if(  ( 0 < wkReqMng.RequestMax() )
               &&( (int)this.m_downloadStep < (int)PROGRESS_STEP.NEXT_SCENE))
            {
		        m_BootProgressBar.SetActive(true);
		        wAswork.init();
                m_isShowProgress = true;
            }

            // Advances after each stage, so after NEXT_SCENE it reaches SHOW_END and later calls
            // return at once.
            this.m_downloadStep++;
        }
    }

    //開演演出
    void LateUpdate()
    {
        //演出されるコンテンツは フェードアウトが完了したところから引き継がれて処理されていく
        if (mAlphaEv.Step())
        {
            // Runs only on frames where mAlphaEv.Step() returns true, applying the current ease
            // value v.
            float _v = mAlphaEv.Get();

            //アニメーションしながら不透明表示にしていく（表示）
            int iMax = mAlphaWgts.Length;
            for (int i = 0; i < iMax; ++i)
            {
                // Content alpha follows v directly; at v equal to 1 the entry is cleared.
                mAlphaWgts[i].alpha = _v;

                //表示切替演出が終わったので参照を外してメモリの解放を行う
                if (_v == 1.0f) mAlphaWgts[i] = null;
            }

            //アニメーションしながら透過にしていく（消滅）
            _v = 1.0f - _v;

            iMax = mRvsAlphaWgts.Length;
            for (int i = 0; i < iMax; ++i)
            {
                // The title widgets' alpha is multiplied by 1 - v each frame, so the fade
                // compounds. For example, v of 0.5 on two frames leaves 0.25 of the starting
                // alpha.
                mRvsAlphaWgts[i].alpha *= _v;

                if (_v == 0.0f)
                {
                    //CGM用飛び越えオブジェクトの場合アニメ終了時に非表示に切り替える
                    if (mRvsAlphaWgts[i].transform.name == "Btn_FirstStart")
                    {
                        // FirstStart だけ a になっているので switch しない
                        mRvsAlphaWgts[i].transform.gameObject.SetActive(false);
                    }
                    else
                    {
                        mRvsAlphaWgts[i].transform.parent.gameObject.SetActive(false);
                    }

					//表示切替演出が終わったので参照を外してメモリの解放を行う
					mRvsAlphaWgts[i] = null;
                }
            }
        }
    }

    public void EventSetActiveFalse()
    {
        Dorbetor.Log.d(this.name + ": Set Active false.");

        // Destroys the finished tween before the next scene is chosen.
        Base.SafeDestroy(ref m_endAnim);

        int step = Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep;
        // Chooses the scene by tutorialStep: 1 or less plays the intro adventure, 2 the second
        // intro, and 3 the pre-dungeon adventure for dungeon 10101; any other step goes to Menu.
        if (step <= 1)
        {
        	AdvController.m_dungeonId = 00000;
        	AdvController.m_advType = AdvData.TYPE.INTRO;
			SwitchScene("Adventure");
		}else if( step==2	){
			AdvController.m_dungeonId = 00000;
			AdvController.m_advType = AdvData.TYPE.INTRO2;
			// Step 2 loads the scene at once rather than through SwitchScene's delay.
			Dorbetor.Scene.LoadLevel("Adventure", false);
		}else if( step == 3	){//3
			AdvController.m_dungeonId = 10101;
			AdvController.m_advType = AdvData.TYPE.BEFORE_DUNGEON;
			SwitchScene("Adventure");
		}else{
            SwitchScene("Menu");
        }
    }


    //sceneNameで指定されたシーンに切り替える
    void SwitchScene(string sceneName)
    {
        // Only records the target. SetDispConnect loads it once Time.time passes the stored moment
        // 0.3 later, and the connecting icon shows meanwhile.
        mNextSceneName = sceneName;
        mNextSceneDelay = Time.time + 0.3f;
    }

    /// <summary>
    /// float.MaxValue keeps the load check false until SwitchScene sets a real time.
    /// </summary>
    float mNextSceneDelay = float.MaxValue;
    string mNextSceneName = null;

    //遅延処理
    void SetDispConnect()
    {
        //遷移遅延処理
        if (mNextSceneDelay < Time.time)
        {
            Dorbetor.Scene.LoadLevel(mNextSceneName, false);
        }

        //通信中かLINEログイン中は接続中アイコン表示
        if (mNextSceneName != null || MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()
            || m_step == STEP.LINE_LOGIN_WAIT)
        {
            if (m_goConnect.activeSelf == false)
            {
                m_goConnect.SetActive(true);
            }
        }
        else
        {
            if (m_goConnect.activeSelf == true)
            {
                m_goConnect.SetActive(false);
            }
        }
    }

    //リトライ
    public void RetryCallBack()
    {
        // Goes back to the Boot scene through the delayed switch.
        SwitchScene("Boot");
    }

    /// <summary>
    /// トップのオブジェクトはアンカー中心で180mmぐらい食い込む位置にあるので、
    /// 少し端末の高さより小さければ移動する処理を入れる予定
    /// </summary>
    void SetTopAnchor()
    {
        // Screens narrower than 1.6 width per height are adjusted. For example, 1024x768 gives
        // 1.33, so the three objects get y = -49, while 1920x1080 gives 1.78 and is left alone.
        float aspect = 1.6f;

        // アンカーの左右センターから食い込む量を
        float shift = ANCHOR_SHIFT;
        float deviceAspect = (float)Screen.width / (float)Screen.height;

        // 4:3以下の場合、検索するオブジェクトをずらす。
        if (deviceAspect < aspect)
        {
            //上にくっついて画面外にあるオブジェクト３つを
            //アンカーの上辺中心から下にずらす

            Transform tr;
            Vector3 vec3;

            tr = m_trCopylight;
            vec3 = tr.localPosition;
            vec3.y = shift;
            tr.localPosition = vec3;

            tr = m_titleAct.transform.Find("Title/TopLeft/Revision");
            vec3 = tr.localPosition;
            vec3.y = shift;
            tr.localPosition = vec3;

            tr = m_trSoundDebug;
            vec3 = tr.localPosition;
            vec3.y = shift;
            tr.localPosition = vec3;
        }
    }

    /// <summary>
    /// Local y given to the three top objects on narrow screens.
    /// </summary>
    private readonly float ANCHOR_SHIFT = -49;
	// Line ログインアカウント選択でGuest選択
	public void OnClickLineGuestLogin()
	{
		m_titleAct.transform.Find("Title/TitlePanel/LineLogin").gameObject.SetActive(false);
		// Waiting for login keeps the connecting icon on, and the next Update removes the
		// SetSkipMain binding.
		m_step = STEP.LINE_LOGIN_WAIT;
        CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();
        // Uses two confirmation windows. Cancelling the first does nothing further, and the
        // second's confirm sends a guest login with the stored UUID.
        cw.Open("LineLoginGuestinfoFirst", 
            ()=>{
                cw.Open("LineLoginGuestinfo",
                    ()=>{
                        string wkUUID = Boot.GetUUID(false);
                        MonoSingleton<AppModuleScript>.GetInstance().getLineManager().RequestGuestLogin(wkUUID, (bool suc)=>
                            {
                                if(suc)
                                {
                                    // A successful guest login goes straight to register or login,
                                    // depending on the stored account id.
                                    LineLoginCallback(string.Empty,false);
                                }
                                else
                                {
                                    //Guest ログインに失敗
                                    MonoSingleton<CommonWindow>.GetInstance().Open("LineLoginErr",
                                        () =>
                                        {
                                            Boot.reboot(Boot.Reboot.Logout);
                                        },null);
                                }
                            }
                        );
                    },
                    ()=>{
                        //Cancel
                        m_step = STEP.LINE_LOGIN;
                        // Cancelling the second window restores LINE_LOGIN and the login panel.
                        // Because m_step changes, the next Update re-runs LINE_LOGIN's entry,
                        // which rebinds the key and calls CallGalleTecLogin.
                        m_titleAct.transform.Find("Title/TitlePanel/LineLogin").gameObject.SetActive(true);
                        AppButtonManager.getInstance().unlock();
                    }
                );
            },
            ()=>{
                //Cancel
                return;
            }
        );
	}

	/// <summary>
	/// Handles res_state like the Galletec version, except that 4 and 5 both transfer without
	/// clearing the account id. Declining a takeover and -5 also delete the stored LINE auth info
	/// before the logout reboot.
	/// </summary>
	private void ConfirmLineAccountRequest()
	{
		Dorbetor.Log.i("ConfirmLineAccount >>>");
		MonoSingleton<RequestManager>.GetInstance().ConfirmLineAccount(
			(LineConfirmLineAccountResponse res) =>
			{
				Dorbetor.Log.i("ConfirmLineAccount !!!!");


				if (res != null)
				{
					//----res_state
					//	  -1     : 確認できました
					//	0	無し
					//	1	新規アカウント無し・初回
					//	2	新規アカウント無し・要求ID有り
					//	3	新規アカウント有り・要求ID有り
					//	-2	要求結果・API実行エラー
					//	-3	要求結果・継承エラー
					//	  -4	要求結果・登録IDエラー
					//	-5	継承不可アカウント
					//	4	新規アカウント有り・requestID無し
					//	5	新規アカウント有り・登録PlayerID無し
					//	6	新規アカウント有り・毎日フラグ無し
					//	7	新規アカウント有り・毎日フラグ有り
					if (res.res_state == 1 ||
						res.res_state == 2 ||
						res.res_state == 3)
					{
						LineAccountTransferRequest();
					}
					else if (res.res_state == 4 ||
						res.res_state == 5)
					{
						LineAccountTransferRequest();
					}
					else if (res.res_state == 6 ||
					         res.res_state == 7)
					{
						MonoSingleton<CommonWindow>.GetInstance().Open("LineTakeOverCheck",
						                                               () =>
						                                               {
							LineAccountTransferRequest();
						},
						                                               () =>
						                                               {
							MonoSingleton<AppModuleScript>.GetInstance().getLineManager().RequestDeleteAuthInfo();
							Boot.reboot(Boot.Reboot.Logout);
						}
						);
					}
					else if (res.res_state == -2 ||
						res.res_state == -3 ||
						res.res_state == -4)
					{
						MonoSingleton<CommonWindow>.GetInstance().Open("LineLoginErr",
						                                               () =>
						                                               {
							Boot.reboot(Boot.Reboot.Logout);
						},null);
					}
					else if( res.res_state == -5)
					{
						MonoSingleton<CommonWindow>.GetInstance().Open("LineTransferCantPlay",
						                                               () =>
						                                               {
							Singleton<LocalSaveData>.GetInstance().Reset();
							Boot.SetAccountID(null, false);
							MonoSingleton<AppModuleScript>.GetInstance().getLineManager().RequestDeleteAuthInfo();
							Boot.reboot(Boot.Reboot.Logout);
						}, null);
					}
					
				}
				else
				{
					MonoSingleton<CommonWindow>.GetInstance().Open("LineLoginErr",
					                                               () =>
					                                               {
						Boot.reboot(Boot.Reboot.Logout);
					},null);
				}
				
			}
			);
	}
	
	private void LineAccountTransferRequest()
	{
		Dorbetor.Log.i("LineAccountTransferRequest >>>");
		
		// Read before the request, so the success window can restore it after the local save
		// reset.
		var buf_uuid = Boot.GetUUID(false);
		MonoSingleton<RequestManager>.GetInstance().RequestLineAccountTransfer((LineLineAccountTransferResponse res) =>
		                                                                       {
			
			Dorbetor.Log.i("LineAccountTransferRequest !!!!");
			
			if (res != null)
			{
				if (string.IsNullOrEmpty(res.account_id))
				{
					//	特になし→引継ぎ不要
					LineLoginCallback(res.account_id,true);
				}
				else
				{
					//	申請IDあり→新規openID有り
					MonoSingleton<CommonWindow>.GetInstance().Open("LineTakeoverSuccess",
					                                               () =>
					                                               {
                                                                       Singleton<LocalSaveData>.GetInstance().Reset();
						Boot.SetUUID(buf_uuid, false);                       
						Boot.SetAccountID(res.account_id, false);
						Boot.reboot(Boot.Reboot.Logout);
					},null);
				}
				
			}
		}
		);
	}
	
	/// <summary>
	/// Unlocks buttons and sets is_linelogin. It then picks REGIST when no account id is stored and
	/// LOGIN otherwise; the parameters do not affect the choice.
	/// </summary>
	private void LineLoginCallback(string lineid, bool isLineLogin)
	{
		AppButtonManager.getInstance().unlock();
		this.is_linelogin = true;

		if (string.IsNullOrEmpty(Boot.GetAccountID(false)))
		{
			
			m_step = STEP.REGIST;
		}
		else
		{
			m_step = STEP.LOGIN;
		}
	}
    
    public void OnClickBack()
    {
        // The exit dialog is offered only while the title reports isWait; the back key does
        // nothing otherwise.
        if (m_titleAct.isWait)
        {
            SoundManager.GetInstance().SimplePlaySE("Sound/SeSystem/sys_touch02", 0f);
			CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();
			cw.Open("ExitApp", ExitApp, null);
        }
    }

    public void ExitApp()
    {
        // If a LocalNotification object exists, its component is told the app is losing focus
        // before quitting.
        GameObject _obj = GameObject.Find("LocalNotification");
        if (_obj != null)
        {
            CommonLocalNotification _com = _obj.GetComponent<CommonLocalNotification>();
            _com.AppFocus(false);
        }

        Application.Quit();
    }
    
    public void OnApplicationPause(bool pauseStatus)
    {
        Dorbetor.Log.i("OnApplicationPause  ( " + pauseStatus + " )");

        // Only resuming matters. If login was still awaited, a check runs 0.5 later through a
        // coroutine, giving the login state time to settle.
        if (pauseStatus == true)
        {
 
        }
        else
        {
            if (m_step == STEP.LINE_LOGIN_WAIT)
            {
                StartCoroutine(ExecAfterWait(resumeRetryLineLog, 0.5f));
            }

        }
        
    }

    void resumeRetryLineLog()
    {
        // A FAILED login state is only logged; the step stays unchanged.
        LineManager.LOGIN_STATE mState = MonoSingleton<AppModuleScript>.GetInstance().getLineManager().GetLoginState();

        if (mState == LineManager.LOGIN_STATE.FAILED)
        {
            Dorbetor.Log.i("Retry Line Login ");
        }


    }

    /// <summary>
    /// Waits the given seconds in scaled game time, then invokes the callback once.
    /// </summary>
    IEnumerator ExecAfterWait(Action func, float wait)
    {
        yield return new WaitForSeconds(wait);

        func();
    }
}
