/*
 * Builds the MatchingUpdateCurrentStatus.do request from an is_collect flag value and a room id.
 * Both are fixed when Create calls the private constructor. The constructor registers the request
 * and response factories as delegates. When the request machinery invokes RequestFactory, it
 * passes NetworkContext.baseURL unchanged to RequestFactory_Common. That method writes both values
 * into a form and returns a session-bearing ServerWebRequest. The matching
 * MatchingUpdateCurrentStatusResponse comes from ResponseFactory.
 */
using System;

public class MatchingUpdateCurrentStatusRequest : ServerWebRequestFunctions {


	public int				is_collect;
	public long				room_id;

	/**
	 * コンストラクタ
	 */
	private MatchingUpdateCurrentStatusRequest( int	is_collect ,  long	room_id ) {
		// The delegates capture this instance, so is_collect and room_id assigned below are what
		// the form later contains.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
   		this.is_collect = is_collect;
   		this.room_id = room_id;
	}

	/**
	 * ファクトリメソッド
	 */
	public static MatchingUpdateCurrentStatusRequest Create(int is_collect, long room_id) {

		return new MatchingUpdateCurrentStatusRequest(is_collect, room_id);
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
		String stURL = stBaseURL + "MatchingUpdateCurrentStatus.do";
		UnityEngine.WWWForm stForm = new UnityEngine.WWWForm();

		// フォームにデータを流し込む
		stForm.AddField("is_collect", is_collect.ToString( ));
		// room_id is a long, so values beyond the int range, such as 9000000000, are sent as the
		// full text "9000000000".
		stForm.AddField("room_id", room_id.ToString( ));

  		ServerWebRequest webReq = new ServerWebRequest( stURL, stForm, rspDelegate,
														rspErrDelegate,
														errmsgHandler,
														errmsgHandlerFatal,
														"MatchingUpdateCurrentStatus",
														funcs );
   		
   		// This request carries the session, unlike the Galletec requests.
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

		// The base URL is used as given, without the http-to-https replacement that the Galletec
		// requests apply.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}
	/**
	 * レスポンスを生成する
	 */
	public static ServerWebResponse ResponseFactory() {

		return new MatchingUpdateCurrentStatusResponse();
	}

}
