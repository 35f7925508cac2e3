/*
 * Builds the request for the galletec/GalletecAccountTransfer.do endpoint from five values
 * captured when the object is created. Outside the class, Create is the only way to get an
 * instance, because the constructor is private. The constructor registers RequestFactory and
 * ResponseFactory as the delegates the request machinery calls later, so the stored fields are
 * read only when RequestFactory runs. RequestFactory turns the common URL into an HTTPS base and
 * hands off to RequestFactory_Common. That method fills a form and returns a ServerWebRequest with
 * sessionExist set to false. ResponseFactory supplies the empty GalletecAccountTransferResponse
 * that the reply is parsed into.
 */
using System;

public class GalletecAccountTransferRequest : ServerWebRequestFunctions {


	public string				account_id;
	public long				galletec_id;
	public string				uuid;
	public int				is_agree;
	public int				platform;

	/**
	 * コンストラクタ
	 */
	private GalletecAccountTransferRequest( string	account_id ,  long	galletec_id ,  string	uuid ,  int	is_agree ,  int	platform ) {
		// Both delegates point back to this object, so the values assigned below stay with it
		// until the factory is invoked.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
   		this.account_id = account_id;
   		this.galletec_id = galletec_id;
   		this.uuid = uuid;
   		this.is_agree = is_agree;
   		this.platform = platform;
	}

	/**
	 * ファクトリメソッド
	 */
	public static GalletecAccountTransferRequest Create(string account_id, long galletec_id, string uuid, int is_agree, int platform) {

		return new GalletecAccountTransferRequest(account_id, galletec_id, uuid, is_agree, platform);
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
		String stURL = stBaseURL + "galletec/GalletecAccountTransfer.do";
		UnityEngine.WWWForm stForm = new UnityEngine.WWWForm();

		// フォームにデータを流し込む
		stForm.AddField("account_id", account_id);
		// Numeric values go into the form as decimal text: galletec_id 12345 becomes "12345", and
		// is_agree and platform are converted the same way.
		stForm.AddField("galletec_id", galletec_id.ToString( ));
		stForm.AddField("uuid", uuid);
		stForm.AddField("is_agree", is_agree.ToString( ));
		stForm.AddField("platform", platform.ToString( ));

  		// Name must match GalletecAccountTransferResponse's __type.
  		ServerWebRequest webReq = new ServerWebRequest( stURL, stForm, rspDelegate,
														rspErrDelegate,
														errmsgHandler,
														errmsgHandlerFatal,
														"GalletecAccountTransfer",
														funcs );
   		
   		// Unlike the Matching, Meeting, Mission and PhotonErrorLog requests, which set
   		// sessionExist to true, this call marks the request as having no session.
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

		return new GalletecAccountTransferResponse();
	}

}
