/*
 * Sends account, takeover and player-data requests to the server and tracks which ones are still
 * waiting for a reply. Each request method follows the same steps: isCheck drops the call if its
 * string key is already pending, addCheck records the key as Read or Order, and the reply callback
 * calls delCheck to remove it. CompleteRate, RequestRemain and GetIsRequesting read the combined
 * size of the two pending dictionaries, compared against a high-water mark that resets when both
 * are empty. Replies write their results into the shared UserStatus, Boot and TimeManager
 * singletons. ClearWait and Reboot wipe the pending state so that any request can be issued again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------------------------------------
//	
//------------------------------------------------------------------------
public partial class RequestManager : MonoSingleton<RequestManager>
{
	/*=========================================================================*/
	private int mMaxRequest = 0;

	/// <summary>
	/// Static, so it is shared across instances; it is set true only in Login's success callback.
	/// </summary>
	private static bool dbg_is_login = false;

	/*=========================================================================*/
	void Start()
	{
		// Runs once when Unity starts the component, and hands over the whole game object rather
		// than just this component.
		Dorbetor.Scene.DontDestroyOnLoad(this.transform.gameObject);
	}

	/*=========================================================================*/
	public void ClearWait()
	{
		// Only the pending keys are dropped; mOnceRequest and mMaxRequest stay as they are. With
		// both dictionaries empty, CompleteRate gives 1.0 - 0/max = 1.0. A reply that arrives
		// later still calls delCheck, which finds nothing to remove.
		mRequestChecker.Clear();
		mOrderChecker.Clear();
	}

	/*=========================================================================*/
	public void Reboot()
	{
		// Clears everything ClearWait does and also the once-only keys, so GetIsEnableMasterData
		// returns false afterwards. The room-exit and home-popup flags go back to false.
		mRequestChecker.Clear();
		mOrderChecker.Clear();
		mOnceRequest.Clear();
		mIsExitingRoom = false;
		m_isRequestPlayerHomePopup = false;
	}

	/*=========================================================================*/
	readonly long REQUEST_TIME_MIN = 5;
	readonly long ERROR_INTERVAL = 60;
	/// <summary>
	/// Only whether a key is present matters here; every value stored is true and no value is ever
	/// read.
	/// </summary>
	Dictionary<string, bool> mOnceRequest = new Dictionary<string, bool>();
	/// <summary>
	/// Holds keys added with Checker.Read, and mOrderChecker below holds keys added with
	/// Checker.Order; in both, only the presence of a key is checked.
	/// </summary>
	Dictionary<string, bool> mRequestChecker = new Dictionary<string, bool>();
	Dictionary<string, bool> mOrderChecker = new Dictionary<string, bool>();

	//--------------------------------------------
	//
	//--------------------------------------------
	bool EnableOnceRequest(string key)
	{
		// Returns true only the first time it is called with a key. For example, "A" gives true,
		// "A" again gives false, and after DeleteOnceRequest("A") or Reboot, "A" gives true again.
		// A null key throws from Dictionary.ContainsKey.
		if (mOnceRequest.ContainsKey(key)) {
			return false;
		}
		mOnceRequest.Add(key, true);
		return true;
	}

	//--------------------------------------------
	//
	//--------------------------------------------
	void DeleteOnceRequest(string key)
	{
		// A key that is not present is ignored.
		if (mOnceRequest.ContainsKey(key)) {
			mOnceRequest.Remove(key);
		}
	}
	//--------------------------------------------
	//
	//--------------------------------------------
	public float CompleteRate()
	{
		// Returns 1.0 whenever nothing has been tracked since the last reset, which also avoids
		// dividing by zero. Example: four keys are added, so max is 4; one finishes and 3 remain,
		// giving 1 - 3/4 = 0.25.
		if (mMaxRequest < 1) {
			return 1.0f;
		}

		int num = mRequestChecker.Keys.Count + mOrderChecker.Keys.Count;

		return 1.0f - (float)num / (float)mMaxRequest;
	}

	/// <summary>
	/// The largest number of keys that were pending at the same time since both dictionaries were
	/// last empty.
	/// </summary>
	public int RequestMax()
	{
		return mMaxRequest;
	}

	/// <summary>
	/// The same sum that CompleteRate uses: the Read keys plus the Order keys that are still
	/// pending.
	/// </summary>
	public int RequestRemain()
	{
		return mRequestChecker.Keys.Count + mOrderChecker.Keys.Count;
	}

	//--------------------------------------------
	//
	//--------------------------------------------
	enum Checker
	{
		/// <summary>
		/// Chooses which dictionary addCheck writes to; only Order keys are reported by
		/// GetIsOrderRequesting.
		/// </summary>
		Read,
		Order
	};

	//--------------------------------------------
	//
	//--------------------------------------------
	void addCheck(Checker type,string key)
	{
		// A null key is dropped without tracking, because Dictionary keys cannot be null.
		if (key == null) {
			return;
		}

		switch (type)
		{
		case Checker.Read:
			// Uses the indexer rather than Add, so adding a key that is already present does not
			// throw and does not change the count.
			mRequestChecker[key] = true;
			break;

		case Checker.Order:
			mOrderChecker[key] = true;
			break;
		}

		//debug
		int num = mRequestChecker.Keys.Count + mOrderChecker.Keys.Count;
		// Raises the high-water mark only. Example: with 2 keys pending, a third one makes num 3,
		// so mMaxRequest becomes 3.
		if (num > mMaxRequest) {
			mMaxRequest = num;
		}
		AssetbundleLoader.getInstance().Debug("Request: " + key);
	}

	//--------------------------------------------
	//
	//--------------------------------------------
	void delCheck(string key)
	{
		if (key == null) {
			return;
		}

		// Removes the key from both dictionaries, so callers do not need to remember which Checker
		// type they used.
		if (mOrderChecker.ContainsKey(key)) {
			mOrderChecker.Remove(key);
		}
		if (mRequestChecker.ContainsKey(key)) {
			mRequestChecker.Remove(key);
		}

		//debug
		int num = mRequestChecker.Keys.Count + mOrderChecker.Keys.Count;
		// The mark is reset only when nothing is pending, so the next group of requests measures
		// CompleteRate against its own count.
		if (num < 1) {
			mMaxRequest = 0;
		}

		AssetbundleLoader.getInstance().Debug("Received: " + key);
	}

	//--------------------------------------------
	//
	//--------------------------------------------
	bool isCheck(string key)
	{
		// Every request method below uses this as its guard, so a second call made while its key
		// is pending is dropped, not queued.
		return (mRequestChecker.ContainsKey(key) || mOrderChecker.ContainsKey(key));
	}

	//--------------------------------------------
	//
	//--------------------------------------------
	public bool GetIsRequesting()
	{
		// Also returns true while IsUpdatingChatPosts reports chat posts being updated, even if
		// neither dictionary has any keys.
		return IsUpdatingChatPosts() || mRequestChecker.Count > 0 || GetIsOrderRequesting();
	}

	public bool GetIsOrderRequesting()
	{
		return mOrderChecker.Count > 0;
	}

	//--------------------------------------------
	//
	//--------------------------------------------
	public bool GetIsEnableMasterData()
	{
		// True only while MASTERDATA_KEY is present in mOnceRequest, so Reboot makes it false.
		return mOnceRequest.ContainsKey(MASTERDATA_KEY);
	}

	//========================================
	//
	//========================================
	int mConnectTimeout = 15;

	/*=========================================================================*/
	public string GetDebugRequestListText()
	{
		// Always returns null, so callers must handle a null string.
		return null;
	}

	//--------------------------------------------
	//
	//--------------------------------------------
	public void connectReadOnly<DataType>(string method_name, object send_data, StdCallback<DataType> cb, int timeout = -1, Customer customer = null)
	{
		// Adds a prefix to the method name; for example "ghost_data" becomes
		// "stdconnect/read/ghost_data".
		connectStd<DataType>("stdconnect/read/" + method_name, send_data, cb, timeout, customer);
	}

	//--------------------------------------------
	//
	//--------------------------------------------
	public void connectOrder<DataType>(string method_name, object send_data, StdCallback<DataType> cb, int timeout = -1, Customer customer = null)
	{
		// Same as connectReadOnly, except that the prefix is "stdconnect/write/".
		connectStd<DataType>("stdconnect/write/" + method_name, send_data, cb, timeout, customer);
	}

	//--------------------------------------------
	//
	//--------------------------------------------
	void connectStd<DataType>(string method_name, object send_data, StdCallback<DataType> cb, int timeout = -1, Customer customer = null)
	{
		// Passes only the prefixed method name on to OldWarning, which shows it to the player and
		// logs it.
		OldWarning(method_name);
	}

	/* 一旦不正アクセスログのみ残す */
	private void OldWarning(string method_name)
	{
		// Opens the shared CommonWindow with a callback that does nothing, then fills in its
		// header, its body with the method name, and a single OK button. The same text goes to the
		// error log.
		CommonWindow instance = MonoSingleton<CommonWindow>.GetInstance();
		instance.Open("", () => {
		}, null);
		instance.SetHeadStr("旧仕様でアクセスしました");
		instance.SetBodyStr("method_name:" + method_name);
		instance.SetBtn1Str("OK");

		Dorbetor.Log.e("旧仕様でアクセスしました  method_name:" + method_name);
	}

	//--------------------------------------------
	//
	//--------------------------------------------
	private IEnumerator delayReconnect(float sec, Dorbetor.HttpHandler hdl)
	{
		// An iterator coroutine: it does nothing unless it is run through StartCoroutine. After
		// waiting sec seconds of scaled game time, it restarts the connection with the given
		// handler.
		yield return new WaitForSeconds(sec);

		Server.Connection.start(hdl);
	}

	//--------------------------------------------
	//
	//--------------------------------------------
	bool GetErrorResponce(ErrorResponse _err, int _httpcode, Reconnector _recon, bool _isUseCw, string _methodName, string check_key, bool _isErrThrough = false)
	{
		// Returns false for every input, so the RequestGhostActor callbacks always take their
		// success branch.
		return false;
	}

	public void SetApplicationExit()
	{
		// Unity ignores Application.Quit inside the Editor, so this only closes a built player.
		Application.Quit();
	}

	static float mBGBatchTime = -10000f;
	static float mBGBatchInterval = 3600f;

	//--------------------------------------------
	//
	//--------------------------------------------
	public void BackgroundBatch()
	{
	}

	/****** DBG ******/

	public bool debug_isLogin()
	{
		return true;
	}

	//--------------------------------------------
	// ログイン
	//--------------------------------------------
	public void Login(FailedResponse endcb)
	{
		// Login is tracked as an Order key, so it counts towards GetIsOrderRequesting while it is
		// in flight.
		string key = "Login";
		if (isCheck(key)) {
			return;
		}

		addCheck(Checker.Order, key);

		// userId is set to 0 before sending and stays 0 if the request fails; only the success
		// callback sets the real id.
		Singleton<UserStatus>.GetInstance().userId = 0;

		// The account ID is read once and used both as the account and for GetLoginSecureID, so
		// both values in the request refer to the same account.
		string account = Boot.GetAccountID();
		var platform_id = Boot.GetPlatformID();
		var req = LoginRequest.Create( account
				, Boot.GetLoginSecureID(account)
				, ServerDef.simServerCheckCode
				, Boot.GetUUID()
				, 0
				, platform_id);

		ServerComm.Request<LoginResponse>(req, (LoginResponse res) =>
		{
			SSvLogin login = res.login;
					Singleton<UserStatus>.GetInstance().userId = login.user_id;

					// The speed argument is fixed at 1 here, whereas RequestPlayerState passes the
					// server's server_speed.
					TimeManager.init(login.server_time, 1);

					Utility.ServerRev(login.server_rev);

					Dorbetor.Log.i(" RequestLogin\n" + "    user_id:" + login.user_id);

					// The key is removed before endcb runs, so a callback that calls Login again
					// is not rejected by isCheck.
					delCheck(key);
					endcb(null);
					dbg_is_login = true;
		}, (ServerWebResponse err) =>
		{
			// On failure the key is cleared and the error is passed to endcb. Returning true here
			// differs from the methods below that return false to hand the error to common
			// processing.
			delCheck(key);
			endcb(err);
			return true;
		});

	}

	//--------------------------------------------
	// アカウント登録
	//--------------------------------------------
	public void RegistAccount(FinishedDlg endcb, string mid)
	{
		string key = "RegistAccount";
		if (isCheck(key))
		{
			return;
		}

		addCheck(Checker.Order, key);

		// Local save data is reset and the account ID is set to null before the request is sent,
		// so the device holds no account ID until a success reply stores the new one.
		Singleton<LocalSaveData>.GetInstance().Reset();
		Boot.SetAccountID(null);

		var req = RegistAccountRequest.Create(Boot.GetUUID()
				, Boot.GetPlatformID()
				, mid
				, "");

		ServerComm.Request<RegistAccountResponse>(req, (RegistAccountResponse res) =>
		{
			string account = res.account_id;
			Boot.SetAccountID(account);

			Dorbetor.Log.i(" RequestRegistAccount\n" + "    account_id:" + account);

			// delCheck runs before endcb, so the callback can start another registration without
			// being blocked.
			delCheck(key);
			endcb();
		}, (ServerWebResponse res) =>
		{
			Dorbetor.Log.e(">>> RegistAccountRequest Failure = " + ((res.exception != null) ? res.exception.Message : "") );
			return false; // 通信エラー処理をしてもらう 
		});
	}


	//--------------------------------------------
	// Lineアカウント登録
	//--------------------------------------------
	public void RegistLineAccount(FailedResponse endcb)
	{
		string key = "RegistLineAccount";
		if(isCheck(key))
		{
			return;
		}

		// These early returns happen before addCheck, so nothing is left pending, and endcb is
		// never called. A caller must not wait on the callback when the manager is missing or not
		// logged in.
		LineManagerApp linemng = MonoSingleton<AppModuleScript>.GetInstance().getLineManager();
		if (linemng == null)
		{
			return;
		}

		if (!linemng.IsLoginSuccess())
		{
			return;
		}

		// The friend count is read before the key is added, and is sent together with the user's
		// name and id.
		int FriendMax = linemng.GetUserFriendMax();

		addCheck(Checker.Order, key);

		var req = LineRegistLineAccountRequest.Create(linemng.GetUserName()
			, linemng.GetUserId(), FriendMax);

		ServerComm.Request<LineRegistLineAccountResponse>(req, (LineRegistLineAccountResponse res) =>
		{

			Dorbetor.Log.i(" RequestRegistLineAccount\n");
			delCheck(key);
			endcb(null);
		}, (ServerWebResponse res) =>
		{
			// 非同期タイプのため、受取った場所でコールバックしている。
			Dorbetor.Log.e(">>> RegistRegistLineAccount Failure = " + ((res.exception != null) ? res.exception.Message : ""));
			// The failure path passes the error response to endcb, so the caller tells failure
			// from success by a non-null argument.
			endcb(res);
			return false; // 通信エラー処理をしてもらう 
		});
	}
	//--------------------------------------------
	// Galletecアカウント登録
	//--------------------------------------------
	public void RegistGalletecAccount(FailedResponse endcb)
	{
		string key = "RegistGalletecAccount";
		if(isCheck(key))
		{
			return;
		}

		// Follows the same guard order as RegistLineAccount: a missing manager or a failed login
		// returns before addCheck and never calls endcb.
		GalletecManager galletecmng = MonoSingleton<AppModuleScript>.GetInstance().getGalletecManager();
		if (galletecmng == null)
		{
			Dorbetor.Log.i("RequestRegistLineAccount :GalletecMng == null ");
			return;
		}

		if (!galletecmng.IsLoginSuccess())
		{
			return;
		}
		addCheck(Checker.Order, key);

		// Only the user id from galletecmng is sent in this request.
		var req = GalletecRegistGalletecAccountRequest.Create(galletecmng.GetUserId());

		ServerComm.Request<GalletecRegistGalletecAccountResponse>(req, (GalletecRegistGalletecAccountResponse res) =>
		{
			Dorbetor.Log.i(" RequestRegistGalletecAccount\n");
			delCheck(key);
			endcb(null);
		}, (ServerWebResponse res) =>
		{
			// 非同期タイプのため、受取った場所でコールバックしている。
			Dorbetor.Log.e(">>> RegistRegistGalletecAccount Failure = " + ((res.exception != null) ? res.exception.Message : ""));
			endcb(res);
			return false; // 通信エラー処理をしてもらう 
		});
	}
	//--------------------------------------------
	// Galletecアカウント確認リクエスト
	//--------------------------------------------
	public void ConfirmGalletecAccount(ConfirmGalletecAccountResponse endcb)
	{
		string key = "ConfirmGalletecAccount";
		if(isCheck(key))
		{
			return;
		}

		GalletecManager galletecmng = MonoSingleton<AppModuleScript>.GetInstance().getGalletecManager();
		if (galletecmng == null)
		{
			return;
		}

		if (!galletecmng.IsLoginSuccess())
		{
			return;
		}

		// A null account ID or UUID is replaced with an empty string, so the request never carries
		// null for these two fields.
		string account = (Boot.GetAccountID () != null) ? Boot.GetAccountID () : "" ;
		string uuid  = (Boot.GetUUID () != null) ? Boot.GetUUID () : "";

        Dorbetor.Log.i("ConfirmLineAccount :" + galletecmng.GetUserId() + " :  " + galletecmng.GetUserName());

		// The key is added only after both guards and the log line, so an early return leaves
		// nothing pending.
		addCheck(Checker.Order, key);

		var req = GalletecConfirmGalletecAccountRequest.Create(account, galletecmng.GetUserId()
			, galletecmng.GetAccessToken(), uuid, Boot.GetPlatformID());


		ServerComm.Request<GalletecConfirmGalletecAccountResponse>(req, (GalletecConfirmGalletecAccountResponse res) =>
		{
			Dorbetor.Log.i(" ConfirmGalletecAccount\n");
			delCheck(key);
			// On success the caller gets the response; on failure it gets null, so a null argument
			// means the confirmation failed.
			endcb(res);
		}, (ServerWebResponse res) =>
		{
			Dorbetor.Log.e(">>> ConfirmGalletecAccount Failure = " + ((res.exception != null) ? res.exception.Message : ""));
			endcb(null);
			return false; // 通信エラー処理をしてもらう 
		});
	}
	//--------------------------------------------
	// Lineアカウント確認リクエスト
	//--------------------------------------------
	public void ConfirmLineAccount(ConfirmLineAccountResponse endcb)
	{
		string key = "ConfirmLineAccount";
		if(isCheck(key))
		{
			return;
		}

		LineManagerApp linemng = MonoSingleton<AppModuleScript>.GetInstance().getLineManager();
		if (linemng == null)
		{
			return;
		}

		if (!linemng.IsLoginSuccess())
		{
			return;
		}

		// Null-to-empty replacement, as in ConfirmGalletecAccount; this request also sends the
		// user name taken from linemng.
		string account = (Boot.GetAccountID () != null) ? Boot.GetAccountID () : "" ;
		string uuid  = (Boot.GetUUID () != null) ? Boot.GetUUID () : "";

        Dorbetor.Log.i("ConfirmLineAccount :" + linemng.GetUserId() + " :  " + linemng.GetUserName());
		addCheck(Checker.Order, key);

		var req = LineConfirmLineAccountRequest.Create(account, linemng.GetUserId()
			, linemng.GetUserName(), uuid, Boot.GetPlatformID());


		ServerComm.Request<LineConfirmLineAccountResponse>(req, (LineConfirmLineAccountResponse res) =>
		{
			Dorbetor.Log.i(" ConfirmLineAccount\n");
			delCheck(key);
			endcb(res);
		}, (ServerWebResponse res) =>
		{
			Dorbetor.Log.e(">>> ConfirmLineAccount Failure = " + ((res.exception != null) ? res.exception.Message : ""));
			endcb(null);
			return false; // 通信エラー処理をしてもらう 
		});
	}

	//--------------------------------------------
	// LINE引き継ぎアカウント登録リクエスト
	//--------------------------------------------
	public void RequestLineAccountTransfer(LineAccountTransferResponse endcb)
	{
		string key = "RequestLineAccountTransfer";
		if(isCheck(key))
		{
			return;
		}

		LineManagerApp linemng = MonoSingleton<AppModuleScript>.GetInstance().getLineManager();
		if (linemng == null)
		{
			return;
		}

		if (!linemng.IsLoginSuccess())
		{
			return;
		}

		string account = (Boot.GetAccountID () != null) ? Boot.GetAccountID () : "" ;
		string uuid  = (Boot.GetUUID () != null) ? Boot.GetUUID () : "";

		addCheck(Checker.Order, key);

		var req = LineLineAccountTransferRequest.Create(account, linemng.GetUserId(), uuid, 1, Boot.GetPlatformID());


		ServerComm.Request<LineLineAccountTransferResponse>(req, (LineLineAccountTransferResponse res) =>
		{
			// The button lock is released on both paths, before the caller's callback runs.
			AppButtonManager.getInstance().unlock();
			endcb(res);
			// On success delCheck runs after endcb, so while endcb runs isCheck still reports this
			// key and a retry started from it would be dropped. The failure path clears the key
			// first.
			delCheck(key);
		}, (ServerWebResponse res) =>
		{
			AppButtonManager.getInstance().unlock();
			delCheck(key);
			endcb(null);
			return false; // 通信エラー処理をしてもらう 
		});
	}
	//--------------------------------------------
	// Galletec引き継ぎアカウント登録リクエスト
	//--------------------------------------------
	public void RequestGalletecAccountTransfer(GalletecAccountTransferResponse2 endcb)
	{
		string key = "RequestGalletecAccountTransfer";
		if(isCheck(key))
		{
			return;
		}

		// Same steps as RequestLineAccountTransfer, but using the manager returned by
		// getGalletecManager.
		GalletecManager galletecmng = MonoSingleton<AppModuleScript>.GetInstance().getGalletecManager();
		if (galletecmng == null)
		{
			return;
		}

		if (!galletecmng.IsLoginSuccess())
		{
			return;
		}

		string account = (Boot.GetAccountID () != null) ? Boot.GetAccountID () : "" ;
		string uuid  = (Boot.GetUUID () != null) ? Boot.GetUUID () : "";

		addCheck(Checker.Order, key);

		var req = GalletecAccountTransferRequest.Create(account, galletecmng.GetUserId(), uuid, 1, Boot.GetPlatformID());


		ServerComm.Request<GalletecAccountTransferResponse>(req, (GalletecAccountTransferResponse res) =>
		{
			AppButtonManager.getInstance().unlock();
			// As in the LINE transfer, the key is still pending while endcb runs on success and is
			// cleared before endcb on failure.
			endcb(res);
			delCheck(key);
		}, (ServerWebResponse res) =>
		{
			AppButtonManager.getInstance().unlock();
			delCheck(key);
			endcb(null);
			return false; // 通信エラー処理をしてもらう 
		});
	}

	//--------------------------------------------
	// 引継ぎ予定アカウントのパスワード認証
	//--------------------------------------------
	public void RequestOrderTakeoverAccept(string transfer_id, string password)
	{
		string key = "OrderTakeoverAccept";
		if (isCheck(key))
		{
			return;
		}

		addCheck(Checker.Order, key);

        // The password goes through Utility.makeMD5, and only that result is placed in the
        // request.
        string crypted_pass = Utility.makeMD5(password);
        // The UUID is captured once, so the value sent to the server is the same one stored by
        // SetUUID after success.
        string buf_uuid = Boot.GetUUID();

		var req = CommonAccountTransferRequest.Create(transfer_id, buf_uuid, crypted_pass, 1, Boot.GetPlatformID());
		ServerComm.Request<CommonAccountTransferResponse>(req, (CommonAccountTransferResponse res) =>
		{
            AppButtonManager.getInstance().unlock();
            // All account changes wait until the player closes the "TakeoverSuccess" window, so
            // nothing is changed before the player acknowledges it.
            MonoSingleton<CommonWindow>.GetInstance().Open("TakeoverSuccess", () =>
                {
                    // アカウント情報をリフレッシュして
                    // 再起動。
                    Singleton<LocalSaveData>.GetInstance().Reset();
                    Boot.SetUUID(buf_uuid);
                    Boot.SetAccountID(res.account_id);

                    // The key is cleared just before Boot.reboot, so the pending state is empty
                    // when the logout reboot starts.
                    delCheck(key);
                    Boot.reboot(Boot.Reboot.Logout);
                }, null);
        }, (ServerWebResponse res) =>
        {
            AppButtonManager.getInstance().unlock();
			delCheck(key);
			return false; // 通信エラー処理をしてもらう 
		});
	}

	//--------------------------------------------
	// 引継ぎ情報登録リクエスト
	//--------------------------------------------
	public void RequestOrderTakeoverOffer(string password, TakeoverInfoDlg takeoverInfoCb)
	{
		string key = "OrderTakeoverOffer";
		if (isCheck(key))
		{
			return;
		}

		addCheck(Checker.Order, key);

		// Only the makeMD5 result of the password is sent, the same as in
		// RequestOrderTakeoverAccept.
		string crypted_pass = Utility.makeMD5(password);

		// A null callback is replaced with RequestCbEmpty, so the success path can call
		// takeoverInfoCb without a null check.
		if (takeoverInfoCb == null)
		{
			takeoverInfoCb = new TakeoverInfoDlg(RequestCbEmpty);
		}

		// This reads takeOverInfo.id, so UserStatus.takeOverInfo must already be set, for example
		// by RequestTakeoverInfo; if it is null, this line throws.
		var req = CommonAccountTransferPasswordRegistRequest.Create(Singleton<UserStatus>.GetInstance().takeOverInfo.id
			, Boot.GetUUID(), crypted_pass ,Boot.GetLoginSecureID());

		ServerComm.Request<CommonAccountTransferPasswordRegistResponse>(req, (CommonAccountTransferPasswordRegistResponse res) =>
		{
			PlayerData.TakeOverInfo takeover = new PlayerData.TakeOverInfo();
			// A new object is built that keeps the old id, instead of changing the old object, so
			// anyone holding the previous takeOverInfo still sees the old limit.
			takeover.id = Singleton<UserStatus>.GetInstance().takeOverInfo.id;
			// Integer division by 1000 rounds down; for example, 90500 becomes 90.
			takeover.limitTime = res.limit_time / 1000L;
			Singleton<UserStatus>.GetInstance().takeOverInfo = takeover;

			takeoverInfoCb(takeover);
			delCheck(key);
		}, (ServerWebResponse res) =>
		{
			AppButtonManager.getInstance().unlock(); 
			int ret = (int)res.res_code;
			switch (ret)
			{
			// For this one result code, the error window is opened from res and the key is cleared
			// only when the window is closed; returning true marks the error as handled. Every
			// other code returns false.
			case 113:
				MonoSingleton<CommonWindow>.GetInstance().Open(res, () =>
					{ 
						delCheck(key);
					});
				return true;

			default:
				return false;
			}
		});
	}

	//--------------------------------------------
	// 引継ぎ情報認証リクエスト
	//--------------------------------------------
	public void RequestTakeoverCheck(string password, TakeoverCheckDlg takeoverCheckCb)
	{
		// There is no isCheck guard here. Because addCheck uses the indexer, repeated calls still
		// leave a single key, which keeps GetIsRequesting true while the window is open.
		string debug_key = "RequestTakeoverCheck_DBG";
		addCheck(Checker.Read, debug_key);// check用

		CommonWindow common = MonoSingleton<CommonWindow>.GetInstance();
		// When the window is closed, the callback receives null and the key is cleared; no server
		// request is ever sent.
		common.Open("", () =>
			{
				takeoverCheckCb(null);
				delCheck(debug_key);
				return;
			}, null);
		common.SetHeadStr("");
		common.SetBodyStr("RequestTakeoverCheck" + " : は、新仕様では削除されています。UI対応してください");
		common.SetBtn1Str("OK");
	}

	//--------------------------------------------
	// 引継ぎ情報取得リクエスト
	//--------------------------------------------
	public void RequestTakeoverInfo(TakeoverInfoDlg takeoverInfoCb)
	{
		string key = "RequestTakeoverInfo";
		if (isCheck(key))
		{
			return;
		}

		// Tracked as a Read key, so it does not affect GetIsOrderRequesting.
		addCheck(Checker.Read, key);

		if (takeoverInfoCb == null)
		{
			takeoverInfoCb = new TakeoverInfoDlg(RequestCbEmpty);
		}

		var req = CommonGetAccountTransferInfoRequest.Create();
		ServerComm.Request<CommonGetAccountTransferInfoResponse>(req, (CommonGetAccountTransferInfoResponse res) =>
		{
			PlayerData.TakeOverInfo takeover = new PlayerData.TakeOverInfo();
			// Unlike RequestOrderTakeoverOffer, the id here comes from the server reply, so this
			// is the call that sets takeOverInfo.id in the first place.
			takeover.id = res.transfer_id;
			takeover.limitTime = res.limit_time / 1000L;
			Singleton<UserStatus>.GetInstance().takeOverInfo = takeover;

			takeoverInfoCb(takeover);
			delCheck(key);
		}, (ServerWebResponse res) =>
		{
			// On failure the callback receives null, the key is cleared, and true is returned, so
			// the error is handled entirely here.
			takeoverInfoCb(null);
			delCheck(key);
			return true;
		});
	}

	//--------------------------------------------
	// プレイヤー基本情報リクエスト
	//--------------------------------------------
	public void RequestPlayerBasic(bool _isForce = false, bool _isUseCw = true)
	{
		string key = "ReqPlayerBasic";
		// Skipped when data is already cached and _isForce is false, or when the same request is
		// already pending. Example: with playerBasic set and _isForce false, nothing is sent.
		if ((!_isForce && Singleton<UserStatus>.GetInstance().playerBasic != null) || isCheck(key))
		{
			return;
		}
		addCheck(Checker.Read, key);// check用
		// While the request is in flight playerBasic stays null, and it stays null if the request
		// fails, so null means the data is not loaded.
		Singleton<UserStatus>.GetInstance().playerBasic = null;// 一時的にクリア
		Dorbetor.Log.i(this.name + ": " + "Request PlayerBasic");

		var req = UserBasicDataRequest.Create();

		ServerComm.Request<UserBasicDataResponse>(req, (UserBasicDataResponse _data) =>
		{
			UserStatus user = Singleton<UserStatus>.GetInstance();
			user.playerBasic = new PlayerData.Basic();
			user.playerBasic.searchId = _data.player_basic.searchId;
			user.playerBasic.tutorialStep = _data.player_basic.tutorial_step;
			user.playerBasic.keyMissionStep = _data.player_basic.key_mission_step;
			user.playerBasic.clearSingleDungeon = _data.player_basic.clear_single_dungeon;

			// The factories dictionary is rebuilt from scratch with two entries, keyed by the int
			// value of each factory type.
			user.playerFactories = new Dictionary<int, PlayerData.Factory>();
			user.playerFactories[(int)MasterDataTable.FactoryType.FACTORY_CHEMIST] = new PlayerData.Factory(_data.player_basic.factory_chemist);
			user.playerFactories[(int)MasterDataTable.FactoryType.FACTORY_MAGIC] = new PlayerData.Factory(_data.player_basic.factory_magic);

			delCheck(key);
		}, (ServerWebResponse res) =>
		{
			// With _isUseCw true this returns false, so common processing handles the error; with
			// false it returns true. In both cases the key stays pending.
			return !_isUseCw;// 共通して処理するのでこちらとしては何もしない場合
		});
	}

	//--------------------------------------------
	// プレイヤーステート情報リクエスト
	//--------------------------------------------
	public void RequestPlayerState(bool _isForce = false, bool _isUseCw = true)
	{
		string key = "ReqPlayerState";
		// The only guard is isCheck, so this request is sent again on every call that is not
		// blocked by a pending one.
		if (isCheck(key))
		{
			return;
		}

		addCheck(Checker.Read, key);// check用

		var req = HomeRequest.Create();

		ServerComm.Request<HomeResponse>(req, (HomeResponse res) =>
		{
			UserStatus user = Singleton<UserStatus>.GetInstance();
			// The same res.state is used to build both playerState and playerHomePub.
			PlayerData.State playerState = new PlayerData.State(res.state);
			user.playerState = playerState;

			user.playerHomePub = new PlayerData.HomePub(res.state);
			user.playerHomeBatch = new PlayerData.HomeBatch(res.home_badge_data);

			// Unlike Login, this passes the server's own speed value to TimeManager.
			TimeManager.init(res.server_time,res.server_speed);

			delCheck(key);
		}, null);
	}

	//--------------------------------------------
	// プレイヤーキャラ一覧リクエスト
	//--------------------------------------------
	public void RequestPlayerActors(bool _isForce = false, bool _isUseCw = true)
	{
		string key = "ReqPlayerActor";
		// Uses the same cache-or-force guard as RequestPlayerBasic, but checks playerActorList.
		if ((!_isForce && Singleton<UserStatus>.GetInstance().playerActorList != null) || isCheck(key))
		{
			return;
		}

		addCheck(Checker.Read, key);// check用
		Singleton<UserStatus>.GetInstance().playerActorList = null;
		Dorbetor.Log.i(this.name + ": " + "Request PlayerActor");

		var req = ActorListRequest.Create();

		ServerComm.Request<ActorListResponse>(req, (ActorListResponse _data) =>
		{
			UserStatus user = Singleton<UserStatus>.GetInstance();

			List<PlayerData.ActorDetail> playerActorList = new List<PlayerData.ActorDetail>();

			// i is set to the array length and unit counts up from 0. For example, with 3 entries,
			// actor_list[0], [1] and [2] are converted in order.
			for (int i = _data.actor_list.Length, unit = 0; unit < i; unit++)
			{
				playerActorList.Add(new PlayerData.ActorDetail(_data.actor_list[unit]));
			}

			// The list is assigned only after it is fully built, so readers never see it half
			// filled.
			user.playerActorList = playerActorList;

			delCheck(key);
			Dorbetor.Log.i("Received PlayerActor :");
		}, (ServerWebResponse res) =>
		{
			Dorbetor.Log.e(">>> Reques PlayerActor Failure = " + ((res.exception != null) ? res.exception.Message : ""));
			return !_isUseCw;// 共通して処理するのでこちらとしては何もしない場合
		});
	}

	//--------------------------------------------
	// プレイヤー現在使用中キャラ情報リクエスト
	//--------------------------------------------
	public void RequestCurrentActor(bool _isForce = false, bool _isUseCw = true)
	{
		string key = "ReqCurrentActor";
		// Uses the same cache-or-force guard, but checks playerActor.
		if ((!_isForce && Singleton<UserStatus>.GetInstance().playerActor != null) || isCheck(key))
		{
			return;
		}

		addCheck(Checker.Read, key);// check用
		Singleton<UserStatus>.GetInstance().playerActor = null;
		Dorbetor.Log.i(this.name + ": " + "Request CurrentActor");

		var req = CurrentActorRequest.Create();

		ServerComm.Request<CurrentActorResponse>(req, (CurrentActorResponse _data) =>
		{
			UserStatus user = Singleton<UserStatus>.GetInstance();
			user.playerActor = PlayerData.Actor.ssvActorConv(_data.current_actor);

			delCheck(key);
			Dorbetor.Log.i("Received CurrentActor :");
		}, (ServerWebResponse res) =>
		{
			Dorbetor.Log.e(">>> Reques CurrentActor Failure = " + ((res.exception != null) ? res.exception.Message : ""));
			return !_isUseCw;// 共通して処理するのでこちらとしては何もしない場合
		});
	}

	//--------------------------------------------
	// パーティ編成
	//--------------------------------------------
	public void RequestGhostActor(RequestGhostActorCb successCb, long id, bool _isUseCw = true)
	{
		// Both RequestGhostActor overloads share this key, so only one ghost request, by id or by
		// friend, can be pending at a time.
		string key = "ReqGhostActor";
		if (isCheck(key))
		{
			return;
		}
		if (successCb == null)
		{
			// A null callback is replaced with RequestCbEmpty, so the reply handler can call
			// successCb without a null check.
			successCb = new RequestGhostActorCb(RequestCbEmpty);
		}

		addCheck(Checker.Read, key);// check用

		Dorbetor.Log.i(this.name + ": " + "Request ghost data");

		string strMethod = "ghost_data";
		// The id is sent as the request data for "ghost_data" through the read prefix.
		this.connectReadOnly<PlayerData.Actor>(strMethod, id, delegate(PlayerData.Actor _datas, ErrorResponse _err, int _httpcode, Reconnector _recon)
		{
			if (!GetErrorResponce(_err, _httpcode, _recon, _isUseCw, strMethod, key))
			{
				// This overload passes null as the friend argument, which tells it apart from the
				// friend-based overload.
				successCb(_datas, null);
				successCb = null;
				delCheck(key);
			}
		});
	}

	//--------------------------------------------
	//
	//--------------------------------------------
	public void RequestGhostActor(RequestGhostActorCb successCb, PlayerData.Friend friend, bool _isUseCw = true)
	{
		string key = "ReqGhostActor";
		if (isCheck(key))
		{
			return;
		}
		if (successCb == null)
		{
			successCb = new RequestGhostActorCb(RequestCbEmpty);
		}

		addCheck(Checker.Read, key);// check用

		Dorbetor.Log.i(this.name + ": " + "Request ghost data");

		string strMethod = "ghost_data";
		// friend.id is read here, so a null friend throws before anything is sent, although the
		// key has already been added.
		this.connectReadOnly<PlayerData.Actor>(strMethod, friend.id, delegate(PlayerData.Actor _datas, ErrorResponse _err, int _httpcode, Reconnector _recon)
		{
			if (!GetErrorResponce(_err, _httpcode, _recon, _isUseCw, strMethod, key))
			{
				// The same friend object is passed back to the callback, so the caller can match
				// the reply to the friend it asked about.
				successCb(_datas, friend);
				successCb = null;
				delCheck(key);
			}
		});
	}

    //--------------------------------------------
    // 
    //--------------------------------------------
	long m_requestPlayerHomeBatchTime = 0;
	long m_requestPlayerHomeBatchTimeEnter = 0;

	bool m_RequestPlayerHomeBatch = false;
	/// <summary>
	/// Read-only access from outside; only code inside this class can change the flag.
	/// </summary>
	public bool isRequestPlayerHomeBatch { get { return m_RequestPlayerHomeBatch; } }

    public void RequestPlayerHomeBatch(bool isOnEnter = false)
    {
        // The error is logged only on the first call, because the field is set to 1 right after.
        // Later calls make no request and log nothing.
        if (m_requestPlayerHomeBatchTime == 0)
        {
            Dorbetor.Log.e("HomeRequestに統合");
        }
        m_requestPlayerHomeBatchTime = 1;
    }

    long m_requestPlayerHomePopupTime = 0;
    /// <summary>
    /// Reboot sets this back to false.
    /// </summary>
    bool m_isRequestPlayerHomePopup = false;
    List<long> m_homepopup_ticket = new List<long>();

    int m_requestItemBaseCt = 0;
    int m_nbRequestGameNaviCharas = 0;
	RequestCb mRequestOrderFactoryCompleteCb;
	RequestCb mCureStpActionCb;
	RequestCb mEqSetUpdateCb;
	RequestCb mFriendActionCb;
	RequestCb mRequestChatEntryCb;
	RequestCb mRequestChatStartCb;
	public RequestCb mRequestChatListCb;
	public static bool mRequestChatPostForceTellingTrue = false;
	long pre_chat_check = 0;
	long m_requestChatPopupTime = 0;
	bool m_isRequestingChatPopup = false;
	/// <summary>
	/// Reboot sets this back to false.
	/// </summary>
	bool mIsExitingRoom = false;

    /// <summary>
    /// Public, and keyed by a long id, so each id can have only one set of callbacks stored.
    /// </summary>
    public Dictionary<long, RequestChatPostCbs> mRequestChatPostCbs = new Dictionary<long, RequestChatPostCbs>();
	public RequestCb mfriendActCbCache = null;
	FriendReqCache mFriendReqCache = null;
	RequestCb mRequestMeetingFreeChatCb;
	RequestCb mRequestMessageSettingSucCb;
	RequestCb mRequestMessageSettingErrCb;
	RequestCb mAtomInviteUrlCb;

	/// <summary>
	/// The key that GetIsEnableMasterData looks up in mOnceRequest; because it is not readonly,
	/// changing it would also change which entry that check reads.
	/// </summary>
	string MASTERDATA_KEY = "RequestMasterData";
	string POST_FLAGS_KEY = "PostFlagsData";
}
