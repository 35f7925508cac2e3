/*
 * Drives app startup and restart as a per-frame state machine on a Boot GameObject. Awake and
 * Start create the shared service objects once and reset runtime state. Update then walks the
 * static mMode through the URL request, applying the returned URLs and requesting init data. It
 * ends by loading the Title scene, or by destroying itself when started through Init().
 * createInitObject registers the network error callbacks, which open CommonWindow dialogs and, for
 * fatal, data-update or maintenance errors, call reboot; reboot tears down controllers and named
 * objects, resets state through initInner and reloads a scene. Account ID and UUID persist in
 * PlayerPrefs and are pushed to ServerComm.
 */
using UnityEngine;
using ServerDataDefine;

public class Boot : MonoBehaviour
{
    /// <summary>
    /// Set by Init(string); once true, later Init(string) calls only refresh the URL, and Init()
    /// returns at once.
    /// </summary>
    static bool call_init = false;
    /// <summary>
    /// Guards createInitObject so the shared objects and callbacks are created once per process,
    /// even though both Awake and Init(string) call it.
    /// </summary>
    static bool done_create_init_obj = false;

    /// <summary>
    /// Set by romUpdateCallback when the update notice arrives before CommonWindow is ready,
    /// instead of opening the update dialog.
    /// </summary>
    public static bool IsAppUpdate = false;

    private static readonly string ACCOUNTID_PREF_KEY = "ARPG_ACCOUNT_ID";
    private static readonly string UUID_PREF_KEY = "FORTE_UUID_ID"; 

    public static string ip_addr = "http://lb.game-server.example/socialsv/";
    /// <summary>
    /// Cache for getServerVersion; an empty string means not loaded yet.
    /// </summary>
    private static string mServerVer = string.Empty;

    public static bool mIsPurchaseLag = false;

	/// <summary>
	/// Set only by Init(); it makes Start skip the connection indicator lookup and makes the END
	/// step destroy the Boot object instead of loading Title.
	/// </summary>
	private static bool is_debugboot = false;


	/** 再起動 */
	public static void reboot( Reboot cause ) {
		// Tears down in order: the menu and map controller components, the CommonActor singleton,
		// then the named root objects; any that are missing are skipped. After that it resets
		// runtime state and loads a scene chosen by cause.
		safeDestroyComponent<MenuController>("MenuController");
		safeDestroyComponent<MapController>("MapController");

        MonoSingleton<CommonActor>.Destroy();

        GameObject obj;
        if ( ( obj = GameObject.Find( "RootPhotonView" ) ) != null ) GameObject.Destroy( obj );
        if ( ( obj = GameObject.Find( "ActionMain" ) ) != null ) GameObject.Destroy( obj );
        if ( ( obj = GameObject.Find( "CommonActor" ) ) != null ) GameObject.Destroy( obj );
        if ( ( obj = GameObject.Find( "Root" ) ) != null ) GameObject.Destroy( obj );
        if ( ( obj = GameObject.Find( "work" ) ) != null ) GameObject.Destroy( obj );
        if ( ( obj = GameObject.Find( "LocalNotification" ) ) != null ) GameObject.Destroy( obj );
        AssetbundleLoader2.setDownloadList();  //再起動の場合はAssetbundleLoader2がなくなっているので
                                               //ダウンロードリストを直接memberに設定する。 20160301

        initInner();
		// Cleared on the fresh UserStatus left by initInner; only the Maintenance branch sets it
		// back to true, together with the title web URL.
		Singleton<UserStatus>.GetInstance().isMaintenance = false;
		switch ( cause ) {
		// Maintenance goes to Title; Logout and Inconsistency both fall to the default and reload
		// Boot.
		case Boot.Reboot.Maintenance :
			Singleton<UserStatus>.GetInstance().titleWebUrl = "http://www.game-portal.example/FTS/";
			Singleton<UserStatus>.GetInstance().isMaintenance = true;
			Dorbetor.Scene.LoadLevel("Title", true);
			break;
		default :
			Dorbetor.Scene.LoadLevel("Boot", true);
			break;
		}
	}


	/// <summary>
	/// Destroys only the component T and leaves its GameObject in place; a missing object or a
	/// missing component does nothing.
	/// </summary>
	private static void safeDestroyComponent<T>(string name) where T : MonoBehaviour {
		GameObject go = GameObject.Find(name);
		if (go) {
			T obj = go. GetSafeComponent<T>();
			if (obj != null) {
				GameObject.Destroy(obj);
				obj = null;
			}
		}
	}


	/// <summary>
	/// Boot steps in the order Update advances them. Each request step switches to its WAIT mode
	/// before sending, so the request goes out once, and the WAIT step polls until the result is
	/// in.
	/// </summary>
	enum Mode {
		SET_INIT_URL,
		SET_INIT,
		GET_URL,
		GET_URL_WAIT,
		INIT_DATA,
		INIT_DATA_WAIT,
		END
	};

	/// <summary>
	/// Last mode written to the log; it starts at END so the first Update logs the current mode.
	/// </summary>
	private Mode tmpmode = Mode.END;
	/// <summary>
	/// Static so isFinishedBoot works without an instance; its default is the first member,
	/// SET_INIT_URL, so boot counts as unfinished until Update reaches END.
	/// </summary>
	private static Mode mMode;

	private static Boot instance = null;

	/// <summary>
	/// Connection indicator; it stays null in debug boot or when the system panel is missing, and
	/// then Update skips the indicator toggle.
	/// </summary>
	private GameObject m_goConnect = null;
	private int counter = 0;

	public static bool isFinishedBoot()
	{
		return mMode == Mode.END;
	}

    public static bool isDoneInit()
    {
        return isFinishedBoot();
    }

    /// <summary>
    /// Debug entry point. AddComponent runs the new Boot's Awake at once, which sets instance and
    /// mode. is_debugboot is then set before Start, so Start skips the indicator and END destroys
    /// the object. It does nothing once Init(string) has run.
    /// </summary>
    static public void Init() {
        if (call_init) return;
        if (instance == null) {
            GameObject go = new GameObject("Boot");
            go.AddComponent<Boot>();
        }
        is_debugboot = true;
    }

    /// <summary>
    /// Ensures the shared objects exist and points ServerComm at ip on every call, even repeated
    /// ones. Only the first call raises the log level and resets state; Update calls this from
    /// SET_INIT with ip_addr.
    /// </summary>
    static public void Init(string ip) {
        createInitObject();
        ip_addr = ip;
        ServerComm.SetRootURL(ip);
        if (call_init) {
            Dorbetor.Log.w("already call Boot.Init");
            return;
        }
        call_init = true;
        Dorbetor.Log.level(Dorbetor.Log.LEVEL.VERBOSE);
        initInner();
    }

    /// <summary>
    /// Allows only the two landscape orientations, registers this as instance and starts at
    /// SET_INIT_URL, which Update leaves idle until Start moves on to SET_INIT.
    /// </summary>
    void Awake () 
	{
		Dorbetor.Log.d("Boot.Awake");

		UnityEngine.Screen.autorotateToLandscapeRight = true;
		UnityEngine.Screen.autorotateToLandscapeLeft = true;
		UnityEngine.Screen.autorotateToPortraitUpsideDown = false;
		UnityEngine.Screen.autorotateToPortrait = false;
        UnityEngine.Screen.orientation = ScreenOrientation.AutoRotation;

		instance = this;
		mMode = Mode.SET_INIT_URL;
		Dorbetor.Log.level( Dorbetor.Log.LEVEL.VERBOSE );
		createInitObject();
		mIsPurchaseLag = false;
	}

	void Start ()
	{
        Dorbetor.Log.d("Boot.Start");

		// Resets runtime state here; Init(string) runs initInner once more on the first SET_INIT
		// frame.
		initInner();

		if (!is_debugboot) {
			GameObject go = GameObject.Find("UI Root (2D)/Camera/SystemPanel");
			if (go != null) {
				Transform ind_tf = go.transform.BrutalFind("Indicator");
				m_goConnect = ind_tf.BrutalFind("IndConnect").gameObject;
				m_goConnect.SetActive(false);
			}
		}

        // Aborts any web access still running before SET_INIT begins the boot requests.
        ServerWebAccessManager.ForceAbortAll();
        mMode = Mode.SET_INIT;
	}

	void Update () 
	{
        // Shows the indicator while RequestManager has requests remaining, toggling it only when
        // that changes: with 2 remaining and the indicator hidden it turns on, and with 0
        // remaining and it shown it turns off.
        int cnt_req = MonoSingleton<RequestManager>.GetInstance().RequestRemain();
        if ((m_goConnect) && (m_goConnect.activeSelf != (0 < cnt_req)))
        {
            m_goConnect.SetActive(0 < cnt_req);
        }

		if (mMode != this.tmpmode ) {
			Dorbetor.Log.d( "Boot.Update Mode " + mMode );
			this.tmpmode = mMode;
		}
		switch( mMode ) {
			case Mode.SET_INIT_URL:
                
				break;
			case Mode.SET_INIT:
                // GetAccountID gives null when no account is stored.
                ServerComm.SetAccountID(GetAccountID());
				Init( ip_addr );
				mMode = Mode.GET_URL;
				break;
			case Mode.GET_URL:
				GetUrlMode();
				break;
			case Mode.GET_URL_WAIT:
				GetUrlWaitMode();
				break;
			case Mode.INIT_DATA:
				InitDataMode();
				break;
			case Mode.INIT_DATA_WAIT:
				InitDataWaitMode();
				break;
			 // Debug boot removes its own object; a normal boot loads Title. instance is cleared
			 // either way.
			 case Mode.END:
			 default:
				if (is_debugboot) {
					GameObject.Destroy(instance.gameObject);
				} else {
                    Dorbetor.Scene.LoadLevel("Title",true);
				}
				instance = null;
			break;
		}
	}

    /// <summary>
    /// Shared reset for boot and reboot: restarts RequestManager, replaces UserStatus, destroys
    /// WebGUI and AutoWork, and disconnects PhotonNetwork, leaving it in offline mode.
    /// </summary>
    static void initInner()
    {
        MonoSingleton<RequestManager>.GetInstance().Reboot();
        Singleton<UserStatus>.Reset();
        WebGUI.Destroy();
        AutoWork.Destroy();
        PhotonNetwork.Disconnect();
        PhotonNetwork.offlineMode = true;
    }

    /// <summary>
    /// Only the ServerComm object is marked here to survive scene loads, and waitConnect later
    /// looks it up by name. Ordinary request errors go to the default and retry callbacks; fatal,
    /// app-update, data-update and maintenance errors go to their own handlers.
    /// </summary>
    static void createInitObject()
    {
        if (done_create_init_obj) return;
        done_create_init_obj = true;

        (new GameObject("BootLoader")).AddComponent<BootLoader>();
        (new GameObject("DevMemory")).AddComponent<DevMemory>();
        Dorbetor.Scene.DontDestroyOnLoad((new GameObject("ServerCommObject")).AddComponent<ServerComm>().gameObject);
        (new GameObject("ServerWebInitializer")).AddComponent<ServerWebAccessInitializer>();
        Dorbetor.Scene.Init("Mini");
        Dorbetor.Coroutine.Init();
        BackgroundSystem.Init();

        // GetUUID creates and stores the UUID on first run.
        ServerComm.SetUUID(Boot.GetUUID());

        ServerComm.SetDefaultErrorCallback(
            defaultErrorCallback,
            retryErrorCallback
        );
        ServerComm.SetFatalErrorCallback(
            fatalErrorCallback,
            romUpdateCallback,
            dataUpdateCallback,
            maintenanceCallback
        );
    }

    /** 致命的なエラー */
    private static void fatalErrorCallback(System.Exception exception)
    {
        // The dialog's only action aborts all web access and reboots with Logout. A ready window
        // opens by text key; before that it opens with an empty key, and the heading and button
        // text are set directly. GetLanguage always returns 0, so the case-0 label is used.
        CommonWindow window = CommonWindow.GetInstance();
        if (window.isReady)
        {
            window.Open("NetErr2Title", delegate () {
                ServerWebAccessManager.ForceAbortAll();
                Boot.reboot(Boot.Reboot.Logout);
            });
        }
        else
        {
            window.Open("", delegate () {
                ServerWebAccessManager.ForceAbortAll();
                Boot.reboot(Boot.Reboot.Logout);
            });
            window.SetHeadStr("");
            switch (Boot.GetLanguage()) {
                case 0:
                    window.SetBtn1Str("標題");
                    break;
                default:
                    window.SetBtn1Str("To title"); break;
            }
        }

        // Body is the exception message in both cases.
        string msgBody = exception.Message;
        window.SetBodyStr(msgBody);
    }

    private static void romUpdateCallback(System.Exception exception)
    {
        Dorbetor.Log.e("ROM UPDATE!");
        CommonWindow window = CommonWindow.GetInstance();
        if (window.isReady)
        {
            showRomUpdateWindow();
        }
        else
        {
            Boot.IsAppUpdate = true;
        }
    }

    /// <summary>
    /// アプリアップデート用のメッセージを表示する
    /// </summary>
    public static void showRomUpdateWindow()
    {
        // The button both opens the external store URL and reboots with Logout.
        CommonWindow window = CommonWindow.GetInstance();
        window.Open(
            "NetErrRomUpdateGoogle",
            delegate () {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorbetor.fortisia");
                Boot.reboot(Boot.Reboot.Logout);
            });
    }

    private static void dataUpdateCallback(System.Exception exception)
    {
        CommonWindow window = CommonWindow.GetInstance();
        if (window.isReady) {
            window.Open("NetErrDataUpdate", delegate () {
                ServerWebAccessManager.ForceAbortAll();
                Boot.reboot(Boot.Reboot.Logout);
            });
        }
        else {
            window.Open("", delegate () {
                ServerWebAccessManager.ForceAbortAll();
                Boot.reboot(Boot.Reboot.Logout);
            });
            window.SetHeadStr("");
            switch (Boot.GetLanguage()) {
                case 0:
                    window.SetBodyStr("使用しているデータバージョンが古くなっています");
                    window.SetBtn1Str("タイトル");
                    break;
                default:
                    window.SetBodyStr("Use data is outdated.");
                    window.SetBtn1Str("To title"); break;
            } 
        }
    }

    private static void maintenanceCallback(System.Exception exception)
    {
        CommonWindow window = CommonWindow.GetInstance();
        if (window.isReady)
        {
            window.Open("NetErrMaintenance", delegate () {
                ServerWebAccessManager.ForceAbortAll();
                Boot.reboot(Boot.Reboot.Maintenance);
            });
        }
        else {
            ServerWebAccessManager.ForceAbortAll();
            Boot.reboot(Boot.Reboot.Maintenance);
        }
    }





    public static void defaultErrorCallback(System.Exception exception, CommonWindow.CallBack dgt)
    { 

		// A ServerWebResponseException supplies its state; any other exception counts as fatal.
		// Retry errors show nothing. Alerts open a dialog that runs dgt on close, while fatal and
		// unknown states open one that aborts all access and reboots with Logout.
		CommonWindow window = CommonWindow.GetInstance();

		int type = ServerDef.ERROR_TYPE_FATAL;
		ServerWebResponseException wre = exception as ServerWebResponseException;
		if(wre != null) {
			type = wre.state;
		}
		
		// Records whether a dialog was opened, so the exception message is written into the body
		// only then.
		bool wdflg = false;
		
		//表示するメッセージ
		if (window.isReady) {//初回loadが終わってるとき）
			switch(type) {
				case ServerDef.ERROR_TYPE_RETRY:
					break;
				case ServerDef.ERROR_TYPE_ALERT:
					wdflg = true;
					window.Open("NetErr", dgt);
					break;
				case ServerDef.ERROR_TYPE_FATAL:
				default:
					wdflg = true;
					window.Open("NetErr2Title", delegate () {
						ServerWebAccessManager.ForceAbortAll();
						Boot.reboot(Boot.Reboot.Logout);
					});
					break;
			}
        }
		else {
			// Window not ready: same choices, but opened with an empty key and literal heading and
			// button text.
			switch(type) {
				case ServerDef.ERROR_TYPE_RETRY:
					break;
				case ServerDef.ERROR_TYPE_ALERT:
					wdflg = true;
					window.Open("", dgt);
					window.SetHeadStr("");
					window.SetBtn1Str("OK");
					break;
                case ServerDef.ERROR_TYPE_FATAL:
                default:
					wdflg = true;
					window.Open("", delegate () {
						ServerWebAccessManager.ForceAbortAll();
						Boot.reboot(Boot.Reboot.Logout);
					});
					window.SetHeadStr("");
                    switch (Boot.GetLanguage()) {
                        case 0:
                            window.SetBtn1Str("標題");
                            break;
                        default:
                            window.SetBtn1Str("To title"); break;
                    }
                    break;
			}
        }
        if (wdflg) {
            string msgBody = exception.Message;
            window.SetBodyStr(msgBody);
        }
    }

    /// <summary>
    /// Registered as the default callback in createInitObject; the no-op delegate makes alert
    /// dialogs simply close.
    /// </summary>
    private static void defaultErrorCallback(System.Exception exception)
    {
        defaultErrorCallback(exception, delegate () {
            return;
        });
    }

    private static void retryErrorCallback
    (System.Exception exception, bool isRetryCountMax, bool isTimeout, System.Action retryDelegate)
    {
        // Timeout and other errors both open a dialog whose button runs retryDelegate and then
        // waitConnect; only the text key or the literal strings differ.
        TextResourceManager textmng = Singleton<TextResourceManager>.GetInstance();

        CommonWindow window = CommonWindow.GetInstance();
		Dorbetor.Log.e(exception);
		string msgBody;
        if(isTimeout){
            if (window.isReady) {
                window.Open("NetErrTimeout", delegate () {
                    retryDelegate();
                    Boot.waitConnect();
                });
            }
            else {
                window.Open("", delegate () {
                    retryDelegate();
                    Boot.waitConnect();
                });
                window.SetHeadStr("");
				switch (Boot.GetLanguage()) {
					case 0:
						window.SetBtn1Str("重試");
						window.SetBodyStr("網絡超時");
						break;
					default:
						window.SetBtn1Str("Retry");
						window.SetBodyStr("Network Timeout");
						break;
                } 
            }
        }else{
            if (window.isReady) {
                window.Open("NetErrDefault", delegate () {
                    retryDelegate();
                    Boot.waitConnect();
                });
            }
            else {
                window.Open("", delegate () {
                    retryDelegate();
                    Boot.waitConnect();
                });
                window.SetHeadStr("");
				switch (Boot.GetLanguage()) {
					case 0:
						window.SetBtn1Str("重試");
						break;
					default:
						window.SetBtn1Str("Retry");
						break;
                }
            }
        }
		msgBody = exception.Message;
		// The body comes from MSG_SOCKET_EXCEPTION when TextResourceManager has it, else from a
		// built-in string. Because it is written last, it replaces any body set above, including
		// the timeout text.
		string keyStr = "MSG_SOCKET_EXCEPTION";
		if(!textmng.HasText(keyStr)){
			switch (Boot.GetLanguage()) {
				case 0:
					msgBody = "伺服器連接失敗。[br]請在收訊好的地方再試一下。";
					break;
				default:
					msgBody = "Failed to connect to server.";
					break;
			}
		}else{
			msgBody = textmng.GetText(keyStr);
		}
        window.SetBodyStr(msgBody);
    }

	static void waitConnect (){
        // Runs the coroutine on the ServerComm component, whose object survives scene loads.
        GameObject.Find("ServerCommObject").GetComponent<ServerComm>().StartCoroutine(_waitConnect());
    }
	static System.Collections.IEnumerator _waitConnect () {
        // Adds a shade under SystemPanel and keeps it while no CommonWindow is active and
        // RequestManager is still requesting. It goes away as soon as a dialog opens or the
        // requests finish; without a SystemPanel nothing is shown.
        GameObject sp = GameObject.Find("SystemPanel");
        if (sp != null)
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Menu/CommonWindowShade"));
            go.transform.parent = sp.transform;

            while (!CommonWindow.GetInstance().GetActive()
                && MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
            {
                yield return 0;
            }
            GameObject.Destroy(go);
        }
	}
    
    /// <summary>
    /// Retry handler without a dialog: it retries at once until the retry limit is reached, then
    /// aborts access to the SIM server.
    /// </summary>
    private static void noDiaRetryErrorCallback(System.Exception exception, bool isRetryCountMax, bool isTimeout, System.Action retryDelegate)
    {
        if (isRetryCountMax) {
            ServerWebAccessManager.Instance(SERVER_TYPE.SIM).Abort();
        }
        else {
            retryDelegate();
        }
    }
    
    static string getAccountIdPrefKey (){
        return ACCOUNTID_PREF_KEY;
    }
    static string getUuidPrefKey (){
        return UUID_PREF_KEY;
    }
    
    public static int GetPlatformID ()
    {
        return 2;
    }
    /// <summary>
    /// Always 0, which selects the case-0 strings in every language switch above.
    /// </summary>
    public static int GetLanguage ()
    {
        return 0;
    }
    public static string GetLoginSecureID (string account_id)
    {
        string loginKey = "";
        string key2 = "ABCDEFGH";
        // MD5 of the account ID written twice followed by key2. Each of the 16 hash bytes becomes
        // two uppercase hex digits, so the result is 32 characters.
        byte[] md5 = System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.Default.GetBytes(account_id+account_id+key2));
        for (int i = 0; i < md5.Length; ++i) {
            loginKey += string.Format("{0:X2}", md5[i]);
        }

        return loginKey;
    }
    public static string GetLoginSecureID ()
    {
        return GetLoginSecureID(GetAccountID());
    }

    /// <summary>
    /// Joins the OS, device model and processor type with colons.
    /// </summary>
    string GetDeviceInfo ()
    {
        string info = SystemInfo.operatingSystem;
        info = info + ":" + SystemInfo.deviceModel;
        info = info + ":" + SystemInfo.processorType;
        return info;
    }
    
    /// <summary>
    /// Returns the stored UUID; if it is missing or empty, a new one from BundleVersion is stored,
    /// so later launches get the same value.
    /// </summary>
    public static string GetUUID (bool editor_window = false)
    {
        string uuid = null;
        if (PlayerPrefs.HasKey(getUuidPrefKey())) {
            uuid = PlayerPrefs.GetString(getUuidPrefKey());
        }
        if (string.IsNullOrEmpty(uuid)) {
            uuid = BundleVersion.GetUUID ();
            PlayerPrefs.SetString(getUuidPrefKey(), uuid);
        }
        return uuid;
    }
    /// <summary>
    /// Updates ServerComm and the stored value together.
    /// </summary>
    public static void SetUUID (string uuid, bool editor_window = false){
        ServerComm.SetUUID(uuid);
        PlayerPrefs.SetString(getUuidPrefKey(), uuid);
    }
    
    /// <summary>
    /// Missing and empty stored values both come back as null.
    /// </summary>
    public static string GetAccountID (bool editor_window = false)
    {
        string account_id = null;
        if (PlayerPrefs.HasKey(getAccountIdPrefKey()))
        {
            account_id = PlayerPrefs.GetString(getAccountIdPrefKey());
        }
        if (string.IsNullOrEmpty(account_id))
        {
            account_id = null;
        }
        return account_id;
    }

    public static void SetAccountID(string account, bool editor_window = false)
    {
        PlayerPrefs.SetString(getAccountIdPrefKey(), account);
        ServerComm.SetAccountID(account);
    }

    /// <summary>
    /// Removes only the stored value; ServerComm keeps the ID it was last given.
    /// </summary>
    public static void DelAccountID (bool editor_window = false)
    {
        if (PlayerPrefs.HasKey(getAccountIdPrefKey())) {
            PlayerPrefs.DeleteKey(getAccountIdPrefKey());
        }
    }

    /// <summary>
    /// Loads the server_version text resource once and strips spaces and line breaks, so " 1.2\r\n"
    /// becomes "1.2". If the resource is missing, the cache stays empty and the next call tries
    /// again.
    /// </summary>
    public static string getServerVersion() {
        if (mServerVer != string.Empty) {
            return mServerVer;
        }
        
        TextAsset asset = Resources.Load("server_version") as TextAsset;
        if (asset != null) {
            mServerVer = asset.text;
            mServerVer = mServerVer.Replace(" ", string.Empty);
            mServerVer = mServerVer.Replace("\r", string.Empty);
            mServerVer = mServerVer.Replace("\n", string.Empty);
        }
        return mServerVer;
    }
    
    #region リクエスト
    
    /// <summary>
    /// Switches to GET_URL_WAIT before sending so the request goes out once, and clears the old
    /// response so the wait step cannot act on a stale one. On failure the response stays null, and
    /// the machine stays in GET_URL_WAIT.
    /// </summary>
    void GetUrlMode () {
        mMode = Mode.GET_URL_WAIT;
        common_get_url_res = null;
        ServerComm.Request<CommonGetUrlResponse> (
            CommonGetUrlRequest.Create (ServerDef.simServerCheckCode, Boot.GetPlatformID ())
            , (CommonGetUrlResponse res) => {
                common_get_url_res = res;
            }
            , (ServerWebResponse res) => {
                Dorbetor.Log.e (">>> CommonGetUrlRequest Failure = " + res.exception.Message);
                return false;
            }
        );
    }

	/// <summary>
	/// Written by GetUrlMode's success callback and read each frame by GetUrlWaitMode.
	/// </summary>
	private CommonGetUrlResponse common_get_url_res;
	void GetUrlWaitMode () {

		// Once the response arrives, each URL and setting is handed to its subsystem before moving
		// on to INIT_DATA.
		if (common_get_url_res != null) {
            ServerComm.SetURL (common_get_url_res.base_data_url);
            ServerComm.SetChatURL (common_get_url_res.chat_url);
            Utility.NoticeURL (common_get_url_res.notice_url);
            Utility.HelpURL (common_get_url_res.help_url);
            AssetbundleLoader2.setUrl (common_get_url_res.asset_bundle_url);
            AssetbundleLoader2.setVersion (common_get_url_res.asset_bundle_ver);
            LineManagerApp.SetLGCorePhase (common_get_url_res.line_tgt);
            LineManagerApp.SetLGCoreLogLevel (common_get_url_res.line_log);
            Matching.RoomKey (common_get_url_res.matching_key);

            Dorbetor.Log.i (" RequestGetUrl :\n   assetbundle_url:" + common_get_url_res.asset_bundle_url + "\n    base_data_url:" + common_get_url_res.base_data_url);
            mMode = Mode.INIT_DATA;
        }
	}

	void InitDataMode() {
		// Mode changes first so the init-data request is sent once.
		mMode = Mode.INIT_DATA_WAIT;
		MonoSingleton<RequestManager>.GetInstance().RequestInitData(true);
	}

	void InitDataWaitMode() {
        // Ends boot as soon as RequestManager reports nothing running; whether the data actually
        // arrived is not checked here.
        if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() == false)
        {
			mMode = Mode.END;
		}
	}
    #endregion

    public enum Reboot {
		Logout,
		Maintenance,
		Inconsistency
	}
}
