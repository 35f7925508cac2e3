/*
 * Builds the MeetingFreeChat.do request that sends a chat message for a room id. Create is the
 * public entry point; the private constructor stores both values and registers the request and
 * response factory delegates. RequestFactory_Common puts room_id as decimal text and the message
 * as given into a form. It returns a ServerWebRequest that carries the session and uses
 * NetworkContext.baseURL. ResponseFactory returns an empty MeetingFreeChatResponse.
 */
using System;

public class MeetingFreeChatRequest : ServerWebRequestFunctions {


	public long				room_id;
	public string				message;

	/**
	 * コンストラクタ
	 */
	private MeetingFreeChatRequest( long	room_id ,  string	message ) {
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
   		this.room_id = room_id;
   		// The message is kept as the caller's string until the form is built, so no trimming or
   		// encoding happens at this point.
   		this.message = message;
	}

	/**
	 * ファクトリメソッド
	 */
	public static MeetingFreeChatRequest Create(long room_id, string message) {

		return new MeetingFreeChatRequest(room_id, message);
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
		String stURL = stBaseURL + "MeetingFreeChat.do";
		UnityEngine.WWWForm stForm = new UnityEngine.WWWForm();

		// フォームにデータを流し込む
		stForm.AddField("room_id", room_id.ToString( ));
		// The text is added without conversion. The WWWForm encodes it when the form data is
		// produced.
		stForm.AddField("message", message);

  		ServerWebRequest webReq = new ServerWebRequest( stURL, stForm, rspDelegate,
														rspErrDelegate,
														errmsgHandler,
														errmsgHandlerFatal,
														"MeetingFreeChat",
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

		return new MeetingFreeChatResponse();
	}

}
