/// <summary>
/// Holds three classes of integer constants and no methods or mutable state, so no call order
/// matters here. GameParamDef gives game-tuning parameters small ascending ids from 1 to 202;
/// entries described as durations, rates or even a renderer name are all int ids, so the quantities
/// themselves are not stored here. ItemDef gives item ids grouped into numeric ranges by kind, and
/// MenuDef gives menu entry ids grouped by hundreds per menu section. Because every member is
/// const, its value is compiled into each referencing assembly, so changing one means rebuilding
/// those users.
/// </summary>
public class GameParamDef
{
    // 攻撃モーションのアニメ再生レート
    public const int ACTION_RATE_C1 = 1;

    // スキルモーションのアニメ再生レート
    public const int ACTION_RATE_C2 = 2;

    // 出現を抑えている敵召喚の出現遅延
    public const int SUMMON_DELAY = 3;

    // TreasureBoxのスケール
    public const int TREASURE_BOX_SCALE = 4;

    // 移動モーションのアニメ再生レート
    public const int ACTION_RATE_C3 = 5;

    // 待機モーションのアニメ再生レート
    public const int ACTION_RATE_C4 = 6;

    // 敵が逃走している時の移動量の倍率
    public const int FLEE_MOVE_RATE = 7; 

    // 立ち消え時間
    public const int STOP_RECRUITING_TIME = 8;

    // ライトプローブを反映させるゴーストのRenderer名
    public const int GIMMIC_LIGHT_PROBE = 9;

    // 吹き飛びモーションのアニメ再生レート
    public const int ACTION_RATE_C5 = 10;

    // スキルによって状態異常付与したときの持続時間
    public const int DEBUG_SKILL1 = 11;

    // スキルによって状態異常付与したときの持続時間
    public const int DEBUG_SKILL2 = 12;

    // スキルによってゴースト召喚するときの召喚数
    public const int DEBUG_SUMMON = 13;

	// スキルによってゴースト召喚するときのエフェクト再生数
    public const int DEBUG_SUMMON_EFFECT = 14;
    
    // ダメージヒットストップ時間
	public const int HIT_STOP_TIME = 15;

	// 吹き飛びパワー
	public const int DEAD_KNOCKBACK_POWER = 17;

	// コイン召喚ゲージMIN値初期値
	public const int SUMMON_POWER_START = 18;

	// コイン召喚ゲージMIN値最大値
	public const int SUMMON_POWER_MAX = 19;

	// コイン召喚ゲージ上昇率-ATK
	public const int SUMMON_POWER_ADD_ATK = 20;

	// コイン召喚ゲージ上昇率-スキル
	public const int SUMMON_POWER_ADD_SKILL = 21;
	
	// コイン召喚ゲージ上昇率-ダメージ
    public const int SUMMON_POWER_ADD_DAMAGE = 22;

	// 制限時間
	public const int WARP_LIMIT_TIME = 23;

    // 出現範囲
    public const int GHOST_ATK_DISTANCE = 24;
    
    // 通常攻撃頻度
    public const int GHOST_ATK_RATE = 25;

    // スキル攻撃頻度
    public const int GHOST_SKILL_RATE = 26;

    // HP攻撃頻度
    public const int GHOST_HP_RATE = 27;
    
    // ダメージノックバックパワー
    public const int DAMAGE_KNOCKBACK_POWER = 28;
    
    // ノックバックパワー ハンマー
    public const int HAMMER_KNOCKBACK_POWER = 29;

	// ゴーストステータス更新タイミング
	public const int GHOST_ATK_INTERVAL = 30;

	// ゴーストステータスゆらぎ率
	public const int GHOST_ATK_RAND_RATE = 31;

	// プレイヤーが状態異常にかかる時間
	public const int PLAYER_DURATION_POISON = 33;
	/// <summary>
	/// Paralysis, weakness, anger and confusion take ids 34 to 37, right after poison at 33, so the
	/// five player ailment durations form one unbroken run. The next id after the run, 38, already
	/// belongs to PLAYER_POISON_RATE.
	/// </summary>
	public const int PLAYER_DURATION_PARALYSIS = 34;
	public const int PLAYER_DURATION_WEAKNESS = 35;
	public const int PLAYER_DURATION_ANGER = 36;
	public const int PLAYER_DURATION_CONFUSION = 37;

	// プレイヤー状態異常 DOT
	public const int PLAYER_POISON_RATE = 38;

	// プレイヤー状態異常 ステータスダウン
	public const int PLAYER_WEAKNESS_RATE = 39;


	// 敵の状態異常麻痺毒持続時間
	public const int ENEMY_DURATION_POISON = 40;
	/// <summary>
	/// Enemy durations continue from poison at 40 through 45. The enemy set swaps the player's
	/// weakness, anger and confusion for four separate stat-down entries (attack, defence, magic
	/// attack, magic defence), so the player and enemy blocks do not line up one to one.
	/// </summary>
	public const int ENEMY_DURATION_PARALYSIS = 41;
	public const int ENEMY_DURATION_ATKDOWN = 42;
	public const int ENEMY_DURATION_DEFDOWN = 43;
	/// <summary>
	/// Magic attack down and magic defence down at 44 and 45 close the enemy block, and the add-on
	/// entries resume at 46.
	/// </summary>
	public const int ENEMY_DURATION_MATKDOWN = 44;
	public const int ENEMY_DURATION_MDEFDOWN = 45;

	// アドオン・敵に対して
	public const int ADDON_DURATION_PARALYSIS = 46;
	/// <summary>
	/// Within the add-on group, poison gets two ids: 47 for how long it lasts and 48 for its power,
	/// going by the name. Paralysis at 46 has only a duration.
	/// </summary>
	public const int ADDON_DURATION_POISON = 47;
	public const int ADDON_POWER_POISON = 48;

	// アドベンチャーボーナス基礎値
    public const int TIME_BONUS_BASE = 49;
	
	// お知らせバッヂ表示間隔
	public const int HOME_BADGE_INTERVAL = 51;

	// お知らせメッセージ表示間隔
	public const int HOME_POPUP_INTERVAL = 52;

    // バトル参加依頼API間隔
    public const int JOIN_LIST_INTERVAL = 53;

    // 称号-前編-上限表示値
    public const int SERIES_BORDER_LOW = 54;

	// 称号-後編-上限表示値
	public const int SERIES_BORDER_HIGH = 55;

    // MAX_THREAD_LIMIT
    public const int CHAT_THREAD_LIMIT = 56;

    // ストーリー画像アニメ再生レート
    public const int ACTION_RATE_C6 = 57;
    /// <summary>
    /// C7 shares the story-image heading with C6. The C suffix does not follow id order: C1 to C7
    /// map to 1, 2, 5, 6, 10, 57 and 58.
    /// </summary>
    public const int ACTION_RATE_C7 = 58;

    // MAX_MESSAGE_LIMIT
    public const int CHAT_MESSAGE_LIMIT = 59;

    // 肩代わり主が不在になる時間（一定時間ごと）分
    public const int GHOST_PENALTY_TIME = 60;

    // 防具の防御倍率
    public const int ARM_DEF_RATE = 61;

    // 頭の防御倍率
    public const int HELM_DEF_RATE = 62;

    // キャラ生成 間隔（分）
    public const int CHAR_INTERVAL = 63;

    // 攻撃力UP最大時効果倍率
    public const int PLAYER_ATKUP_LIMIT = 66;

    // 防御力UP最大時効果倍率
    public const int PLAYER_DEFUP_LIMIT = 67;

    // 魔攻UP最大時効果倍率
    public const int PLAYER_MATKUP_LIMIT = 68;

    // 魔防UP最大時効果倍率
    public const int PLAYER_MDEFUP_LIMIT = 69;

    // 会心率UP最大時効果倍率
    public const int PLAYER_SGUP_LIMIT = 70;

    // 必殺率UP最大時効果倍率 
    public const int PLAYER_CRITICALUP_LIMIT = 71;

    // ATK速度UP最大時効果倍率
    public const int PLAYER_ATKSPDUP_LIMIT = 72;

    // 麻痺攻撃力低下最大時効果倍率（クランプ）
    public const int PLAYER_PARALYSIS_ATK_LIMIT = 73;

    // 吸収最大時効果倍率（+で回復）
    public const int PLAYER_DRAIN_LIMIT = 74;

    // ドロップ率UP
    public const int PLAYER_ITEMUP_LIMIT = 75;

    // 移動モーションのアニメ再生レート ハンマー
    public const int HAMMER_MOVE_RATE = 81;

    // プレイヤー怯み時間
    public const int PLAYER_KNOCKDOWN_TIME = 82;

    // プレイヤー怯み耐久値
    public const int PLAYER_KNOCKDOWN_DAMAGE = 83;

    // プレイヤーの攻撃すり抜け間隔
    public const int PLAYER_ATK_COOLDOWN = 86;

    // プレイヤーの敵からの攻撃すり抜け間隔
    public const int PLAYER_FLEE_COOLDOWN = 87;

    // コンプリートトレしほ
    public const int COMP_REWARD_TBOX = 89;
    
    // ボス敵ノックバック発生確率
    public const int BOSS_KNOCKBACK_RATE = 94;
    
    // クエストエネミー同期間隔
    public const int ENEMY_SYNC_INTERVAL = 95;

    //***********************************
    // TrainingListTable
    //***********************************
    // ランクS     100以上ミッション勝利
    public const int MISSION_TRAIN_BORDER = 100;
    //--- ミッションランキング報酬対象先頭ランキング

    // ミッションランキング報酬Ｓ
    public const int MISSION_TRAIN_RANK1 = 101;
    // ミッションランキング報酬Ａ
    public const int MISSION_TRAIN_RANK2 = 102;
    // ミッションランキング報酬Ｂ
    public const int MISSION_TRAIN_RANK3 = 103;
    // ミッションランキング報酬Ｃ
    public const int MISSION_TRAIN_RANK4 = 104;
    // ミッションランキング報酬Ｄ
    public const int MISSION_TRAIN_RANK5 = 105;
    // ミッションランキング報酬Ｅ
    public const int MISSION_TRAIN_RANK6 = 106;
    // ミッションランキング報酬Ｆ
    public const int MISSION_TRAIN_RANK7 = 107;
    // ミッションランキング報酬Ｇ
    public const int MISSION_TRAIN_RANK8 = 108;
    // ミッションランキング報酬Ｈ
    public const int MISSION_TRAIN_RANK9 = 109;
    // ミッションランキング報酬Ｉ
    public const int MISSION_TRAIN_RANK10 = 110;
    //--- ミッションランキング報酬対象最終ランキンググループ
    
    //--- トータルランキング報酬対象先頭ランキング
    // トータルランキング報酬Ｓ
    public const int MISSION_TOTAL_RANK1 = 111;
    // トータルランキング報酬Ａ
    public const int MISSION_TOTAL_RANK2 = 112;
    // トータルランキング報酬Ｂ
    public const int MISSION_TOTAL_RANK3 = 113;
    // トータルランキング報酬Ｃ
    public const int MISSION_TOTAL_RANK4 = 114;
    // トータルランキング報酬Ｄ
    public const int MISSION_TOTAL_RANK5 = 115;
    // トータルランキング報酬Ｅ
    public const int MISSION_TOTAL_RANK6 = 116;
    // トータルランキング報酬Ｆ
    public const int MISSION_TOTAL_RANK7 = 117;
    // トータルランキング報酬Ｇ
    public const int MISSION_TOTAL_RANK8 = 118;
    // トータルランキング報酬Ｈ
    public const int MISSION_TOTAL_RANK9 = 119;
    // トータルランキング報酬Ｉ
    public const int MISSION_TOTAL_RANK10 = 120;
    //--- トータルランキング報酬対象最終ランキンググループ

    // 英霊の経験値増加効果量
    public const int TRAIN_EXP_RATE = 121;
    // ディーディーの成功率増加効果量
    public const int TRAIN_SUCCESS_RATE = 122;
    // ペルセポネの経験値増加マイナス効果量
    public const int TRAIN_SUCCESS_EXP_RATE = 123;
    // タイプボーナス
    public const int TRAIN_SAME_TYPE_BONUS = 124;
    // エレメントボーナス
    public const int TRAIN_SAME_ATTR_BONUS = 125;

    //***********************************
    // SetParamTable:
    //***********************************
	// フレンド検索 最大検索人数
	public const int FRIEND_FIND_LIMIT = 126;

	//***********************************
	// FriendStoneTable:
	//***********************************
	// 共鳴石パラメータ
	public const int ADDON_STONE_CUTIN0 = 128;
	/// <summary>
	/// Cut-in entries 1 to 5 follow CUTIN0 with no gaps, so each id equals 128 plus its suffix; for
	/// example CUTIN3 = 128 + 3 = 131.
	/// </summary>
	public const int ADDON_STONE_CUTIN1 = 129;
	public const int ADDON_STONE_CUTIN2 = 130;
	public const int ADDON_STONE_CUTIN3 = 131;
	public const int ADDON_STONE_CUTIN4 = 132;
	public const int ADDON_STONE_CUTIN5 = 133;
	// カットイン 発生JM率
	public const int ADDON_CUTIN_SUCCESS_RATE = 134;

    // ゴースト評価-ポイント
    public const int CLEAR_POINT_S = 138;	//非表示
	/// <summary>
	/// Grade points run from S to C as 138 to 141. The trailing hidden note marks only S and A,
	/// while B and C carry no such note.
	/// </summary>
	public const int CLEAR_POINT_A = 139;	//非表示
	public const int CLEAR_POINT_B = 140;
	public const int CLEAR_POINT_C = 141;

    // ゴースト評価-採用ボーダー
    public const int CLEAR_BORDER_S = 142;	//総与ダメの100％
	/// <summary>
	/// Each border id is its grade's point id plus four, for example B: 140 + 4 = 144. Per the
	/// trailing notes, the borders fall from 100 to 10 percent of total damage dealt as the grade
	/// goes from S to C.
	/// </summary>
	public const int CLEAR_BORDER_A = 143;	//総与ダメの80％
	public const int CLEAR_BORDER_B = 144;	//総与ダメの50％
	public const int CLEAR_BORDER_C = 145;	//総与ダメの10％

	// フレンド ポイント同期間隔（13時間）
	public const int FRIEND_REPOINT_INTERVAL = 146;
	// フレンド用ポイント
	public const int GHOST_FRIEND_POINT = 147;
	// プレイヤー用ポイント
	public const int GHOST_PLAYER_POINT = 148;

	// お知らせバナー表示間隔
	public const int HOME_BANNER_INTERVAL = 149;

	// GOOD送信可能上限（１時間）
	public const int GOOD_SEND = 153;
	// GOOD受け取り可能上限（１時間）
	public const int GOOD_ACCEPT = 154;
	// チュートリアルガチャフラグ
	public const int TUTORIAL_GACHA = 156;

	// 装備最大所持数初期値
	public const int EQUIP_DEFAULT_VOL = 157;
	// 装備最大所持数最大値
	public const int EQUIP_MAX_VOL = 158;

	// NOAH用機能スイッチ
	public const int NOAH_GACHA_ENABLE = 200;
	/// <summary>
	/// The shop and review-mission switches take 201 and 202 after the gacha switch at 200. This
	/// block starts well above 158, the last parameter id before it.
	/// </summary>
	public const int NOAH_SHOP_ENABLE = 201;
	public const int NOAH_REVIEW_MISSION = 202;
}
/// <summary>
/// Item ids are grouped by range: 101xxx gem and material items, 2000xx consumables, 201011 to
/// 201145 portal items, 2020xx boosts, 2030xx tickets and tools, 210xxx coins, 2200xx event items,
/// and 260001 for the event medal. The low ids 10000 and 10003 are gold and gacha points. The gem
/// items come in six tiers of seven colours, always in the order red, blue, green, yellow, purple,
/// gray, rainbow, so id = 101001 + 7 × tier + colour; for example GREEN_GEAR = 101001 + 28 + 2 =
/// 101031.
/// </summary>
public class ItemDef
{
	// 紅玉の原石
	public const int RED_OLE = 101001;
	// 碧玉の原石
	public const int BLUE_OLE = 101002;
	// 翠玉の原石
	public const int GREEN_OLE = 101003;
	// 黄水晶の原石
	public const int YELLOW_OLE = 101004;
	// 紫水晶の原石
	public const int PURPLE_OLE = 101005;
	// 黒瑪瑙の原石
	public const int GRAY_OLE = 101006;
	// 虹宝玉の原石
	public const int RAINBOW_OLE = 101007;
	// 紅玉のカケラ
	public const int RED_SLATE = 101008;
	// 碧玉のカケラ
	public const int BLUE_SLATE = 101009;
	// 翠玉のカケラ
	public const int GREEN_SLATE = 101010;
	// 黄水晶のカケラ
	public const int YELLOW_SLATE = 101011;
	// 紫水晶のカケラ
	public const int PURPLE_SLATE = 101012;
	// 黒瑪瑙のカケラ
	public const int GRAY_SLATE = 101013;
	// 虹宝玉のカケラ
	public const int RAINBOW_SLATE = 101014;
	// 紅玉の結晶
	public const int RED_CRYSTAL = 101015;
	// 碧玉の結晶
	public const int BLUE_CRYSTAL = 101016;
	// 翠玉の結晶
	public const int GREEN_CRYSTAL = 101017;
	// 黄水晶の結晶
	public const int YELLOW_CRYSTAL = 101018;
	// 紫水晶の結晶
	public const int PURPLE_CRYSTAL = 101019;
	// 黒瑪瑙の結晶
	public const int GRAY_CRYSTAL = 101020;
	// 虹宝玉の結晶
	public const int RAINBOW_CRYSTAL = 101021;
	// 紅玉の破片
	public const int RED_FRAGMENT = 101022;
	// 碧玉の破片
	public const int BLUE_FRAGMENT = 101023;
	// 翠玉の破片
	public const int GREEN_FRAGMENT = 101024;
	// 黄水晶の破片
	public const int YELLOW_FRAGMENT = 101025;
	// 紫水晶の破片
	public const int PURPLE_FRAGMENT = 101026;
	// 黒瑪瑙の破片
	public const int GRAY_FRAGMENT = 101027;
	// 虹水晶の破片
	public const int RAINBOW_FRAGMENT = 101028;
	// 紅玉の部品
	public const int RED_GEAR = 101029;
	// 碧玉の部品
	public const int BLUE_GEAR = 101030;
	// 翠玉の部品
	public const int GREEN_GEAR = 101031;
	// 黄水晶の部品
	public const int YELLOW_GEAR = 101032;
	// 紫水晶の部品
	public const int PURPLE_GEAR = 101033;
	// 黒瑪瑙の部品
	public const int GRAY_GEAR = 101034;
	// 虹宝玉の部品
	public const int RAINBOW_GEAR = 101035;
	// 紅玉の宝石
	public const int RED_JEWEL = 101036;
	// 碧玉の宝石
	public const int BLUE_JEWEL = 101037;
	// 翠玉の宝石
	public const int GREEN_JEWEL = 101038;
	// 黄水晶の宝石
	public const int YELLOW_JEWEL = 101039;
	// 紫水晶の宝石
	public const int PURPLE_JEWEL = 101040;
	// 黒瑪瑙の宝石
	public const int GRAY_JEWEL = 101041;
	// 虹宝玉の宝石
	public const int RAINBOW_JEWEL = 101042;
	// 魔法の粉
	public const int MAGIC_POWDER = 101043;
	// 母なる土
	public const int BRONZE_MATERIAL = 101044;
	// 母なる水
	public const int SILVER_MATERIAL = 101045;
	// 母なる息吹
	public const int GOLD_MATERIAL = 101046;
	// スパロウの巻き羽
	public const int BRONZE_FEATHER = 101047;
	// ホエールの巻き羽
	public const int SILVER_FEATHER = 101048;
	// フェニックスの巻き羽
	public const int GOLD_FEATHER = 101049;
	// 昇進玉（小）
	public const int GOLD_BAR_S = 101050;
	// 昇進玉（大）
	public const int GOLD_BAR_M = 101051;
    // 不出来な宝石
    public const int BAD_STONE = 101052;

	// かおるのちから（小）
	public const int POTION_1 = 200001;
	// かおるのちから（中）
	public const int POTION_2 = 200002;
	// かおるのちから（大）
	public const int POTION_3 = 200003;
	// ちからのたわし（小）
	public const int POWER_DRINK_1 = 200005;
	// ちからのたわし（中）
	public const int POWER_DRINK_2 = 200006;
	// ちからのたわし（大）
	public const int POWER_DRINK_3 = 200007;
	// みのもちかたびら（小）
	public const int GUARD_DRINK_1 = 200008;
	// みのもちかたびら（中）
	public const int GUARD_DRINK_2 = 200009;
	// みのもちかたびら（大）
	public const int GUARD_DRINK_3 = 200010;
	// まほうつかいのリュック（小）
	public const int CHARGE_DRINK_1 = 200011;
	// まほうつかいのリュック（中）
	public const int CHARGE_DRINK_2 = 200012;
	// まほうつかいのリュック（大）
	public const int CHARGE_DRINK_3 = 200013;
	// かいふくやくⅠ
	public const int ENERGY_DRINK_1 = 200020;
	// かいふくやくⅡ
	public const int ENERGY_DRINK_2 = 200021;
	// かいふくやくⅢ
	public const int ENERGY_DRINK_3 = 200022;
	// シビレケシ
	public const int HEAL_PARALYZE = 200026;
	// ドクケシ
	public const int HEAL_POISON = 200027;
	// リーフハート（イベントの木の実1）
	public const int LEAF_SPILIT = 200034;
	// リーフジンジャー（イベントの木の実2）
	public const int LEAF_PHANTOM = 200035;

	//--- 属性ガチャ
	// 属性ガチャ炎レア１枚
	public const int EXPLOSE_PORTAL_1 = 201011;
	// 属性ガチャ炎レア２枚
	public const int EXPLOSE_PORTAL_2 = 201012;
	// 属性ガチャ炎レア３枚
	public const int EXPLOSE_PORTAL_3 = 201013;
	// 属性ガチャ炎レア４枚
	public const int EXPLOSE_PORTAL_4 = 201014;
	// 属性ガチャ炎レア５枚
	public const int EXPLOSE_PORTAL_5 = 201015;

	// 属性ガチャ水レア１枚
	public const int TIDAL_PORTAL_1 = 201041;
	// 属性ガチャ水レア２枚
	public const int TIDAL_PORTAL_2 = 201042;
	// 属性ガチャ水レア３枚
	public const int TIDAL_PORTAL_3 = 201043;
	// 属性ガチャ水レア４枚
	public const int TIDAL_PORTAL_4 = 201044;
	// 属性ガチャ水レア５枚
	public const int TIDAL_PORTAL_5 = 201045;

	// 属性ガチャ風レア１枚
	public const int TORNADE_PORTAL_1 = 201066;
	// 属性ガチャ風レア２枚
	public const int TORNADE_PORTAL_2 = 201067;
	// 属性ガチャ風レア３枚
	public const int TORNADE_PORTAL_3 = 201068;
	// 属性ガチャ風レア４枚
	public const int TORNADE_PORTAL_4 = 201069;
	// 属性ガチャ風レア５枚
	public const int TORNADE_PORTAL_5 = 201070;

	// 属性ガチャ光レア１枚
	public const int THUNDER_PORTAL_1 = 201091;
	// 属性ガチャ光レア２枚
	public const int THUNDER_PORTAL_2 = 201092;
	// 属性ガチャ光レア３枚
	public const int THUNDER_PORTAL_3 = 201093;
	// 属性ガチャ光レア４枚
	public const int THUNDER_PORTAL_4 = 201094;
	// 属性ガチャ光レア５枚
	public const int THUNDER_PORTAL_5 = 201095;

	// 属性ガチャ闇レア１枚
	public const int DISASTER_PORTAL_1 = 201116;
	// 属性ガチャ闇レア２枚
	public const int DISASTER_PORTAL_2 = 201117;
	// 属性ガチャ闇レア３枚
	public const int DISASTER_PORTAL_3 = 201118;
	// 属性ガチャ闇レア４枚
	public const int DISASTER_PORTAL_4 = 201119;
	// 属性ガチャ闇レア５枚
	public const int DISASTER_PORTAL_5 = 201120;
	
	// 攻撃UPポーション
	public const int POWER_PORTAL_1 = 201126;
	/// <summary>
	/// Power 2 to 5 follow 201126 directly, and the guard, magic and resist sets below continue in
	/// blocks of five with no gaps, so id = 201126 + 5 × set + (suffix − 1); for example
	/// MAGIC_PORTAL_4 = 201126 + 10 + 3 = 201139. The elemental blocks above are not evenly spaced:
	/// they start at 201011, 201041, 201066, 201091 and 201116.
	/// </summary>
	public const int POWER_PORTAL_2 = 201127;
	public const int POWER_PORTAL_3 = 201128;
	public const int POWER_PORTAL_4 = 201129;
	public const int POWER_PORTAL_5 = 201130;

	// 防御UPポーション
	public const int GUARD_PORTAL_1 = 201131;
	/// <summary>
	/// Guard 2 to 5 sit at 201132 to 201135, making guard set index 1 in the packed run of five-id
	/// blocks.
	/// </summary>
	public const int GUARD_PORTAL_2 = 201132;
	public const int GUARD_PORTAL_3 = 201133;
	public const int GUARD_PORTAL_4 = 201134;
	public const int GUARD_PORTAL_5 = 201135;

	// 魔法UPポーション
	public const int MAGIC_PORTAL_1 = 201136;
	/// <summary>
	/// Magic 2 to 5 sit at 201137 to 201140, making magic set index 2.
	/// </summary>
	public const int MAGIC_PORTAL_2 = 201137;
	public const int MAGIC_PORTAL_3 = 201138;
	public const int MAGIC_PORTAL_4 = 201139;
	public const int MAGIC_PORTAL_5 = 201140;

	// 抵抗UPポーション
	public const int REGIST_PORTAL_1 = 201141;
	/// <summary>
	/// Resist 2 to 5 close the packed run at 201145. The next item range restarts at 202001.
	/// </summary>
	public const int REGIST_PORTAL_2 = 201142;
	public const int REGIST_PORTAL_3 = 201143;
	public const int REGIST_PORTAL_4 = 201144;
	public const int REGIST_PORTAL_5 = 201145;

	// ボーナスアイテム：経験値
	public const int BOOST_EXP_1 = 202001;
	/// <summary>
	/// Boosts come as three groups of three tiers, so id = 202001 + 3 × group + (tier − 1), with
	/// experience as group 0.
	/// </summary>
	public const int BOOST_EXP_2 = 202002;
	public const int BOOST_EXP_3 = 202003;
	// ボーナスアイテム: ゴールド
	public const int BOOST_GOLD_1 = 202004;
	/// <summary>
	/// Gold is group 1, so BOOST_GOLD_3 = 202001 + 3 + 2 = 202006.
	/// </summary>
	public const int BOOST_GOLD_2 = 202005;
	public const int BOOST_GOLD_3 = 202006;

	// ボーナスアイテム：経験値&ゴールド
	public const int BOOST_EXP_GOLD_1 = 202007;
	/// <summary>
	/// The combined experience and gold boost is group 2, and its tier 3 ends the boost range at
	/// 202009.
	/// </summary>
	public const int BOOST_EXP_GOLD_2 = 202008;
	public const int BOOST_EXP_GOLD_3 = 202009;

	// 蘇生液
	public const int POT_REVIVE = 203001;
	// 共鳴の結晶
	public const int STONE_RESONANCE = 203002;
	// 手紙の妖精
	public const int FAIRY = 203003;
	// 装備上限ポーション
	public const int TICKET_DEPOT_MAX = 203004;
    // スタミナ回復
    public const int POT_STAMINA = 203005;
	// 英霊生成ポーション
	public const int TICKET_CHARA_MAKE = 203006;
	// フレンド連絡先上限ポーション
	public const int TICKET_FRIEND_MAX = 203007;
	// まじないの指輪
	public const int RING = 203008;
	// マジカルキー
	public const int MAGIC_KEY = 203009;
	// 装備上限チケット
	public const int TICKET_EQUIP_MAX = 203011;

	// ミッション開始チケット
	public const int COIN_RARE = 210001;
	/// <summary>
	/// The second mission-start ticket follows at 210002. Within 210xxx the hundreds digit
	/// separates ticket kinds: 2100xx here, 2101xx for the fate gacha ticket and 2103xx for the
	/// event royal one.
	/// </summary>
	public const int COIN_RARE_2 = 210002;

	// ガチャチケット：運命の輪
	public const int COIN_FATE = 210101;

	// ガチャチケット：イベントロイヤル
	public const int COIN_DANDY = 210301;

	// 琥珀の花
	public const int SHINE_FLOWER = 220001;
	// 種火
	public const int FIRE_EVENT_1 = 220002;
	// 聖水
	public const int HOLY_EVENT_1 = 220003;
	// 悪魔の実
	public const int DARK_EVENT_1 = 220004;
	// 涙の雫
	public const int WATER_EVENT_1 = 220005;
	// 風のしらべ
	public const int WIND_EVENT_2 = 220006;

	// イベントメダル
	public const int COIN_EVENT = 260001;

	// ゴールド
	public const int GOLD = 10000;

	// ガチャポイント
	public const int GACHA_POINT = 10003;

}
// MenuTitleシーンのメニュー項目定義
public class MenuDef
{
	// 測定項目--------
	// プロフィール
	public const int PROFILE = 1;
	// 冒険者ランク伸び代購入
	public const int CP_SHOP = 2;
	// ストーリー閲覧
	public const int STORY_VIEW = 3;
	// お知らせ
	public const int NOTIFICATION = 4;
	// 設定
	public const int SETTING_CTRL = 101;
	/// <summary>
	/// The other settings entries take 102 to 104, after controls at 101. MenuDef groups entries by
	/// hundreds: 1 to 4 for top-level items, 101 to 104 for settings, 201 to 206 for account and
	/// social items, and 301 and 401 under the debug banner.
	/// </summary>
	public const int SETTING_MESSAGE = 102;
	public const int SETTING_PUSH = 103;
	public const int SETTING_SOUND = 104;
	// シリアルコード
	public const int SERIAL_CODE = 201;
	// 招待コード/ソーシャル
	public const int INVITE = 202;
	// アカウント引き継ぎ
	public const int ACCOUNT_TRANSFER = 203;
	// ユーザ情報の登録
	public const int USER_INFO = 204;
	// 再ダウンロード
	public const int ALL_DOWNLOAD = 205;
	// 友達紹介
	public const int LINE_INVITE = 206;
	//**************************
	// チュートリアルには存在しない、デバック用
	//**************************
	public const int DBG_OPEN_CONTENT = 301;
	/// <summary>
	/// The id-only friend search sits under the debug banner next to DBG_OPEN_CONTENT, but in its
	/// own 400 block rather than the 300 block.
	/// </summary>
	public const int FIND_FRIEND_IDONLY = 401;
}
