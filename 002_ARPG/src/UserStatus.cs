/*
 * Holds the player's and game's shared client state in one singleton and provides the inventory,
 * equipment, stat and chat-read bookkeeping that works on it. Rewards and stdId-keyed amounts flow
 * through AddReward and AddStdIdData into playerState currencies, the stdId-keyed itemStock, or
 * cardStock. Equipment helpers resolve the card ids held in equip sheets against cardStock, and
 * GetEquipActorParam turns the result into totals. It sums base stats first, then adds addon and
 * series bonuses through CalcCardBuff. Chat read times live in a per-thread dictionary that
 * InitRoomExts must create and AddRoomExt must fill before the read-time methods touch a thread;
 * the newest time is mirrored into LocalSaveData.chatTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserStatus : Singleton<UserStatus>
{
	#region チャットサーバー認証情報
	public string				chat_auth_key;
	public List<int>			chat_black_list;
	#endregion

	// <USERINFO用>
	public List<RankingEventData.RankData> rankingList;
	// </USERINFO用>

	// <RankingMenu用>
	public RankingEventData.EventData rankingEventData;
	public RankingEventData.UserData rankingUserData;
	public List<RankingEventData.RewardData> rankingRewardData;
	// </RankingMenu用>

	// <CapsuleGacha用>
	public List<GameData.AssetData> AssetDataList;
	// </CapsuleGacha用>

	#region マップとチャットルーム
	public GameData.WORLD_ID mMapStartWorldId;
	public int mMapStartDungeonId;
	public int mMapStartFromEventHpAreaId = -1;
	public int mMapStartFromRankingAreaId = -1;
	public long directStartingRoomId = -1;
	public GameData.ChatThread mCurrCharRoom;

	public List<long> mInitMapInviteFrndIds = null;
	public List<PlayerData.Friend> mInitMapInvtFrndFrnds = null;
	public bool mIsJoinMultiDungeon					   = false;
	#endregion

	public bool m_isMoveChat = false;

	public MenuController.MODE mHomeStartMode;

	public bool mLoginBonusViewMode = false;	

#region singleton

	public int userId= 0;
	Dcs.CmnAccount.SessionKey dmySkey;
	/// <summary>
	/// Every read logs an error. The getter never returns dmySkey: it builds a fresh empty
	/// SessionKey when the debug login check passes and returns null otherwise.
	/// </summary>
	public Dcs.CmnAccount.SessionKey sKey { 
		get { 
			Dorbetor.Log.e("****** skeyは、使用しないでください ******");
			return (MonoSingleton<RequestManager>.GetInstance().debug_isLogin()) ? new Dcs.CmnAccount.SessionKey() : null;
		}
	}

	public GameData.Info		gameInfo	;
	public PlayerData.State		playerState	;
	public PlayerData.Basic		playerBasic	;
	public PlayerData.Actor		playerActor	;
	public List<PlayerData.ActorDetail> playerActorList;
	public Dictionary<int,PlayerData.Factory> playerFactories;
	public PlayerData.HomeBatch	playerHomeBatch = null;
	public PlayerData.HomePopup playerHomePopup = null;
	public PlayerData.HomePub	playerHomePub	= new PlayerData.HomePub();
	public PlayerData.ChatPopup chatPopup		= null;
	

	public List<string>				charaCreateData;	//!<キャラ作成時データ
	
	public Dictionary<int,Quest.World>				playerWorlds	;
	public Dictionary<int,Dictionary<int,Quest.Area>>		playerAreas		;
	//マルチプレイ募集用
	public Dictionary<int,Dictionary<int,Quest.Dungeon>>	playerDungeons	;
	public Quest.Dungeon					playerDungeon	;//!<  ゲーム中にのみ使用。単体での参照は不可
	public List<Quest.DungeonJoin>			playerDungeonJoins	;
	public List<long>						DungeonJoinsBlackList ;//!<  退治後 or チケット0な人などは募集から排除
	
	public bool isReloadMap				;//!<  2017/07/04 迷宮移動後にマップを再描画するためのフラグ

	/// <summary>
	/// Only the three listed area keys are touched. Their keys stay in the dictionary with null
	/// values, so readers must test the value for null, not just ContainsKey. The dungeon lists are
	/// dropped whole.
	/// </summary>
	public void ClearMapData()
	{
		if(playerAreas != null){
			if(playerAreas.ContainsKey(99)){
				playerAreas[99] = null;
			}
			if(playerAreas.ContainsKey(98)){
				playerAreas[98] = null;
			}
			if(playerAreas.ContainsKey(1000)){
				playerAreas[1000] = null;
			}
		}
		playerDungeonJoins = null;
		playerDungeons = null;
		isReloadMap = false;
	}

	public List<PlayerData.Friend> playerFriends;
	public List<PlayerData.Friend> playerGhosts ;//!< ゴーストフレンド

	public string ghostPtMsg;
	public List<PlayerData.Friend> findFriends	;
	public PlayerData.Detail playerDetail;
	
	public Dictionary<long,CardData> cardCache;

	public List<MessageData.Head> messageHeads	;

	public Dictionary<string,MessageData.Body>	messageBodies;
	
	public PlayerData.AcceptMissionResponse		playerMissions	;
	public PlayerData.LoginBonus			playerLoginBonus	;
	public List<PlayerData.LoginBonusSp>	playerLoginBonusSps	;
	public long								loginBonusSpDate = 0;
	public long								loginBonusDate = 0;
	public long								totalInfoDate = 0;	    //!< 外部サイトログイン用
	public string							totalInfoUrl = string.Empty;
	public string							titleWebUrl = string.Empty;
	public string							atomInviteUrl = string.Empty;

	public List<PlayerData.StoryView> playerStoryViews;//!< DataBaseのみ
	public List<PlayerData.StoryView> playerHomeStoryViews;//!<  Homeで受け取る時のみ

	public bool	mActionToGacha	= false;		//!<  ガチャ導線
	public bool[] openedMainContentTbl = null;	//!<  メインメニュー 開放コンテンツのフラグ
	public bool[] openedSubContentTbl  = null;	//!<  サブメニュー   開放コンテンツのフラグ

	public bool isNetworkError			;//!<  ネットワーク接続できない
	public bool isMaintenance			;
	
	public Dictionary<int,ItemData>		itemStock				;//!<  ｷｰ:StdId
	
	public List<CardData>				cardStock;	
	
	public List<PlayerData.EquipedData>	equipedList				;
	public PlayerData.EquipedData		actorEquiped			;
	public List<PlayerData.EquipSetSheet>	actorEquipedSheets		;// 最後に送った装備セット
	public long[]						equipLogIds				;// 装備変更で外された id
	public int[]						equipLogReasons			;// その理由
	

	public List<CardData>				gachaLineUps			;
	
	public Dictionary<int,GameData.ItemBase>			itemBaseDict			;
	public GameData.Train								gameTrain				;
	public Dictionary<int,List<GameData.FactoryItem>>	gameFactoryItems		;
	
	public
		Dictionary<GameData.NAVI_CHARA_TYPE,GameData.NaviChara>	gameNaviCharas;
	
	public OrderData.Train			orderTrain;
	public OrderData.Evo			orderEvo;
	public OrderData.Addon			orderAddon;
	
	public List<GachaData.Banner>	gachaBanner;
	public List<GachaData.Info>		gachaInfo;
	public List<GachaData.GachaPromote> gachaPromotes;
	
	public GachaData.Result			gachaResult;
	
	public string[][] mPresetMsgs;
	public List<GameData.AutoWord> mAutoWords;
	
	public List<PlayerData.PresentData> mPresentDatas;

	public List<AdvData.Data> advData;

	public DungeonData.Result dungeonResult;
	public List<DungeonData.tboxTbl> tboxTbl;
	
	/// <summary>
	/// Eight built-in sprite names indexed by treasure-box type. Slot 4 is null, so GetTBoxIcon
	/// falls through to the tboxTbl search for that type.
	/// </summary>
	private static readonly string[] TboxSprite 
		= new string[]{"TBoxWoodS","TBoxRedS","TBoxSilverS","TBoxGoldS",null,"Event01TBoxWoodS","Event01TBoxSilverS","Event01TBoxGoldS"};

	/// <summary>
	/// Convenience overload for callers that do not care whether the name came from the built-in
	/// table.
	/// </summary>
	public string GetTBoxIcon(int idx)
	{
		bool useSprt;
		return GetTBoxIcon(idx, out useSprt);
	}
	/// <summary>
	/// Resolution order is: the built-in name for types 0 to 7 when that slot is non-null (useSprt
	/// true), then the first tboxTbl row whose icon equals idx (useSprt false), then null.
	/// Examples: idx 2 gives "TBoxSilverS" with true. Idx 4 and idx 9 both go to the table search.
	/// </summary>
	public string GetTBoxIcon(int idx, out bool useSprt)
	{
		string spr = null;
		if(!invalidTboxType(idx)) {
			spr = TboxSprite[idx];
			if(spr != null) {
				useSprt = true;
				return spr;
			}
		}
		useSprt = false;
		if(tboxTbl != null) {
			int tblnum = tboxTbl.Count;
			for(int i = 0; i < tblnum; ++i) {
				DungeonData.tboxTbl data = tboxTbl[i];
				if(data.icon == idx)
					return data.icon_name;
			}
		}
		return null;
	}
	/// <summary>
	/// Valid types are 0 to 7, which matches the eight-element TboxSprite table, so a false result
	/// guarantees the index is in range.
	/// </summary>
	public static bool invalidTboxType(int tbox_type) { return tbox_type < 0 || 8 <= tbox_type; }

	public List<OrderData.FRIEND_RESULT>	orderFriendReq;
	public List<bool>				orderFriendCancel;
	public List<bool>				orderFriendDel;
	public List<bool>				orderFriendAdmit;
	public List<bool>				orderFriendReject;


	public GameData.ActorParts		mActorParts;

	public Dictionary<int,GameData.TradeMenu>	shopMenuList;
	Dictionary<int,GameData.TradeShop>			__shopDict;
	public Dictionary<int,GameData.TradeShop>	 shopDict{
		get{
			return __shopDict;
		}
		set{
			__shopDict = value;
		}
	}

	public List<GameData.Reward>			buyItemShop;

	/// <summary>
	/// Upper bound on how many friend requests may be sent.
	/// </summary>
	public static readonly int maxRequestFriend = 100;           ///<  何人に申請できるか

	public List<GameData.ChatThread> mChatRooms;
	public List<GameData.ChatRecord> mChatPosts;
	public long						mLookChatRoomId;	///< 今、見えているチャットルーム。
	/// <summary>
	/// Stays null until InitRoomExts runs. AddRoomExt, LastReadTime and UpdateLastestReadTime index
	/// it without a null check. Each thread id must therefore be registered with AddRoomExt before
	/// its read time is queried or updated, or the Dictionary indexer throws.
	/// </summary>
	Dictionary<long,GameData.ChatThreadExt> mChatRoomExts;
	public bool						_chatPopupBadge;
	public long						_chatPopupBadgeTID;

	public Dictionary<GameData.SEQ_TUTORIAL_TYPE,List<GameData.SeqTutorial>>	seqTutorial;
	public Dictionary<int,GameData.ActTutorial>	actTutorial;
	public bool						seqTutExecLimitBreak;
	public PlayerData.TakeOverInfo	takeOverInfo;
	public List<PlayerData.LvStatus>	mLvStatus;
	public List<int>				lookMissionState;
	public int						keyMissionStep;

	public void InitRoomExts ()
	{
		if (mChatRoomExts == null) {
			mChatRoomExts = new Dictionary<long, GameData.ChatThreadExt> ();
		}
	}
	/// <summary>
	/// Adds only when absent, so calling this again for a known thread keeps its stored
	/// lastReadTime.
	/// </summary>
	public void AddRoomExt (long id)
	{
		if (!mChatRoomExts.ContainsKey (id)) {
			mChatRoomExts [id] = new GameData.ChatThreadExt ();
		}
	}
	/// <summary>
	/// Returns the stored read time for the room's thread. It throws if the thread was never
	/// registered through AddRoomExt.
	/// </summary>
	public long LastReadTime (GameData.ChatThread room, bool doLog = true)
	{
		long LastReadTime = mChatRoomExts [room.threadId].lastReadTime;
		return LastReadTime;
	}
	// スレッドの最新メッセージ時刻と引数のスレッドを既読した時刻のを比較。
	public bool CompareReadTimeIsLatest (GameData.ChatThread room, string extra, bool doLog = true)
	{
		// The stored read time is divided by 1000 before it is compared with room.time, so stored
		// times carry 1000 times room.time's resolution. Example: a stored value of 5,000,999
		// becomes 5,000 by integer division. Room.time 5,001 then reports new messages, while
		// 5,000 does not.
		long asec = LastReadTime (room, false) / 1000;
		long bsec = room.time;
		// A room time of zero never highlights, whatever the read time is.
		if (bsec == 0) {
			return false; // メッセージがないので新着はない
		}
		string title = room.title;
		// 一度も既読じてないのた時刻を初期化
		if (asec == 0) {
			// A thread with no read time of its own falls back to the global chatTime. If that is
			// also zero, any positive room time counts as unread.
			asec = Singleton<LocalSaveData>.GetInstance ().chatTime / 1000;
		}
		bool ret = (asec < bsec);
		return ret;
	}

	// lastReadTime と chatTime を更新。 lastReadTimeはroom.threadを経由して参照される。（スレッド、とっても判りにくいな）
	public void UpdateLastestReadTime (GameData.ChatThread room, long latest)
	{
		// Stores the thread's time first, then raises the global chatTime only when latest is
		// larger, so this path never moves chatTime backwards.
		mChatRoomExts [room.threadId].lastReadTime = latest;
		LocalSaveData LS = Singleton<LocalSaveData>.GetInstance();
		if (LS.chatTime < latest)
		{
			LS.chatTime = latest;
		}
	}

	// 今のところログ確認のために利用しているだけ
	public long MaxLastReadTime ()
	{
		// Returns -1 both when the dictionary is missing and when it is empty, because the loop
		// then never runs.
		if (mChatRoomExts == null) {
			return -1;
		}
		long ret = -1;
		foreach(GameData.ChatThreadExt ext in mChatRoomExts.Values) {
			if (ret < ext.lastReadTime) {
				ret = ext.lastReadTime;
			}
		}
		return ret;
	}

	// ユーザー設定の最も最新な既読時刻をまとめて書く。つまりそれは、現在所属しているスレッド一覧の中で最新の時刻が当該ユーザーの最も最新な既読時刻であるから
	// 値が変わっていない場合はprefに書き込まない
	// このルーチン呼び出し時、すでにUserStatus.UpdateLastestReadTimeでユーザ情報は書きだしているのでできる限り必要ではないが念の為
	public void UpdateUserPrefWzMaxReadTime ()
	{
		// Raises chatTime to the newest per-thread read time and never lowers it. A -1 result from
		// an empty dictionary leaves any non-negative chatTime unchanged.
		LocalSaveData ls = Singleton<LocalSaveData>.GetInstance();
		long max = MaxLastReadTime ();
		if (ls.chatTime < max) {
			ls.chatTime = max;
		}
	}
	// [v17.1 追加] 招待画面に入る（facebook取得完了後）時に、スレッドの新着判定を行うため
	// 見た目としては「全員招待済みのスレッドは白色のままであり、未招待のスレッドは黄緑色にする。」
	public bool StillHaveUnreadRoom(string extra)
	{
		// Scans every room even after a hit and returns true if any room has a message newer than
		// its read time. Each room in mChatRooms must already be registered through AddRoomExt.
		bool ret = false;
		int maxr = mChatRooms.Count;
		for(int r = 0; r < maxr; ++r) {
			GameData.ChatThread room = mChatRooms[r];
			bool highlite = CompareReadTimeIsLatest(room, null, false);
			if (highlite) {
				ret = true;
			}
		}
		return ret;
	}

	public bool chatPopupBadge{
		get{
			return _chatPopupBadge;
		}
		set{
			_chatPopupBadge = value;
		}
	}
	public long chatPopupBadgeTID{
		get{
			return _chatPopupBadgeTID;
		}
		set{
			_chatPopupBadgeTID = value;
		}
	}

	// 催眠チュートリアルの段 (tutorialStep の値)
	public enum TUTORIAL_STEP {
		WRITE_TRAIN = 9,
		END = 10,
	}

	/// <summary>
	/// Each value is used as an index into LocalSaveData.mSortSettings through mSortCatIdx. Max is
	/// the count of real categories, not a category.
	/// </summary>
	public enum SortCategory{
		EqWeapon     	= 0,
		EqArmor      	= 1,
		EqHelmet     	= 2,
		EqRing       	= 3,
		EqAmulet     	= 4,
		EqItem      	= 5,
		SellEq        	= 6,
		SellItem     	= 7,
		TrainingBase	= 8,
		TrainingMat		= 9,
		EvolutionBase   = 10,
		AddonBase		= 11,
		AddonMat		= 12,
		GachaLineUp 	= 13,
		
		Max             = 14,	
	}
	/// <summary>
	/// Defaults to 0, so SortType refers to EqWeapon until a category is chosen.
	/// </summary>
	int mSortCatIdx;									//  ソート対象
	
	public SortCategory SetSortCategory{
		get{ return (SortCategory)mSortCatIdx; }
		set{ mSortCatIdx = (int)value; }
	}

	/// <summary>
	/// Reads and writes the saved order of whichever category SetSortCategory last selected. Set
	/// the category first, or this touches the wrong slot.
	/// </summary>
	public int SortType{								//  設定される並び順
		get{ 
			return Singleton<LocalSaveData>.GetInstance ().mSortSettings [mSortCatIdx]; 
		}
		set{ 
			Singleton<LocalSaveData> .GetInstance ().mSortSettings [mSortCatIdx] = value;
		}
	}

	/// <summary>
	/// Counts rewards diverted to the present box since the last PresentNotify call.
	/// </summary>
	private int mNeedPresentNotify = 0;
	/// <summary>
	/// When rewards were diverted, this opens the notification window with cb. It substitutes the
	/// pending count for the "[num]" placeholder and resets the count to zero. Otherwise cb runs at
	/// once, so the caller's continuation is always handed on one way or the other.
	/// </summary>
	public void PresentNotify(CommonWindow.CallBack cb)
	{
		if(0<mNeedPresentNotify){
			CommonWindow cwin = MonoSingleton<CommonWindow>.GetInstance();
			cwin.Open("PresentBoxNotification",cb,null);
			cwin.SetBodyStr(cwin.GetBodyStr().Replace("[num]",mNeedPresentNotify.ToString()));
			mNeedPresentNotify = 0;
		}else{
			cb();
		}
	}

	/// <summary>
	/// Dispatches on the reward kind. Null is ignored, and present-box rewards are only counted for
	/// PresentNotify. Type 2 goes through AddStdIdData, type 1 merges into itemStock and type 0
	/// adds cards within warehouse space. Any other type is only logged.
	/// </summary>
	public void AddReward(GameData.Reward _reward, bool force=false)
	{
		if(_reward == null){
			return;
		}

		if (_reward.isInPresentBox) {
			mNeedPresentNotify++;	// 2016/7/14 プレゼントボックスに行きだったら戻って通知
			return;
		}

		else if (_reward.type == 2) {
			AddStdIdData (_reward.stdId, _reward.num);
		} else if (_reward.type == 1) {
			// An item reward that arrives before itemStock exists is dropped silently.
			if (null == itemStock) {
				return;
			}
			// Adds to an existing stack. A stack that falls to zero or below is removed, so a
			// negative reward can consume items.
			if (itemStock.ContainsKey (_reward.stdId)) {

				itemStock[_reward.stdId].num += _reward.num;

				if (itemStock[_reward.stdId].num <= 0) {
					itemStock.Remove (_reward.stdId);
				}
			} else {
				// A new stack stores the reward's own ItemData under its stdId, with whatever num
				// that object carries.
				itemStock.Add (_reward.stdId, _reward.item);
			}
		} else if (_reward.type == 0) {

			if (null == cardStock) {
				Dorbetor.Log.d("AddReward, cardStock==null");
				return;
			}
			// Free warehouse space is counted down per added card. Example: size 100 holding 98
			// cards, with a three-card reward and force false, adds two cards and logs the third,
			// which is dropped. When force is true the limit is ignored and the counter simply
			// goes negative.
			int store_room = playerState.wareHouseSize - cardStock.Count;
			for(int i=0; i<_reward.card.Count; ++i){
				if( force || 0 < store_room){
					cardStock.Add(_reward.card[i]);
					--store_room;
				}else{
					Dorbetor.Log.i("need more rooms to store new cards");
				}
			}
			
		} else {

			Dorbetor.Log.w("Set reward invalid type.");
		}
	}
	
	/// <summary>
	/// For each given card this removes the first stock entry with the same id; ids not found in
	/// stock are skipped. The break is needed because RemoveAt shifts later entries.
	/// </summary>
	public void RemoveCards(List<CardData> cardDatas)
	{
		if(null == cardStock || null == cardDatas){
			return;
		}

		for(int i=0;i < cardDatas.Count; ++i){
			for(int j=0; j < cardStock.Count; ++j){
				if(cardDatas[i].id == cardStock[j].id){	
			 		cardStock.RemoveAt(j);
					break;
				}
			}
		}
	}
	
	public void SetEquipLog(long[] ids, int[] reasons)
	{
		equipLogIds = ids;
		equipLogReasons = reasons;
	}

	/// <summary>
	/// Id 0 is the empty-slot value that equipCardIds pads with, so it returns null without
	/// logging. Ids that are not found log an error.
	/// </summary>
	public CardData GetCard(long _id)
	{
		if(null == cardStock){
			return null;
		}
		if(0 == _id){
			return null;
		}
		
		for(int i=0;i < cardStock.Count; ++i){
			if( cardStock[i].id == _id ){
				return cardStock[i];
			}
		}

		Dorbetor.Log.e("Can't find card. :"+_id);

		return null;
	}
	
	/// <summary>
	/// Picks the sheet whose sid equals getNow() and returns the first card of the requested type
	/// in it, or null. Unlike equipCardIds, which indexes the sheet list by position, this matches
	/// on sid.
	/// </summary>
	public CardData GetCurrentEquipedCard(CardData.TYPE _type)
	{
		if(null == cardStock){
			return null;
		}
		if(null == actorEquiped){
			return null;
		} 

		for(int i=0;i < actorEquiped.sheet.Count; ++i){
			if(actorEquiped.getNow() == actorEquiped.sheet[i].sid){
				PlayerData.EquipSetSheet sheet = actorEquiped.sheet[i];
				for(int j=0; j < sheet.eq.Count; ++j){
					CardData card = GetCard(sheet.eq[j]);
					if(null != card && card.type == _type){
						return card;
					}
				}			
			}
		}

		return null;
	}

	/// <summary>
	/// Same search as GetCurrentEquipedCard, but the sheet is chosen by the actor's sid rather than
	/// getNow().
	/// </summary>
	public CardData GetMainEquipedCard(CardData.TYPE _type)
	{
		if(null == cardStock){
			return null;
		}
		if(null == actorEquiped){
			return null;
		} 
		
		for(int i=0;i < actorEquiped.sheet.Count; ++i){
			if(actorEquiped.sid == actorEquiped.sheet[i].sid){
				PlayerData.EquipSetSheet sheet = actorEquiped.sheet[i];
				for(int j=0; j < sheet.eq.Count; ++j){
					CardData card = GetCard(sheet.eq[j]);
					if(null != card && card.type == _type){
						return card;
					}
				}			
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Weapon is never null on return: it stays a new empty CardData when the current sheet has no
	/// weapon. Setting j and k to their bounds exits both loops after the first match. ActorEquiped
	/// and cardStock must be set.
	/// </summary>
	public void GetCurrentWeaponAndType( out CardData weapon)
	{
		weapon = new CardData();
		PlayerData.EquipSetSheet sheet = actorEquiped.sheet[actorEquiped.now];
		for(int j=0, nbEq=sheet.eq.Count; j < nbEq; ++j){
			for( int k=0, nbCS=cardStock.Count; k < nbCS; ++k){
				if(sheet.eq[j] == cardStock[k].id && cardStock[k].type==CardData.TYPE.WEAPON){
					weapon = cardStock[k];
					j=nbEq; k=nbCS;
				}
			}
		}
	}
	/// <summary>
	/// Here _eqSet is a position in the sheet list, not a sid. Positions past the end return null.
	/// </summary>
	public CardData GetEqSetEquipedCard(int _eqSet, CardData.TYPE _type)
	{
		if(null == cardStock){
			return null;
		}
		if(null == actorEquiped){
			return null;
		} 
		if(actorEquiped.sheet.Count <= _eqSet){
			return null;
		}
		
		PlayerData.EquipSetSheet sheet = actorEquiped.sheet[_eqSet];
		
		if(null == sheet){
			return null;
		}
		
		for(int j=0; j < sheet.eq.Count; ++j){
			CardData card = GetCard(sheet.eq[j]);
			if(null != card && card.type == _type){
				return card;
			}
		}			
		
		return null;
	}
	
	/// <summary>
	/// Applies each reward in list order with the same force flag, so the card capacity check sees
	/// the cards added by earlier rewards.
	/// </summary>
	public void AddRewards(List<GameData.Reward> _rewards, bool force=false)
	{
		if(null == _rewards){
			return;
		}
		for(int i=0; i < _rewards.Count; ++i){
			AddReward(_rewards[i], force);
		}
	}
	
	/// <summary>
	/// Removes the first stock card matching each id. The cached len_j stays valid only because the
	/// loop breaks right after RemoveAt.
	/// </summary>
	public void RemoveCards(List<long> cardDataIds)
	{
		if(null == cardStock || null == cardDataIds){
			return;
		}
	
		for(int i=0, len_i=cardDataIds.Count; i < len_i; ++i){
			for(int j=0, len_j=cardStock.Count; j < len_j; ++j){
				if(cardDataIds[i] == cardStock[j].id){
					cardStock.RemoveAt(j);
					break;
				}
			}		
		}
	}
	
	/// <summary>
	/// Removes one copy with the given stdId that is not in any actor's equip sheet, so equipped
	/// copies survive. Example: with two copies where one is equipped, the unequipped one goes; if
	/// every copy is equipped, nothing is removed.
	/// </summary>
	void RemoveCard(int cardStdId)
	{
		if(null == cardStock){
			return;
		}
		UserStatus us = UserStatus.GetInstance();
		List<long> iECard = us.allActorsCardIds; 
		for(int i=0, nbCS=cardStock.Count; i < nbCS; ++i){
			if(cardStdId == cardStock[i].stdId && !us.IsEq(cardStock[i].id,iECard)){
				cardStock.RemoveAt(i);
				break;
			}
		}
	}
	
	bool mItemListHasChanged = false;
	/// <summary>
	/// Read-and-clear: the getter returns the flag and resets it, so a second read returns false
	/// until the flag is raised again.
	/// </summary>
	public bool ItemListHasChanged{
		get{ 
			bool ret = mItemListHasChanged;
			mItemListHasChanged = false; 
			return ret; 
		}
	}
	
	/// <summary>
	/// Returns 0 for stdIds with no stack. ItemStock must be non-null.
	/// </summary>
	public int ItemNum(int _stdId)
	{
		if ( itemStock.ContainsKey(_stdId) ) {
			return itemStock[_stdId].num;
		}
		return 0;
	}
	
	/// <summary>
	/// An item is included when its type equals either argument. With the default second argument,
	/// items whose type is NO also match.
	/// </summary>
	public List<ItemData> CategorisedItemStock(ItemData.TYPE _type, ItemData.TYPE _typeSub=ItemData.TYPE.NO)
	{
		List<ItemData> ret = new List<ItemData>();
		
		foreach (ItemData item in itemStock.Values) {
			if (item.type == _type || item.type == _typeSub) {
				ret.Add (item);
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Counts every copy with the stdId, equipped ones included; compare GenCardItemStack, which
	/// leaves equipped copies out.
	/// </summary>
	public int CardNum (int _stdId)
	{
		int num = 0;
		for (int i=0; i<cardStock.Count; ++i) {
			if (cardStock [i].stdId == _stdId) {
				++num;
			}
		}
		return num;
	}
	
	/// <summary>
	/// Maps a stdId to the amount owned: three currency ids read playerState, and the item and card
	/// ranges are half-open, minimum included and maximum excluded. It returns 0 when playerState
	/// is missing and -1 for ids outside every range, which makes any positive requirement fail in
	/// IsHaveRecipeMaterial.
	/// </summary>
	public int StdIdNum (int _stdId)
	{
		if (null == playerState) {
			return 0;
		}
		if( StdId.FLORA == _stdId ){
			return playerState.money;
		}else if( StdId.CP == _stdId ){
			return playerState.cp;
		}else if( StdId.GACHA_POINT == _stdId ){
			return playerState.gachaPoint;
		}else if( StdId.ITEM_MIN <= _stdId && _stdId < StdId.ITEM_MAX ){
			return ItemNum(_stdId);
		}else if( StdId.CARD_MIN <= _stdId && _stdId < StdId.CARD_MAX ){
			return CardNum(_stdId);
		}
		return -1;
	}
	
	/// <summary>
	/// Adds a signed amount, and zero is a no-op. Currency ids need playerState set and are not
	/// bounded. Item ids adjust the stack and remove it at zero or below. Example: a stack of 3
	/// with -3 added is removed. A missing stack is created from itemBaseDict's item for that stdId
	/// and set to _num; an unknown stdId is only logged.
	/// </summary>
	public void AddStdIdData(int _stdId, int _num)
	{
		if(_num == 0){
			return;
		}
		if( StdId.FLORA == _stdId ){
			playerState.money += _num;
			return;	
		}else if( StdId.CP == _stdId ){
			playerState.cp += _num;
			return;	
		}else if( StdId.GACHA_POINT == _stdId ){
			playerState.gachaPoint += _num;
			return;
		}else if( null != itemStock && (StdId.ITEM_MIN <= _stdId && _stdId < StdId.ITEM_MAX) ){
			if ( itemStock.ContainsKey(_stdId) ) {
				itemStock[_stdId].num += _num;
				if (itemStock[_stdId].num <= 0) {
					itemStock.Remove (_stdId);
				}
			} else {
				if (itemBaseDict.ContainsKey (_stdId)) {
					itemStock.Add (_stdId, itemBaseDict[_stdId].item);
					itemStock[_stdId].num = _num;
				} else {
					Dorbetor.Log.e("Fatal Error. Can't find data. stdId:"+_stdId);
				}
			}
		}else if( StdId.CARD_MIN <= _stdId && _stdId < StdId.CARD_MAX ){
			// For cards, a negative _num deletes that many cards. A positive count does nothing;
			// it does not create cards.
			for (int i=0; i<-_num; ++i) {
				RemoveCard(_stdId);
			}
		}
	}
	
	/// <summary>
	/// Sets an absolute amount rather than adding one. Item stacks set to zero or below are
	/// removed. Ids in the card range fall through every branch, so cards are left unchanged.
	/// ItemStock must be non-null for item ids.
	/// </summary>
	public void SetStdIdData(int _stdId, int _num)
	{
		if( StdId.FLORA == _stdId ){
			playerState.money = _num;
			return;	
		}else if( StdId.CP == _stdId ){
			playerState.cp = _num;		
			return;	
		}else if( StdId.GACHA_POINT == _stdId ){
			playerState.gachaPoint = _num;
			return;
		}else if( StdId.ITEM_MIN <= _stdId && _stdId < StdId.ITEM_MAX ){
			if ( itemStock.ContainsKey(_stdId) ) {
				itemStock[_stdId].num = _num;
				if (itemStock[_stdId].num <= 0) {
					itemStock.Remove (_stdId);
				}
			} else {
				if (itemBaseDict.ContainsKey (_stdId)) {
					itemStock.Add (_stdId, itemBaseDict[_stdId].item);
					itemStock[_stdId].num = _num;
				} else {
					Dorbetor.Log.e("Fatal Error. Can't find data. stdId:"+_stdId);
				}
			}
		}
	}
	
	public void SetEndAct()
	{
		// Resets only when an action is recorded, meaning its beginTime is nonzero.
		LocalSaveData.Action action = LocalSaveData.GetInstance().action;
		if (action.beginTime == 0) {
			return;
		}
		LocalSaveData.GetInstance ().ResetAct (true);
	}
	
	/// <summary>
	/// Deducts each material and the price in floras, with matIds and matNums read as parallel
	/// lists. It does not check stock, so call IsHaveRecipeMaterial first. Card materials remove
	/// only unequipped copies.
	/// </summary>
	public void UpdateRecipeMaterial(GameData.RecipeData _recipe)
	{
		for (int i = 0;i < _recipe.matIds.Count; ++i) {
			AddStdIdData (_recipe.matIds[i], -_recipe.matNums[i]);
		}
		AddStdIdData (StdId.FLORA, -_recipe.price);
	}
	
	public bool IsHaveRecipeMaterial(GameData.RecipeData _recipe)
	{
		// Duplicate material ids are merged before comparing. Example: matIds [A, A] with matNums
		// [2, 3] require 5 of A, so owning 4 returns false. A recipe with null matIds always
		// passes.
		Dictionary<int,int> mats = new Dictionary<int, int>();
		
		if(null != _recipe.matIds){
			for (int i = 0; i < _recipe.matIds.Count; ++i) {
				if (mats.ContainsKey (_recipe.matIds[i])) {
					mats [_recipe.matIds[i]] += _recipe.matNums[i];
				} else {
					mats.Add (_recipe.matIds[i], _recipe.matNums[i]);
				}
			}
		}
		
		UserStatus us = UserStatus.GetInstance();
		foreach (int key in mats.Keys) {
			if (us.StdIdNum (key) < mats [key]) { 
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Wraps to the first sheet. Example: with 3 sheets, position 2 advances to 0.
	/// </summary>
	public void SwitchToNextEqSet ()
	{
		++actorEquiped.now;
		if (actorEquiped.sheet.Count <= actorEquiped.now) {
			actorEquiped.now = 0;
		}
	}
	
	/// <summary>
	/// Wraps to the last sheet. Example: with 3 sheets, position 0 goes back to 2.
	/// </summary>
	public void SwitchToPrevEqSet ()
	{
		--actorEquiped.now;
		if (actorEquiped.now < 0) {
			actorEquiped.now = actorEquiped.sheet.Count - 1;
		}
	}
	
	/// <summary>
	/// Returns the current sheet's own list, not a copy, and pads it in place with 0 entries until
	/// it has at least five. Reading this therefore changes the sheet, and 0 marks an empty slot.
	/// </summary>
	public List<long> equipCardIds {
		get {
			List<long> ret = actorEquiped.sheet [actorEquiped.now].eq;
			if(ret.Count < 5){
				for(int i=ret.Count; i < 5; ++i){
					ret.Add(0);
				}
			}
			return ret;
		}
	}
	public List<int> equipItemIds {
		get {
			return actorEquiped.sheet [actorEquiped.now].it;
		}
	}
	
	/// <summary>
	/// Union of card ids over every actor and every sheet, deduplicated by the HashSet. Padding
	/// zeros are included when present, and the order of the result carries no meaning.
	/// </summary>
	public List<long> allActorsCardIds{
		get{
			var idColle = new System.Collections.Generic.HashSet<long>();
			for (int i = 0, nbEquiped = equipedList.Count; i < nbEquiped; ++i) {
				for (int j = 0, nbEqSheet = equipedList [i].sheet.Count; j < nbEqSheet; ++j) {
					List<long> eqs = equipedList [i].sheet [j].eq;
					for (int k = 0, nbEqs = eqs.Count; k < nbEqs; ++k) {
						idColle.Add( eqs [k] );
					}
				}
			}
			return new List<long>(idColle);
		}
	}

	/// <summary>
	/// Leaves out every sheet of the current actor and collects the sheets of all other actors.
	/// </summary>
	public List<long> allCardIdsButCurrentActor{
		get{
			var idColle = new System.Collections.Generic.HashSet<long>();
			for(int i=0, nbEquiped=equipedList.Count; i < nbEquiped; ++i){
				if(equipedList[i].actor_id != actorEquiped.actor_id){
					for(int j=0, nbEqSheet = equipedList[i].sheet.Count; j < nbEqSheet; ++j){
						List<long> eqs = equipedList[i].sheet[j].eq;
						for(int k=0, nbEqs = eqs.Count; k < nbEqs; ++k){
							idColle.Add( eqs [k] );
						}
					}
				}
			}
			return new List<long>(idColle);
		}
	}
	
	/// <summary>
	/// Collects the current actor's other sheets, skipping the one at position now, plus every
	/// sheet of the other actors. This is the scope IsEqOther checks.
	/// </summary>
	public List<long> allCardIdsButCurrentSet{
		get{
			var idColle = new System.Collections.Generic.HashSet<long>();
			for(int i=0, nbEquiped=equipedList.Count; i < nbEquiped; ++i){
				if(equipedList[i].actor_id == actorEquiped.actor_id){
					for(int j=0, nbEqSheet = equipedList[i].sheet.Count; j < nbEqSheet; ++j){
						if(j != actorEquiped.now){
							List<long> eqs = equipedList[i].sheet[j].eq;
							for(int k=0, nbEqs = eqs.Count; k < nbEqs; ++k){
								idColle.Add( eqs [k] );
							}
						}
					}
				}else{
					for(int j=0, nbEqSheet = equipedList[i].sheet.Count; j < nbEqSheet; ++j){
						List<long> eqs = equipedList[i].sheet[j].eq;
						for(int k=0, nbEqs = eqs.Count; k < nbEqs; ++k){
							idColle.Add( eqs [k] );
						}
					}
				}
			}
			return new List<long>(idColle);
		}
	}
	
	/// <summary>
	/// Linear membership test. A null list yields false.
	/// </summary>
	public bool IsEq (long cardId, List <long> mEqIds)
	{
		if (null != mEqIds) {
			for (int i = 0, nbMEqIds = mEqIds.Count; i < nbMEqIds; ++i) {
				if (cardId == mEqIds [i]) {
					return true;
				}
			}
		}
		return false;
	}
	public bool IsInCardStock(long cardId)
	{
		for(int i=0, nbCS=cardStock.Count; i < nbCS; ++i){
			if(cardStock[i].id == cardId){
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Checks only the current sheet, and through equipCardIds pads that sheet to five slots as a
	/// side effect.
	/// </summary>
	public bool IsEq (long cardId)
	{
		return IsEq(cardId, equipCardIds);
	}
	
	public bool IsEqByAny (long cardId)
	{
		return IsEq(cardId, allActorsCardIds);
	}
	
	public bool IsEqOther (long cardId)
	{
		return IsEq(cardId, allCardIdsButCurrentSet);
	}
	
	/// <summary>
	/// Builds counts of what can be spent. The item counter covers either every stack or only the
	/// ids in specificIds. The card counter counts copies per stdId minus those whose id is in
	/// allCardIds, which defaults to every actor's sheets. Example: three copies of stdId 5 with
	/// one equipped give 2. Both ref arguments are replaced with new dictionaries.
	/// </summary>
	public void GenCardItemStack (ref Dictionary<int, int> itemNumCounter, ref Dictionary<int,int> cardNumCounter,
	                              List<int> specificIds = null, List<long> allCardIds = null)
	{
		itemNumCounter = new Dictionary<int, int> ();
		if (specificIds != null) {
			for (int i = 0, nbSID = specificIds.Count; i < nbSID; ++i) {
				if (itemStock.ContainsKey (specificIds [i])) {
					ItemData iDat = itemStock [specificIds [i]];
					itemNumCounter [iDat.stdId] = iDat.num;
				}
			}
		} else {
			foreach (ItemData iDat in itemStock.Values) {
				itemNumCounter [iDat.stdId] = iDat.num;
			}
		}
		
		if (allCardIds == null) {
			allCardIds = allActorsCardIds;
		}
		
		cardNumCounter = new Dictionary<int, int> ();
		for (int i = 0, nbCS=cardStock.Count; i < nbCS; ++i) {
			CardData cDat = cardStock [i];
			bool push = (specificIds == null);
			if (!push) {
				for (int j = 0, nbSID=specificIds.Count; j < nbSID; ++j) {
					if (cDat.stdId == specificIds [j]) {
						push = true;
						break;
					}
				}
			}
			if (push) {
				if (cardNumCounter.ContainsKey (cDat.stdId)) {
					++cardNumCounter [cDat.stdId];
				} else {
					cardNumCounter [cDat.stdId] = 1;
				}
				if (IsEq (cDat.id, allCardIds)) {
					--cardNumCounter [cDat.stdId];
				}
			}
		}
	}
	
	//! 黄金だけ作り直しではなく、引き算バージョンを作る。
	public bool SubtractFromCardItemStack (ref Dictionary <int,int> itemNumCounter, ref Dictionary <int,int> cardNumCounter,
	                                       int matCardStdId, int num)
	{
		// The item counter is checked before the card counter, so an id present in both is taken
		// from items. The subtraction stays applied even when the result goes negative and false
		// is returned. An id in neither counter also returns false.
		if( itemNumCounter.ContainsKey(matCardStdId) ){
			itemNumCounter[matCardStdId] -= num;
			if( itemNumCounter[matCardStdId] < 0 ){
				return false;
			}
			return true;
		}else if( cardNumCounter.ContainsKey(matCardStdId) ){
			cardNumCounter[matCardStdId] -= num;
			if( cardNumCounter[matCardStdId] < 0 ){
				return false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Always five entries, for the card types cast from 0 to 4, with null where that type is not
	/// equipped in the current sheet. It returns null only when cardStock or actorEquiped is
	/// missing.
	/// </summary>
	public List<CardData> equipCards {
		get {
			if (null == cardStock) {
				return null;
			}
			if (null == actorEquiped) {

				return null;
			}

			List<CardData> cards = new List<CardData> ();

			for (int i=0; i <= 4; ++i) {
				cards.Add (GetCurrentEquipedCard ((CardData.TYPE)i));
			}

			return cards;
		}
	}
	
	/// <summary>
	/// The same five-entry layout for the sheet at position _eqSet. Out-of-range positions give
	/// five nulls.
	/// </summary>
	public List<CardData> eqSetEuipCards(int _eqSet){
		if (null == cardStock) {
			return null;
		}
		if (null == actorEquiped) {
			return null;
		}
		
		List<CardData> cards = new List<CardData> ();
		
		for (int i=0; i <= 4; ++i) {
			CardData card = GetEqSetEquipedCard(_eqSet, (CardData.TYPE)i);
			cards.Add (card);
		}
		
		return cards;
	}
	
	/// <summary>
	/// Slots are fixed: 0 weapon, 1 armor, 2 helmet, 3 ring, 4 amulet. The flags are only ever set
	/// to true, so callers must start them false. Ring and amulet have no flag, and ids of 0 are
	/// skipped.
	/// </summary>
	public CardData[] CurrentEqSet (ref bool weaponEq, ref bool armorEq, ref bool helmetEq)
	{
		CardData[] eqs = new CardData[5];
		List <long> eqIds = equipCardIds;
		List <CardData> cs = cardStock;
		for (int i = 0, nbEqI = eqIds.Count; i < nbEqI; ++i) {
			long eqC = eqIds [i];
			if (eqC != 0) {
				for (int j = 0, nbCS=cs.Count; j < nbCS; ++j) {
					CardData crd = cs [j];
					if (eqC == crd.id) {
						if (crd.type == CardData.TYPE.WEAPON) {
							weaponEq = true;
							eqs [0] = cs [j];
						} else if (crd.type == CardData.TYPE.ARMOR) {
							armorEq = true;
							eqs [1] = cs [j];
						} else if (crd.type == CardData.TYPE.HELMET) {
							helmetEq = true;
							eqs [2] = cs [j];
						} else if (crd.type == CardData.TYPE.RING) {
							eqs [3] = cs [j];
						} else if (crd.type == CardData.TYPE.AMULET) {
							eqs [4] = cs [j];
						}
					}
				}
			}
		}
		return eqs;
	}
	
	public CardData equippedWeapon {
		get {
			return GetCurrentEquipedCard (CardData.TYPE.WEAPON);
		}
	}
	
	CardData equippedArmor {
		get {
			return GetCurrentEquipedCard (CardData.TYPE.ARMOR);
		}
	}
	
	CardData equippedHelmet {
		get {
			return GetCurrentEquipedCard (CardData.TYPE.HELMET);
		}
	}
	
	/// <summary>
	/// One entry per item slot of the current sheet, keeping positions. The count is capped by the
	/// stack's nbEquip; example: 7 owned with nbEquip 3 gives 3. Slots with id 0 or below, or with
	/// no stack, become id 0 and num 0.
	/// </summary>
	public List<PlayerData.EquipItem> equipItems {
		get {
			List<PlayerData.EquipItem> items = new List<PlayerData.EquipItem> ();
			List<int> it = actorEquiped.sheet [actorEquiped.now].it;
			for (int i=0; i < it.Count; ++i) {
				PlayerData.EquipItem equipItem = new PlayerData.EquipItem ();
				if (it [i] > 0 && itemStock.ContainsKey (it [i])) {
					equipItem.id = it [i];
					ItemData iD = itemStock [equipItem.id];
					equipItem.num = Mathf.Min (iD.num, iD.nbEquip);
				} else {
					equipItem.id = 0;
					equipItem.num = 0;
				}
				items.Add (equipItem);
			}
			return items;
		}
	}

	/// Android、iOSで、NoahプラットフォームのofferIDを決める
	public static readonly string noahAndroidOfferId = "NOAH_ANDROID_OFFER_ID";
    public static readonly string noahIosOfferId = "NOAH_IOS_OFFER_ID";

	/// OfferIDを渡して、ユーザーにNoah広告を表示させる
	public string GetNoahOfferId ()
	{
		return noahAndroidOfferId;
	}
	
	/// <summary>
	/// Finds the equip data for playerActor, its ActorDetail, and the sheet whose sid equals now.
	/// It then zeroes and re-sums four stats from the cards in that sheet. All three lookups must
	/// succeed, or the code dereferences null. Ids not in stock, such as padding zeros, add
	/// nothing.
	/// </summary>
	public void CalcCurrentActorDetail ()
	{
		PlayerData.EquipedData eqD = null;
		for (int i = 0; i < equipedList.Count; ++i) {
			if (equipedList [i].actor_id == playerActor.id) {
				eqD = equipedList [i];
				break;
			}
		}
		
		PlayerData.ActorDetail pAD = null;
		for (int i = 0; i < playerActorList.Count; ++i) {
			if (playerActorList [i].id == eqD.actor_id) {
				pAD = playerActorList [i];
				break;
			}
		}
		
		PlayerData.EquipSetSheet eqSS = null;
		for (int i = 0; i < eqD.sheet.Count; ++i) {
			if (eqD.now == eqD.sheet [i].sid) {
				eqSS = eqD.sheet [i];
				break;
			}
		}
		
		pAD.atk = pAD.matk = pAD.def = pAD.mdef = 0;
		List<CardData> crdStock = UserStatus.GetInstance().cardStock;
		for (int i = 0; i < eqSS.eq.Count; ++i) {
			for (int j = 0; j < crdStock.Count; ++j) {
				if (crdStock [j].id == eqSS.eq [i]) {
					pAD.atk += crdStock [j].phisicalAttack;
					pAD.matk += crdStock [j].magicalAttack;
					pAD.def += crdStock [j].phisicalDefence;
					pAD.mdef += crdStock [j].magicalDefence;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Does the same for every actor, but each actor's sheet is the one whose sid equals its own
	/// sid rather than now.
	/// </summary>
	public void CalcActorDetailAll ()
	{
		for (int i = 0; i < equipedList.Count; ++i) {
			PlayerData.EquipedData eqD = equipedList [i];
			
			PlayerData.ActorDetail pAD = null;
			for (int j = 0; j < playerActorList.Count; ++j) {
				if (playerActorList [j].id == eqD.actor_id) {
					pAD = playerActorList [j];
					break;
				}
			}
			
			PlayerData.EquipSetSheet eqSS = null;
			for (int j = 0; j < eqD.sheet.Count; ++j) {
				if (eqD.sid == eqD.sheet [j].sid) {
					eqSS = eqD.sheet [j];
					break;
				}
			}
			
			pAD.atk = pAD.matk = pAD.def = pAD.mdef = 0;
			List<CardData> cs = UserStatus.GetInstance().cardStock;
			for (int j = 0; j < eqSS.eq.Count; ++j) {
				for (int k = 0; k < cs.Count; ++k) {
					if (cs [k].id == eqSS.eq [j]) {
						pAD.atk += cs [k].phisicalAttack;
						pAD.matk += cs [k].magicalAttack;
						pAD.def += cs [k].phisicalDefence;
						pAD.mdef += cs [k].magicalDefence;
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Per-series tally: mIdx counts equipped cards of the series and mEffs holds the bonus list
	/// for that count. Because this is a struct, a copy read from the dictionary has to be stored
	/// back after changing it.
	/// </summary>
	struct TheSeriesEff{
		public int mIdx;
		public List<GameData.EquipSeries.AddonElem> mEffs;
	}
	
	/// <summary>
	/// A negative _eqSet uses the current sheet; otherwise it is a sheet position. The first pass
	/// sums base stats and records the weapon type and the weapon, armor and helmet attributes
	/// before any addon is applied. This matters because CalcCardBuff conditions on them regardless
	/// of which slot an addon sits in.
	/// </summary>
	public CardData.ActorParam GetEquipActorParam (int _eqSet=-1)
	{
		List<CardData> equipCards;
		if(_eqSet<0){
			equipCards = this.equipCards;
		}else{
			equipCards = eqSetEuipCards(_eqSet);
		}
		
		if (null == equipCards) {
			Dorbetor.Log.e("can't get equip cards / cardStock:"+cardStock+" / actorEquiped:"+actorEquiped);
			return null;
		}
		StdId.StdIdTypeDef _weaponType = StdId.StdIdTypeDef.Unset;
		CardData.ATTRIBUTE _weaponAttr = CardData.ATTRIBUTE.NO;
		CardData.ATTRIBUTE _armorAttr = CardData.ATTRIBUTE.NO;
		CardData.ATTRIBUTE _helmetAttr = CardData.ATTRIBUTE.NO;
		
		int cost = 0;
		int atk = 0;
		int def = 0;
		int matk = 0;
		int mdef = 0;
		
		for (int i=0; i < equipCards.Count; ++i) {
			CardData card = equipCards [i];
			if (null == card) {
				continue;
			}
				
			cost += card.cost;
			atk += card.phisicalAttack;
			def += card.phisicalDefence;
			matk += card.magicalAttack;
			mdef += card.magicalDefence;
			
			if (card.type == CardData.TYPE.WEAPON) {
				_weaponType = StdId.TellRange (card.stdId).type;
				_weaponAttr = card.attr;	// 武器
			} else if (card.type == CardData.TYPE.ARMOR) {
				_armorAttr = card.attr;
			} else if (card.type == CardData.TYPE.HELMET) {
				_helmetAttr = card.attr;
			}
		}
		
		float hp_ofs = 0, atk_ofs = 0, def_ofs = 0, matk_ofs = 0, mdef_ofs = 0;
		
		Dictionary<int, TheSeriesEff> series_tbl = new Dictionary<int, TheSeriesEff>();
			
		for (int i=0; i < equipCards.Count; ++i) {
			
			CardData card = equipCards [i];
			if (null == card) {
				continue;
			}
			
			if (null != card.addon) {
				int nbCardAddon = card.addon.Count;
				for (int j = 0; j < nbCardAddon; ++j) {
					CalcCardBuff (card.addon [j].type, card.addon [j].power, ref hp_ofs, ref atk_ofs, ref def_ofs,
					              ref matk_ofs, ref mdef_ofs, _weaponType, _weaponAttr, _armorAttr, _helmetAttr);
				}
			}
			if( card.series != null){
				int series_std_id = card.series.std_id;
				if(!series_tbl.ContainsKey(series_std_id)){
					// The first card of a series sets the count to 1 with no effects. The second
					// card sets the count to 2 and takes that card's lv2 list, and so on up to
					// lv5, so only counts of two or more grant a series bonus.
					series_tbl.Add(series_std_id, new TheSeriesEff(){mIdx = 1});
				}else{
					TheSeriesEff se = series_tbl[series_std_id];
					se.mIdx++;
					if(se.mIdx == 2){
						se.mEffs = card.series.lv2;
					}else if(se.mIdx == 3){
						se.mEffs = card.series.lv3;
					}else if(se.mIdx == 4){
						se.mEffs = card.series.lv4;
					}else if(se.mIdx == 5){
						se.mEffs = card.series.lv5;
					}
					series_tbl[series_std_id] = se;
				}
			}
		}
		
		int series_idx=0;
		
		foreach(KeyValuePair<int,TheSeriesEff> kv in series_tbl){
			// Example: two equipped cards of one series give a count of 2, so the lv2 list is
			// applied once. A lone series card contributes nothing.
			if(1 < kv.Value.mIdx){
				List<GameData.EquipSeries.AddonElem> se = kv.Value.mEffs;
				for(int k=0, nbAE = se.Count; k < nbAE; ++k){
					CalcCardBuff(se [k].id, se [k].power, ref hp_ofs, ref atk_ofs, ref def_ofs, ref matk_ofs, ref mdef_ofs, 
					              _weaponType, _weaponAttr, _armorAttr, _helmetAttr);
				}
			}
			if(series_idx < kv.Value.mIdx){
				series_idx = kv.Value.mIdx;
			}
		}

		CardData.ActorParam ap = new CardData.ActorParam ();

		// Offsets are truncated toward zero by the int casts, so hp_ofs 12.7 adds 12. Base HP
		// comes from playerState, not from the cards.
		ap.totalHp 	= playerState.baseHp + (int)hp_ofs;
		ap.ofsHp 	= (int)hp_ofs;
		
		ap.totalCost 	= cost;
		ap.maxCost 		= playerState.costMax;
		
		ap.totalAtk 	= atk + (int)atk_ofs;
		ap.ofsAtk 		= (int)atk_ofs;

		ap.totalDef 	= def + (int)def_ofs;
		ap.ofsDef 		= (int)def_ofs;

		ap.totalMAtk 	= matk + (int)matk_ofs;
		ap.ofsMAtk 		= (int)matk_ofs;

		ap.totalMDef 	= mdef + (int)mdef_ofs;
		ap.ofsMDef 		= (int)mdef_ofs;
			
		// The score sums the four attack and defence totals; HP and cost are not part of it.
		ap.actorScore = ap.totalAtk + ap.totalMAtk + ap.totalDef + ap.totalMDef;
		
		ap.weaponAttr = _weaponAttr;
		
		return ap;
	}
	
	public CardData.ActorParam GetMainEquipActorParam ()
	{
		// The actor's sid is passed where GetEquipActorParam expects a sheet position.
		return GetEquipActorParam(actorEquiped.sid);
	}
	
	/// <summary>
	/// Flat addons raise a single stat. Weapon-type and weapon-attribute addons add power to both
	/// attack stats when the condition holds. Guard addons test armor and helmet separately, so the
	/// bonus can apply twice. Example: FireGuardDef 10 with a fire armor and a fire helmet adds 20
	/// to def and 20 to mdef. Addon types not listed are ignored.
	/// </summary>
	void CalcCardBuff (CardData.ADDON type, float power, ref float hp, ref float atk, ref float def, ref float matk, 
	                   ref float mdef, StdId.StdIdTypeDef weaponType, 
	                   CardData.ATTRIBUTE weaponAttr, CardData.ATTRIBUTE armorAttr, CardData.ATTRIBUTE helmetAttr)
	{
		switch (type) {
		case CardData.ADDON.Hp:
			hp += power;
			break;
		case CardData.ADDON.PhysicAtk:
			atk += power;
			break;
		case CardData.ADDON.PhysicDef:
			def += power;
			break;
		case CardData.ADDON.MagicAtk:
			matk += power;
			break;
		case CardData.ADDON.MagicDef:
			mdef += power;
			break;
		case CardData.ADDON.SwordAtk:
			if (weaponType == StdId.StdIdTypeDef.Sword) {
				atk += power;
				matk += power;
			}
			break;
		case CardData.ADDON.HammerAtk:
			if (weaponType == StdId.StdIdTypeDef.Hammer) {
				atk += power;
				matk += power;
			}
			break;
		case CardData.ADDON.StaffAtk:
			if (weaponType == StdId.StdIdTypeDef.Staff) {
				atk += power;
				matk += power;
			}
			break;
		case CardData.ADDON.FireWeaponAtk:
			if (weaponAttr == CardData.ATTRIBUTE.FIRE) {
				atk += power;
				matk += power;
			}
			break;
		case CardData.ADDON.WaterWeaponAtk:
			if (weaponAttr == CardData.ATTRIBUTE.WATER) {
				atk += power;
				matk += power;
			}
			break;
		case CardData.ADDON.WindWeaponAtk:
			if (weaponAttr == CardData.ATTRIBUTE.STORM) {
				atk += power;
				matk += power;
			}
			break;
		case CardData.ADDON.HolyWeaponAtk:
			if (weaponAttr == CardData.ATTRIBUTE.HOLY) {
				atk += power;
				matk += power;
			}
			break;
		case CardData.ADDON.DarkWeaponAtk:
			if (weaponAttr == CardData.ATTRIBUTE.DARK) {
				atk += power;
				matk += power;
			}
			break;
		case CardData.ADDON.VoidWeaponAtk:
			if (weaponAttr == CardData.ATTRIBUTE.NEUTRAL) {
				atk += power;
				matk += power;
			}
			break;
		case CardData.ADDON.FireGuardDef:
			if (armorAttr == CardData.ATTRIBUTE.FIRE) {
				def += power;
				mdef += power;
			}
			if (helmetAttr == CardData.ATTRIBUTE.FIRE) {
				def += power;
				mdef += power;
			}
			break;
		case CardData.ADDON.WaterGuardDef:
			if (armorAttr == CardData.ATTRIBUTE.WATER) {
				def += power;
				mdef += power;
			}
			if (helmetAttr == CardData.ATTRIBUTE.WATER) {
				def += power;
				mdef += power;
			}
			break;
		case CardData.ADDON.WindGuardDef:
			if (armorAttr == CardData.ATTRIBUTE.STORM) {
				def += power;
				mdef += power;
			}
			if (helmetAttr == CardData.ATTRIBUTE.STORM) {
				def += power;
				mdef += power;
			}
			break;
		case CardData.ADDON.HolyGuardDef:
			if (armorAttr == CardData.ATTRIBUTE.HOLY) {
				def += power;
				mdef += power;
			}
			if (helmetAttr == CardData.ATTRIBUTE.HOLY) {
				def += power;
				mdef += power;
			}
			break;
		case CardData.ADDON.DarkGuardDef:
			if (armorAttr == CardData.ATTRIBUTE.DARK) {
				def += power;
				mdef += power;
			}
			if (helmetAttr == CardData.ATTRIBUTE.DARK) {
				def += power;
				mdef += power;
			}
			break;
		case CardData.ADDON.VoidGuardDef:
			if (armorAttr == CardData.ATTRIBUTE.NEUTRAL) {
				def += power;
				mdef += power;
			}
			if (helmetAttr == CardData.ATTRIBUTE.NEUTRAL) {
				def += power;
				mdef += power;
			}
			break;
		}
	}
	
	public void PrintAllCards(string prefix)
	{		
		int num = cardStock.Count;
		// Uses Unity rich-text tags so the header stands out in the console log.
		System.Text.StringBuilder str = new System.Text.StringBuilder ("<color=red><b>PrintAllCards cardsLen(" + num + "); " + prefix + "</b></color>\n");
		for (int i = 0; i < num; ++i) {
			CardData card = cardStock [i];
			str.Append("crd[" + i + "] name(" + card.name + "), id(" + card.id + "), stdId(" + card.stdId + "), type(" + card.type + "); ");
		}
		Debug.Log (str.ToString ());
	}

	public void SetOpenedContent()
	{
		// Both tables are fixed at 16 entries, so SEQ_TUTORIAL_CONTENT.MAX and every value in
		// tutorialStepOpenContentTbl must stay below 16.
		openedMainContentTbl = new bool[16];
		openedSubContentTbl = new bool[16];
		for(int i = 0 ; i < (int)GameData.SEQ_TUTORIAL_CONTENT.MAX; ++i )
		{
			openedMainContentTbl[i] = false;
			openedSubContentTbl[i] = false;
		}

		int maxStep = (int)GameData.TUTORIAL_STEP.MAX;
		int playerTutorialStep = playerBasic.tutorialStep;
		// Opens the content tied to every step from 0 through the player's tutorialStep, capped
		// below TUTORIAL_STEP.MAX. Example: tutorialStep 2 opens the contents for steps 0, 1 and 2
		// in both tables.
		for( int j = 0; j < maxStep && j <= playerTutorialStep; ++j )
		{
			int idx = (int)GameData.tutorialStepOpenContentTbl[j];
			openedMainContentTbl[idx] = true;
			openedSubContentTbl[idx] = true;
		}
	}

	/// <summary>
	/// contentが解放されているか確認
	/// </summary>
	public bool GetIsOpenContent(GameData.SEQ_TUTORIAL_CONTENT _content)
	{
		UserStatus us = UserStatus.GetInstance();
		int maxStep = (int)GameData.TUTORIAL_STEP.MAX;
		int playerTutorialStep = us.playerBasic.tutorialStep;
		for( int j = 0; j < maxStep && j <= playerTutorialStep; ++j )
		{
			if( GameData.tutorialStepOpenContentTbl[j] == _content)
				return true;
		}

		return false;
	}

	public int GetTotalTrainGainExp(CardData.ATTRIBUTE baseAttr, List<CardData> cds)
	{
		// Each card gives trainExp plus (level − 1) × levelRate. Cards sharing the base attribute
		// are scaled by attrRate rounded to four decimals, with the result truncated by integer
		// division. Example: trainExp 100, level 3 and levelRate 20 give 140; attrRate 1.5 makes
		// this 140 × 15000 / 10000 = 210.
		int expSum = 0;

		if (null == cds) {
				return 0;
		}

		GameData.Train train = UserStatus.GetInstance ().gameTrain;

		for (int i = 0; i < cds.Count; ++i) {
			if (baseAttr == cds [i].attr) {
				expSum += (cds [i].trainExp + (cds [i].level - 1) * train.levelRate) * Mathf.RoundToInt (train.attrRate * 10000) / 10000;;
			} else {
				expSum += cds [i].trainExp + (cds [i].level - 1) * train.levelRate;
			}
		}
		return expSum;
	}

	/// <summary>
	/// Returns the first friend whose id matches, or null for a null list or no match.
	/// </summary>
	PlayerData.Friend _GetFriendDataById(List<PlayerData.Friend> friends , int fid)
	{
		if (null == friends) {
			return null;
		}

		for(int i=0, nbFri=friends.Count; i < nbFri; ++i){
			if (friends[i].id == fid ){
				return friends[i];
			}
		}

		return null;
	}
	public PlayerData.Friend GetFriendDataById(int fid)
	{
		return _GetFriendDataById(playerFriends, fid);
	}
	public PlayerData.Friend GetGhostDataById(int fid)
	{
		return _GetFriendDataById(playerGhosts, fid);
	}
	public PlayerData.Friend GetFriendDataFromSearchedResultById(int fid)
	{
		return _GetFriendDataById(findFriends, fid);
	}

	#region AUTO PLAY
	
	bool mAutoPlay = false;
	
	public void setAutoPlay(bool on){
		mAutoPlay = on;	
	}
	
	public bool AutoPlay {
		get{ return mAutoPlay;}
	}
	
	#endregion

	/// <summary>
	/// Both start at -999 until a gacha start target is assigned.
	/// </summary>
	public int mGachaStartId = -999;
	public int mGachaStartWeaponId = -999;

#endregion

}
