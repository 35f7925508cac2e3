/*
 * Turns server quest records into client objects for worlds, areas, dungeons and co-op
 * recruitments, and adds static helpers that map ids between these levels. Area and Dungeon both
 * check the player's level and equipped weapon, read through the UserStatus singleton, against
 * their recommended limits and report the first unmet condition's text. Dungeon also keeps a list
 * of timed notices whose end values are compared with TimeManager.now(). Its getExtInfo merges the
 * live notices with the remaining-time text from getRemainTime. DungeonJoin wraps a Dungeon built
 * from its own record and supplies a sort key for listing recruitments.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Quest {

	public class World
	{
		public int id = 0;			//!< ワールドID
		public string title;		//!< ワールド名称
		public string fileIcon;		//!< ワールドアイコンファイル
		public string fileMap;		//!< ワールド地図ファイル
		public int mapWidth = 0;	//!< ワールドマップ幅
		public int mapHeight = 0;	//!< ワールドマップ高さ

		//!< コンストラクタ
		public World() { }
		//!< コンストラクタ
		public World(SSvQuestWorld _data)
		{
			// Copies the server record one to one, with no conversion.
			this.id		  = _data.world_id;
			this.title	  = _data.title;
			this.fileIcon = _data.file_icon;
			this.fileMap  = _data.file_map;
			this.mapWidth = _data.width;
			this.mapHeight= _data.height;
		}
	}
	//----------------------------------------
	//----------------------------------------
	public class Area
	{
		public int		id		= 0;			//!< エリアID
		public int		worldId	= 0;			//!< ワールドID
		public string	title;					//!< エリア名称
		public string	fileIcon;				//!< アイコンファイル名
		public string	fileBg;					//!< 背景ファイル名
		public int		posX	= 0;			//!< 地図上X座標
		public int		posY	= 0;			//!< 地図上Y座標
		public int		limitLv	=  0;			//!< 推奨プレイヤーレベル
		public CardData.ATTRIBUTE 	limitAttr= CardData.ATTRIBUTE.NO;	//!< 推奨属性
		public int		limitWeapon = 0;		//!< 推奨武器 0:無し 1:剣 2:弓 3:槍 4:杖 5:拳
		public string	limitText;				//!< 解放条件文言
		public bool 	isNext  = false;		//!< 次に進むエリア
		public bool 	isClear = false;		//!< クリア済みエリア
		public bool		isNew	= false;		//!< 新地域
		public bool		isComp	= false;		//!< 制覇済み地域
		public int		event_id= 0;			//!< イベントID
		public string	fileBanner;				//!< バナー画像
		public string	eventUrl;				//!< イベントURL
		
		//!< コンストラクタ
		public Area() { }
		//!< コンストラクタ
		public Area(SSvQuestArea _data)
		{
			// Integer flags become true only when greater than zero, and limit_attr is cast
			// directly to CardData.ATTRIBUTE.
			this.id		 = _data.area_id;
			this.worldId = _data.world_id;
			this.title   = _data.title;
			this.fileIcon= _data.file_icon;
			this.fileBg  = _data.file_bg;
			this.fileBanner = _data.file_banner;
			this.event_id= _data.event_id;
			this.eventUrl= _data.event_url;
			this.posX	 = _data.pos_x;
			this.posY	 = _data.pos_y;
			this.limitLv = _data.limit_lv;
			this.limitAttr = (CardData.ATTRIBUTE)_data.limit_attr;
			this.limitWeapon= _data.limit_weapon;
			this.limitText= _data.limit_text;
			this.isNext  = _data.is_next>0;
			this.isClear = _data.is_clear>0;
			this.isNew   = _data.is_new>0;
			this.isComp  = _data.is_comp>0;
		}

		public string fileEff					//!< 背景側面用
		{
			// Every occurrence of "map_bg_" in the background name is replaced, so "map_bg_01"
			// becomes "eff_bg_01".
			get { return fileBg.Replace("map_bg_", "eff_bg_"); }
		}
		//	バナー画像
		public string fileBannerName
		{
			get {
				// An empty or null banner name gives null rather than a bare prefix; otherwise
				// "top" would give "map_list_banner_top".
				if (string.IsNullOrEmpty(this.fileBanner)) {
					return null;
				}
				return "map_list_banner_" + this.fileBanner;
			}
		}
		public string eventUrlName
		{
			get {
				// Turns an empty URL into null, so callers need to test for null only.
				if (string.IsNullOrEmpty(this.eventUrl)) {
					return null;
				}
				return eventUrl;
			}
		}
		//!< 推奨条件を満たしているか
		public bool HasLimit(ref string msg, CardData weapon, int type)
		{
			// Returns true when a recommendation is not met and sets msg to limitText. It returns
			// false and leaves msg untouched when every check passes. When weapon is null, the
			// caller's type argument is ignored and both weapon and type come from the current
			// equipment.
			UserStatus us = UserStatus.GetInstance();
			if (weapon == null) {
				// 戦闘で使われる装備が、このダンジョンの推奨武器
				PlayerData.EquipSetSheet sheet = us.actorEquiped.sheet[us.actorEquiped.sid];
				// Looks for the first equipped id in the active sheet that matches a WEAPON card
				// in stock. Setting both indexes to their counts ends both loops at that first
				// match.
				for (int eqIndex = 0, EqCount = sheet.eq.Count; eqIndex < EqCount; eqIndex++) {
					for (int cdIndex = 0, CardCount = us.cardStock.Count; cdIndex < CardCount; cdIndex++) {
						if (sheet.eq[eqIndex] == us.cardStock[cdIndex].id &&
							us.cardStock[cdIndex].type==CardData.TYPE.WEAPON) {
							weapon = us.cardStock[cdIndex];
							eqIndex = EqCount;
							cdIndex = CardCount;
						}
					}
				}
				type = weapon.subType;
			}
			// The level check comes first, then attribute, then weapon subtype, and the first
			// failure returns. A limitAttr of NO or a limitWeapon of 0 turns that check off.
			if (us.playerState.level < limitLv) {
				msg = limitText;
				return true;
			}
			if (limitAttr != CardData.ATTRIBUTE.NO && weapon.attr != limitAttr) {
				msg = limitText;
				return true;
			}
			if (limitWeapon != 0 && type != limitWeapon) {
				msg = limitText;
				return true;
			}

			return false;
		}
		//	特殊エリア表示は周りのステージに被らないように座標を小さくとっているので、ソートは大きい値で行う
		public int sortY
		{
			// Negating posY lets an ascending sort put the larger coordinate first: posY 10
			// becomes -10 and sorts before posY 3, which becomes -3.
			get { return -posY; }
		}
	}
	//----------------------------------------
	//----------------------------------------
	public class Dungeon
	{
		public int		id				= 0;					//!< id
		public int		worldId			= 0;					//!< ワールド
		public int		areaId			= 0;					//!< エリア
		public int		priority		= 0;					//!< 表示優先順位
		public CardData.ATTRIBUTE attr	= CardData.ATTRIBUTE.NO;//!< 属性
		public string	title;									//!< 名称
		public int		enemyLv			= 0;					//!< 推奨攻撃力
		public int		stp				= 0;					//!< 消費スタミナ
		public int		config			= 0;					//!< 共闘出来るか
		public bool		isMulti			= false;				//!< 共闘か
		public GameData.DUNGEON_TYPE dungeonType;				//!< ダンジョンタイプ
		public string	fileIcon;								//!< アイコン画像ファイル名
		public string	fileAreaBg;								//!< ワールドマップの背景ファイル名
		public string	strMessage;								//!< コメント情報
		public string	info;									//!< サブ情報
		public long		from			= 0;					//!< 有効開始時間
		public long		to				= 0;					//!< 有効終了時間
		public START_TYPE startType 	= START_TYPE.NO;		//!< 開始タイプ
		public int		limitLevel		= 0;					//!< 推奨レベル
		public string	limitLevelTxt;							//!< 推奨レベルが満たない場合に表示するテキスト
		public CardData.ATTRIBUTE limitAttr= CardData.ATTRIBUTE.NO;	//!< 推奨属性
		public string	limitAttrTxt;							//!< 推奨属性が満たない場合に表示するテキスト
		public int		limitWeapon		= 0;					//!< 推奨武器 0:無し 1:剣 2:弓 3:槍 4:杖 5:拳
		public string	limitWeaponTxt;							//!< 推奨武器が満たない場合に表示するテキスト
		public int		nonmachingRecommendedAScore = 0;		//!< 推奨ギルドランクを外れておける戦力
		public bool		forceMatch		= false;				//!< マッチング強制フラグ（ギルドクエスト）
		public int		gacha_id		= 0;					//!< 開催中ページ移動ガチャID
		public string	message_id;								//!< 画像名
		public int		weapon_id		= 0;					// 推奨装備
		
		public bool 	is_urgent		= false;				//フィールド進呈クエスト
		public int 		nbTry			= 0;					//挑戦した回数
		public int 		nbClear			= 0;					//クリアした回数
		public bool		isClose			= false;				//期間外フラグ
		public int 		towerLv			= 0;					//塔レベル
		public int 		towerMax		= 0;					//塔クリアした数
		public long		timeLimit		= 0;						//保管時間制限
		
		public string 	stageNum;								// 表示ステージ
		public List<ExtInfo> ext		= null;					//!< 追加情報リスト
		//制覇度情報
		public int      compNowPoint  = 0;
		public int      compOpen1     = 0;
		/// <summary>
		/// Divisor for the two completion rates. The server constructor replaces a 0 here with
		/// 1000.
		/// </summary>
		public int      compMax;
		public int      compStdId1    = 0;
		public int      compStdId2    = 0;
		public int      compBoxType1  = 0;
		public int      compBoxType2  = 0;
		public int      compNum1      = 0;
		public int      compNum2      = 0;
		public List<string> fileItems = null;

		// ----- Cooplay Extension
		public string  friendName;					// フレンド名
		public int     friendNum     = 0;				// 共闘に残っている数
		public int     friendTime    = 0;				// 共闘の残り時間
		public List<string> assetBundle = null;				// 必要なエフェクトリスト
		
		//!< コンストラクタ
		public Dungeon() { }
		//!< コンストラクタ
		public Dungeon(SSvQuestDungeon _data)
		{
			// from, to and timeLimit are the server values divided by 1000 with integer division,
			// and ExtInfo scales its end the same way, so getRemainTime can compare extTime with
			// to directly.
			this.id         = _data.dungeon_id;
			this.worldId    = _data.world_id;
			this.areaId     = _data.area_id;
			this.priority   = _data.priority;
			this.attr       = (CardData.ATTRIBUTE)_data.attr;
			this.title      = _data.title;
			this.enemyLv    = _data.enemy_level;
			this.stp        = _data.stp;
			this.config     = _data.config;
			this.isMulti    = _data.is_multi>0;
			this.dungeonType= (GameData.DUNGEON_TYPE)_data.dungeon_type;
			this.fileIcon   = _data.file_icon;
			this.fileAreaBg = _data.file_area_bg;
			this.strMessage = _data.message;
			this.info       = _data.info;
			this.from       = _data.effective_from / 1000;
			this.to         = _data.effective_to   / 1000;
			this.startType  = (START_TYPE)_data.start_type;
			this.limitLevel = _data.limit_level;
			this.limitLevelTxt=_data.limit_level_txt;
			this.limitAttr  = (CardData.ATTRIBUTE)_data.limit_attr;
			this.limitAttrTxt=_data.limit_attr_txt;
			this.limitWeapon= _data.limit_weapon;
			this.limitWeaponTxt=_data.limit_weapon_txt;
			this.is_urgent   = _data.urgent != 0;
			this.nbTry      = _data.nb_try;
			this.nbClear    = _data.nb_clear;
			this.isClose    = _data.is_close != 0 ? true : false;
			this.towerLv    = _data.tower_lv;
			this.towerMax   = _data.tower_max;
			this.timeLimit	= _data.time_limit / 1000;
			this.stageNum	= _data.view_stage;
			// ext is always a list after this constructor, empty when the record has no ext array.
			this.ext		= new List<ExtInfo>();
			if (_data.ext != null) {
				for (int dataIndex=0; dataIndex<_data.ext.Length; dataIndex++) {
					this.ext.Add(new ExtInfo(_data.ext[dataIndex]));
				}
			}
			//	制覇度情報
			this.compNowPoint = _data.comp_num;
			this.compOpen1 = _data.comp_open1;
			this.compMax = _data.comp_max;
			// A server value of 0 becomes 1000, so compNowPoint 250 gives a rate of 0.25.
			if(this.compMax == 0) {
				this.compMax = 1000;
			}
			this.compStdId1 = _data.comp1_prize_id;
			this.compStdId2 = _data.comp2_prize_id;
			this.compBoxType1 = _data.comp1_box_type;
			this.compBoxType2 = _data.comp2_box_type;
			this.compNum1 = _data.comp1_prize_num;
			this.compNum2 = _data.comp2_prize_num;

			if(this.fileItems == null) {
				this.fileItems = new List<string> ();
			}
			// File names and asset bundle names are appended in the server's order to lists
			// created just above.
			for(int i = 0; i < _data.file_items.Length; i++) {
				this.fileItems.Add (_data.file_items [i]);
			}

			this.friendName = _data.friend_name;
			this.friendNum = _data.friend_num;
			this.friendTime = _data.friend_time;

			if(this.assetBundle == null) {
				this.assetBundle = new List<string> ();
			}
			for(int i = 0; i < _data.asset_bundle.Length; i++) {
				this.assetBundle.Add (_data.asset_bundle [i]);
			}

			this.nonmachingRecommendedAScore = _data.unmached_recommended_tp;
			this.forceMatch = _data.forced_march != 0;
			this.gacha_id = _data.gacha_id;
			this.message_id = _data.message_id;
			this.weapon_id = _data.weapon_id;

		}

		public int stdId
		{
			// Gives the most specific nonzero id: world 1, area 5, dungeon 0 gives 5.
			get { return Quest.GetDungeonStdId(this.worldId, this.areaId, this.id); }
		}
		public string fileEff					//!< 背景側面用
		{
			// Same "map_bg_" to "eff_bg_" replacement as Area.fileEff, applied to fileAreaBg.
			get { return fileAreaBg.Replace("map_bg_", "eff_bg_"); }
		}
		public int recommendedAScore			//!< 推奨ステータス値
		{
			// The recommended score is the enemyLv value itself.
			get { return this.enemyLv; }
		}
		public bool isNew					// 新規挑戦
		{
			get {
				// A closed dungeon never counts as new; otherwise it is new until it is first
				// tried.
				if(isClose) //	期間チェック
					return false;

				return this.nbTry == 0;
			}
		}

		public bool isTowerNew					// 新規挑戦
		{
			// Unlike isNew, this ignores isClose.
			get { return this.nbTry == 0; }
		}
		
		public bool isTowerClear				// 踏破判定
		{
			// Cleared once nbClear reaches towerMax, so a towerMax of 0 counts as cleared from the
			// start.
			get { return towerMax <= nbClear; }
		}

		//!< 推奨条件を満たしているか
		public bool HasLimit(ref string msg, CardData weapon, int type)
		{
			// Works like Area.HasLimit, but each failed check returns its own text: limitLevelTxt,
			// limitAttrTxt or limitWeaponTxt.
			UserStatus us = UserStatus.GetInstance();
			if (weapon == null) {
				// 戦闘で使われる装備が、このダンジョンの推奨武器
				PlayerData.EquipSetSheet sheet = us.actorEquiped.sheet[us.actorEquiped.sid];
				for (int eqIndex = 0, EqCount = sheet.eq.Count; eqIndex < EqCount; eqIndex++) {
					for (int cdIndex = 0, CardCount = us.cardStock.Count; cdIndex < CardCount; cdIndex++) {
						if (sheet.eq[eqIndex] == us.cardStock[cdIndex].id &&
							us.cardStock[cdIndex].type==CardData.TYPE.WEAPON) {
							weapon = us.cardStock[cdIndex];
							eqIndex = EqCount;
							cdIndex = CardCount;
						}
					}
				}
				type = weapon.subType;
			}
			// Level is checked before attribute and weapon type, so a player below limitLevel sees
			// only the level text.
			if (us.playerState.level < limitLevel) {
				msg = limitLevelTxt;
				return true;
			}
			if (limitAttr != CardData.ATTRIBUTE.NO && weapon.attr != limitAttr) {
				msg = limitAttrTxt;
				return true;
			}
			if (limitWeapon != 0 && type != limitWeapon) {
				msg = limitWeaponTxt;
				return true;
			}

			return false;
		}
		//-------------------------
		//ダンジョンへのお知らせ（フレンド湧き/湧き時間）

		//!< 追加情報ありか
		public bool hasExt
		{
			// True only when at least one entry ends later than TimeManager.now(). A null or empty
			// list gives false.
			get {
				if (this.ext == null || this.ext.Count == 0)
					return false;

				foreach(ExtInfo info in this.ext) {
					if (info.end > TimeManager.now())
						return true;
				}
				return false;
			} 
		}

		//!< 追加情報文字列
		public string strExtInfo
		{
			get {
				// Joins the live entries' texts, each followed by a space, so the result ends with
				// a trailing space. In this class it is reached only after hasExt is true.
				string ret = string.Empty;
				foreach(ExtInfo info in this.ext) {
					if (info.end > TimeManager.now()) {
						ret += info.info + " ";
					}
				}
				return ret;
			}
		}

		//!< 追加情報の最短期限
		public long extTime
		{
			get {
				// Returns the earliest end among live entries, or -1 when none is live. For
				// example, with ends 100 and 80 and now at 60, it gives 80.
				long ret = -1;
				foreach(ExtInfo info in this.ext) {
					if (info.end > TimeManager.now()) {
						if( info.end < ret || ret < 0) {
							ret = info.end;
						}
					}
				}
				return ret;
			}
		}
		//-------------------------------
		//	制覇度系
		public float compNowPointRate
		{
			get {
				// For example, compNowPoint 250 with compMax 1000 gives 0.25. A compMax of 0 gives
				// 0 instead of dividing.
				if(compMax == 0)
					return 0f;
				
				return (float)compNowPoint / compMax;
			}
		}
		
		public float compOpen1Rate
		{
			get {
				if(compMax == 0)
					return 0f;
				
				return (float)compOpen1 / compMax;
			}
		}
		
		public string compItem1					// 1つめの宝箱で取得できる称号カード
		{
			// Builds a card image name from the prize id, so id 12 gives "card_s_12".
			get { return "card_s_" + compStdId1; }
		}
		public string compItem2					// 2つめの宝箱で取得できる称号カード
		{
			get { return "card_s_" + compStdId2; }
		}

		//!< クリア前に挑戦可能か
		public bool enableBeforeAdv
		{
			// True for zero or one tries.
			get { return nbTry<=1; }
		}
		//!< クリア後に挑戦可能か
		public bool enableAfterAdv
		{
			// True only while the dungeon has never been cleared.
			get { return nbClear<1; }
		}
		public bool hasMeetingRoom
		{
			get { 
				// True for world 99, and for world 98 only when isMulti is set.
				bool isspMulti = false;
				if (this.worldId == 98 && this.isMulti)
					isspMulti = true;
				
				return isspMulti || this.worldId == 99;
			}
		}
		public bool isCorssLink
		{
			get {
				// False for every case where hasMeetingRoom is true. Otherwise it is true only for
				// SUB dungeons that are not single-player entries in world 98.
				bool isspMulti = false;
				bool isspSignle = false;
				if (this.worldId == 98) {
					if (this.isMulti)
						isspMulti = true;
					else
						isspSignle = true;
				}
				
				if (isspMulti || this.worldId == 99) {
					return false;
				}
				if(!isspSignle && dungeonType == GameData.DUNGEON_TYPE.SUB) {
					return true;
				}
				return false;
			}
		}
		public string getRemainTime {
			get {
				string ret = string.Empty;
				long endAt;
				// 追加情報の期限を見て表示を変える
				if(hasExt && 0 < this.extTime && this.extTime < this.to) {
					endAt = this.extTime;
				} else {
					endAt = this.to;
				}
				float diff, remH, remM, remS;
				ret = Utility.GetRemainTimeMission(endAt, out diff, out remH, out remM, out remS, true);

				// 期限切れなら非表示
				if(1f < diff) {
					ret = null;
				}

				if(!string.IsNullOrEmpty(ret)) {
					// Text containing the seconds unit is replaced by the localized minutes text
					// with [min] set to "0". Empty text also ends as null.
					if(ret.IndexOf("秒") != -1) {
						return ( TextResourceManager.GetInstance().GetText( "MenuMissionMinutesBefore", true ) ).Replace("[min]", "0");
					}
					return ret;
				}

				return null;
			}
		}
		public string getExtInfo {
			get {
				// Joins the live notice text and the remaining-time text with a full-width space.
				// It returns whichever one exists alone, or null when neither does.
				string ret = null;
				//	追加情報
				if(hasExt) {
					ret = strExtInfo;
				}
				//	期間情報
				string rem = getRemainTime;
				if(rem != null) {
					if(string.IsNullOrEmpty(ret))
						ret = rem;
					else
						ret += "　" + rem;
				}
				return ret;
			}
		}
		public void DisplayType(out bool isSpMulti, out bool isSpSingle, out bool useMultiLayout)
		{
			// Uses the same world 98 and 99 rules as hasMeetingRoom, and useMultiLayout always
			// equals that property.
			isSpMulti  = false;
			isSpSingle = false;
			if (this.worldId == 98)
			{
				if (this.isMulti)
					isSpMulti  = true;
				else
					isSpSingle = true;
			}
			
			useMultiLayout = isSpMulti || this.worldId == 99;
		}

		//	期間情報
		public class ExtInfo
		{
			public string info;							//!< 情報
			public long end = 0;						//!< 期間情報
			public ExtInfo(SSvQuestExtInfo _ext)
			{
				// end is divided by 1000 like the Dungeon timestamps, so the comparisons in
				// extTime and getRemainTime use matching units.
				this.info = _ext.info;
				this.end = _ext.end / 1000;
			}
		}
	public enum START_TYPE
		{
			NO		= 0,	//!< ダンジョンではない
			BOTH	= 1,	//!< ダンジョンを開始する
			BEGIN	= 2,	//!< カウントダウンして開始する「ともに行く」
			INVITE	= 3,	//!< 共闘に誘う
		}
	}
	//----------------------------------------
	//	募集情報
	public class DungeonJoin
	{
		public Quest.DungeonJoinState state		= DungeonJoinState.NO;	//!< 募集状態
		public string actorName;										//!< 募集プレイヤー名
		public int    actorStdId= 0;									//!< 募集プレイヤーのキャラ
		public long ticketId	= 0;									//!< 募集ポータルID
		public long createTime	= 0;									//!< 募集時間			（Timestamp）
		public long limitTime	= 0;									//!< 募集期限（招待用）	（Timestamp）
		public Quest.Dungeon dungeon;
		public DungeonData.Bonus bonus;
		public DungeonJoin() { }
		public DungeonJoin(SSvQuestDungeonJoin _data)
		{
			// Timestamps are divided by 1000 like the Dungeon fields. A full Dungeon and a Bonus
			// are built from the nested records.
			this.state	= (DungeonJoinState)_data.state;
			this.actorName = _data.actor_name;
			this.actorStdId= _data.actor_stdid;
			this.ticketId= _data.ticket_id;
			this.createTime=_data.create_time/1000;
			this.limitTime=_data.collect_limit/1000;
			this.dungeon = new Quest.Dungeon(_data.dungeon);
			// The recruitment's own stp replaces the value copied from the nested dungeon record.
			this.dungeon.stp = _data.stp;
			this.bonus = new DungeonData.Bonus(_data.bonus);
		}

		public int stdId
		{
			get { return this.dungeon.stdId; }
		}
		public int sortJoin
		{
			get {
				// Invitations get 0, joined entries 3 and any other state 99, so an ascending sort
				// lists invitations first.
				if(state == DungeonJoinState.INVITE)
					return 0;
				if(state == DungeonJoinState.JOIN)
					return 3;
				
				return 99;
			}
		}
	}

	public enum DungeonJoinState // ダンジョン共闘状態
	{
		NO			= 0, //!< 共闘なし
		JOIN		= 1, //!< 共闘参加中
		INVITE		= 2, //!< 共闘中（誘う待ち）
		JOIN_MULTI	= 999, //!< 共闘参加中（部屋に戻っていない）
	}

	// 共闘のワールドID: 招待 (フレンド)、共闘、特殊共闘
	public enum MULTI
	{
		/// <summary>
		/// Each member takes its numeric value from the matching GameData.WORLD_ID, so casts
		/// between the two keep the same id.
		/// </summary>
		INVI	= (int)GameData.WORLD_ID.FRIEND,
		RID		= (int)GameData.WORLD_ID.MULTI,
		ZEMA	= (int)GameData.WORLD_ID.SPECIAL,
	}

	//	エリアID -> ステージ番号
	public static int GetDungeonLoc(int _worldId, int _areaId)
	{
		// The world id is ignored, and the area id is returned unchanged as the stage number.
		return _areaId;
	}
	//	教会用ステージ番号
	public static int GetDungeonLoc(int _stdId)
	{
		return _stdId;
	}

	public static int GetDungeonStdId(int _worldId, int _areaId, int _dungeonId)
	{
		// A zero area id returns the world id, and a zero dungeon id returns the area id. For
		// example, (3, 0, 7) gives 3.
		if ( _areaId == 0 ) {
			return _worldId;
		}
		if ( _dungeonId == 0 ) {
			return _areaId;
		}
		return _dungeonId;
	}
	public static int GetDungeonStdId(Dungeon _dun)
	{
		return GetDungeonStdId(_dun.worldId, _dun.areaId, _dun.id);
	}
	// ワールドIDからダンジョンタイプを取得
	public static GameData.WORLD_ID TellDungeonType(int	worldId)
	{
		// Any world id other than MULTI, SPECIAL and FRIEND maps to NORMAL_MAX.
		switch((GameData.WORLD_ID)worldId) {
		case GameData.WORLD_ID.MULTI :	return GameData.WORLD_ID.MULTI;
		case GameData.WORLD_ID.SPECIAL:	return GameData.WORLD_ID.SPECIAL;
		case GameData.WORLD_ID.FRIEND :	return GameData.WORLD_ID.FRIEND;
		default :						return GameData.WORLD_ID.NORMAL_MAX;
		}
	}

	//!< ダンジョンIDからワールドIDを算出する
	public static int GetDungeonWorld(int _dungeonId)
	{
		// Integer division drops the low digits, so 1020305 gives 102.
		return _dungeonId / 10000;
	}

	//!< ダンジョンIDからエリアIDを算出する
	public static int GetDungeonArea(int _dungeonId)
	{
		// Keeps the world digits as well, so 1020305 gives 10203.
		return _dungeonId / 100;
	}

	//起動時のページのモードを取得
	public static int WorldId2QuestStartMode(int wid)
	{
		// 1000 gives mode 2, while 99 and the ranges 91 to 98 give mode 1. Every other id gives 0;
		// for example, 90 gives 0 and 95 gives 1.
		int ret = 0;
		if (wid == 1000) {
			ret = 2;
		}
		else if (wid == 99) {
			ret = 1;
		}
		else if (95 <= wid && wid <= 98) {	// 特殊
			ret = 1;
		}
		else if (91 <= wid && wid <= 94) {	// 特殊フィールド
			ret = 1;
		}

		return ret;
	}
}
