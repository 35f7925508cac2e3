/*
 * Wraps a platform login for the game and sends the game's API calls to its server.
 * GalletecManager is a MonoBehaviour whose Start hands Init to a Procedure, and Update calls that
 * Procedure every frame. Init sets the static ready flag and clears the login data, which the
 * request methods check before doing anything. An Android login is started through the current
 * Unity activity, and its result comes back as a comma-separated string to GalleTecLoginCallBack,
 * which stores the ID and token and passes them to the TitleController on the "Root" object. Each
 * request class below builds a form for one endpoint and is paired with a response class whose
 * __type matches the name given to ServerWebRequest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Galletecマネージャ.
/// </summary>
public class GalletecManager : MonoBehaviour {
	
	/// <summary>
	/// ログインステート
	/// </summary>
	public static LOGIN_STATE	m_LoginState;

	/// <summary>
	/// Galletec側で取れるフレンド上限
	/// </summary>
	private int m_UserFriendMax = 0;
	/// <summary>
	/// eバイスに格納されているユーザ名
	/// </summary>
	private string	m_userName = string.Empty;
	/// <summary>
	/// LINE GAMEのuserID
	/// </summary>
	private long	m_GalleTecID = 0;

	/// <summary>
	/// Created with a null argument; Start assigns Init to its Func, and Init clears Func again, so
	/// IsExecProces reports true only until Init has run.
	/// </summary>
	private Procedure m_Proc = new Procedure(null);

	/// <summary>
	/// Set only by a successful GalleTecLoginCallBack (error code -1) and cleared by initLoginInfo.
	/// </summary>
	private string m_AccessToken = string.Empty;

	/// <summary>
	/// Static, like m_LoginState, so the ready flag and login state are shared by every instance of
	/// this component and by subclasses.
	/// </summary>
	private static bool m_Initialized = false;

	/// <summary>
	/// Virtual so a subclass can return its own application ID; this class always returns the fixed
	/// string.
	/// </summary>
	public virtual string m_ApplicationID {
		get {
			return "LG_APP_ID";
		}
	}

	/// <summary>
	/// Virtual like m_ApplicationID; the shown code returns 20 and never reads this value itself.
	/// </summary>
	public virtual int m_TimeoutInterval {
		get {
			return 20;
		}
	}

	/// <summary>
	/// Only assigns Init here; the initialisation itself happens later, when Update calls
	/// m_Proc.Execute.
	/// </summary>
	protected virtual void Start()
	{
		m_Proc.Func = Init;
	}

	protected virtual void Update()
	{
		// Called once per frame. Until this has driven Init, IsReady and IsLoginSuccess return
		// false, and the request methods report false to their callbacks.
		m_Proc.Execute();
	}

	/// <summary>
	/// Empty virtual hook that subclasses can override for Unity's pause and resume events.
	/// </summary>
	protected virtual void OnApplicationPause(bool pauseStatus)
	{
	}

	/// <summary>
	/// Empty virtual hook; nothing in this class calls it.
	/// </summary>
	protected virtual void OnLoginRequestCancel()
	{
	}

	/// <summary>
	/// シングルトンインスタンス生成済かどうか.
	/// </summary>
	/// <returns><c>true</c>, if ready was ised, <c>false</c> otherwise.</returns>
	public bool IsReady()
	{
		// Reads the static flag, so once any instance has run Init, this returns true on every
		// instance.
		return m_Initialized;
	}

	public bool IsExecProces()
	{
		// True from Start until Init has cleared the Procedure's Func.
		return m_Proc.Func != null;
	}

	/// <summary>
	/// Overwrites the stored ID and name without changing m_LoginState or the access token.
	/// </summary>
	public void	SetUserProfile( string userName, long userID )
	{
		m_GalleTecID = userID;
		m_userName = userName;
	}


	/// <summary>
	/// ユーザIDを取得
	/// </summary>
	public long GetUserId(){return m_GalleTecID;}

	/// <summary>
	/// ユーザ名を取得
	/// </summary>
	public string GetUserName(){return string.Empty;}

	/// <summary>
	/// Empty until a callback with error code -1 stores a token, and empty again after
	/// initLoginInfo.
	/// </summary>
	public string GetAccessToken() { return m_AccessToken;}

	public LOGIN_STATE GetLoginState() { return m_LoginState; }

	/// <summary>
	/// 認証済みかどうかを返す
	/// </summary>
	public bool IsLoginSuccess()
	{
		// The static state could still hold LOGIN from an earlier instance, so the ready flag is
		// checked first.
		if( m_Initialized == false ) {
			return false;
		}

		// A GUEST_LOGIN state does not count here; only LOGIN returns true.
		if( m_LoginState == LOGIN_STATE.LOGIN ) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// フレンド上限
	/// </summary>
	public int GetUserFriendMax() {return m_UserFriendMax;}

	public void initLoginInfo()
	{
		// Before Init this does nothing. Init sets m_Initialized before calling it, so the reset
		// still runs during initialisation.
		if(m_Initialized == false ) {
			return;
		}

		// NONE is the enum's zero value, so after the reset IsLoginSuccess returns false until a
		// login sets LOGIN again.
		m_LoginState = LOGIN_STATE.NONE;
		m_GalleTecID = 0;
		m_userName = string.Empty;
		m_AccessToken = string.Empty;
	}

	/// <summary>
	/// login処理要求
	/// </summary>
	public void RequestLogin()
	{
		// Only works on Android; it calls the Java method GalleTecLogin on the current Unity
		// activity. The result arrives later as a string passed to GalleTecLoginCallBack.
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		// currentActivity is a static field of the Unity player class; the Java side must provide
		// a GalleTecLogin method on that activity.
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		// Returns at once; nothing in this method waits for the login to finish.
		jo.Call ("GalleTecLogin");

	}
	/// <summary>
	/// Handles the string the platform login returns. It is either "PlayerClickBackKey" or
	/// "error_code,galletec_id,access_token". Any other string must hold at least three
	/// comma-separated fields, or indexing the split array throws.
	/// </summary>
	public void GalleTecLoginCallBack(string responsedata)
	{
		// PlayerClickBackKey : callback signal

		//store [error_code],[galletec_id],[access_token]
		// or PlayerClickBackKey

		// ""PlayerClickBackKey"" are twin signal
		if (string.Equals (responsedata, "PlayerClickBackKey")) {
			// Needs a GameObject named "Root" with a TitleController in the loaded scene; the
			// method returns right after handing over, so no fields change on a back-key cancel.
			GameObject TempRoot = GameObject.Find("Root");
			TempRoot.GetComponent<TitleController>().ClickBackWhenGalleTecLogin();
			
			/// ちなみにPlayerClickBackKeyが来てる場合は
			/// ClickCancelButton_GalletecLogin()が呼ばれてそれで画面のclick可能にしている
			return;
		}

		// A token with commas in it is split too, and only its first piece reaches strSplit[2]:
		// "-1,5,ab,cd" gives the token "ab".
		string[] strSplit = responsedata.Split (',');

		int errorCode;
		// TryParse sets the out value to 0 when a field is not a number, so "x,5,t" gives error
		// code 0 and takes the failure branch.
		int.TryParse (strSplit [0], out errorCode);

		long galleTecID;
		// As with the error code, an ID that does not parse becomes 0 and is still passed on to
		// TitleController.
		long.TryParse (strSplit [1], out galleTecID);

		string accessToken = strSplit [2];

		// The raw integer is compared here; the ErrorCode enum is not used for this choice.
		switch (errorCode) {
			// Example: "-1,12345,tok" sets LOGIN, stores 12345 as the ID and "tok" as the token,
			// and logs success.
			case -1:
				m_LoginState = LOGIN_STATE.LOGIN;
				m_GalleTecID = galleTecID;
				m_AccessToken = accessToken;
				AppLog("login success");
				break;

			// Any other code only logs. m_LoginState, the ID and the token keep their earlier
			// values; with "0,12345,tok", 12345 and "tok" are not stored.
			default:				
				AppLog("login failed");
				break;
		}

		// Runs for both success and failure, so TitleController always gets the parsed ID, token
		// and error code and has to check the code itself.
		GameObject Root = GameObject.Find("Root");
		Root.GetComponent<TitleController>().GalleTecLoginCallBack(galleTecID, accessToken, errorCode);
	}




	/// <summary>
	/// ログインリクエスト.
	/// </summary>
	public void RequestLogin(string _strAppUserID, LoginResponse endcb)
	{
		// Before initialisation this reports false to endcb, as RequestGuestLogin does.
		if(m_Initialized == false) {
			// Reports false at once without changing m_LoginState; RequestGuestLogin does the same
			// before initialisation.
			endcb(false);
			return;
		}
		AppLog("galletec::start login...");
		// Overwritten on the next line, so a caller never sees REQUEST_LOGIN after this method
		// returns.
		m_LoginState = LOGIN_STATE.REQUEST_LOGIN;

		// No platform call is made here; the state becomes LOGIN at once, and IsLoginSuccess then
		// returns true.
		m_LoginState = LOGIN_STATE.LOGIN;

		// The callback runs before PostLogin, and PostLogin has an empty body.
		endcb (true);

		// Static and empty, so nothing happens after the callback.
		PostLogin ();
	}

	/// <summary>
	/// ゲストログインリクエスト.
	/// </summary>
	public void RequestGuestLogin(string _strAppUserID, GuestLoginResponse endcb)
	{
		if(m_Initialized == false) {
			endcb(false);
			return;
		}

		// Ends in GUEST_LOGIN, which IsLoginSuccess does not treat as logged in.
		m_LoginState = LOGIN_STATE.REQUEST_GUEST_LOGIN;

		m_LoginState = LOGIN_STATE.GUEST_LOGIN;

		endcb (true);
	}

	/// <summary>
	/// ログアウトリクエスト.
	/// </summary>
	public void RequestDeleteAuthInfo()
	{
		// PostLogout is empty, so this neither resets m_LoginState nor clears the token;
		// initLoginInfo is what clears them.
		PostLogout ();
	}

	/// <summary>
	/// 設定したML（メッセージレイヤー）のメッセージをすべて送信
	/// </summary>
	/// <param name="_strTemplateId">String template identifier.</param>
	/// <param name="_strMessage">String message.</param>
	/// <param name="endcb">Endcb.</param>
	public void SendMessage(string _strTemplateId, string _strMessage, string requestUserID, SendMessageResponse endcb)
	{
		// Both branches report false to endcb; only the initialised branch also logs.
		if(m_Initialized == false) {
			endcb(false);
			return;
		}

		endcb(false);

		AppLog ("LineManager::SendMessage()");
	}

	/// <summary>
	/// Does not check m_Initialized; it always reports false and then logs.
	/// </summary>
	public void checkAuthValid(checkAuthValidResponse endcb)
	{
		endcb(false);

		AppLog ("LineManager::checkAuthValid()");
	}


	/// <summary>
	/// ログイン処理要求
	/// </summary>
	static private void PostLogin(){
	}


	/// <summary>
	/// ログアウト処理要求
	/// </summary>
	static private void PostLogout(){
	}

	/// <summary>
	/// Private and static, and nothing else in this class calls it.
	/// </summary>
	static private void Quit(){
		AppLog ("LineManager::Quit");
	}

	/// <summary>
	/// Every log line from this class goes through AppDebug.Log.
	/// </summary>
	static private void AppLog(string _mes){
		AppDebug.Log(_mes);
	}

	/// <summary>
	/// 処理を一度のみ実行
	/// </summary>
	private void Init()
	{
		// Must come before initLoginInfo, because that method returns early while the flag is
		// false.
		m_Initialized = true;
		initLoginInfo ();

		// Clearing Func is how Init runs once; IsExecProces turns false from here on.
		m_Proc.Func = null;
	}



	/// <summary>
	/// API evalue code
	/// </summary>
	public enum ErrorCode
	{
		EC_NONE						= 0,
		EC_INTERNAL_ERROR			= 1,
		EC_INVALID_INPUT_PARAM		= 2,

		EC_LOGIN_DETECTED_CHEAT		= 11,
		EC_LOGIN_CANCEL				= 12,
		EC_LOGIN_PROFILE_ERROR		= 13,
		EC_LOGIN_DETECTED_APP_MODIFICATION	= 15,
		EC_LOGIN_DETECTED_BLUESTACK	= 16,


		EC_EXPIRED_ACCESS_TOKEN		= 21,
		EC_NOT_EXIST_ACCESS_TOKEN	= 22,

		EC_CHANNEL_API_FAIL			= 31,

		EC_PLATFORM_MISSING_CONFIGURATION				= 41,
		EC_PLATFORM_AUTHORIZATION_AGENT_NOT_AVAILABLE	= 42,
		EC_PLATFORM_INTERNAL_INCONSISTENCY				= 43,
		EC_PLATFORM_INVALID_SERVER_RESPONSE				= 44,
		EC_PLATFORM_AUTHORIZATION_FAILED				= 46,

		EC_UNKNOWN					= -1,	
	}

	// ログイン状態
	public enum LOGIN_STATE
	{
		/// <summary>
		/// NONE is the enum's default, so the static m_LoginState reads NONE before any assignment.
		/// </summary>
		NONE = 0,

		LOGIN,
		GUEST_LOGIN,
		FAILED,

		/// <summary>
		/// The two REQUEST_ states are set by RequestLogin and RequestGuestLogin and replaced
		/// within the same call.
		/// </summary>
		REQUEST_LOGIN,
		REQUEST_GUEST_LOGIN,
	}

	// ログインエラー時状態
	public enum LOGIN_ERROR_STATE
	{
		NONE = 0,						// 異常なし

		NULL_API_INSTANCE,				// APIインスタンスNULL
		NULL_AUTH_INFO,					// 認証情報NULL
		FAILED_LOGIN,					// ログイン失敗		(リアルログイン)
		FAILED_WEB_LOGIN,				// ログイン失敗		(Webログイン)
		FAILED_AUTHORIZATION,			// アクセストークン	(認証エラー)
		FAILED_INVALID_SERVER_RESPONSE,	// レスポンス異常
	}

	//delegates
	public delegate void LoginResponse(bool success);
	public delegate void GuestLoginResponse(bool success);
	public delegate void SendMessageResponse(bool success);
	public delegate void checkAuthValidResponse(bool success);

}

			//リクエストデータ
		public class GalletecRegistGalletecAccountRequest : ServerWebRequestFunctions
		{
			/// <summary>
			/// Sent as the only form field, in decimal text from long.ToString.
			/// </summary>
			public long galletec_id;
			
			/// <summary>
			/// Private, so instances come only from Create; it binds both factory delegates on the
			/// ServerWebRequestFunctions base before storing the ID.
			/// </summary>
			GalletecRegistGalletecAccountRequest(long galletec_id)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory ;
		
			this.galletec_id = galletec_id;
			
			}

			public static GalletecRegistGalletecAccountRequest Create(long galletec_id){
				return new GalletecRegistGalletecAccountRequest(galletec_id);
			}

			public ServerWebRequest RequestFactory_Common(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs, string stBaseURL)
			{
				// stBaseURL is expected to end in a path separator, since the endpoint name is
				// appended directly.
				string url = stBaseURL + "galletec/RegistGalletecAccount.do";
				WWWForm form = new WWWForm();
				form.AddField ("galletec_id", galletec_id.ToString());
				var requestObj = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GalletecRegistGalletecAccount", funcs);
				// These three settings are the same in every request class below; only the URL,
				// the form fields and the type name differ.
				requestObj.sessionExist = true;
				requestObj.ServerType = SERVER_TYPE.SIM;
				requestObj.isHttpMethodPOST = false;
				return requestObj;
			}

			public ServerWebRequest RequestFactory(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs)
			{
				return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL.Replace("http:","https:"));
			}

			/// <summary>
			/// Static, so a response object can be made without a request instance; it is bound as
			/// RespFactoryDelegate in the constructor.
			/// </summary>
			public static ServerWebResponse ResponseFactory()
			{
				return new GalletecRegistGalletecAccountResponse();
			}

		}
		//レスポンスデータ
		public class GalletecRegistGalletecAccountResponse : ServerWebResponse {
		
			public GalletecRegistGalletecAccountResponse()
			{
		
				// Matches the name passed to ServerWebRequest in RequestFactory_Common, and each
				// response class below keeps that same pairing.
				__type = "GalletecRegistGalletecAccount";
		
			}

			/// <summary>
			/// Drives the generated parse helper one step at a time so that a failure while parsing
			/// is stored, not thrown.
			/// </summary>
			public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
			{
				var et = ServerResponseParseHelper.ParseClass_GalletecRegistGalletecAccountResponse(dictionary, this);
				// C# does not allow yield return inside a try block that has a catch clause, so
				// only MoveNext sits in the try and the yield comes after it.
				for(;;)
				{
					try{
						if(!et.MoveNext())
							break;
					} catch (System.Exception ex) {
						// The exception is stored on the response and the loop ends, so the
						// caller's iteration finishes normally instead of failing.
						SetException(ex);
						break;
					}
					// Yields the inner enumerator itself, not its Current value, to whatever is
					// running this coroutine.
					yield return et;
				}
			}

		}
		
			
			//リクエストデータ
		public class OptionGetRequest : ServerWebRequestFunctions
		{
			
			/// <summary>
			/// Takes no parameters, so the form built below has no fields.
			/// </summary>
			OptionGetRequest()
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory ;
		
			}

			public static OptionGetRequest Create(){
				return new OptionGetRequest();
			}

			public ServerWebRequest RequestFactory_Common(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs, string stBaseURL)
			{
				string url = stBaseURL + "OptionGet.do";
				WWWForm form = new WWWForm();
				
				var requestObj = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "OptionGet", funcs);
				requestObj.sessionExist = true;
				requestObj.ServerType = SERVER_TYPE.SIM;
				requestObj.isHttpMethodPOST = false;
				return requestObj;
			}

			public ServerWebRequest RequestFactory(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs)
			{
				// Uses NetworkContext.baseURL as it is, with no scheme change, as every request
				// from here on does.
				return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
			}

			public static ServerWebResponse ResponseFactory()
			{
				return new OptionGetResponse();
			}

		}
		//レスポンスデータ
		public class OptionGetResponse : ServerWebResponse {
			/// <summary>
			/// Stays null until ParseResponse fills it.
			/// </summary>
			public SSvOption[] list;
			public OptionGetResponse()
			{
				list = null;
				__type = "OptionGet";
		
			}

			public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
			{
				var et = ServerResponseParseHelper.ParseClass_OptionGetResponse(dictionary, this);
				for(;;)
				{
					try{
						if(!et.MoveNext())
							break;
					} catch (System.Exception ex) {
						SetException(ex);
						break;
					}
					yield return et;
				}
			}

		}
		
			
			//リクエストデータ
		public class OptionSetRequest : ServerWebRequestFunctions
		{
			/// <summary>
			/// Sent with values as two repeated keys, and nothing here checks that the arrays have
			/// the same length.
			/// </summary>
			public int[] types;
			public int[] values;
			
			OptionSetRequest(
			int[] types, int[] values)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory ;
		
			this.types = types;
			
			this.values = values;
			
			}

			public static OptionSetRequest Create(int[] types, int[] values){
				return new OptionSetRequest(types, values);
			}

			public ServerWebRequest RequestFactory_Common(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs, string stBaseURL)
			{
				string url = stBaseURL + "OptionSet.do";
				WWWForm form = new WWWForm();
				// A null array adds no field, and an empty one adds none either.
				if (types != null) {
		            foreach(int typesElem in types)
		            {
						// The same key is added once per element: types [1,2] with values [10,20]
						// give types=1, types=2, values=10, values=20, in array order.
						form.AddField ("types", typesElem.ToString());
					}
		        }
				
				if (values != null) {
		            foreach(int valuesElem in values)
		            {
						form.AddField ("values", valuesElem.ToString());
					}
		        }
				var requestObj = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "OptionSet", funcs);
				requestObj.sessionExist = true;
				requestObj.ServerType = SERVER_TYPE.SIM;
				requestObj.isHttpMethodPOST = false;
				return requestObj;
			}

			public ServerWebRequest RequestFactory(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs)
			{
				return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
			}

			public static ServerWebResponse ResponseFactory()
			{
				return new OptionSetResponse();
			}

		}
		//レスポンスデータ
		public class OptionSetResponse : ServerWebResponse {
		
			public OptionSetResponse()
			{
		
				__type = "OptionSet";
		
			}

			public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
			{
				var et = ServerResponseParseHelper.ParseClass_OptionSetResponse(dictionary, this);
				for(;;)
				{
					try{
						if(!et.MoveNext())
							break;
					} catch (System.Exception ex) {
						SetException(ex);
						break;
					}
					yield return et;
				}
			}

		}
		
			
			//リクエストデータ
		public class PresentListRequest : ServerWebRequestFunctions
		{
			
			/// <summary>
			/// Like OptionGetRequest, this sends an empty form, so the server gets only the
			/// endpoint and whatever the session carries.
			/// </summary>
			PresentListRequest()
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory ;
		
			}

			public static PresentListRequest Create(){
				return new PresentListRequest();
			}

			public ServerWebRequest RequestFactory_Common(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs, string stBaseURL)
			{
				string url = stBaseURL + "PresentList.do";
				WWWForm form = new WWWForm();
				
				var requestObj = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "PresentList", funcs);
				requestObj.sessionExist = true;
				requestObj.ServerType = SERVER_TYPE.SIM;
				requestObj.isHttpMethodPOST = false;
				return requestObj;
			}

			public ServerWebRequest RequestFactory(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs)
			{
				return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
			}

			public static ServerWebResponse ResponseFactory()
			{
				return new PresentListResponse();
			}

		}
		//レスポンスデータ
		public class PresentListResponse : ServerWebResponse {
			/// <summary>
			/// Null until parsed, like the other list fields in these responses.
			/// </summary>
			public SSvPresentData[] present_list;
			public PresentListResponse()
			{
				present_list = null;
				__type = "PresentList";
		
			}

			public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
			{
				var et = ServerResponseParseHelper.ParseClass_PresentListResponse(dictionary, this);
				for(;;)
				{
					try{
						if(!et.MoveNext())
							break;
					} catch (System.Exception ex) {
						SetException(ex);
						break;
					}
					yield return et;
				}
			}

		}
		
			
			//リクエストデータ
		public class PresentRecvRequest : ServerWebRequestFunctions
		{
			public long[] uid_list;
			
			PresentRecvRequest(
			long[] uid_list)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory ;
		
			this.uid_list = uid_list;
			
			}

			public static PresentRecvRequest Create(long[] uid_list){
				return new PresentRecvRequest(uid_list);
			}

			public ServerWebRequest RequestFactory_Common(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs, string stBaseURL)
			{
				string url = stBaseURL + "PresentRecv.do";
				WWWForm form = new WWWForm();
				// Each ID becomes its own "uid_list" field, so [7,9] sends uid_list=7 and
				// uid_list=9.
				if (uid_list != null) {
		            foreach(long uid_listElem in uid_list)
		            {
						form.AddField ("uid_list", uid_listElem.ToString());
					}
		        }
				var requestObj = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "PresentRecv", funcs);
				requestObj.sessionExist = true;
				requestObj.ServerType = SERVER_TYPE.SIM;
				requestObj.isHttpMethodPOST = false;
				return requestObj;
			}

			public ServerWebRequest RequestFactory(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs)
			{
				return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
			}

			public static ServerWebResponse ResponseFactory()
			{
				return new PresentRecvResponse();
			}

		}
		//レスポンスデータ
		public class PresentRecvResponse : ServerWebResponse {
			/// <summary>
			/// Null until ParseResponse fills it.
			/// </summary>
			public SSvRewardData[] reward_list;
			public PresentRecvResponse()
			{
				reward_list = null;
				__type = "PresentRecv";
		
			}

			public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
			{
				var et = ServerResponseParseHelper.ParseClass_PresentRecvResponse(dictionary, this);
				for(;;)
				{
					try{
						if(!et.MoveNext())
							break;
					} catch (System.Exception ex) {
						SetException(ex);
						break;
					}
					yield return et;
				}
			}

		}
		
			
			//リクエストデータ
		public class PresetEditRequest : ServerWebRequestFunctions
		{
			/// <summary>
			/// Sent element by element under the keys "ids" and "messages", in array order, with no
			/// check that the two lengths match.
			/// </summary>
			public int[] ids;
			public string[] messages;
			
			PresetEditRequest(
			int[] ids, string[] messages)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory ;
		
			this.ids = ids;
			
			this.messages = messages;
			
			}

			public static PresetEditRequest Create(int[] ids, string[] messages){
				return new PresetEditRequest(ids, messages);
			}

			public ServerWebRequest RequestFactory_Common(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs, string stBaseURL)
			{
				string url = stBaseURL + "PresetEdit.do";
				WWWForm form = new WWWForm();
				// A null ids array sends no ids but still lets the messages be sent, and a null
				// messages array does the reverse.
				if (ids != null) {
		            foreach(int idsElem in ids)
		            {
						form.AddField ("ids", idsElem.ToString());
					}
		        }
				
				if (messages != null) {
		            foreach(string messagesElem in messages)
		            {
						form.AddField ("messages", messagesElem.ToString());
					}
		        }
				var requestObj = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "PresetEdit", funcs);
				requestObj.sessionExist = true;
				requestObj.ServerType = SERVER_TYPE.SIM;
				requestObj.isHttpMethodPOST = false;
				return requestObj;
			}

			public ServerWebRequest RequestFactory(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs)
			{
				return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
			}

			public static ServerWebResponse ResponseFactory()
			{
				return new PresetEditResponse();
			}

		}
		//レスポンスデータ
		public class PresetEditResponse : ServerWebResponse {
		
			public PresetEditResponse()
			{
		
				__type = "PresetEdit";
		
			}

			public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
			{
				var et = ServerResponseParseHelper.ParseClass_PresetEditResponse(dictionary, this);
				for(;;)
				{
					try{
						if(!et.MoveNext())
							break;
					} catch (System.Exception ex) {
						SetException(ex);
						break;
					}
					yield return et;
				}
			}

		}
		
			
			//リクエストデータ
		public class PresetListRequest : ServerWebRequestFunctions
		{
			
			PresetListRequest()
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory ;
		
			}

			public static PresetListRequest Create(){
				return new PresetListRequest();
			}

			public ServerWebRequest RequestFactory_Common(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs, string stBaseURL)
			{
				string url = stBaseURL + "PresetList.do";
				WWWForm form = new WWWForm();
				
				var requestObj = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "PresetList", funcs);
				requestObj.sessionExist = true;
				requestObj.ServerType = SERVER_TYPE.SIM;
				requestObj.isHttpMethodPOST = false;
				return requestObj;
			}

			public ServerWebRequest RequestFactory(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs)
			{
				return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
			}

			public static ServerWebResponse ResponseFactory()
			{
				return new PresetListResponse();
			}

		}
		//レスポンスデータ
		public class PresetListResponse : ServerWebResponse {
			/// <summary>
			/// Null until ParseResponse fills it.
			/// </summary>
			public string[] datas;
			public PresetListResponse()
			{
				datas = null;
				__type = "PresetList";
		
			}

			public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
			{
				var et = ServerResponseParseHelper.ParseClass_PresetListResponse(dictionary, this);
				for(;;)
				{
					try{
						if(!et.MoveNext())
							break;
					} catch (System.Exception ex) {
						SetException(ex);
						break;
					}
					yield return et;
				}
			}

		}
		
			
			//リクエストデータ
		public class OpenLockedTresureBoxRequest : ServerWebRequestFunctions
		{
			/// <summary>
			/// Sent as one form field in decimal text.
			/// </summary>
			public int consume_type;
			
			OpenLockedTresureBoxRequest(
			int consume_type)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory ;
		
			this.consume_type = consume_type;
			
			}

			public static OpenLockedTresureBoxRequest Create(int consume_type){
				return new OpenLockedTresureBoxRequest(consume_type);
			}

			public ServerWebRequest RequestFactory_Common(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs, string stBaseURL)
			{
				string url = stBaseURL + "OpenLockedTresureBox.do";
				WWWForm form = new WWWForm();
				// Added on every request, even when consume_type is 0.
				form.AddField ("consume_type", consume_type.ToString());
				
				var requestObj = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "OpenLockedTresureBox", funcs);
				requestObj.sessionExist = true;
				requestObj.ServerType = SERVER_TYPE.SIM;
				requestObj.isHttpMethodPOST = false;
				return requestObj;
			}

			public ServerWebRequest RequestFactory(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs)
			{
				return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
			}

			public static ServerWebResponse ResponseFactory()
			{
				return new OpenLockedTresureBoxResponse();
			}

		}
		//レスポンスデータ
		public class OpenLockedTresureBoxResponse : ServerWebResponse {
			public SSvRewardData	value;
			public int	cost_item_id;
			public int	cost_value;
			/// <summary>
			/// Unlike the array responses, value starts as a fresh SSvRewardData, and both cost
			/// fields start at 0 until parsed.
			/// </summary>
			public OpenLockedTresureBoxResponse()
			{	value = new SSvRewardData();
				cost_item_id = 0;
				cost_value = 0;
				__type = "OpenLockedTresureBox";
		
			}

			public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
			{
				var et = ServerResponseParseHelper.ParseClass_OpenLockedTresureBoxResponse(dictionary, this);
				for(;;)
				{
					try{
						if(!et.MoveNext())
							break;
					} catch (System.Exception ex) {
						SetException(ex);
						break;
					}
					yield return et;
				}
			}

		}
		
			
			//リクエストデータ
		public class QuestAreaRequest : ServerWebRequestFunctions
		{
			/// <summary>
			/// Both fields are sent as separate form entries; is_multi_play_only is an int and is
			/// sent as its decimal text, not as a boolean.
			/// </summary>
			public int world_id;
			public int is_multi_play_only;
			
			QuestAreaRequest(
			int world_id, int is_multi_play_only)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory ;
		
			this.world_id = world_id;
			
			this.is_multi_play_only = is_multi_play_only;
			
			}

			public static QuestAreaRequest Create(int world_id, int is_multi_play_only){
				return new QuestAreaRequest(world_id, is_multi_play_only);
			}

			public ServerWebRequest RequestFactory_Common(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs, string stBaseURL)
			{
				string url = stBaseURL + "QuestArea.do";
				WWWForm form = new WWWForm();
				// World and flag are added in a fixed order, as "world_id" then
				// "is_multi_play_only".
				form.AddField ("world_id", world_id.ToString());
				
				form.AddField ("is_multi_play_only", is_multi_play_only.ToString());
				
				var requestObj = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "QuestArea", funcs);
				requestObj.sessionExist = true;
				requestObj.ServerType = SERVER_TYPE.SIM;
				requestObj.isHttpMethodPOST = false;
				return requestObj;
			}

			public ServerWebRequest RequestFactory(
				ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, 
				ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
				ServerWebRequestFunctions funcs)
			{
				return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
			}

			public static ServerWebResponse ResponseFactory()
			{
				return new QuestAreaResponse();
			}

		}
		//レスポンスデータ
		public class QuestAreaResponse : ServerWebResponse {
			/// <summary>
			/// Null until ParseResponse fills it from the server's answer.
			/// </summary>
			public SSvQuestArea[] area_data_list;
			public QuestAreaResponse()
			{
				area_data_list = null;
				__type = "QuestArea";
		
			}

			public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
			{
				var et = ServerResponseParseHelper.ParseClass_QuestAreaResponse(dictionary, this);
				for(;;)
				{
					try{
						if(!et.MoveNext())
							break;
					} catch (System.Exception ex) {
						SetException(ex);
						break;
					}
					yield return et;
				}
			}

		}
