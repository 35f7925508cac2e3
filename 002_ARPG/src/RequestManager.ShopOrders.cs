/*
 * Sends the game's chat, shop-order and startup-data requests to the server through
 * ServerComm.Request, each with a success callback and error handlers. Success callbacks write
 * results into shared singletons: UserStatus for chat rooms, posts, popup badges and purchase
 * rewards, LocalSaveData for the chat read time, and the text, window, parameter and name managers
 * for startup data. Repeat requests are blocked in two ways: the chat popup uses an in-flight flag
 * plus a next-allowed time, and the shop and init requests register a string key with addCheck
 * that their callbacks later remove with delCheck. Most error handlers return !_isUseCw, so the
 * caller's flag picks the value handed back to ServerComm.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

using System;

using Network;


public partial class RequestManager : MonoSingleton<RequestManager> {

	/// <summary>
	/// Polls the server for a new chat message to show as a popup. The call is dropped while one is
	/// in flight or before m_requestChatPopupTime; each exit path resets one or both of these.
	/// </summary>
	public void RequestChatPopup()
	{
		if( m_isRequestingChatPopup || m_requestChatPopupTime > TimeManager.realTimeNow() ) { return; }
		m_isRequestingChatPopup = true;
		// pre_chat_check is seeded once, with the current time minus 10, and only while it is
		// still zero.
		if( pre_chat_check == 0 ) { pre_chat_check = TimeManager.realTimeNow() - 10; }	
		UserStatus us = Singleton<UserStatus>.GetInstance();
		// The read time sent to the server is the later of the saved chatTime and the newest read
		// time among loaded posts. For example, a saved 500 and a MaxLastReadTime of 800 send 800.
		long tmpLastReadEpoch = Singleton<LocalSaveData>.GetInstance().chatTime;
		if( us.mChatPosts != null && 0 < us.mChatPosts.Count ) {
			long lastestTime = us.MaxLastReadTime();
			if( tmpLastReadEpoch < lastestTime ) { tmpLastReadEpoch = lastestTime; }
		}
		// On a retry or timeout for this request, the next poll is pushed REQUEST_TIME_MIN ahead
		// and the SIM access manager is aborted, as the inline comments note.
		ServerComm.SetCustomRetryCallback( "ChatNewMessage", (Exception exception, bool isRetryCountMax, bool isTimeout, Action retryDelegate) => {
			m_requestChatPopupTime = TimeManager.realTimeNow() + REQUEST_TIME_MIN; // この失敗の時に次のリクエスト時刻を決める
			ServerWebAccessManager.Instance( SERVER_TYPE.SIM ).Abort();        // これをしないと次のリクエストしたものが取り残される
		});
		ServerComm.Request<ChatNewMessageResponse>( ChatNewMessageRequest.Create( tmpLastReadEpoch )
			, new ServerCommRequestCallback<ChatNewMessageResponse>( ( ChatNewMessageResponse _data ) => {
			us = Singleton<UserStatus>.GetInstance();
			// The popup is rebuilt from every response. The badge is raised only when the message
			// text is non-empty; an empty message leaves the earlier badge state as it was.
			us.chatPopup = new PlayerData.ChatPopup( _data.new_message );
			if( us.chatPopup != null && us.chatPopup.msg != null && 0 < us.chatPopup.msg.Length ) {
				us.chatPopupBadge = true;
				us.chatPopupBadgeTID = us.chatPopup.tid;
			}
			// The server-provided reloadTime sets when the next poll is allowed. The error
			// handlers below clear only the in-flight flag, so after one of them the next call may
			// poll at once.
			m_requestChatPopupTime = TimeManager.realTimeNow() + us.chatPopup.reloadTime;
			m_isRequestingChatPopup = false;
		} )
			, new ServerWebAccessManager.ErrorMessageHandler( ( res ) => {
				m_isRequestingChatPopup = false;
				return true; // cw 表示
			})
			, new ServerWebAccessManager.ErrorMessageHandler( ( res ) => {
				m_isRequestingChatPopup = false;
				return true; // cw 表示
			})
		);
	}

	/// <summary>
	/// Create a chat room.
	/// room.ownerId must be a native userId.
	/// </summary>
	public void CreateChatRoom( RequestCb successCb, RequestCb errorCb, string title, List<int> participantIds, bool _isUseCw = true ) {
		// successCb and errorCb default to no-op handlers, so both callbacks can be invoked
		// without null checks.
		const string checker = "CreateChatRoom";
		if( successCb == null ) { successCb = RequestCbEmpty; }
		if ( errorCb == null ) { errorCb = RequestCbEmpty; }
		Dorbetor.Log.i( name + ": Create Chat Room" );
		UserStatus us = Singleton<UserStatus>.GetInstance();
		// The owner sent to the server is always the current user's id; participantIds is copied
		// to an array, so the caller's list can change afterwards.
		int ownerId = us.userId;
		ServerComm.Request<ChatGroupRoomCreateResponse>( ChatGroupRoomCreateRequest.Create( title, ownerId, participantIds.ToArray() )
			, new ServerCommRequestCallback<ChatGroupRoomCreateResponse>( ( ChatGroupRoomCreateResponse _data ) => {
			us = Singleton<UserStatus>.GetInstance();
			// The new room is put at index 0 so it comes first in mChatRooms. The room extension
			// data is then re-initialised and given an entry for the new thread.
			if( us.mChatRooms == null ) { us.mChatRooms = new List<GameData.ChatThread>(); }
			GameData.ChatThread room = new GameData.ChatThread( _data.chat_thread );
			us.mChatRooms.Insert( 0, room );
			us.InitRoomExts();
			us.AddRoomExt( room.threadId );
			successCb();
			// Clearing the captured delegates drops the closure's references to the caller's
			// callbacks once one has been used.
			successCb = null; errorCb = null;
		})
		, new ServerWebAccessManager.ErrorMessageHandler( ( res ) => {
			int resCode = res.res_code;
			// errorCb is called only for the room-limit code, and only after the common window it
			// opens has been closed. Every other code returns !_isUseCw without calling either
			// callback.
			switch (resCode) {
			case 9900197: // チャットルーム数上限エラー
				MonoSingleton<CommonWindow>.GetInstance().Open( res, new CommonWindow.CallBack( () => {
					errorCb();
					errorCb = null; successCb = null;
				} ) );
				return true;
			default:
				return ! _isUseCw;
			}
		})
		, null
		);
	}

	/// <summary>
	/// Post a chat message to a chat room.
	/// </summary>
	public void PostToChatRoom( PostToChatRoomDlg successCb, GameData.ChatThread room, string msg, long timeStamp = 0, bool _isUseCw = true ) {
		// On success, the returned records are merged with the posts already held, and the merged
		// list replaces mChatPosts and goes to successCb.
		const string checker = "PostToChatRoom";
		if ( successCb == null ) { successCb = RequestCbEmpty; }
		Dorbetor.Log.i( name + ": Create Chat Room" );
		ServerComm.Request<ChatResponse>( ChatRequest.Create( room.threadId, msg, timeStamp ) // origin timestamp, or 0, default
			, new ServerCommRequestCallback<ChatResponse>( ( ChatResponse _data ) => {
			UserStatus us = Singleton<UserStatus>.GetInstance();
				// Any existing post with no match in the new records is appended. Two posts match
				// when both sortTime and playerName are equal. For example, held A(5,"x"),
				// B(7,"y") and new B(7,"y"), C(9,"z") give A, B, C after the sort.
				List<GameData.ChatRecord> recentChats = GameData.ChatRecord.ssvConv( _data.chat_record_list );
				if( us.mChatPosts != null ) {
					for( int i = 0, cntI = us.mChatPosts.Count; i < cntI; i ++ ) {
						GameData.ChatRecord postI = us.mChatPosts[i];
						for( int j = 0, cntJ = recentChats.Count; j < cntJ; j ++ ) {
							GameData.ChatRecord recentJ = recentChats[j];
							if( recentJ.sortTime == postI.sortTime && recentJ.playerName.Equals(postI.playerName) ) {
								postI = null;
								break;
							}
						}
						if( postI != null ) { recentChats.Add( postI ); }
					}
				}
				CollectionSort<GameData.ChatRecord>.Sort( recentChats, "sortTime" );
				us.mChatPosts = recentChats;
				if( 0 < recentChats.Count ) {
					// The newest record's sv_time becomes the room's read time. The saved chatTime
					// only ever moves forward, so a lower value is ignored.
					long lastTimeNum = recentChats[recentChats.Count-1].sv_time;
					if( Singleton<LocalSaveData>.GetInstance().chatTime < lastTimeNum ) { Singleton<LocalSaveData>.GetInstance().chatTime = lastTimeNum; }
					us.UpdateLastestReadTime( room, lastTimeNum );
				} else {
					// With no records at all, the room's own time multiplied by 1000 is used as
					// the read time instead. For example, a room time of 42 gives 42000.
					long lastTimeNum = room.time*1000;
					us.UpdateLastestReadTime( room, lastTimeNum );
				}
				// The popup badge is recomputed from all rooms, so posting can clear it once no
				// unread room remains. The room's comment is then set to the text just sent.
				us.chatPopupBadge = us.StillHaveUnreadRoom( "reqPosts; updtBadge; " );
				room.comment = msg;
				successCb( us.mChatPosts );
				successCb = null;
			})
			, new ServerWebAccessManager.ErrorMessageHandler( ( res ) => {
				return ! _isUseCw;
			})
			, null
		);
	}

	/// <summary>
	/// Add more members to a chat room.
	/// The requester must be the owner of the room.
	/// </summary>
	public void AddMemberToChatRoom( RequestCb successCb, GameData.ChatThread room, List<PlayerData.Friend> friends, bool _isUseCw = true ) {
		// Friend ids are copied into an int array in list order, and that array is what the server
		// receives.
		const string checker = "AddMemberToChat";
		if ( successCb == null ) { successCb = RequestCbEmpty; }
		Dorbetor.Log.i( name + ": Add Member to Chat Room" );
		int newFriendCount = friends.Count;
		int[] newFriendIds = new int[ newFriendCount ];
		for( int i = 0; i < newFriendCount; i++ ) { newFriendIds[i] = friends[ i ].id; }
		ServerComm.Request<ChatAddMemberResponse>( ChatAddMemberRequest.Create( room.threadId, newFriendIds )
			, new ServerCommRequestCallback<ChatAddMemberResponse>( ( ChatAddMemberResponse _data ) => {
			// Members are appended locally only when is_success is 1, and successCb runs only in
			// that case.
			if( _data.is_success == 1 ) {
				if( room.members == null ) { room.members = new List<PlayerData.Friend>(); }
				UserStatus us = Singleton<UserStatus>.GetInstance();
				for( int i = 0, cnt = friends.Count; i < cnt; i++ ) { room.members.Add( friends[i] ); }
				successCb();
				successCb = null;
			}
		})
		, new ServerWebAccessManager.ErrorMessageHandler( ( res ) => {
			return ! _isUseCw;
		})
			, null
		);
	}

	/// <summary>
	/// Exit from a chat room.
	/// If the requester is the owner of the room, then the new owner will be chosen by the server.
	/// </summary>
	public void ExitChatRoom( RequestCb successCb, long threadId, bool _isUseCw = true ) {
		const string checker = "ExitChatRoom";
		// mIsExitingRoom is raised before the request and lowered when the success response
		// arrives, whatever is_success holds.
		mIsExitingRoom = true;
		if ( successCb == null ) { successCb = RequestCbEmpty; }
		Dorbetor.Log.i( name + ": Remove Member from Chat Room" );
		ServerComm.Request<ChatExitResponse>( ChatExitRequest.Create( threadId )
			, new ServerCommRequestCallback<ChatExitResponse>( ( ChatExitResponse _data ) => {
			mIsExitingRoom = false;
			if( _data.is_success == 1 ) {
				List<GameData.ChatThread> rooms = Singleton<UserStatus>.GetInstance().mChatRooms;
				// Only the first room with a matching threadId is removed from mChatRooms, and the
				// loop stops right after RemoveAt. successCb runs even when is_success is not 1.
				for( int i = 0, cnt = rooms.Count; i < cnt; i++ ) { if( rooms[i].threadId == threadId ) { rooms.RemoveAt( i ); break; } }
			}
			successCb();
			successCb = null;
		})
		, new ServerWebAccessManager.ErrorMessageHandler( ( res ) => {
			return ! _isUseCw;
		})
			, null
		);
	}

	/// <summary>
	/// Join a chat room using it's thread id.
	/// </summary>
	public void ChatRoomJoin( RequestCb successCb, long threadId, bool _isUseCw = true ) {
		// Sends a join request for threadId. Its error handler follows the same !_isUseCw rule as
		// the other chat calls.
		ServerComm.Request<ChatGroupRoomJoinResponse>(
			ChatGroupRoomJoinRequest.Create( threadId )
			, new ServerCommRequestCallback<ChatGroupRoomJoinResponse>( (ChatGroupRoomJoinResponse _data) => {
				if( _data.is_already_free != 1 ) {
					long new_room_thread_id = _data.join_room;	// Server里但未在使用的房间ID
					string message = _data.message;				// Room满员时显示的Message【可能会是null】
				}
			})
			, new ServerWebAccessManager.ErrorMessageHandler( ( res ) => {
				return ! _isUseCw;
			})
			, null
		);
		return;
	}

	/// <summary>
	/// No-op callbacks that stand in for null arguments. Method group conversion picks the overload
	/// whose parameters match the target delegate type, such as the List&lt;GameData.ChatRecord&gt;
	/// one for PostToChatRoomDlg.
	/// </summary>
	static void RequestCbEmpty( bool success ) { }
	void RequestCbEmpty() { }
	void RequestCbEmpty( PlayerData.Actor ghostActor, PlayerData.Friend friend ) { }
	static void RequestCbEmpty( PlayerData.Detail playerDetail ) { }
	static void RequestCbEmpty( string str ) { }
	static void RequestCbEmpty( int idx ) { }
	static void RequestCbEmpty( List<PlayerData.EquipItem> refilledItems ) { }
	static void RequestCbEmpty( GameData.ChatThread thread ) { }
	static void RequestCbEmpty( List<GameData.ChatRecord> newPosts ) { }
	static void RequestCbEmpty( List<GameData.Reward> rewards) { }
	static void RequestCbEmpty( GameData.Reward reward ) { }
	static void RequestCbEmpty( PlayerData.TakeOverInfo info ) { }
	static void RequestCbEmpty( PlayerData.TakeOverAccount info ) { }

	/// <summary>
	/// 商品購入注文
	/// </summary>
	/// <param name="_tradeId">Trade identifier.</param>
	/// <param name="_type">Type.</param>
	/// <param name="_isUseCw">Is use cw.</param>
	public void RequestOrderBuyItemShop( int _type, int _tradeId, bool _isUseCw = true )
	{
		// Routes an order by shop type. For example, 2 goes to the event change shop and 3 to the
		// event reward exchange; any other value sends nothing.
		switch( _type ) {
			case 0:		RequestOrderBuyNormalShop( _tradeId, _isUseCw ); break;
			case 1:		RequestOrderBuyRingChangeShop( _tradeId, _isUseCw ); break;
			case 2:		RequestOrderBuyEventChangeShop( _tradeId, _isUseCw ); break;
			case 3:		RequestOrderGetEventReward( _tradeId, _isUseCw ); break;
			default: break;
		}
		return;
	}

	/// <summary>
	/// Refreshes the stock list of a MenuShop found in the loaded scene. If there is none, nothing
	/// happens.
	/// </summary>
	private void ReloadMenuShop()
	{
		// ショップを探す
		MenuShop	menuShop = GameObject.FindObjectOfType<MenuShop>();
		if( menuShop == null )	{ return; }
		// ショップの在庫数更新
		menuShop.ReloadList();
	}

	/// <summary>
	/// 通常ショップ商品購入
	/// </summary>
	/// <param name="_tradeId">Trade identifier.</param>
	/// <param name="_isUseCw">Is use cw.</param>
	public void RequestOrderBuyNormalShop( int _tradeId, bool _isUseCw = true )
	{
		// The key blocks a second order of this kind while one is pending. It is removed on
		// success, or when the error window for a handled code is closed.
		string key = "OrderBuyNormalShop";
		if( isCheck( key ) ) { return; }
		addCheck( Checker.Order, key );

		UserStatus us = Singleton<UserStatus>.GetInstance();
		// buyItemShop is cleared before sending, so once the response is in, the list holds only
		// this order's rewards.
		us.buyItemShop = null;

		Dorbetor.Log.i( name + ": Request OrderBuyNormalShop" );
		ServerComm.Request<NormalShopBuyResponse>(
			NormalShopBuyRequest.Create( _tradeId )
			, new ServerCommRequestCallback<NormalShopBuyResponse>( ( NormalShopBuyResponse _data ) =>
			{
				UserStatus	us2    = Singleton<UserStatus>.GetInstance();
				int			count  = _data.reward_data_list.Length;
				// Every reward entry in the response is wrapped as a GameData.Reward. An empty
				// reward_data_list leaves an empty, non-null list.
				if( us2.buyItemShop == null )	{ us2.buyItemShop = new System.Collections.Generic.List<GameData.Reward>(); }
				for( int i = 0; i < count; i++ ) {
					us2.buyItemShop.Add( new GameData.Reward( _data.reward_data_list[i] ) );
				}
				delCheck( key );
				Dorbetor.Log.i( "Received OrderBuyNormalShop :" );
			})
			, new ServerWebAccessManager.ErrorMessageHandler( ( res )=>
			{
				switch( res.res_code )
				{
					// For these two codes, the common window is shown. After it closes, the shop
					// list is reloaded and the key is released, and true is returned. Other codes
					// log the exception message, or an empty string when there is none.
					case 60901:
					case 60903:
						MonoSingleton<CommonWindow>.GetInstance().Open( res, new CommonWindow.CallBack( () => {
							ReloadMenuShop();
							delCheck( key );
						} ) );
						break;
					default:
						Dorbetor.Log.e( ">>> Reques OrderBuyNormalShop Failure = " + ( res.exception != null ? res.exception.Message : string.Empty ) );
						return !_isUseCw;
				}
				return true;
			} )
			, null
		);
	}


	/// <summary>
	/// リングチェンジショップ商品購入
	/// </summary>
	/// <param name="_tradeId">Trade identifier.</param>
	/// <param name="_isUseCw">Is use cw.</param>
	public void RequestOrderBuyRingChangeShop( int _tradeId, bool _isUseCw = true )
	{
		// Follows the same guard, reward-collection and error flow as the normal shop order, with
		// its own key and request type.
		string key = "OrderBuyRingChangeShop";
		if( isCheck( key ) ) { return; }
		addCheck( Checker.Order, key );

		UserStatus us = Singleton<UserStatus>.GetInstance();
		us.buyItemShop = null;

		Dorbetor.Log.i( name + ": Request OrderBuyRingChangeShop" );
		ServerComm.Request<RingChangeShopBuyResponse>(
			RingChangeShopBuyRequest.Create( _tradeId )
			, new ServerCommRequestCallback<RingChangeShopBuyResponse>( ( RingChangeShopBuyResponse _data ) =>
			{
				UserStatus	us2    = Singleton<UserStatus>.GetInstance();
				int			count  = _data.reward_data_list.Length;
				if( us2.buyItemShop == null )	{ us2.buyItemShop = new System.Collections.Generic.List<GameData.Reward>(); }
				for( int i = 0; i < count; i++ ) {
					us2.buyItemShop.Add( new GameData.Reward( _data.reward_data_list[i] ) );
				}
				delCheck( key );
				Dorbetor.Log.i( "Received OrderBuyRingChangeShop :" );
			})
			, new ServerWebAccessManager.ErrorMessageHandler( ( res )=>
				{
					switch( res.res_code )
					{
						// These result codes show the common window, reload the shop and release
						// the key on close, as in the normal shop handler.
						case 61001:
						case 61003:
							MonoSingleton<CommonWindow>.GetInstance().Open( res, new CommonWindow.CallBack( () => {
								ReloadMenuShop();
								delCheck( key );
							} ) );
							break;
						default:
							Dorbetor.Log.e( ">>> Reques OrderBuyRingChangeShop Failure = " + ( res.exception != null ? res.exception.Message : string.Empty ) );
							return !_isUseCw;
					}
					return true;
				} )
			, null
		);
	}


	/// <summary>
	/// イベントチェンジショップ商品購入
	/// </summary>
	/// <param name="_tradeId">Trade identifier.</param>
	/// <param name="_isUseCw">Is use cw.</param>
	public void RequestOrderBuyEventChangeShop( int _tradeId, bool _isUseCw = true )
	{
		// Follows the same flow as the other shop orders, using the event change shop request and
		// its own check key.
		string key = "OrderBuyEventChangeShop";
		if( isCheck( key ) ) { return; }
		addCheck( Checker.Order, key );

		UserStatus us = Singleton<UserStatus>.GetInstance();
		us.buyItemShop = null;

		Dorbetor.Log.i( name + ": Request OrderBuyEventChangeShop" );
		ServerComm.Request<EventChangeShopBuyResponse>(
			EventChangeShopBuyRequest.Create( _tradeId )
			, new ServerCommRequestCallback<EventChangeShopBuyResponse>( ( EventChangeShopBuyResponse _data ) =>
			{
				UserStatus	us2    = Singleton<UserStatus>.GetInstance();
				int			count  = _data.reward_data_list.Length;
				if( us2.buyItemShop == null )	{ us2.buyItemShop = new System.Collections.Generic.List<GameData.Reward>(); }
				for( int i = 0; i < count; i++ ) {
					us2.buyItemShop.Add( new GameData.Reward( _data.reward_data_list[i] ) );
				}
				delCheck( key );
				Dorbetor.Log.i( "Received OrderBuyEventChangeShop :" );
			})
			, new ServerWebAccessManager.ErrorMessageHandler( ( res )=>
				{
					switch( res.res_code )
					{
						// For these two codes, the shop is reloaded after the window closes. Other
						// codes are logged and return !_isUseCw.
						case 953:
						case 954:
							MonoSingleton<CommonWindow>.GetInstance().Open( res, new CommonWindow.CallBack( () => {
								ReloadMenuShop();
								delCheck( key );
							} ) );
							break;
						default:
							Dorbetor.Log.e( ">>> Reques OrderBuyEventChangeShop Failure = " + ( res.exception != null ? res.exception.Message : string.Empty ) );
							return !_isUseCw;
					}
					return true;
				} )
			, null
		);
	}

	/// <summary>
	/// ゲームマネー交換
	/// </summary>
	/// <param name="_tradeId">Trade identifier.</param>
	/// <param name="_isUseCw">Is use cw.</param>
	public void RequestOrderGetEventReward( int _tradeId, bool _isUseCw = true )
	{
		// Exchanges for an event reward using the same order flow. The rewards granted are
		// collected into buyItemShop like a purchase.
		string key = "OrderGetEventReward";
		if( isCheck( key ) ) { return; }
		addCheck( Checker.Order, key );

		UserStatus us = Singleton<UserStatus>.GetInstance();
		us.buyItemShop = null;

		Dorbetor.Log.i( name + ": Request OrderGetEventReward" );
		ServerComm.Request<EventRewardGetResponse>(
			EventRewardGetRequest.Create( _tradeId )
			, new ServerCommRequestCallback<EventRewardGetResponse>( ( EventRewardGetResponse _data ) =>
			{
				UserStatus	us2    = Singleton<UserStatus>.GetInstance();
				int			count  = _data.reward_data_list.Length;
				if( us2.buyItemShop == null )	{ us2.buyItemShop = new System.Collections.Generic.List<GameData.Reward>(); }
				for( int i = 0; i < count; i++ ) {
					us2.buyItemShop.Add( new GameData.Reward( _data.reward_data_list[i] ) );
				}
				delCheck( key );
				Dorbetor.Log.i( "Received OrderGetEventReward :" );
			})
			, new ServerWebAccessManager.ErrorMessageHandler( ( res )=>
				{
					switch( res.res_code )
					{
						// Three codes are handled with the window-and-reload path here. Code 953
						// is handled this way in the event change shop handler too.
						case 953:
						case 957:
						case 958:
							MonoSingleton<CommonWindow>.GetInstance().Open( res, new CommonWindow.CallBack( () => {
								ReloadMenuShop();
								delCheck( key );
							} ) );
							break;
						default:
							Dorbetor.Log.e( ">>> Reques OrderGetEventReward Failure = " + ( res.exception != null ? res.exception.Message : string.Empty ) );
							return !_isUseCw;
					}
					return true;
				} )
			, null
		);
	}

	/// <summary>
	/// RequestInitData
	/// </summary>
	/// <param name="_isUseCw">Is use cw.</param>
	public void RequestInitData( bool _isUseCw = true )
	{
		string key_func = "RequestInitData";
		// EnableOnceRequest gates the whole call by key_func; if it refuses, nothing is sent and
		// no key is added.
		if( ! EnableOnceRequest( key_func ) ) {	return;	}

		string key1		= "RequestInitData1";
		string key2		= "RequestInitData2";
		string key3		= "RequestInitData3";
		string key4		= "RequestInitData4";
		// Only key1 is tested for a pending load, but all four keys are registered before any
		// request is sent. Each callback therefore finds its own key present when it calls
		// delCheck.
		if( isCheck( key1 ) ) { return; }
		addCheck( Checker.Read, key1 );
		addCheck( Checker.Read, key2 );
		addCheck( Checker.Read, key3 );
		addCheck( Checker.Read, key4 );

		// Four GetBaseData requests are sent back to back, each with the same language and
		// platform and a different data kind number. Each success callback loads one manager and
		// releases one key.
		ServerComm.Request<GetBaseDataResponse>(
			GetBaseDataRequest.Create( 19, Boot.GetLanguage(), Boot.GetPlatformID() ) // 19: GAMEPARAM_LIST
			, new ServerCommRequestCallback<GetBaseDataResponse>((GetBaseDataResponse res) =>
			{
				// Game parameters are set up from the response, which clears key1, the key that
				// blocks a second load.
				GameParam.init( res.game_param_list );
				delCheck( key1 );
			})
			, new ServerWebAccessManager.ErrorMessageHandler( (res) =>
			{
				return ! _isUseCw;
			} )
			, null
		);

		ServerComm.Request<GetBaseDataResponse>(
			GetBaseDataRequest.Create( 17, Boot.GetLanguage(), Boot.GetPlatformID() ) // 17: TEXT_LIST
			, new ServerCommRequestCallback<GetBaseDataResponse>((GetBaseDataResponse res) =>
			{
				// Text resources come from this response, so texts read before key2 is cleared are
				// taken from whatever data was loaded earlier.
				TextResourceManager.initData( res.text_list ); // INIT

				delCheck( key2 );
			})
			, new ServerWebAccessManager.ErrorMessageHandler( (res) =>
			{
				return ! _isUseCw;
			} )
			, null
		);

		ServerComm.Request<GetBaseDataResponse>(
			GetBaseDataRequest.Create( 16, Boot.GetLanguage(), Boot.GetPlatformID() ) // 16: CommonWindow
			, new ServerCommRequestCallback<GetBaseDataResponse>((GetBaseDataResponse res) =>
			{
				// Common window definitions are loaded here; key3 stays registered until this
				// response has been applied.
				CommonWindow.initData( res.common_window_list ); // INIT

				delCheck( key3 );
			})
			, new ServerWebAccessManager.ErrorMessageHandler( (res) =>
			{
				return ! _isUseCw;
			} )
			, null
		);

		ServerComm.Request<GetBaseDataResponse>(
			GetBaseDataRequest.Create( 31, Boot.GetLanguage(), Boot.GetPlatformID() ) // 31: Default Name
			, new ServerCommRequestCallback<GetBaseDataResponse>((GetBaseDataResponse res) =>
			{
				// Default names are loaded last in send order. key4 is cleared only on success,
				// like the other three keys.
				DefaultNameManager.initData( res.default_name ); // INIT

				delCheck( key4 );
			})
			, new ServerWebAccessManager.ErrorMessageHandler( (res) =>
			{
				return ! _isUseCw;
			} )
			, null
		);
	}
}
