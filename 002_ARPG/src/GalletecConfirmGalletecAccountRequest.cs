/*
 * Builds the request for galletec/ConfirmGalletecAccount.do, carrying an account id, a galletec id
 * and token, a uuid and a platform code. Outside the class, instances come only from Create,
 * because the constructor is private. The constructor wires RequestFactory and ResponseFactory as
 * delegates, so the request machinery can build the web request and an empty
 * GalletecConfirmGalletecAccountResponse later, from the values stored now. RequestFactory
 * rewrites the common URL to HTTPS, and RequestFactory_Common copies the fields into a form. It
 * returns a ServerWebRequest with sessionExist set to false.
 */
using System;

public class GalletecConfirmGalletecAccountRequest : ServerWebRequestFunctions {


	public string				account_id;
	public long				galletec_id;
	public string				galletec_token;
	public string				uuid;
	public int				platform;

	/**
	 * コンストラクタ
	 */
	private GalletecConfirmGalletecAccountRequest( string	account_id ,  long	galletec_id ,  string	galletec_token ,  string	uuid ,  int	platform ) {
		// Registering the delegates here means every instance is ready to be handed to the request
		// machinery straight after Create returns.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
   		this.account_id = account_id;
   		this.galletec_id = galletec_id;
   		this.galletec_token = galletec_token;
   		this.uuid = uuid;
   		this.platform = platform;
	}

	/**
	 * ファクトリメソッド
	 */
	public static GalletecConfirmGalletecAccountRequest Create(string account_id, long galletec_id, string galletec_token, string uuid, int platform) {

		return new GalletecConfirmGalletecAccountRequest(account_id, galletec_id, galletec_token, uuid, platform);
	}

	/**
	 * リクエストを生成する
	 */
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate,
												ServerResponseDelegate rspErrDelegate,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
												ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
												ServerWebRequestFunctions funcs,
												String stBaseURL) {

		// ServerWebRequestを生成
		String stURL = stBaseURL + "galletec/ConfirmGalletecAccount.do";
		UnityEngine.WWWForm stForm = new UnityEngine.WWWForm();

		// フォームにデータを流し込む
		stForm.AddField("account_id", account_id);
		stForm.AddField("galletec_id", galletec_id.ToString( ));
		// The token is added as the given string, without conversion, while galletec_id and
		// platform are turned into decimal text.
		stForm.AddField("galletec_token", galletec_token);
		stForm.AddField("uuid", uuid);
		stForm.AddField("platform", platform.ToString( ));

  		// Name must match GalletecConfirmGalletecAccountResponse's __type.
  		ServerWebRequest webReq = new ServerWebRequest( stURL, stForm, rspDelegate,
														rspErrDelegate,
														errmsgHandler,
														errmsgHandlerFatal,
														"GalletecConfirmGalletecAccount",
														funcs );
   		
   		// No session is attached, the same as the account transfer request. Every Matching,
   		// Meeting, Mission and PhotonErrorLog request sets this to true.
   		webReq.sessionExist = false;
   		webReq.ServerType   = SERVER_TYPE.SIM;
		
		webReq.isHttpMethodPOST = false;
		return webReq;
	}

	/**
	 * リクエストを生成する
	 */
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate,
											ServerResponseDelegate rspErrDelegate,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions funcs) {

		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL.Replace( "http:", "https:" ));
	}
	/**
	 * レスポンスを生成する
	 */
	public static ServerWebResponse ResponseFactory() {

		return new GalletecConfirmGalletecAccountResponse();
	}

}
