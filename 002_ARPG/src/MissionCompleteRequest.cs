/*
 * Builds the MissionComplete.do request for one mission identified by mid. The private
 * constructor, reached through Create, stores mid and registers the request and response factory
 * delegates. RequestFactory_Common adds mid as decimal text to a form and returns a
 * ServerWebRequest that carries the session and uses NetworkContext.baseURL. ResponseFactory
 * provides the MissionCompleteResponse that receives the result.
 */
using System;

public class MissionCompleteRequest : ServerWebRequestFunctions {


	/// <summary>
	/// mid is a long, so it is sent in full; for example, 5000000000 becomes "5000000000".
	/// </summary>
	public long				mid;

	/**
	 * コンストラクタ
	 */
	private MissionCompleteRequest( long	mid ) {
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
   		this.mid = mid;
	}

	/**
	 * ファクトリメソッド
	 */
	public static MissionCompleteRequest Create(long mid) {

		return new MissionCompleteRequest(mid);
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
		String stURL = stBaseURL + "MissionComplete.do";
		UnityEngine.WWWForm stForm = new UnityEngine.WWWForm();

		// フォームにデータを流し込む
		stForm.AddField("mid", mid.ToString( ));

  		// "MissionComplete" matches the __type value that MissionCompleteResponse sets in its
  		// constructor.
  		ServerWebRequest webReq = new ServerWebRequest( stURL, stForm, rspDelegate,
														rspErrDelegate,
														errmsgHandler,
														errmsgHandlerFatal,
														"MissionComplete",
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

		// No HTTPS rewrite is applied to this base URL.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}
	/**
	 * レスポンスを生成する
	 */
	public static ServerWebResponse ResponseFactory() {

		return new MissionCompleteResponse();
	}

}
