/*
 * Builds the client-side requests and typed responses for the quest, story, exchange-shop and
 * reward server endpoints. Each request class binds its own RequestFactory and ResponseFactory
 * into delegates it inherits, stores its parameters through a private constructor reached only via
 * Create, and later turns them into a WWWForm addressed to a base URL plus "<Name>.do". The
 * matching response class starts with default field values and a __type string equal to that name,
 * then fills itself by stepping a ServerResponseParseHelper enumerator. Parse exceptions are
 * passed to SetException instead of escaping the coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using GameDefine;
using BIJSON;

/// <summary>
/// サーバーリクエスト：クエスト： ダンジョン情報
/// </summary>
public class QuestDungeonRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// These three values are kept only on the instance and read when RequestFactory_Common runs,
	/// so changing them after Create but before the request is built changes what gets sent.
	/// </summary>
	public int world_id;	// ワールドID
	public int area_id;	// エリアID
	public int start_mode;	// スタートモード

	// ------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	private QuestDungeonRequest(int world_id , int area_id , int start_mode)
	{
		// Binding the delegates to this instance's methods lets the shared request machinery build
		// the request and its response later without knowing the concrete class; the fields set
		// afterwards are read only when RequestFactory runs, so assignment order here does not
		// matter.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
		this.world_id = world_id;	// ワールドID
		this.area_id = area_id;	// エリアID
		this.start_mode = start_mode;	// スタートモード
	}
	
	/// <summary>
	/// ファクトリ
	/// </summary>
	public static QuestDungeonRequest Create(int world_id , int area_id , int start_mode)
	{
		// The constructor is private, so this is the only way to obtain an instance with the
		// delegates already wired.
		return new QuestDungeonRequest(world_id , area_id , start_mode);
	}

	/// <summary>
	/// リクエスト発行
	/// </summary>
	public ServerWebRequest RequestFactory_Common(	ServerResponseDelegate rspDelegate ,
													ServerResponseDelegate rspErrDelegate ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs ,
													string stBaseURL)
	{
		// The endpoint name is appended directly with no separator, so stBaseURL must already end
		// with whatever separator the server path needs.
		string action = stBaseURL + "QuestDungeon.do";
		WWWForm post = new WWWForm();

		// Each integer is sent as its decimal string under a key equal to the field name.
		post.AddField("world_id", world_id.ToString());	// ワールドID
		post.AddField("area_id", area_id.ToString());	// エリアID
		post.AddField("start_mode", start_mode.ToString());	// スタートモード
		// The name argument is the same string the response class stores in __type, which keeps
		// request and response labelled alike.
		var r = new ServerWebRequest(	action  ,
										post	,
										rspDelegate ,
										rspErrDelegate ,
										errmsgHandler ,
										errmsgHandlerFatal,
										"QuestDungeon" ,
										funcs
									);
		// These three flags are set the same way on every Quest and EventChangeShop/EventReward
		// request in this code: a session is required, the SIM server type is targeted, and the
		// POST flag is cleared; the transport reads them inside ServerWebRequest.
		r.sessionExist = true;
		r.ServerType = SERVER_TYPE.SIM;
		r.isHttpMethodPOST = false;
		return r;
	}

	public ServerWebRequest RequestFactory(	ServerResponseDelegate rspDelegate ,
											ServerResponseDelegate rspErrDelegate ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions funcs)
	{
		// NetworkContext.baseURL is read at call time, so a base URL change takes effect for
		// requests built afterwards; callers that need another host can call RequestFactory_Common
		// directly.
		return RequestFactory_Common(rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs , NetworkContext.baseURL);
	}
	
	// ------------------------
	/// <summary>
	/// レスポンスデータ生成.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		// Returns a fresh response object so that no parsed state is shared between two calls.
		return new QuestDungeonResponse();
	}
}

/// <summary>
/// クエスト： ダンジョン情報
/// </summary>
public class QuestDungeonResponse : ServerWebResponse
{
	/// <summary>
	/// Stays null until the parse helper assigns it, so readers must handle null when parsing
	/// failed or the key was absent.
	/// </summary>
	public SSvQuestDungeon[] dungeon_data_list;	// ダンジョン情報リスト

	// ------------------------
	public QuestDungeonResponse()
		: base()
	{
		dungeon_data_list = null;	// ダンジョン情報リスト
		// Identifies the response by the same name that was passed when the request was built.
		__type = "QuestDungeon";
	}

	// ------------------------
	/// <summary>
	/// レスポンス解析.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
	{
		// The helper returns an enumerator that writes parsed values into this instance step by
		// step; nothing is parsed until MoveNext is called.
		var e = ServerResponseParseHelper.ParseClass_QuestDungeonResponse(dictionary,this);

		// C# does not allow yield return inside a try block that has a catch, so only MoveNext is
		// wrapped and the yield sits outside the try.
		while(true)
		{
			try
			{
				// A false MoveNext means the helper has finished, which ends this coroutine
				// normally.
				if(!e.MoveNext()) break;
			}
			catch(Exception ex)
			{
				// The exception is recorded on the response instead of being rethrown, and the
				// loop stops; fields filled before the failure keep their values.
				SetException(ex);
				break;
			}
			// After each successful step the inner enumerator object itself is yielded, so the
			// caller decides how parsing is spread over frames.
			yield return e;
		}
	}
}

/// <summary>
/// サーバーリクエスト：クエスト： ダンジョン参加情報
/// </summary>
public class QuestDungeonJoinRequest : ServerWebRequestFunctions
{

	// ------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	private QuestDungeonJoinRequest()
	{
		// This request has no parameters, so the constructor only wires the two factory delegates.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
	}
	
	/// <summary>
	/// ファクトリ
	/// </summary>
	public static QuestDungeonJoinRequest Create()
	{
		// Create is the only public way in, because the constructor is private.
		return new QuestDungeonJoinRequest();
	}

	/// <summary>
	/// リクエスト発行
	/// </summary>
	public ServerWebRequest RequestFactory_Common(	ServerResponseDelegate rspDelegate ,
													ServerResponseDelegate rspErrDelegate ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs ,
													string stBaseURL)
	{
		// The form is built but left empty; the request still goes out with no fields, and the
		// session carries the caller's identity.
		string action = stBaseURL + "QuestDungeonJoin.do";
		WWWForm post = new WWWForm();

		var r = new ServerWebRequest(	action  ,
										post	,
										rspDelegate ,
										rspErrDelegate ,
										errmsgHandler ,
										errmsgHandlerFatal,
										"QuestDungeonJoin" ,
										funcs
									);
		// Same session, server type and POST-flag settings as the dungeon request above.
		r.sessionExist = true;
		r.ServerType = SERVER_TYPE.SIM;
		r.isHttpMethodPOST = false;
		return r;
	}

	public ServerWebRequest RequestFactory(	ServerResponseDelegate rspDelegate ,
											ServerResponseDelegate rspErrDelegate ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions funcs)
	{
		// Reads the shared base URL when the request is built, not when Create runs.
		return RequestFactory_Common(rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs , NetworkContext.baseURL);
	}
	
	// ------------------------
	/// <summary>
	/// レスポンスデータ生成.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		// A new QuestDungeonJoinResponse is created for each response so earlier results are not
		// overwritten.
		return new QuestDungeonJoinResponse();
	}
}

/// <summary>
/// クエスト： ダンジョン参加情報
/// </summary>
public class QuestDungeonJoinResponse : ServerWebResponse
{
	/// <summary>
	/// Null until parsed, unlike the single-object responses further down that allocate their
	/// payload up front.
	/// </summary>
	public SSvQuestDungeonJoin[] dungeon_join_data_list;	// ダンジョン参加情報リスト

	// ------------------------
	public QuestDungeonJoinResponse()
		: base()
	{
		// Starts as null so a missing list in the server reply can be told apart from an empty
		// one.
		dungeon_join_data_list = null;	// ダンジョン参加情報リスト
		__type = "QuestDungeonJoin";
	}

	// ------------------------
	/// <summary>
	/// レスポンス解析.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
	{
		// The enumerator fills dungeon_join_data_list on this instance as it is advanced.
		var e = ServerResponseParseHelper.ParseClass_QuestDungeonJoinResponse(dictionary,this);

		while(true)
		{
			try
			{
				// Any exception thrown by the helper surfaces here and is handed to SetException
				// below.
				if(!e.MoveNext()) break;
			}
			catch(Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return e;
		}
	}
}


/// <summary>
/// サーバーリクエスト：クエスト： ダンジョン情報
/// </summary>
public class QuestDungeonStdIdRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// dungeon_uid is an int but public_id is a long, so the two are not interchangeable when
	/// callers pass them through.
	/// </summary>
	public int dungeon_uid;	// ダンジョンUID（マスター管理）
	public long public_id;	// ダンジョン参加ぼしゅう番号
	public int start_mode;	// スタートモード

	// ------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	private QuestDungeonStdIdRequest(int dungeon_uid , long public_id , int start_mode)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
		// Values are only stored here; they become form fields when RequestFactory_Common runs.
		this.dungeon_uid = dungeon_uid;	// ダンジョンUID（マスター管理）
		this.public_id = public_id;	// ダンジョン参加ぼしゅう番号
		this.start_mode = start_mode;	// スタートモード
	}
	
	/// <summary>
	/// ファクトリ
	/// </summary>
	public static QuestDungeonStdIdRequest Create(int dungeon_uid , long public_id , int start_mode)
	{
		// Parameters go straight through to the private constructor without validation; range
		// checks, if any, happen on the server.
		return new QuestDungeonStdIdRequest(dungeon_uid , public_id , start_mode);
	}

	/// <summary>
	/// リクエスト発行
	/// </summary>
	public ServerWebRequest RequestFactory_Common(	ServerResponseDelegate rspDelegate ,
													ServerResponseDelegate rspErrDelegate ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs ,
													string stBaseURL)
	{
		// Targets a separate endpoint from QuestDungeon although its response carries the same
		// SSvQuestDungeon type.
		string action = stBaseURL + "QuestDungeonStdId.do";
		WWWForm post = new WWWForm();

		post.AddField("dungeon_uid", dungeon_uid.ToString());	// ダンジョンUID（マスター管理）
		// long.ToString writes the full 64-bit value, so identifiers above the int range reach the
		// server intact.
		post.AddField("public_id", public_id.ToString());	// ダンジョン参加ぼしゅう番号
		post.AddField("start_mode", start_mode.ToString());	// スタートモード
		var r = new ServerWebRequest(	action  ,
										post	,
										rspDelegate ,
										rspErrDelegate ,
										errmsgHandler ,
										errmsgHandlerFatal,
										"QuestDungeonStdId" ,
										funcs
									);
		// Session, server type and POST flag are set after construction and override whatever
		// ServerWebRequest's constructor left in them.
		r.sessionExist = true;
		r.ServerType = SERVER_TYPE.SIM;
		r.isHttpMethodPOST = false;
		return r;
	}

	public ServerWebRequest RequestFactory(	ServerResponseDelegate rspDelegate ,
											ServerResponseDelegate rspErrDelegate ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions funcs)
	{
		// Thin wrapper that fills stBaseURL with NetworkContext.baseURL so it matches the delegate
		// signature bound in the constructor.
		return RequestFactory_Common(rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs , NetworkContext.baseURL);
	}
	
	// ------------------------
	/// <summary>
	/// レスポンスデータ生成.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		// The response type chosen here decides which parse helper handles the reply.
		return new QuestDungeonStdIdResponse();
	}
}

/// <summary>
/// クエスト： ダンジョン情報
/// </summary>
public class QuestDungeonStdIdResponse : ServerWebResponse
{
	/// <summary>
	/// One dungeon record rather than a list, matching a lookup by a single identifier.
	/// </summary>
	public SSvQuestDungeon dungeon_data;	// ダンジョン情報

	// ------------------------
	public QuestDungeonStdIdResponse()
		: base()
	{
		// Allocated up front, so dungeon_data is never null even if parsing fails before touching
		// it; readers cannot use null to detect a missing reply.
		dungeon_data = new SSvQuestDungeon();	// ダンジョン情報
		__type = "QuestDungeonStdId";
	}

	// ------------------------
	/// <summary>
	/// レスポンス解析.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
	{
		// Drives ParseClass_QuestDungeonStdIdResponse, which writes into dungeon_data and the
		// other fields of this instance.
		var e = ServerResponseParseHelper.ParseClass_QuestDungeonStdIdResponse(dictionary,this);

		while(true)
		{
			try
			{
				if(!e.MoveNext()) break;
			}
			catch(Exception ex)
			{
				// The break stops the loop, so the coroutine ends instead of calling MoveNext
				// again on a faulted enumerator.
				SetException(ex);
				break;
			}
			yield return e;
		}
	}
}

/// <summary>
/// サーバーリクエスト：クエスト： 終了処理
/// </summary>
public class QuestEndRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Every scalar here is sent as its own field; each *_num count is sent as given and is never
	/// computed from its list's length.
	/// </summary>
	public int quest_clear;	// ステージクリア
	public int dungeon_uid;	// ダンジョン管理ID（世界樹検査用）
	public int item_num;	// 獲得アイテム数
	public int[] item_list;	// 獲得アイテムリスト
	public int tbox_num;	// 獲得ドロップ数
	public long[] tbox_list;	// 獲得ドロップリスト
	public int time;	// ステージ時間
	public int kill;	// 撃破数
	public int elixir;	// エリクサー使用回数
	public int last_stage;	// ラストステージ
	public int cross_num;	// プレイヤークロス検査リスト数
	public int[] cross_list;	// プレイヤークロス検査リスト
	public int apollo_info_num;	// アポロ報酬リスト数
	public int[] apollo_info_list;	// アポロ報酬リスト
	public int player_info_num;	// 使用プレイヤーリスト数
	public int[] player_info_list;	// 使用プレイヤーリスト

	// ------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	private QuestEndRequest(int quest_clear , int dungeon_uid , int item_num , int[] item_list , int tbox_num , long[] tbox_list , int time , int kill , int elixir , int last_stage , int cross_num , int[] cross_list , int apollo_info_num , int[] apollo_info_list , int player_info_num , int[] player_info_list)
	{
		// The arrays are stored by reference, so changing a caller's array after Create but before
		// the request is built changes the values sent.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
		this.quest_clear = quest_clear;	// ステージクリア
		this.dungeon_uid = dungeon_uid;	// ダンジョン管理ID（世界樹検査用）
		this.item_num = item_num;	// 獲得アイテム数
		this.item_list = item_list;	// 獲得アイテムリスト
		this.tbox_num = tbox_num;	// 獲得ドロップ数
		this.tbox_list = tbox_list;	// 獲得ドロップリスト
		this.time = time;	// ステージ時間
		this.kill = kill;	// 撃破数
		this.elixir = elixir;	// エリクサー使用回数
		this.last_stage = last_stage;	// ラストステージ
		this.cross_num = cross_num;	// プレイヤークロス検査リスト数
		this.cross_list = cross_list;	// プレイヤークロス検査リスト
		this.apollo_info_num = apollo_info_num;	// アポロ報酬リスト数
		this.apollo_info_list = apollo_info_list;	// アポロ報酬リスト
		this.player_info_num = player_info_num;	// 使用プレイヤーリスト数
		this.player_info_list = player_info_list;	// 使用プレイヤーリスト
	}
	
	/// <summary>
	/// ファクトリ
	/// </summary>
	public static QuestEndRequest Create(int quest_clear , int dungeon_uid , int item_num , int[] item_list , int tbox_num , long[] tbox_list , int time , int kill , int elixir , int last_stage , int cross_num , int[] cross_list , int apollo_info_num , int[] apollo_info_list , int player_info_num , int[] player_info_list)
	{
		// Sixteen positional parameters with several int/int[] pairs in a row, so argument order
		// must match the constructor exactly.
		return new QuestEndRequest(quest_clear , dungeon_uid , item_num , item_list , tbox_num , tbox_list , time , kill , elixir , last_stage , cross_num , cross_list , apollo_info_num , apollo_info_list , player_info_num , player_info_list);
	}

	/// <summary>
	/// リクエスト発行
	/// </summary>
	public ServerWebRequest RequestFactory_Common(	ServerResponseDelegate rspDelegate ,
													ServerResponseDelegate rspErrDelegate ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs ,
													string stBaseURL)
	{
		// The quest-end form is the largest in this code, holding scalars plus five repeated-key
		// lists.
		string action = stBaseURL + "QuestEnd.do";
		WWWForm post = new WWWForm();

		// The scalar fields are written in a fixed order before and between the lists; the form
		// keeps that order when it is serialized.
		post.AddField("quest_clear", quest_clear.ToString());	// ステージクリア
		post.AddField("dungeon_uid", dungeon_uid.ToString());	// ダンジョン管理ID（世界樹検査用）
		post.AddField("item_num", item_num.ToString());	// 獲得アイテム数
		// Each element is added under the same key, so item_list {5, 7} becomes two item_list
		// entries "5" and "7"; a null or empty array adds no item_list key at all while item_num
		// is still sent as passed.
		if(item_list != null && item_list.Length > 0) {foreach( int v in item_list) { post.AddField("item_list", v.ToString()); }}	// 獲得アイテムリスト
		post.AddField("tbox_num", tbox_num.ToString());	// 獲得ドロップ数
		// tbox_list holds longs, so values beyond the int range go out unchanged, again one
		// repeated tbox_list key per element.
		if(tbox_list != null && tbox_list.Length > 0) {foreach( long v in tbox_list) { post.AddField("tbox_list", v.ToString()); }}	// 獲得ドロップリスト
		post.AddField("time", time.ToString());	// ステージ時間
		post.AddField("kill", kill.ToString());	// 撃破数
		post.AddField("elixir", elixir.ToString());	// エリクサー使用回数
		post.AddField("last_stage", last_stage.ToString());	// ラストステージ
		post.AddField("cross_num", cross_num.ToString());	// プレイヤークロス検査リスト数
		// With cross_list null and cross_num 3 the form still says 3 but carries no cross_list
		// entries; keeping count and list consistent is the caller's job.
		if(cross_list != null && cross_list.Length > 0) {foreach( int v in cross_list) { post.AddField("cross_list", v.ToString()); }}	// プレイヤークロス検査リスト
		post.AddField("apollo_info_num", apollo_info_num.ToString());	// アポロ報酬リスト数
		// apollo_info_list follows the same repeated-key rule; its order in the form follows the
		// array order.
		if(apollo_info_list != null && apollo_info_list.Length > 0) {foreach( int v in apollo_info_list) { post.AddField("apollo_info_list", v.ToString()); }}	// アポロ報酬リスト
		post.AddField("player_info_num", player_info_num.ToString());	// 使用プレイヤーリスト数
		// player_info_list is the last list written; an empty array and null produce the same
		// form.
		if(player_info_list != null && player_info_list.Length > 0) {foreach( int v in player_info_list) { post.AddField("player_info_list", v.ToString()); }}	// 使用プレイヤーリスト
		// The form is complete before ServerWebRequest is constructed, so later edits to the
		// fields do not affect this request object.
		var r = new ServerWebRequest(	action  ,
										post	,
										rspDelegate ,
										rspErrDelegate ,
										errmsgHandler ,
										errmsgHandlerFatal,
										"QuestEnd" ,
										funcs
									);
		// The same three flags as the other quest requests; QuestEnd sends no special transport
		// settings despite its size.
		r.sessionExist = true;
		r.ServerType = SERVER_TYPE.SIM;
		r.isHttpMethodPOST = false;
		return r;
	}

	public ServerWebRequest RequestFactory(	ServerResponseDelegate rspDelegate ,
											ServerResponseDelegate rspErrDelegate ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions funcs)
	{
		// Uses the shared base URL, so the end report goes to the same host as QuestStart.
		return RequestFactory_Common(rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs , NetworkContext.baseURL);
	}
	
	// ------------------------
	/// <summary>
	/// レスポンスデータ生成.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		// QuestEndResponse pre-allocates its payload, so the caller always receives a non-null
		// end_data.
		return new QuestEndResponse();
	}
}

/// <summary>
/// クエスト： 終了処理
/// </summary>
public class QuestEndResponse : ServerWebResponse
{
	/// <summary>
	/// A single result object rather than an array.
	/// </summary>
	public SSvQuestEnd end_data;	// 終了処理情報

	// ------------------------
	public QuestEndResponse()
		: base()
	{
		// Created empty here and then filled in place by the parse helper, so a partial parse
		// leaves some of its fields at their defaults.
		end_data = new SSvQuestEnd();	// 終了処理情報
		__type = "QuestEnd";
	}

	// ------------------------
	/// <summary>
	/// レスポンス解析.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
	{
		// Drives ParseClass_QuestEndResponse, which populates end_data on this instance.
		var e = ServerResponseParseHelper.ParseClass_QuestEndResponse(dictionary,this);

		while(true)
		{
			try
			{
				if(!e.MoveNext()) break;
			}
			catch(Exception ex)
			{
				// A fault in the middle leaves end_data partially populated; callers should check
				// the recorded exception before trusting it.
				SetException(ex);
				break;
			}
			yield return e;
		}
	}
}

/// <summary>
/// サーバーリクエスト：クエスト： 戦闘開始
/// </summary>
public class QuestStartRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// ticket_id is a long, like public_id above, and is sent as a full 64-bit decimal string.
	/// </summary>
	public long ticket_id;	// 参加チケット
	public int start_mode;	// スタートモード
	public int user_num;	// ユーザー数
	public int[] user_list;	// ユーザーリスト

	// ------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	private QuestStartRequest(long ticket_id , int start_mode , int user_num , int[] user_list)
	{
		// Delegates are wired first, then the four values are stored for use when the request is
		// built.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
		this.ticket_id = ticket_id;	// 参加チケット
		this.start_mode = start_mode;	// スタートモード
		this.user_num = user_num;	// ユーザー数
		this.user_list = user_list;	// ユーザーリスト
	}
	
	/// <summary>
	/// ファクトリ
	/// </summary>
	public static QuestStartRequest Create(long ticket_id , int start_mode , int user_num , int[] user_list)
	{
		// user_num and user_list are taken separately; nothing here checks that user_num equals
		// user_list.Length.
		return new QuestStartRequest(ticket_id , start_mode , user_num , user_list);
	}

	/// <summary>
	/// リクエスト発行
	/// </summary>
	public ServerWebRequest RequestFactory_Common(	ServerResponseDelegate rspDelegate ,
													ServerResponseDelegate rspErrDelegate ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs ,
													string stBaseURL)
	{
		// Unlike QuestEnd, this form has a single list field.
		string action = stBaseURL + "QuestStart.do";
		WWWForm post = new WWWForm();

		post.AddField("ticket_id", ticket_id.ToString());	// 参加チケット
		post.AddField("start_mode", start_mode.ToString());	// スタートモード
		// The count goes out before the list entries, in the order the fields are added.
		post.AddField("user_num", user_num.ToString());	// ユーザー数
		// For user_list {10, 20, 30} three user_list fields are added in array order; with null or
		// an empty array none are added and only user_num describes the users.
		if(user_list != null && user_list.Length > 0) {foreach( int v in user_list) { post.AddField("user_list", v.ToString()); }}	// ユーザーリスト
		var r = new ServerWebRequest(	action  ,
										post	,
										rspDelegate ,
										rspErrDelegate ,
										errmsgHandler ,
										errmsgHandlerFatal,
										"QuestStart" ,
										funcs
									);
		// Same session, server type and POST-flag settings as the other quest requests.
		r.sessionExist = true;
		r.ServerType = SERVER_TYPE.SIM;
		r.isHttpMethodPOST = false;
		return r;
	}

	public ServerWebRequest RequestFactory(	ServerResponseDelegate rspDelegate ,
											ServerResponseDelegate rspErrDelegate ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions funcs)
	{
		// Wraps RequestFactory_Common with NetworkContext.baseURL to fit the delegate signature.
		return RequestFactory_Common(rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs , NetworkContext.baseURL);
	}
	
	// ------------------------
	/// <summary>
	/// レスポンスデータ生成.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		// QuestStartResponse carries only an integer flag, so no nested object is allocated.
		return new QuestStartResponse();
	}
}

/// <summary>
/// クエスト： 戦闘開始
/// </summary>
public class QuestStartResponse : ServerWebResponse
{
	/// <summary>
	/// Plain int flag, not a bool; its meaning for values other than its default depends on what
	/// the server returns.
	/// </summary>
	public int is_success;	// is_success

	// ------------------------
	public QuestStartResponse()
		: base()
	{
		// Defaults to 0, so it stays 0 when the reply omits the key or parsing fails early.
		is_success = 0;	// is_success
		__type = "QuestStart";
	}

	// ------------------------
	/// <summary>
	/// レスポンス解析.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
	{
		// The helper writes is_success into this instance as it is stepped.
		var e = ServerResponseParseHelper.ParseClass_QuestStartResponse(dictionary,this);

		while(true)
		{
			try
			{
				if(!e.MoveNext()) break;
			}
			catch(Exception ex)
			{
				// Failures are recorded via SetException rather than by setting is_success, so
				// callers cannot rely on is_success alone to detect a failed parse.
				SetException(ex);
				break;
			}
			yield return e;
		}
	}
}

/// <summary>
/// サーバーリクエスト：クエスト： ワールドリスト
/// </summary>
public class QuestWorldRequest : ServerWebRequestFunctions
{

	// ------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	private QuestWorldRequest()
	{
		// No parameters, so only the factory delegates are set.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
	}
	
	/// <summary>
	/// ファクトリ
	/// </summary>
	public static QuestWorldRequest Create()
	{
		// Each call returns a new request object; none is cached.
		return new QuestWorldRequest();
	}

	/// <summary>
	/// リクエスト発行
	/// </summary>
	public ServerWebRequest RequestFactory_Common(	ServerResponseDelegate rspDelegate ,
													ServerResponseDelegate rspErrDelegate ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs ,
													string stBaseURL)
	{
		// Sent with an empty form, the request identifies the caller through the session only.
		string action = stBaseURL + "QuestWorld.do";
		WWWForm post = new WWWForm();

		var r = new ServerWebRequest(	action  ,
										post	,
										rspDelegate ,
										rspErrDelegate ,
										errmsgHandler ,
										errmsgHandlerFatal,
										"QuestWorld" ,
										funcs
									);
		// Needs an existing session, like every other request built with sessionExist set to true.
		r.sessionExist = true;
		r.ServerType = SERVER_TYPE.SIM;
		r.isHttpMethodPOST = false;
		return r;
	}

	public ServerWebRequest RequestFactory(	ServerResponseDelegate rspDelegate ,
											ServerResponseDelegate rspErrDelegate ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions funcs)
	{
		// The base URL is taken at request-build time from NetworkContext.
		return RequestFactory_Common(rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs , NetworkContext.baseURL);
	}
	
	// ------------------------
	/// <summary>
	/// レスポンスデータ生成.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		// The response factory is static and stateless, so it is shared safely by every instance
		// of this request.
		return new QuestWorldResponse();
	}
}

/// <summary>
/// クエスト： ワールドリスト
/// </summary>
public class QuestWorldResponse : ServerWebResponse
{
	/// <summary>
	/// Array of world records that remains null until parsed.
	/// </summary>
	public SSvQuestWorld[] world_data_list;	// ワールド情報リスト

	// ------------------------
	public QuestWorldResponse()
		: base()
	{
		// Null initial value lets callers tell a reply without a world list apart from an empty
		// list.
		world_data_list = null;	// ワールド情報リスト
		__type = "QuestWorld";
	}

	// ------------------------
	/// <summary>
	/// レスポンス解析.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
	{
		// ParseClass_QuestWorldResponse fills world_data_list on this object.
		var e = ServerResponseParseHelper.ParseClass_QuestWorldResponse(dictionary,this);

		while(true)
		{
			try
			{
				if(!e.MoveNext()) break;
			}
			catch(Exception ex)
			{
				SetException(ex);
				break;
			}
			// Each yield hands back the inner enumerator after one successful step of parsing.
			yield return e;
		}
	}
}

/// <summary>
/// サーバーリクエスト：ストーリー：ストーリーツリー
/// </summary>
public class StoryViewRequest : ServerWebRequestFunctions
{

	// ------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	private StoryViewRequest()
	{
		// Wires the delegates; there are no request fields to store.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
	}
	
	/// <summary>
	/// ファクトリ
	/// </summary>
	public static StoryViewRequest Create()
	{
		// Only entry point, since the constructor is private.
		return new StoryViewRequest();
	}

	/// <summary>
	/// リクエスト発行
	/// </summary>
	public ServerWebRequest RequestFactory_Common(	ServerResponseDelegate rspDelegate ,
													ServerResponseDelegate rspErrDelegate ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs ,
													string stBaseURL)
	{
		// Empty form for the story tree endpoint; all context comes from the session.
		string action = stBaseURL + "StoryView.do";
		WWWForm post = new WWWForm();

		var r = new ServerWebRequest(	action  ,
										post	,
										rspDelegate ,
										rspErrDelegate ,
										errmsgHandler ,
										errmsgHandlerFatal,
										"StoryView" ,
										funcs
									);
		// Unlike the other requests here, isHttpMethodPOST is not assigned, so it keeps whatever
		// value ServerWebRequest gives it by default.
		r.sessionExist = true;
		r.ServerType = SERVER_TYPE.SIM;
		return r;
	}

	public ServerWebRequest RequestFactory(	ServerResponseDelegate rspDelegate ,
											ServerResponseDelegate rspErrDelegate ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions funcs)
	{
		// Supplies NetworkContext.baseURL as stBaseURL.
		return RequestFactory_Common(rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs , NetworkContext.baseURL);
	}
	
	// ------------------------
	/// <summary>
	/// レスポンスデータ生成.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		// Pairs this request with StoryViewResponse so the reply is parsed into an
		// SSvStoryTopNode.
		return new StoryViewResponse();
	}
}

/// <summary>
/// ストーリー：ストーリーツリー
/// </summary>
public class StoryViewResponse : ServerWebResponse
{
	/// <summary>
	/// Root node of the returned story data, held as one object rather than a list.
	/// </summary>
	public SSvStoryTopNode data;	// 返却データ

	// ------------------------
	public StoryViewResponse()
		: base()
	{
		// Pre-allocated, so data is non-null even before parsing finishes.
		data = new SSvStoryTopNode();	// 返却データ
		__type = "StoryView";
	}

	// ------------------------
	/// <summary>
	/// レスポンス解析.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
	{
		// The helper populates data and the other fields of this response step by step.
		var e = ServerResponseParseHelper.ParseClass_StoryViewResponse(dictionary,this);

		while(true)
		{
			try
			{
				if(!e.MoveNext()) break;
			}
			catch(Exception ex)
			{
				SetException(ex);
				break;
			}
			// Parsing pace is left to the caller, one helper step per yield.
			yield return e;
		}
	}
}

/// <summary>
/// サーバーリクエスト：交換屋： アイテム交換
/// </summary>
public class EventChangeShopBuyRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Single item identifier, the only parameter of the exchange purchase.
	/// </summary>
	public int item_id;	// アイテムマスタID

	// ------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	private EventChangeShopBuyRequest(int item_id)
	{
		// The item_id assignment follows the delegate wiring; it is read only later in
		// RequestFactory_Common.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
		this.item_id = item_id;	// アイテムマスタID
	}
	
	/// <summary>
	/// ファクトリ
	/// </summary>
	public static EventChangeShopBuyRequest Create(int item_id)
	{
		// No checks on item_id here; any int is stored and sent.
		return new EventChangeShopBuyRequest(item_id);
	}

	/// <summary>
	/// リクエスト発行
	/// </summary>
	public ServerWebRequest RequestFactory_Common(	ServerResponseDelegate rspDelegate ,
													ServerResponseDelegate rspErrDelegate ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs ,
													string stBaseURL)
	{
		// Endpoint name and the later __type share the string EventChangeShopBuy.
		string action = stBaseURL + "EventChangeShopBuy.do";
		WWWForm post = new WWWForm();

		// The only form field; the key name must match what the server expects for item_id.
		post.AddField("item_id", item_id.ToString());	// アイテムマスタID
		var r = new ServerWebRequest(	action  ,
										post	,
										rspDelegate ,
										rspErrDelegate ,
										errmsgHandler ,
										errmsgHandlerFatal,
										"EventChangeShopBuy" ,
										funcs
									);
		// Same three flags as the quest requests: session required, SIM server, POST flag cleared.
		r.sessionExist = true;
		r.ServerType = SERVER_TYPE.SIM;
		r.isHttpMethodPOST = false;
		return r;
	}

	public ServerWebRequest RequestFactory(	ServerResponseDelegate rspDelegate ,
											ServerResponseDelegate rspErrDelegate ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions funcs)
	{
		// Calls RequestFactory_Common with the global base URL.
		return RequestFactory_Common(rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs , NetworkContext.baseURL);
	}
	
	// ------------------------
	/// <summary>
	/// レスポンスデータ生成.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		// The purchase reply is parsed into EventChangeShopBuyResponse.
		return new EventChangeShopBuyResponse();
	}
}

/// <summary>
/// 交換屋： アイテム交換
/// </summary>
public class EventChangeShopBuyResponse : ServerWebResponse
{
	/// <summary>
	/// Reward records produced by the exchange; the same element type is used by
	/// EventRewardGetResponse.
	/// </summary>
	public SSvRewardData[] reward_data_list;	// 報酬情報リスト

	// ------------------------
	public EventChangeShopBuyResponse()
		: base()
	{
		// Null until the parse helper assigns the list.
		reward_data_list = null;	// 報酬情報リスト
		__type = "EventChangeShopBuy";
	}

	// ------------------------
	/// <summary>
	/// レスポンス解析.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
	{
		// Drives ParseClass_EventChangeShopBuyResponse over the reply dictionary.
		var e = ServerResponseParseHelper.ParseClass_EventChangeShopBuyResponse(dictionary,this);

		while(true)
		{
			try
			{
				if(!e.MoveNext()) break;
			}
			catch(Exception ex)
			{
				// The exception is stored on the response and iteration stops, so the caller sees
				// a finished coroutine either way.
				SetException(ex);
				break;
			}
			yield return e;
		}
	}
}

/// <summary>
/// サーバーリクエスト：交換屋： 交換屋リスト取得
/// </summary>
public class EventChangeShopListRequest : ServerWebRequestFunctions
{

	// ------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	private EventChangeShopListRequest()
	{
		// Parameterless request; only the factory delegates are set.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
	}
	
	/// <summary>
	/// ファクトリ
	/// </summary>
	public static EventChangeShopListRequest Create()
	{
		// Creates a new, independent request each time.
		return new EventChangeShopListRequest();
	}

	/// <summary>
	/// リクエスト発行
	/// </summary>
	public ServerWebRequest RequestFactory_Common(	ServerResponseDelegate rspDelegate ,
													ServerResponseDelegate rspErrDelegate ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs ,
													string stBaseURL)
	{
		// Fetches the shop contents with an empty form.
		string action = stBaseURL + "EventChangeShopList.do";
		WWWForm post = new WWWForm();

		var r = new ServerWebRequest(	action  ,
										post	,
										rspDelegate ,
										rspErrDelegate ,
										errmsgHandler ,
										errmsgHandlerFatal,
										"EventChangeShopList" ,
										funcs
									);
		// Session, server type and POST flag match the shop purchase request.
		r.sessionExist = true;
		r.ServerType = SERVER_TYPE.SIM;
		r.isHttpMethodPOST = false;
		return r;
	}

	public ServerWebRequest RequestFactory(	ServerResponseDelegate rspDelegate ,
											ServerResponseDelegate rspErrDelegate ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions funcs)
	{
		// Uses NetworkContext.baseURL as the base for the endpoint path.
		return RequestFactory_Common(rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs , NetworkContext.baseURL);
	}
	
	// ------------------------
	/// <summary>
	/// レスポンスデータ生成.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		// Pairs the list request with its response type.
		return new EventChangeShopListResponse();
	}
}

/// <summary>
/// 交換屋： 交換屋リスト取得
/// </summary>
public class EventChangeShopListResponse : ServerWebResponse
{
	/// <summary>
	/// Single shop object, unlike the reward responses, which hold arrays.
	/// </summary>
	public SSvShopData shop_data;	// ショップデータ

	// ------------------------
	public EventChangeShopListResponse()
		: base()
	{
		// Allocated in the constructor, so shop_data is never null after construction.
		shop_data = new SSvShopData();	// ショップデータ
		__type = "EventChangeShopList";
	}

	// ------------------------
	/// <summary>
	/// レスポンス解析.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
	{
		// The helper writes into shop_data as it advances.
		var e = ServerResponseParseHelper.ParseClass_EventChangeShopListResponse(dictionary,this);

		while(true)
		{
			try
			{
				// Only MoveNext is inside the try, because yield return cannot sit in a try that
				// has a catch.
				if(!e.MoveNext()) break;
			}
			catch(Exception ex)
			{
				SetException(ex);
				break;
			}
			yield return e;
		}
	}
}

/// <summary>
/// サーバーリクエスト：報酬： 報酬受取
/// </summary>
public class EventRewardGetRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Identifies which reward item is being claimed.
	/// </summary>
	public int item_id;	// アイテムマスタID

	// ------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	private EventRewardGetRequest(int item_id)
	{
		// Delegates are bound to this instance so the later build reads its item_id.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
		this.item_id = item_id;	// アイテムマスタID
	}
	
	/// <summary>
	/// ファクトリ
	/// </summary>
	public static EventRewardGetRequest Create(int item_id)
	{
		// Create passes item_id straight through to the private constructor.
		return new EventRewardGetRequest(item_id);
	}

	/// <summary>
	/// リクエスト発行
	/// </summary>
	public ServerWebRequest RequestFactory_Common(	ServerResponseDelegate rspDelegate ,
													ServerResponseDelegate rspErrDelegate ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs ,
													string stBaseURL)
	{
		// Claims a reward at the EventRewardGet endpoint, built the same way as the shop purchase.
		string action = stBaseURL + "EventRewardGet.do";
		WWWForm post = new WWWForm();

		// Sent as the decimal string of item_id under the key item_id.
		post.AddField("item_id", item_id.ToString());	// アイテムマスタID
		var r = new ServerWebRequest(	action  ,
										post	,
										rspDelegate ,
										rspErrDelegate ,
										errmsgHandler ,
										errmsgHandlerFatal,
										"EventRewardGet" ,
										funcs
									);
		// These three flags are set on the request after it is constructed.
		r.sessionExist = true;
		r.ServerType = SERVER_TYPE.SIM;
		r.isHttpMethodPOST = false;
		return r;
	}

	public ServerWebRequest RequestFactory(	ServerResponseDelegate rspDelegate ,
											ServerResponseDelegate rspErrDelegate ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions funcs)
	{
		// Thin wrapper that fills in the shared base URL.
		return RequestFactory_Common(rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs , NetworkContext.baseURL);
	}
	
	// ------------------------
	/// <summary>
	/// レスポンスデータ生成.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		// A fresh EventRewardGetResponse receives the parsed reply.
		return new EventRewardGetResponse();
	}
}

/// <summary>
/// 報酬： 報酬受取
/// </summary>
public class EventRewardGetResponse : ServerWebResponse
{
	/// <summary>
	/// Same element type as the shop purchase reward list.
	/// </summary>
	public SSvRewardData[] reward_data_list;	// 報酬情報リスト

	// ------------------------
	public EventRewardGetResponse()
		: base()
	{
		// Left null until the parse helper fills it, so readers must check for null.
		reward_data_list = null;	// 報酬情報リスト
		__type = "EventRewardGet";
	}

	// ------------------------
	/// <summary>
	/// レスポンス解析.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string,object> dictionary)
	{
		// ParseClass_EventRewardGetResponse fills reward_data_list on this object.
		var e = ServerResponseParseHelper.ParseClass_EventRewardGetResponse(dictionary,this);

		while(true)
		{
			try
			{
				if(!e.MoveNext()) break;
			}
			catch(Exception ex)
			{
				// A parse failure is recorded here, and whatever part of the list was already set
				// remains.
				SetException(ex);
				break;
			}
			yield return e;
		}
	}
}

/// <summary>
/// サーバーリクエスト：報酬： 報酬一覧取得
/// </summary>
public class EventRewardListRequest : ServerWebRequestFunctions
{

	// ------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	private EventRewardListRequest()
	{
		// No parameters, so the constructor only wires the two factory delegates.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );
	}
	
	/// <summary>
	/// ファクトリ
	/// </summary>
	public static EventRewardListRequest Create()
	{
		// Returns a new request; the constructor is private.
		return new EventRewardListRequest();
	}

	/// <summary>
	/// リクエスト発行
	/// </summary>
	public ServerWebRequest RequestFactory_Common(	ServerResponseDelegate rspDelegate ,
													ServerResponseDelegate rspErrDelegate ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
													ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
													ServerWebRequestFunctions funcs ,
													string stBaseURL)
	{
		// Requests the reward list with an empty form.
		string action = stBaseURL + "EventRewardList.do";
		WWWForm post = new WWWForm();

		var r = new ServerWebRequest(	action  ,
										post	,
										rspDelegate ,
										rspErrDelegate ,
										errmsgHandler ,
										errmsgHandlerFatal,
										"EventRewardList" ,
										funcs
									);
		// Same session, server type and POST-flag settings as the reward claim request.
		r.sessionExist = true;
		r.ServerType = SERVER_TYPE.SIM;
		r.isHttpMethodPOST = false;
		return r;
	}

	public ServerWebRequest RequestFactory(	ServerResponseDelegate rspDelegate ,
											ServerResponseDelegate rspErrDelegate ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandler ,
											ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
											ServerWebRequestFunctions funcs)
	{
		// Builds the request against NetworkContext.baseURL.
		return RequestFactory_Common(rspDelegate , rspErrDelegate , errmsgHandler , errmsgHandlerFatal , funcs , NetworkContext.baseURL);
	}
	
	// ------------------------
	/// <summary>
	/// レスポンスデータ生成.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		// Each reply is parsed into a new EventRewardListResponse.
		return new EventRewardListResponse();
	}
}
