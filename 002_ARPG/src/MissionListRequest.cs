/*
 * Builds a request with no parameters for MissionList.do. Create calls the private constructor,
 * which only registers RequestFactory and ResponseFactory as delegates. RequestFactory passes
 * NetworkContext.baseURL to RequestFactory_Common. That method sends an empty form and returns a
 * ServerWebRequest that carries the session. ResponseFactory returns a MissionListResponse whose
 * list is filled by parsing.
 */
using System;

public class MissionListRequest : ServerWebRequestFunctions {

	/**
	 * コンストラクタ
	 */
	private MissionListRequest(){
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	}

	/**
	 * ファクトリメソッド
	 */
	public static MissionListRequest Create( ){
		return new MissionListRequest();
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
		String stURL = stBaseURL + "MissionList.do";
		// No fields are added; the empty form is still required by the ServerWebRequest
		// constructor.
		UnityEngine.WWWForm stForm = new UnityEngine.WWWForm();


  		ServerWebRequest webReq = new ServerWebRequest( stURL, stForm, rspDelegate,
		                       									rspErrDelegate,
		                       									errmsgHandler,
		                       									errmsgHandlerFatal,
		                       									"MissionList",
		                       									funcs );
   		
   		webReq.sessionExist = true;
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

		// The base URL is used as it is, without any change of scheme.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	
	/**
	 * レスポンスを生成する
	 */
	public static ServerWebResponse ResponseFactory() {
		
		return new MissionListResponse();
	}
}
