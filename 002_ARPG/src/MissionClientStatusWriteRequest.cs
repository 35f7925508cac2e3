/*
 * Builds the MissionClientStatusWrite.do request that sends one state_id. Create calls the private
 * constructor, which stores the value and registers RequestFactory and ResponseFactory as
 * delegates. RequestFactory_Common writes state_id into a form as decimal text and returns a
 * ServerWebRequest that carries the session and uses NetworkContext.baseURL. ResponseFactory
 * returns an empty MissionClientStatusWriteResponse.
 */
using System;

public class MissionClientStatusWriteRequest : ServerWebRequestFunctions {


	public int				state_id;

	/**
	 * コンストラクタ
	 */
	private MissionClientStatusWriteRequest( int	state_id ) {
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
   		// state_id is stored now and read only when the request machinery calls RequestFactory
   		// through the delegate.
   		this.state_id = state_id;
	}

	/**
	 * ファクトリメソッド
	 */
	public static MissionClientStatusWriteRequest Create(int state_id) {

		return new MissionClientStatusWriteRequest(state_id);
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
		String stURL = stBaseURL + "MissionClientStatusWrite.do";
		UnityEngine.WWWForm stForm = new UnityEngine.WWWForm();

		// フォームにデータを流し込む
		stForm.AddField("state_id", state_id.ToString( ));

  		// The name "MissionClientStatusWrite" passed here is the same string the response
  		// constructor stores in __type.
  		ServerWebRequest webReq = new ServerWebRequest( stURL, stForm, rspDelegate,
														rspErrDelegate,
														errmsgHandler,
														errmsgHandlerFatal,
														"MissionClientStatusWrite",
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

		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}
	/**
	 * レスポンスを生成する
	 */
	public static ServerWebResponse ResponseFactory() {

		return new MissionClientStatusWriteResponse();
	}

}
