/*
 * Builds a request with no parameters for MatchingKeepAlive.do, using NetworkContext.baseURL as it
 * is, with no HTTPS rewrite. Create returns a fresh instance whose constructor registers
 * RequestFactory and ResponseFactory as delegates. RequestFactory_Common sends an empty form and
 * marks the request as needing a session. ResponseFactory supplies a MatchingKeepAliveResponse for
 * the reply.
 */
using System;

public class MatchingKeepAliveRequest : ServerWebRequestFunctions {

	/**
	 * コンストラクタ
	 */
	private MatchingKeepAliveRequest() {
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	}

	/**
	 * ファクトリメソッド
	 */
	public static MatchingKeepAliveRequest Create() {
		
		return new MatchingKeepAliveRequest();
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
		String stURL = stBaseURL + "MatchingKeepAlive.do";
		// The form stays empty but is still passed, because the ServerWebRequest constructor takes
		// a form argument.
		UnityEngine.WWWForm stForm = new UnityEngine.WWWForm();

  		ServerWebRequest webReq = new ServerWebRequest( stURL, stForm, rspDelegate,
														rspErrDelegate,
														errmsgHandler,
														errmsgHandlerFatal,
														"MatchingKeepAlive",
														funcs );
   		
   		webReq.sessionExist = true;
   		webReq.ServerType   = SERVER_TYPE.SIM;
		
		// isHttpMethodPOST is never assigned here, so this request keeps the default that
		// ServerWebRequest gives the flag. Every other request shown sets the flag to false
		// explicitly.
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

		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}
	/**
	 * レスポンスを生成する
	 */
	public static ServerWebResponse ResponseFactory() {

		return new MatchingKeepAliveResponse();
	}

}
