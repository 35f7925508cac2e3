/*
 * Holds the client-side models for a player's account, stamina, home screen, friends, missions,
 * login bonuses, presents and equipment presets, each built from a matching server response
 * object. The conversion is done by constructors or by static list converters that walk the server
 * arrays. Most server time values are divided by 1000 when they are copied in. Several computed
 * properties do not use only their own fields: they read the shared UserStatus singleton, the
 * GameData.playerRank table or GameSvDef constants. Those must be loaded before the properties are
 * read.
 */
using System;
using System.Collections.Generic;
using Dorbetor;
using UnityEngine;
using IEnumerator = System.Collections.IEnumerator;

/// <summary>ユーザーデータクラス </summary>
public class PlayerData
{
	public static bool DispGachaMessage = true;
	
	/// <summary>プレイヤー基本情報 </summary>
	public class Basic
	{
		public string searchId;
		public string mail;
		public int tutorialStep;
		public int keyMissionStep;
		public int clearSingleDungeon;
		public int serverTime;
		public long now()
		{
			return TimeManager.now();
		}
	}
	
	/// <summary>引継ぎ情報</summary>
	public class TakeOverInfo
	{
		public string id;
		/// <summary>引継ぎの期限</summary>
		public long limitTime;
	}
	
	/// <summary> 引継ぎ元プレイヤー情報 </summary>
	public class TakeOverAccount
	{
		public string name;
		public int lv;
	}
	
	/// <summary>プレイヤー情報。</summary>
	public class State
	{
		public State () {}
		
		/// <summary>
		/// Copies one server state snapshot field by field. Both time values are divided by 1000 on
		/// the way in. Each server int flag becomes true for any nonzero value.
		/// </summary>
		public State (
				SSvPlayerState	_data
				)
		{
			level = _data.level;
			exp = _data.exp;
			stpVal = _data.stp_val;
			stpTime = _data.stp_time / 1000L;
			money = _data.money;
			cp = _data.cp;
			gachaPoint = _data.gacha_point;
			wareHouseSize = _data.ware_house_size;
			equipMax = _data.equip_max;
			nbFriend = _data.friend_num;
			friendMax = _data.friend_max;
			boostTime = _data.boost_time / 1000L;
			boostTitle = _data.boost_title;
			isEventChange = (_data.is_ev_change != 0) ? true : false;
			isEventReward = (_data.is_ev_reward != 0) ? true : false;
			singleStartingWid = _data.current_single_world_id;
		}
		
		public int singleStartingWid;
		public int	level;
		public int	exp;
		public int	stpVal;
		public long	stpTime;
		public int	money;
		public int	cp;
		public int	gachaPoint;
		public int	wareHouseSize;
		public int  nbFriend;
		public int friendMax;
		public int  equipMax;
		public long boostTime;
		public string boostTitle;
		public bool isEventChange;
		public bool isEventReward;
		
		/// <summary>
		/// The level caps come from GameData.playerRank keyed by the current level. If the level is
		/// missing, an error is logged and a fixed fallback is returned instead of throwing, so the
		/// UI keeps working with placeholder limits.
		/// </summary>
		public int expMax {
			get{ 
				if(GameData.playerRank.ContainsKey(level)) return GameData.playerRank[level].exp;
				Log.e("invalid player LV");
				return 1000000;
			}
		}
		public int costMax {
			get { 
				if(GameData.playerRank.ContainsKey(level)) return GameData.playerRank[level].cost;
				Log.e("invalid player LV");
				return 10;
			}
		}
		public int baseHp {
			get { 
				if(GameData.playerRank.ContainsKey(level)) return GameData.playerRank[level].hp;
				Log.e("invalid player LV");
				return 10;
			}
		}
		public int stpMax {
			get { 
				if(GameData.playerRank.ContainsKey(level)) return GameData.playerRank[level].stp;
				Log.e("invalid player LV");
				return 10;
			}
		}
		/// <summary>
		/// Returns the same GameSvDef constant as stpHealSecInt, typed as long so it can divide the
		/// long elapsed time in stpNow without a cast.
		/// </summary>
		public long stpHealSec {
			get{ return GameSvDef.StpHealSec;}
		}
		public int stpHealSecInt {
			get{ return GameSvDef.StpHealSec;}
		}
		/// <summary>
		/// Reads the UserStatus singleton's playerState, not this instance. A full or over-full
		/// stamina value is returned as is. Otherwise the result is the number of whole heal
		/// periods elapsed since stpTime, clamped to stpMax. For example, with 950 seconds elapsed,
		/// a 300 second heal period and stpMax 20, heal is 950/300 = 3.
		/// </summary>
		public int stpNow {
			get{

				if(Singleton<UserStatus>.GetInstance().playerState.stpMax <= Singleton<UserStatus>.GetInstance().playerState.stpVal){
					return	Singleton<UserStatus>.GetInstance().playerState.stpVal;
				}
				long elap = Utility.GetElapSec(Singleton<UserStatus>.GetInstance().playerState.stpTime);
				int heal = (int)(elap / Singleton<UserStatus>.GetInstance().playerState.stpHealSec);
				if(Singleton<UserStatus>.GetInstance().playerState.stpMax < heal){
					heal = Singleton<UserStatus>.GetInstance().playerState.stpMax;
				}
				return heal;
			}
		}
		/// <summary>
		/// Starts at 1.0 so that a zero stpMax yields a full gauge instead of a division by zero.
		/// The ratio is clamped to 1.0, because stpNow can return a stored value above the cap.
		/// </summary>
		public float stpRate {
			get{
				float stpRate = 1.0f;
				if(0 < Singleton<UserStatus>.GetInstance().playerState.stpMax){
					stpRate = (float)stpNow / (float)stpMax;
					if(1.0f < stpRate) stpRate = 1.0f;
				}
				return stpRate;
			}
		}
		/// <summary>
		/// Caps stpNow at stpMax, so a stored stamina above the cap is never reported as usable
		/// beyond the maximum.
		/// </summary>
		public int stpUse {
			get{ 
				if (stpNow > stpMax)
					return stpMax;
				return stpNow;
			}
		}
		
		/// <summary>
		/// ウエアハウス(手持ち上限アップ)
		/// を追加で拡張できるのか。
		/// サーバーから取得した上限に達していなければ(手持ちアップ枠がまだ余っていれば)
		/// trueを返す
		/// </summary>
		/// <returns>ウエアハウスは、まだ上限まで拡張できる枠が余っているのならtrue</returns>
		public bool IsWarehouseStillExpandable() {
			// Compares against the global cap held in the singleton's playerHomePub, which comes
			// from GameSvDef.CardLimitMax.
			return this.wareHouseSize <Singleton<UserStatus>.GetInstance().playerHomePub.wareHouseMaxSize;
		}
		
		
		/// <summary>
		/// ウエアハウスが拡張できる枠がいくつ残っているか
		/// </summary>
		/// <returns>拡張できる回数</returns>
		public int nofWarehouseExpansionRemaining {
			get
			{
				// Counts whole expansion steps left. For example, a cap of 500, a current size of
				// 400 and a step of 50 give 100/50 = 2. A size at or above the cap returns 0
				// before the division, so a negative count is never produced.
				int remainingStorageSize = Singleton<UserStatus>.GetInstance().playerHomePub.wareHouseMaxSize - this.wareHouseSize;
				if (remainingStorageSize <= 0) {
					return 0;
				}
				return remainingStorageSize / Singleton<UserStatus>.GetInstance().playerHomePub.wareHouseExtSize;
			}
		}


	}
	
	/// <summary>どのゲーム通貨が使われたかを表す
	/// </summary>
	public class CpTicketResponse<T>
	{
		/// <summary>リクエストを行った結果の値</summary>
		public T value;
		
		/// <summary>価格の通貨種類</summary>
		public int costStdId;
		/// <summary>使われた金額</summary>
		public int costValue;
	}


	
	/// <summary>プレイヤーキャラ情報 </summary>
	public class Actor
	{
		public static class GENDER { public const int MALE = 0; }	// gender の値
		public long	id;
		public int  userId;
		public string name;
		public int	gender;
		public int  weaponStdId;
		public int  hairStyle;
		public int  hairColor;
		public int	faceStyle;
		public int  skinColor;
		public int  eyeColor;

        /// <summary>
        /// Icon file names are built from the weapon standard id, the same "card_s_"/"card_l_"
        /// naming scheme used throughout this file.
        /// </summary>
        public string iconS { get { return "card_s_" + weaponStdId; } }
        public string iconL { get { return "card_l_" + weaponStdId; } }

		/// <summary>PlayerDataに直接代入
		/// .NET3.5のEntityFramework扱いたくないのでメソッドにしてます</summary>
		public static PlayerData.Actor ssvActorConv( SSvActor ssv_actor )
		{
			return new PlayerData.Actor(){
				id         = ssv_actor.id         ,
				userId     = ssv_actor.user_id	  ,
				name       = ssv_actor.name       ,
				gender     = ssv_actor.gender     ,
				weaponStdId= ssv_actor.weapon_stdid,
				hairStyle  = ssv_actor.hair_style ,
				hairColor  = ssv_actor.hair_color ,
				faceStyle  = ssv_actor.face_style ,
				skinColor  = ssv_actor.skin_color ,
				eyeColor   = ssv_actor.eye_color
			};
		}
	}
	
	/// <summary>プレイヤーキャラ詳細情報 </summary>
	public class ActorDetail
	{
		public long	id;
		public int  weaponStdId;
		public string name;
		public int  atk;
		public int  def;
		public int  matk;
		public int  mdef;

		public ActorDetail() {}
		public ActorDetail( SSvActorDetail _data )
		{
			id          = _data.id;
			weaponStdId = _data.weapon_stdid;
			name        = _data.name;
			atk         = _data.atk;
			def         = _data.def;
			matk        = _data.matk;
			mdef        = _data.mdef;
		}

        public string iconS { get { return "card_s_" + weaponStdId; } }
        public string iconL { get { return "card_l_" + weaponStdId; } }
	}
	
	/// <summary>装備編成用アクションデータ複合 </summary>
	public class ActionEquip
	{
		public List<CardData>				c;
		public List<PlayerData.EquipItem>	i;
	}
	
	/// <summary>装備アイテム </summary>
	public class EquipItem
	{ 
		public int id;
		public int num;
		
		/// <summary>PlayerDataに直接代入
		/// .NET3.5のEntityFramework扱いたくないのでメソッドにしてます</summary>
		public static List<EquipItem> ssvDeckItemDataConv( SSvDeckItem[] deck_item )
		{
			List<EquipItem> list = new List<EquipItem>();
			for(int i=0; i<deck_item.Length; ++i)
			{
				EquipItem item = new EquipItem();
				item.id  = deck_item[i].id;
				item.num = deck_item[i].num;
				list.Add(item);
			}
			return list;
		}
		
		public string fileIconS { get { return "card_s_"+id; } }
		public string fileIconM { get { return "card_m_"+id; } }
		public string fileIconL { get { return "card_l_"+id; } }
	}
	
	/// <summary>ホーム画面：ワールド情報</summary>
	public class Home
	{
		public string wsName;
		public int wsStdId;
		public CardData.ATTRIBUTE wsAttr;
	}
	
	/// <summary>ホーム画面：各画面に飛んだ時に取るデータ</summary>
	public class HomeBatch
	{
		public int nbPresent;
		public int nbMessage;
		public bool isGacha;
		public bool isFrined;
		public bool isMission; 
		public long lastBbsTime;
		public bool isUrgent;
		public long reloadTime;

		public HomeBatch() {}
		/// <summary>
		/// Any positive count turns isGacha, isFrined and isMission on. isUrgent instead uses a
		/// nonzero test, so a negative server value turns isUrgent on but leaves the other three
		/// off.
		/// </summary>
		public HomeBatch( SSvHomeBadge _data ) {
			nbPresent    = _data.nb_present;
			nbMessage    = _data.nb_message;
			isGacha      = (_data.is_gacha > 0)? true: false;
			isFrined     = (_data.is_frined > 0)? true: false;
			isMission    = (_data.is_mission > 0)? true: false;
			lastBbsTime  = _data.last_bbs_time;
			isUrgent     = (_data.is_urgent == 0)? false: true;
			reloadTime   = _data.reload_time;
		}
	}
	
	/// <summary>ホーム画面告知情報 </summary>
	public class PubInfo
	{
		public long	from;
		public long to;
		public string name;
		public GameData.BANNER_ACTION action;
		public string actionValue;

		public PubInfo( SSvPlayerDataPubInfo	src )
		{
			from 		= src.from;
			to 			= src.to;
			name 		= src.name;
			// The server's integer is cast straight to BANNER_ACTION. A value outside the enum is
			// kept as an unnamed enum value, not rejected.
			action 		= (GameData.BANNER_ACTION)src.action;
			actionValue = src.action_value;
		}
	}
	
	/// <summary>ホーム画面パブ情報 </summary>
	public class HomePub
	{
		public List<PubInfo>			infoList = new List<PubInfo>();
		public List<GameData.HomeBanner> banner = new List<GameData.HomeBanner>();
		public List<GameData.HomeBalloon> balloon = new List<GameData.HomeBalloon>();
		
		/// <summary>
		/// Each of the three server lists is optional. A null list is skipped, so the matching
		/// field stays an empty list, not null.
		/// </summary>
		public HomePub( SSvPlayerState	state )
		{
			if(state.info_list != null){
				foreach(SSvPlayerDataPubInfo it in state.info_list){
					this.infoList.Add( new PubInfo(it) );
				}
			}
			if(state.banner != null){
				foreach(SSvGameDataHomeBanner it in state.banner){
					this.banner.Add( new GameData.HomeBanner(it) );
				}
			}
			if(state.balloon != null){
				foreach(SSvHomeBalloon it in state.balloon){
					this.balloon.Add( new GameData.HomeBalloon(it) );
				}
			}
		}
		
		public HomePub() {}
        
		public int cureStpCp{
			// Each CP price is looked up from CpImmediate with a fixed key. The keys differ per
			// property, so changing one changes which price that button shows.
			get{return CpImmediate.get(10);}
		}
		public int addonStoneCp {
			get { return CpImmediate.get(30); }
		}
		public int extCardStockCp{
			get{return CpImmediate.get(40);}
		}
		public int elixirCp {
			get { return CpImmediate.get(20); }
		}
		public int spiritCp {
			get { return CpImmediate.get(50); }
		}
		
		public int charaCreationCp{
			get{return CpImmediate.get(70);}
		}
	
		public int friendSlotCp {
			get { return CpImmediate.get(80); }
		}
		public int boxKeyCp {
			get { return CpImmediate.get(90); }
		}
		
		public int editCharaFlora {
			get { return GameSvDef.CharaEditFlora; }
		}
		/// <summary>
		/// Both warehouse limits come from GameSvDef constants rather than server state.
		/// State.IsWarehouseStillExpandable and nofWarehouseExpansionRemaining depend on these
		/// values.
		/// </summary>
		public int wareHouseMaxSize {
			get { return GameSvDef.CardLimitMax; }
		}
		public int wareHouseExtSize {
			get { return GameSvDef.CardLimitAdd; }
		}
		public int friendMaxSize {
			get { return GameSvDef.FriendLimitMax; }
		}
		public int friendExtSize {
			get { return GameSvDef.FriendLimitAdd; }
		}
		public string urlGachaRate {
			// The rate page address is Http.base_url plus a fixed relative path, so it follows
			// whatever base URL the HTTP layer is using.
			get { return (Http.base_url + "arpg/gacha_rate"); }
		}
	}
	/// <summary>ポップアップ表示したい事項があれば、もたせてくる。 </summary>
	public class HomePopup
	{
		/// <summary>ポップアップ表示せよとの指示 </summary>
		public enum ACT
		{
			/// <summary>なにもない </summary>
			NO = 0,
			/// <summary>参加のポップアップ表示 </summary>
			JOIN,
			/// <summary>チケットのポップアップ表示</summary>
			TICKET,
			/// <summary>
			/// MAX is an end marker after the real actions, not an action of its own.
			/// </summary>
			MAX,
		}
		
		public ACT action;
		public string actorName;
		public string questName;
		public long  userId;
		public long  ticketId;
		public int dungeonStdId;
		public int reloadTime;
		public DungeonData.Bonus bonus;
		public int towerLv;
		public int requiredStp;
		
		public HomePopup() {}
		
		/// <summary>内容を複製する。 </summary>
		public HomePopup( PlayerData.HomePopup _src )
		{
			if(_src == null)return;
			this.action       = _src.action;
			this.actorName    = _src.actorName;
			this.questName    = _src.questName;
			this.userId       = _src.userId;
			this.ticketId     = _src.ticketId;	
			this.dungeonStdId = _src.dungeonStdId;
			this.reloadTime   = _src.reloadTime;
			this.bonus        = new DungeonData.Bonus( _src.bonus );
			this.towerLv	  = _src.towerLv;
			this.requiredStp  = _src.requiredStp;
		}
		
		/// <summary>マッチング引数クラスを使って、ポップアップデータを作る </summary>
		public HomePopup( MatchingFindCurrentStatusResponse _src )
		{
			if(_src == null)return;
			// An open room maps to JOIN and a closed one to TICKET. A zero room id or dungeon id
			// then overrides either choice with NO, so a popup is never shown for an empty match.
			// The room id is stored in ticketId.
			this.action       = (ACT)(_src.is_open != 0 ?(int)ACT.JOIN :(int)ACT.TICKET);
			if(_src.room_id == 0 || _src.dungeon_id == 0)
			{
				this.action   = ACT.NO;
			}
			this.actorName    = _src.actor_name;
			this.questName    = _src.quest_name;
			this.userId       = _src.user_id;
			this.ticketId     = _src.room_id;	
			this.dungeonStdId = _src.dungeon_id;
			this.reloadTime   = _src.reload_time;
			this.bonus        = new DungeonData.Bonus( _src.bonus );
			this.towerLv	  = _src.tower_lv;
			this.requiredStp  = _src.stp;
		}
	}
	
	/// <summary>ホームチャットポップアップ情報 </summary>
	public class ChatPopup
	{
		public long	tid;
		public long	time;
		public string msg;
		public long reloadTime;	//秒単位
		
		public ChatPopup() {}
		/// <summary>
		/// Field-by-field copy of another popup. The argument must not be null.
		/// </summary>
		public ChatPopup( ChatPopup _dat )
		{
			tid    = _dat.tid;
			time   = _dat.time;
			msg    = _dat.msg;
			reloadTime = _dat.reloadTime;
		}
		public ChatPopup( SSvChatNewMessage ssv )
		{
			tid    = ssv.threadId;
			time   = ssv.time;
			msg    = ssv.message;
			// The server sends reloadTime in thousandths. Dividing by 1000 gives the seconds noted
			// on the field.
			reloadTime = ssv.reloadTime/1000;
		}
	}

	/// <summary>工房の種類 (playerFactories の添字) </summary>
	public enum FactoryType { CHEMIST = 0, MAG = 1 }

	/// <summary>工房データ </summary>
	public class Factory
	{
		public int type;
		public int lv;
		public bool canUpGrade;
		public string createName;
		public int createNum;
		public long createEndTime;
		public GameData.RecipeData upGradeRecipe;
		public int stdId;
		
		public Factory() {}
		public Factory( SSvPlayerDataFactory src )
		{
			type = src.type;
			lv = src.lv;
			// A nonzero flag allows upgrading. createEndTime is divided by 1000 like the other
			// server times. The upgrade recipe is always constructed, even when canUpGrade is
			// false.
			canUpGrade = (src.can_up_grade != 0)? true: false;
			createName = src.create_name;
			createNum= src.create_num;
			createEndTime = src.create_end_time / 1000L;
			upGradeRecipe = new GameData.RecipeData( src.up_grade_recipe );
			stdId = src.std_id;
		}
		
		public string fileCreateIcon {
			get{ return "card_s_"+stdId; }
		}
	}
	
	/// <summary>制作完了の内訳 </summary>
	public class CompleteFactory
	{
		public PlayerData.Factory factory;
		public GameData.Reward reward;
		
		public CompleteFactory( SSvPlayerDataCompleteFactory src )
		{
			// Wraps the finished factory and its reward, converting both from their server forms
			// with their own constructors.
			factory = new PlayerData.Factory( src.factory );
			reward  = new GameData.Reward( src.reward );
		}
	}
	
	/// <summary>フレンド情報 </summary>
	public class Friend
	{
		public int id;
		public int actorScore;
		public string	name;
		public int	level;
		public string message;
		public FRIEND_STAT	stat;
		public long	time;
		public int iconStdId;
		
		public Friend() {}
		public Friend( SSvFriendData _data )
		{
			id = _data.id;
			actorScore = _data.actor_score;
			name = _data.name;
			level = _data.level;
			message = _data.message;
			// The server's integer status is cast directly to FRIEND_STAT, so its numbering must
			// match the enum values below.
			stat = ( FRIEND_STAT )_data.stat;
			// 協力メッセージ日時：使用の際はDateTime変換後使用すること
			// （メッセージをソートしたい為long型で）
			time = ( _data.time / 1000L );
			iconStdId = _data.icon_stdid;
		}
		
		public string iconS {
			get{ return "card_s_"+iconStdId; }
		}
		
		/// <summary>PlayerDataに直接代入
		/// .NET3.5のEntityFramework扱いたくないのでメソッドにしてます</summary>
		public static List<PlayerData.Friend> conv( SSvFriendData[] datas )
		{
			List<PlayerData.Friend> friends = new List<PlayerData.Friend>();
			if ( datas == null )
			{
				return friends;
			}
			for ( int i=0; i < datas.Length; i++ )
			{
				friends.Add( new Friend( datas[i] ) );
			}
			return friends;
		}
		/// <summary>ログイン文言を返すよ
		/// 状態は○分前、○時間前……とか、どのくらい前かだっ!!
		/// </summary>
		public string UserLoginStr( string textResName = "FriendGroupLastLoginTime" ){
			TextResourceManager	tex = Singleton<TextResourceManager>.GetInstance();
			// The threshold is parsed from a text resource, so a non-numeric entry makes int.Parse
			// throw. Below the threshold the "now" text is returned. Above it, the elapsed time
			// string replaces "[time]" in the chosen template.
			int	fourHourSec = int.Parse(tex.GetTextOrg("FriendGroupLastLoginNowSec"));
			if(fourHourSec < Utility.GetElapSec(this.time))
			{
				string unitTime;
				Utility.GetElapTime( this.time, out unitTime );
				return tex.GetText( textResName, true ).Replace("[time]",unitTime);
			}
			return tex.GetText("FriendGroupLastLoginNow", true);
		}

		
		
		/// <summary>フレンドリクエストの結果に応じたCommonWindowをだす。
		/// </summary>
		/// <returns>共通ウインドウにコールバックが設定されている場合はtrue。</returns>
		public bool CwAlertAfterFriendRequest( OrderData.FRIEND_RESULT rslt,CommonWindow.CallBack commonWinCb)
		{
			UserStatus			sin		= Singleton<UserStatus>.GetInstance();
			CommonWindow		com		= MonoSingleton<CommonWindow>.GetInstance();
			switch(rslt)
			{
				case OrderData.FRIEND_RESULT.SUCCESS:
					{
						this.stat		= PlayerData.FRIEND_STAT.REQUEST;
						com.Open("FriendCnfRequest",commonWinCb,null);
					}return true;
				case OrderData.FRIEND_RESULT.REQUESTED:
					{
						this.stat		= PlayerData.FRIEND_STAT.REQUEST;
						com.Open("FriendReqErrRequested",commonWinCb,null);
						com.SetBodyStr	(this.name + com.GetBodyStr()	);
					}return true;
				case OrderData.FRIEND_RESULT.ALREADY:
					{
						this.stat		= PlayerData.FRIEND_STAT.FRIEND;
						com.Open("FriendReqErrAlready",commonWinCb,null);
						com.SetBodyStr	(this.name + com.GetBodyStr()	);
					}return true;
				case OrderData.FRIEND_RESULT.ACCEPT:
					{
						this.stat		= PlayerData.FRIEND_STAT.FRIEND;
						com.Open("FriendReqErrApproval",commonWinCb,null);
						com.SetBodyStr	(this.name + com.GetBodyStr()	);
					}return true;
				case OrderData.FRIEND_RESULT.OVER:
					{
						com.Open("FriendReqErrOver",null,null);
					}break;
				default:
					{
						com.Open("FriendReqErrOther",null,null);
					}break;
			}
			return false;
		}
		//時刻が新しい方が上
		public long sortTime{ 		get { return -time;} }
		public int sortActorScore{	get { return -actorScore;} }
		//一歩進んでいるほど上に(ステータス的に)
		public int sortStat { 		get { return -((int)stat);}}
	}
	
	/// <summary>拠点メンバー </summary>
	public class GhostPlayers
	{
		public string			ghostPtMsg;
		public List<PlayerData.Friend>		players = new List<PlayerData.Friend>();
		
		public GhostPlayers() {}
		public GhostPlayers( SSvPlayerGhost _data )
		{
			// Converts each server player into a Friend in order. The players array is read
			// without a null check.
			for(int i=0; i<_data.players.Length; ++i){
				players.Add( new PlayerData.Friend( _data.players[i]) );
			}
			ghostPtMsg = _data.ghost_pt_msg;
		}
	}
	
	/// <summary>フレンド詳細情報 </summary>
	public class Detail
	{
		public int id;
		public string searchId;
		public string name;
		public int level;
		public int costMax;
		public int baseHp;
		public string message;
		public long	lastLoginTime;
		
		public string actorName;
		public int actorCost;
		public int actorScore;
		public int actorPhysicAtk;
		public int actorMagicAtk;
		public int actorPhysicDef;
		public int actorMagicDef;
		public PlayerData.FRIEND_STAT		actorStat;
		
		public CardData weapon;
		public CardData armor;
		public CardData helmet;
		public CardData amulet;
		public CardData ring;
		
		public int pickupId;
		public int pickupCategory;
		public string pickupMes;
		public string pickupBorder;
		

		public string lastLoginTimeStr {
			get{ 
				string ret = string.Empty;
				// The elapsed time string for the last login comes from Utility.GetElapTime. It
				// starts as an empty string in case that call leaves it unchanged.
				Utility.GetElapTime( lastLoginTime, out ret );
				return ret; 
			}
		}
		public string actorIconL {
			get{ return "card_l_"+iconStdId; }
		}
		public string actorIconM {
			get{ return "card_m_"+iconStdId; }
		}
		public string actorIconS {
			get{ return "card_s_"+iconStdId; }
		}
		public int iconStdId {
			// The actor icon follows the equipped weapon's standard id. With no weapon it falls
			// back to 0, so the icon names become "card_l_0" and so on.
			get{ if(this.weapon != null) return this.weapon.stdId; return 0; }
		}
	}
	
	/// <summary>フレンド検索リクエストタイプ </summary>
	public enum FRIEND_SEARCH_TYPE
	{
		NO	=	0	,
		NAME	,
		LEVEL	,
		ID	,
		RECOMMEND	,
		MAX			,
	}
	
	/// <summary>フレンドステータス種別 </summary>
	public enum FRIEND_STAT
	{
		/// <summary>
		/// USER is declared first but carries value 5. MAX is 6, one past the highest value, so any
		/// range check must use the numbers, not the declaration order.
		/// </summary>
		USER	=	5	,	//自分
		NO		=	0	,
		ACCEPT	=	1	,	//受け入れ
		REQUEST	=	2	,	//申請
		FRIEND	=	3	,	//フレンド
		NPC		=	4	,	//ＮＰＣ
		MAX		=	6	,
	}
	
	//=============================================================
	/// <summary>ミッション参照情報 </summary>
	public class Mission
	{
		public int id;
		public long uniq;
		public int priority;
		public bool isDaily;
		public string fileIconS;
		public long time;
		public GameData.MISSION_STAT stat;
		public string title;
		public int achieveNum;
		public int achieveMax;
		public string info;
		public string client;
		public string message;
		public string clearMes;
		public string clearBtn;
		public GameData.SEQ_TUTORIAL_CONTENT open;
		public List<GameData.RewardView> reward_list;
		public string				reward_txt = string.Empty;
		public int rewardStdId;
		public int key_mission_step;
		public int act;
		public string act_value;
		public string act_title;
		
		
		public Mission( SSvPlayerDataMission src )
		{
			id = src.id;
			uniq = src.uniq;
			priority = src.priority;
			isDaily = (src.is_daily != 0)? true: false;
			fileIconS = src.file_icon_s;
			time = src.time / 1000L;
			// Any nonzero clear flag gives CLEAR. Everything else starts as ACT; this constructor
			// never sets any other status.
			if(src.is_clear != 0){
				stat = GameData.MISSION_STAT.CLEAR;
			}else{
				stat = GameData.MISSION_STAT.ACT;
			}
			title = src.title;
			achieveNum = src.achieve_num;
			achieveMax = src.achieve_max;
			info = src.info;
			client = src.client;
			message = src.message;
			clearMes = src.clear_mes;
			clearBtn = src.clear_btn;
			open = (GameData.SEQ_TUTORIAL_CONTENT)src.open;
			
			//報酬は半角空けで並べ、通常2個ずつ改行する
			//報酬が4個を超える時は3個ずつ改行する
			int count = 2;
			if (src.reward.Length > 4) {
				count = 3;	//改行
			}
			
			this.reward_list = new List<GameData.RewardView>();
			for(int i = 0; i < src.reward.Length; i++) {
				SSvRewardView reward = src.reward[i];
				
				this.reward_list.Add( new GameData.RewardView( reward ) );
				// Keeps the id of the first reward whose id is nonzero. That id drives iconFile.
				if( this.rewardStdId == 0 ){
					this.rewardStdId = reward.id;
				}
			
				// A newline is written before every count-th reward except the first. A space is
				// written before every other reward. The start of each line therefore gets
				// neither.
				if(i != 0 && i % count == 0)
				{
					//改行
					this.reward_txt += "\n";//改行
				}
				if(i % count != 0)
				{
					//改行直後以外は半角で報酬を分ける
					this.reward_txt += " ";
				}
				
				// A single item shows just its name. Quantities of two or more are filled into one
				// of two text templates through the "[num]" and "[item]" placeholders. The status
				// template is used for type 2 and for one specific type 1 id.
				if(reward.num < 2) {
					this.reward_txt += reward.name;
				} else if ( reward.type == 2 ||  ( reward.type == 1 && reward.id == 10000 ) ) {
					this.reward_txt += Singleton<TextResourceManager>.GetInstance().GetText("Server.MissionRewardStatus", false).Replace("[num]", reward.num.ToString()).Replace("[item]", reward.name);
				}else{
					this.reward_txt += Singleton<TextResourceManager>.GetInstance().GetText("Server.MissionRewardItem", false).Replace("[num]", reward.num.ToString()).Replace("[item]", reward.name);
				}
            }
			
			key_mission_step = src.key_mission_step;
			act = src.act;
			act_value = src.act_value;
			act_title = src.act_title;
		}
		
		public string iconFile { get { return "card_s_"+rewardStdId; } }
		
		public int sortId { get{ return id; } }
		public int sortPriority { get{ return priority; } }
		/// <summary>
		/// Missions in NEW_ANIM get 0 and all others 1, so an ascending sort shows newly animated
		/// missions first.
		/// </summary>
		public int sortState { get{ return (stat == GameData.MISSION_STAT.NEW_ANIM)?0 :1; } }
		
		/// <summary>
		/// キーミッションか否か。
		/// UI的に個別表示するので、専用のフラグを用意。
		/// </summary>
		/// <value><c>true</c> if is key mission; otherwise, <c>false</c>.</value>
		public bool isKeyMission { get {
				return (key_mission_step > 0);
			}
		}
	}
	
	/// <summary>ミッション受注結果で貰った情報(報酬、NEWになっているミッション情報)</summary>
	public class AcceptMissionResponse
	{
		public List<PlayerData.Mission> mission;
		public List<GameData.Reward> reward;
		
		public AcceptMissionResponse() {}
		
		/// <summary>SV情報を直接持ってくる
		/// classを構造体並みに考え1引数生成API</summary>
		public AcceptMissionResponse( SSvPlayerDataAcceptMissionResponse src )
		{
			mission = new List<PlayerData.Mission>();
			foreach ( SSvPlayerDataMission box in src.mission ){
				mission.Add( new PlayerData.Mission( box ) );
			}
			reward = new List<GameData.Reward>();
			foreach ( SSvRewardData w in src.reward ){
				reward.Add( new GameData.Reward( w ) );
			}
		}
	}
	
	/// <summary>冒険選択肢構造体 </summary>
	public class StoryView
	{
		public string name;
		public int type;
		public int stdId;
		public string url;
		public List<StoryView>	views = new List<StoryView>();

		public StoryView(){}
		/// <summary>
		/// Builds a three-level menu tree: top nodes hold middle nodes, middle nodes hold bottom
		/// nodes, and any level can hold leaves. Child nodes are added before leaves, so submenus
		/// appear ahead of direct choices. Null child arrays are skipped.
		/// </summary>
		public StoryView( SSvStoryTopNode node ){
			name = node.name;
			if ( node.node != null ) {
				for ( int i = 0; i < node.node.Length; i++ ) {
					views.Add( new StoryView( node.node[ i ] ) );
				}
			}
			if ( node.leaf != null ) {
				views.AddRange( Leaf2ViewList( node.leaf ) );
			}
		}
		
		private StoryView( SSvStoryMiddleNode node ){
			name = node.name;
			if ( node.node != null ) {
				for ( int i = 0; i < node.node.Length; i++ ) {
					views.Add( new StoryView( node.node[ i ] ) );
				}
			}
			if ( node.leaf != null ) {
				views.AddRange( Leaf2ViewList( node.leaf ) );
			}
		}
		
		/// <summary>
		/// Bottom nodes carry only leaves, which ends the recursion.
		/// </summary>
		private StoryView( SSvStoryBottomNode node ){
			name = node.name;
			if ( node.leaf != null ) {
				views.AddRange( Leaf2ViewList( node.leaf ) );
			}
		}
		
		/// <summary>メニュー階層下にさらにメニューがあるか調べる </summary>
		public bool hasSubOptions{
			// Leaves are built with an empty views list, so they report false here and act as
			// final choices.
			get{ return (this.views != null && 0 < this.views.Count); }
		}
		/// <summary>選択肢のリストを返却する </summary>
		public List<StoryView> SubOptions{ 
			get{ return this.views; }
		}
		
		/// <summary>PlayerDataに直接代入
		/// .NET3.5のEntityFramework扱いたくないのでメソッドにしてます</summary>
		private static List<StoryView> Leaf2ViewList( SSvStoryLeaf[] leaves )
		{
			// Each leaf becomes a childless StoryView carrying its type, standard id and url. A
			// null array returns an empty list.
			List<StoryView> votes = new List<StoryView>();
			if ( leaves == null ) {
				return votes;
			}
			for ( int i=0; i < leaves.Length; i++ ) {
				SSvStoryLeaf leaf = leaves[ i ];
				StoryView seq = new StoryView();
				seq.name = leaf.name;
				seq.type = leaf.type;
				seq.stdId = leaf.std_id;
				seq.url = leaf.url;
				votes.Add( seq );
			}
			return votes;
		}
	}
	
	/// <summary>ログインボーナス毎日ボーナス情報 </summary>
	public class LoginBonusItem
	{
		public int stdId;
		public bool isMark;
		public int num;

		public LoginBonusItem() {}
		public LoginBonusItem( SSvLoginBonusItem _data )
		{
			stdId = _data.stdid;
			isMark = (_data.is_mark > 0)? true: false;
			num = _data.num;
		}
	}
	
	/// <summary>ログインボーナス情報 </summary>
	public class LoginBonus
	{
		public int month;
		public int loginNum;
		public string message;
		public int rewardStdid;
		public int rewardNum;
		public List<LoginBonusItem> itemList;
		
		public LoginBonus() {}
		public LoginBonus( SSvLoginBonus _data )
		{
			month = _data.month;
			loginNum = _data.login_num;
			message = _data.message;
			rewardStdid = _data.reward_stdid;
			rewardNum = _data.reward_num;
			// The list is always null at this point in the constructor, so it is created fresh
			// here.
			if(null == itemList)
			{
				itemList = new List<LoginBonusItem>();
			}
			for ( int i=0; i < _data.item_list.Length; i++ )
			{
				itemList.Add( new LoginBonusItem( _data.item_list[i] ) );
			}
			// Pads the list with empty items up to 25 entries; with 18 server items, 7 blanks are
			// added. When there are 25 or more, cnt is zero or negative, so nothing is added and
			// nothing is removed.
			int cnt = 25 - itemList.Count;
			for(int i=0;i<cnt;i++)
			{
				itemList.Add(new LoginBonusItem(new SSvLoginBonusItem()));	//空データ追加
			}
		}
		
		public string rewardIconS {
			get{ 
				// Returns null unless both the reward id and count are positive, so callers can
				// hide the icon when there is no reward.
				if( 0 < rewardStdid && 0 < rewardNum )
					return "card_s_"+rewardStdid; 
				return null; 
			}
		}
	}
	
	/// <summary>連続ログインボーナス情報 </summary>
	public class LoginBonusSp
	{
		public int count;
		public string title;
		public string message;
		public string banner;
		public int rewardNum;
		public string rewardIconS;
		
		public LoginBonusSp() {}
		public LoginBonusSp( SSvLoginBonusSp _data )
		{
			count = _data.count;
			title = _data.title;
			message = _data.message;
			banner = _data.banner;
			// Unlike LoginBonus, the icon name is built unconditionally, even for a zero reward
			// id.
			rewardIconS = "card_s_"+_data.reward_stdid;
			rewardNum = _data.reward_num;
		}
	}
	
	/// <summary>プレゼントデータ構造体 </summary>
	public class PresentData
	{
		/// <summary>プレゼントのID</summary>
		private long mId;
		/// <summary>プレゼントの種類</summary>
		private int mType;
		/// <summary>プレゼントの標準ID</summary>
		private int mStdId;
		/// <summary>プレゼントの名前</summary>
		private string mItemName;
		/// <summary>プレゼントの説明文</summary>
		private string mDescription;
		/// <summary>プレゼントを受け取った時間</summary>
		private long mTime;
		/// <summary>プレゼント数量</summary>
		private int mNum;
		
		/// <summary>デフォルトコンストラクタ</summary>
		public PresentData(){}
		/// <summary>名前、説明、時間、種類を指定して作る</summary>
		public PresentData( string itemName, string description, int time, int _type )
		{
			mItemName		= itemName;
			mDescription	= description;
			mTime			= time;
			mType		= _type;
		}
		/// <summary>サーバーから送られてくるものを一つ一つ入れるデータ</summary>
		public PresentData( SSvPresentData _data )
		{
			mId				= _data.uid;
			mStdId			= _data.item_stdid;
			mItemName		= _data.item_name;
			mDescription 	= _data.description;
			mTime			= _data.time / 1000L;
			mNum			= _data.item_num;
			mType			= _data.type;
		}
		/// <summary>プレゼントアイテム名を取得する</summary>
		public string itemName{
			get{return mItemName;}
		}
		/// <summary>プレゼント数量を取得する</summary>
		public int itemNum{
			get{return mNum;}
		}
		/// <summary>プレゼントアイテムの説明を取得する</summary>
		public string description{
			get{return mDescription;}
		}
		/// <summary>プレゼントを受け取った時間を取得する</summary>
		public long time{
			get{return mTime;}
		}
		/// <summary>プレゼントのIDを取得する</summary>
		public long pid{
			get{return mId;}
		}
		/// <summary>StdIDがカードの範囲か
		/// true：forCard
		/// false;forIllust</summary>
		public bool isCard{ 
			get{
				// Both ends of the card range are inclusive.
				return( StdId.CARD_MIN <= mStdId && mStdId <= StdId.CARD_MAX );
			}
		}
		/// <summary>ファイルアイコンを返してくれるデータ</summary>
		public string iconS{
			get{ return "card_s_"+mStdId;}
		}
		/// <summary>プレゼントのStdIDを取得する</summary>
		public int stdId{
			get{return mStdId;}
		}
		/// <summary>アイテムタイプを返す</summary>
		public int type{
			get{return mType;}
		}
	}
	
	/// <summary>カード原本データ </summary>
	public class CardStock
	{
		public List<PlayerData.EquipedData>	equiped;
		public List<CardData>				card;
	}

	/// <summary> カードデータ構造体 </summary>
	public class EquipedData
	{
		/// <summary> SV情報を直接持ってくる </summary>
		public EquipedData( SSvEquipData ssv_eq )
		{
			actor_id = ssv_eq.actor_id;
			sid      = ssv_eq.sid;
			now      = ssv_eq.now;
			// Sheets are converted with EquipSetSheet.ssvEquipSetSheetConv, which reads the
			// array's Length, so the server sheet array must be present.
			sheet    = EquipSetSheet.ssvEquipSetSheetConv( ssv_eq.sheet );
		}

		/// <summary> 種類 </summary>
		public int sid {
			// sid and now are thin wrappers over the public _sid and _now fields. Writing either
			// field directly has the same effect as using the property.
			get {return _sid;}
			set {_sid = value;}
		}

		/// <summary> 選択している装備のIndex </summary>
		public int now {
			get{ return _now;}
			set {
				_now = value;
			}
		}

		/// <summary>現在の装備セットIndexを取得する</summary>
		/// <returns>現在の装備セットIndex</returns>
		public int getNow()
		{
			return _now;
		}
		
		public long		actor_id;
		public int 		_sid;		// 0:通常Preset / 1:ByActor Preset（戦闘不能時運用）
		public int		_now;
		public List<PlayerData.EquipSetSheet>	sheet;
		
		/// <summary> PlayerDataに直接代入 </summary>
		public static List<EquipedData> ssvEquipDataConv( SSvEquipData[] ssvEq_datas )
		{
			// A null server array yields an empty list rather than null.
			List<EquipedData> list = new List<EquipedData>();
			if ( ssvEq_datas != null ) {
				for ( int listCount = 0; listCount < ssvEq_datas.Length; listCount ++ ) {
					list.Add( new EquipedData( ssvEq_datas[ listCount ] ) );
				}
			}
			return list;
		}
	}
	
	/// <summary> 装備データ </summary>
	public class EquipSetSheet
	{
		/// <summary> 0:通常Preset / 1:ByActor Preset（戦闘不能時運用） </summary>
		public int sid;
		/// <summary> 装備武器 </summary>
		public List<long> eq;
		/// <summary> 装備アイテム </summary>
		public List<int> it;
		/// <summary> 装備未設定 </summary>
		public List<int> unset;
		
		/// <summary> コンストラクタ </summary>
		public EquipSetSheet()
		{
			eq = new List<long>();
			it = new List<int>();
			unset = new List<int>();
		}
		
		/// <summary>PlayerDataに直接代入</summary>
		public static List<PlayerData.EquipSetSheet> ssvEquipSetSheetConv(SSvEquipSetSheet[] ssv_sheets)
		{
			List<PlayerData.EquipSetSheet> list = new List<PlayerData.EquipSetSheet>();
			for(int i=0; i<ssv_sheets.Length; ++i)
			{
				PlayerData.EquipSetSheet item = new PlayerData.EquipSetSheet();
				item.sid = ssv_sheets[i].sid;
				// eq and it are optional per sheet. A null array leaves the list empty, since the
				// constructor already created it.
				if(ssv_sheets[i].eq != null)
				{
					item.eq.AddRange(ssv_sheets[i].eq);
				}
				if(ssv_sheets[i].it != null)
				{
					item.it.AddRange(ssv_sheets[i].it);
				}
				//NULLにきたら追加をキャンセルするように修正(過去の保存された仕様では値がないかもしれないため)
				if(ssv_sheets[i].unset != null)
				{
					// unset may be absent from older saved data, so null is skipped, leaving an
					// empty list.
					foreach(int v in ssv_sheets[i].unset)
					{
						item.unset.Add(v);
					}	
				}	
				list.Add(item);
			}
			return list;
		}
	}
	
	/// <summary>新キャラ獲得情報 </summary>
	public class NewActor
	{
		public PlayerData.Actor actor;
		public PlayerData.EquipedData equip;
		public List<GameData.Reward> reward;
	}
	
	/// <summary>プレイヤーレベルアップ情報 </summary>
	public class LvStatus
	{
		public int	lv;
		public int	exp;
		public int	stp;
		public int	cost;
		public int	hp;
		
		public LvStatus(){}
		/// <summary>
		/// Server rank fields map one to one. rank becomes lv, the same key GameData.playerRank is
		/// looked up by in State.
		/// </summary>
		public LvStatus( SSvPlayerRank	_data )
		{
			lv = _data.rank;
			exp= _data.exp;
			stp= _data.stp;
			cost= _data.cost;
			hp  = _data.hp;
		}
	}
	//=============================================================
}
