/*
 * Builds the MatchingUpdateRoom.do request from an is_collect value, a room id, an invite count
 * and an array of invited ids. Create passes them to the private constructor, which also registers
 * the request and response factory delegates. RequestFactory_Common adds the scalar fields and
 * then one form entry per invited id, and returns a session-bearing ServerWebRequest built on
 * NetworkContext.baseURL. ResponseFactory provides the MatchingUpdateRoomResponse the reply is
 * parsed into.
 */
using System;

public class MatchingUpdateRoomRequest : ServerWebRequestFunctions {


	public int				is_collect;
	public long				room_id;
	public int				invite_num;
	/// <summary>
	/// The array reference is stored as given, so the ids read at form-building time are whatever
	/// the array holds then.
	/// </summary>
	public int[]				invite_ids;

	/**
	 * コンストラクタ
	 */
	private MatchingUpdateRoomRequest( int	is_collect ,  long	room_id ,  int	invite_num ,  int[]	invite_ids ) {
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		
   		this.is_collect = is_collect;
   		this.room_id = room_id;
   		this.invite_num = invite_num;
   		this.invite_ids = invite_ids;
	}

	/**
	 * ファクトリメソッド
	 */
	public static MatchingUpdateRoomRequest Create(int is_collect, long room_id, int invite_num, int[] invite_ids) {

		return new MatchingUpdateRoomRequest(is_collect, room_id, invite_num, invite_ids);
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
		String stURL = stBaseURL + "MatchingUpdateRoom.do";
		UnityEngine.WWWForm stForm = new UnityEngine.WWWForm();

		// フォームにデータを流し込む
		stForm.AddField("is_collect", is_collect.ToString( ));
		stForm.AddField("room_id", room_id.ToString( ));
		// invite_num is sent exactly as passed and is not compared with the length of invite_ids.
		stForm.AddField("invite_num", invite_num.ToString( ));
		// invite_idsがnullじゃなく、要素数が１以上の場合のみ値をストック
		if( invite_ids != null && invite_ids.Length > 0 ){
			// Each id becomes a separate field under the same name "invite_ids", so {3, 7}
			// produces two entries, invite_ids=3 and invite_ids=7. A null or empty array adds no
			// invite_ids field at all.
			foreach( int cel in invite_ids){
				stForm.AddField("invite_ids", cel.ToString() );
			}
		}

  		ServerWebRequest webReq = new ServerWebRequest( stURL, stForm, rspDelegate,
														rspErrDelegate,
														errmsgHandler,
														errmsgHandlerFatal,
														"MatchingUpdateRoom",
														funcs );
   		
   		// A session is required, as for the other room and mission requests.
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

		return new MatchingUpdateRoomResponse();
	}

}
