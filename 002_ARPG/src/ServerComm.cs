/*
 * Exposes server communication as static calls that forward to the one ServerComm registered in
 * Awake, so every static method needs that component to have awoken first or it dereferences a
 * null instance. URL, UUID and account ID are stored here and pushed into NetworkContext and
 * ServerParamsUtil, while error handlers and requests are handed to ServerWebAccessManager and
 * ServerWebRequestFacade. A request's success callback receives the response cast to the caller's
 * type.
 */
using UnityEngine;

public class ServerComm : MonoBehaviour
{
	/** URL */
	public string m_serverFqdn = string.Empty;
	
	/** UUID */
	public string m_UUID = string.Empty;
	
	/** アカウントID */
	public string m_accountID = string.Empty;
	
	/** 唯一のサーバーコミュニケーションインスタンス */
	private static ServerComm m_instance = null;
	
	/**
	 * 本番URL設定
	 */
	public static void SetRootURL( string serverRootURL )
	{
		// rootURL gets the normalized form, and setURL then writes the same normalized value to
		// commonURL and baseURL, so all three match.
		NetworkContext.rootURL = convertUrl( serverRootURL );
		m_instance.setURL( serverRootURL );
	}
	/**
	 * チャットURL設定
	 */
	public static void SetChatURL( string serverChatURL )
	{
		// Unlike the other URLs this is not normalized; the argument needs its own trailing slash
		// for the appended path to join correctly.
		NetworkContext.chatURL = serverChatURL + "socialsv/chat/";
	}
	
	private static string convertUrl( string url )
	{
		url = url.Trim();

		if ( !url.EndsWith( "/socialsv/" ) ) {
			while ( url.EndsWith( "/" ) ) {
				url	= url.Remove( url.Length - 1 );
			}
			url	+= "/socialsv/";
		}
		
		if ( !(url.StartsWith( "http://" ) || url.StartsWith( "https://" )) ) {
			while ( url.StartsWith( "/" ) ) {
				url	= url.Remove( 0, 1 );
			}
			url	= "http://" + url;
		}
		
		return url;
	}
	

	/**
	 * 致命的なエラー時のコールバック
	 * 通信側の致命的なエラーを一括で判定する関数群に登録させる
	 */
	public static void SetFatalErrorCallback( ServerWebAccessManager.DefaultErrorMessageHandler fatalErrorCallback, 
											  ServerWebAccessManager.DefaultErrorMessageHandler romUpdateCallback, 
											  ServerWebAccessManager.DefaultErrorMessageHandler dataUpdateCallback, 
											  ServerWebAccessManager.DefaultErrorMessageHandler maintenanceCallback )
	{
		// The same fatal, ROM update, data update and maintenance handlers are registered for both
		// the SIM and CHAT server types.
		ServerWebAccessManager.Instance( SERVER_TYPE.SIM ).SetDefaultFatalErrorMessageHandler( fatalErrorCallback, romUpdateCallback, dataUpdateCallback, maintenanceCallback );
		ServerWebAccessManager.Instance( SERVER_TYPE.CHAT ).SetDefaultFatalErrorMessageHandler( fatalErrorCallback, romUpdateCallback, dataUpdateCallback, maintenanceCallback );
	}
	
	
	/**
	 * エラー時の共通処理コールバック
	 */
	public static void SetDefaultErrorCallback( ServerWebAccessManager.DefaultErrorMessageHandler defaultErrorCallback, ServerWebAccessManager.DefaultRetryErrorMessageHandler retryErrorCallback ) 
	{
		ServerWebAccessManager.Instance( SERVER_TYPE.SIM ).SetDefaultErrorDelegate( defaultErrorCallback, retryErrorCallback );
		ServerWebAccessManager.Instance( SERVER_TYPE.CHAT ).SetDefaultErrorDelegate( defaultErrorCallback, retryErrorCallback );
	}
	public static void SetCustomRetryCallback( string request_type, ServerWebAccessManager.DefaultRetryErrorMessageHandler retryErrCallback )
	{
		// Custom retry handlers apply to the SIM server only; CHAT requests keep the default retry
		// delegate.
		ServerWebAccessManager.Instance( SERVER_TYPE.SIM ).SetCustomRetryHandler( request_type, retryErrCallback );
	}
	public static void RemoveCustomRetryCallback( string request_type )
	{
		ServerWebAccessManager.Instance( SERVER_TYPE.SIM ).RemoveCustomRetryHandler( request_type );
	}


	/**
	 * デバッグ用コネクション種別変更
	 * デバッグ起動オプションやデバッグメニュー等で、ネットワーク通信のネットワーク種別を変更するか
	 * 接続パラメータを強制的に変更させる場合に利用
	 * @param ServerWebAccessControl.DEBUGConnectionType デバッグ用コネクション種別
	 */
	public static void SetDebugConnectionType( ServerWebAccessControl.DEBUGConnectionType type )
	{
		ServerWebAccessControl.SetDebugConnectionType( type );
	}	
	

	/**
	 * URL
	 */
	public static void SetURL( string serverURL )
	{
		m_instance.setURL( serverURL );
	}
	
	/**
	 * UUID設定
	 */
	public static void SetUUID( string UUID )
	{
		m_instance.setUUID( UUID );
	}
	
	/**
	 * アカウントID設定
	 */
	public static void SetAccountID( string AccountID )
	{
		m_instance.setAccountID( AccountID );
	}
	
	/**
	 * UUID取得
	 */
	public static string GetUUID()
	{
		return m_instance.getUUID();
	}
	
	/**
	 * アカウントID取得
	 */
	public static string GetAccountID()
	{
		return m_instance.getAccountID();
	}
	
	
	/**
	 * サーバーとの通信リクエスト
	 */
	public static void Request<T>( 
		ServerWebRequestFunctions	funcs,
		ServerCommRequestCallback<T>	successCallback = null,
		ServerWebAccessManager.ErrorMessageHandler	errorCallback = null,
		ServerWebAccessManager.ErrorMessageHandler	fatalErrorCallback = null
		) where T : ServerWebResponse
	{
		m_instance.request<T>( funcs, successCallback, errorCallback, fatalErrorCallback );
	}
	
	/**
	 * 通信を即時全破棄
	 */
	public static void AbortAll()
	{
		m_instance.abortAll();
	}
	
	/**
	 * 起動時処理
	 */
	private void Awake()
	{
		// The latest awakened instance wins; the static API always goes through this reference.
		m_instance = this;
	}
	
	/**
	 * 開始処理
	 */
	private void Start()
	{
	}
	
	/**
	 * フレーム更新
	 */
	private void Update()
	{
	}
	
	/**
	 * 破棄処理
	 */
	private void OnDestroy()
	{
		// Clears the static reference only when it still points at this object, so destroying an
		// older duplicate does not detach a newer instance.
		if ( m_instance == this ) {
			m_instance = null;
		}
	}
	
	
	/**
	 * URL
	 */
	private void setURL( string serverURL )
	{
		m_serverFqdn = convertUrl( serverURL );

		NetworkContext.commonURL	= m_serverFqdn;
		NetworkContext.baseURL	= m_serverFqdn;
	}
	
	
	/**
	 * UUID
	 */
	private void setUUID( string UUID )
	{
		m_UUID = UUID;
	}
	
	
	/**
	 * アカウントID
	 */
	private void setAccountID( string AccountID )
	{
		m_accountID = AccountID;
		// The account ID is also used as the parameter encryption key, so setting it changes how
		// later request parameters are encrypted.
		ServerParamsUtil.EncryptKey	= AccountID;
	}
	
	
	/**
	 * UUID取得
	 */
	private string getUUID()
	{
		return m_UUID;
	}
	
	
	/**
	 * アカウントID取得
	 */
	private string getAccountID()
	{
		return m_accountID;
	}
	
	
	/**
	 * サーバーとの通信リクエスト
	 */
	private void request<T>( 
		ServerWebRequestFunctions	funcs, 
		ServerCommRequestCallback<T>	requestCallback,
		ServerWebAccessManager.ErrorMessageHandler	errorCallback,
		ServerWebAccessManager.ErrorMessageHandler	fatalErrorCallback
	) where T : ServerWebResponse
	{
		ServerWebRequestFacade.Request( 
			(SERVER_TYPE serverType) => {
				// The "as" cast gives null when the stored response is not a T, and the callback
				// then receives null.
				T response = ServerWebAccessManager.Instance( serverType ).GetResponseData() as T;
				if( requestCallback != null ){
					requestCallback( response );
				}
			},
			
			(SERVER_TYPE serverType) => {
				ServerWebResponse response = ServerWebAccessManager.Instance( serverType ).GetResponseData();
			},
			
			funcs,
			errorCallback,
			fatalErrorCallback
		);
	}
	
	
	/**
	 * 通信を即時全破棄
	 */
	private void abortAll()
	{
		// Aborts through the manager's static method, covering traffic for every server type, not
		// just this instance's.
		ServerWebAccessManager.ForceAbortAll();
	}
}
