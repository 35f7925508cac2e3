/*
 * Builds the PhotonErrorLog.do request that reports a room id and an integer cause. Create calls
 * the private constructor, which stores both values and registers the request and response factory
 * delegates. RequestFactory_Common writes them as decimal text into a form and returns a
 * ServerWebRequest that carries the session and uses NetworkContext.baseURL. ResponseFactory
 * returns an empty PhotonErrorLogResponse.
 */
using System;

public class PhotonErrorLogRequest : ServerWebRequestFunctions {


	public long				room_id;
	public int				cause;

	/**
	 * コンストラクタ
	 */
	private PhotonErrorLogRequest( long	room_id ,  int	cause ) {
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
   		this.room_id = room_id;
   		this.cause = cause;
	}

	/**
	 * ファクトリメソッド
	 */
	public static PhotonErrorLogRequest Create(long room_id, int cause) {

		return new PhotonErrorLogRequest(room_id, cause);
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
		String stURL = stBaseURL + "PhotonErrorLog.do";
		UnityEngine.WWWForm stForm = new UnityEngine.WWWForm();

		// フォームにデータを流し込む
		stForm.AddField("room_id", room_id.ToString( ));
		// cause is sent as a plain number; for example, 3 becomes "3".
		stForm.AddField("cause", cause.ToString( ));

  		ServerWebRequest webReq = new ServerWebRequest( stURL, stForm, rspDelegate,
														rspErrDelegate,
														errmsgHandler,
														errmsgHandlerFatal,
														"PhotonErrorLog",
														funcs );
   		
   		// A session is attached to this request.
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

		// The base URL is passed as it is, with no https rewrite.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}
	/**
	 * レスポンスを生成する
	 */
	public static ServerWebResponse ResponseFactory() {

		return new PhotonErrorLogResponse();
	}

}
