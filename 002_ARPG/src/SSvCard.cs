/**
 *	SSvCardData.
 *	@brief	カード情報.
 */
public class SSvCardData
{
	public int type;			// カードタイプ（1：アクター、2：エッジ、3：サーバント）
	/// <summary>
	/// Meaningful only when type is 2; for other card types, ignore it.
	/// </summary>
	public int sub_type;		// タイプ（エッジのみ）（1：剣、2：槍、3：弓、4：杖、5：斧、6：盾、7：鞭、8：書物）
	
														
	public int attr;			// 属性（１：火、２：水、３：風、４：光、５：闇）
	public int std_id;			// マスターID
	public string name;			// 名前
	public string get_text;		// ゲットメッセージ
	public string job;			// ジョブ
	public int state;			// 状態
	public int rarity;			// レアリティ★の数
	public int cost;			// コスト
	public int equip_limit;		// 武装凸限界
	public int train_exp;		// 養成経験値
	public int price;			// 売却価格
	public int rare_spirit;		// レア精神力
	public int[] addons;		// アドオン搭載数
	public int
		evo,							// カードの進化段階
		evo_max;						// カードの現在進化段階の進化範囲
	public int
		limitbreak,						// カードの限界突破段階
		limitbreak_max;					// カードの現在限界突破段階の限界突破範囲
	
	public int[] skills;		// スキルID
	public int tec_stdid;		// エッジの技STDID
	public int ser_stdid;		// サーバントの固有スキルSTDID
	public string flavor_text;			// フレーバーテキスト

	public long id;						// ID
	public int level;					// カードのレベル
	public int level_max;				// カードの現在レベルの上限
	public int exp;						// カードの経験値
	public int exp_max;					// カードの経験値上限
	public int grow_type;				// 成長タイプ
	public int phisical_attack;			// 物理攻撃力
	public int magical_attack;			// 魔力攻撃力
	public int phisical_defence;		// 物理防御力
	public int magical_defence;			// 魔力防御力
	public float attack_speed;			// 攻撃速度
	public float move_speed;			// 移動速度
	public float fall_power;			// 落下速度
	public float critical_rate;			// 会心発生率
	/// <summary>
	/// The field name is spelled this way because it must match the server's key when the response
	/// is read.
	/// </summary>
	public float critival_power;		// 会心力
	public float shield_rate;			// シールド発生率
	public float shield_power;			// シールド力

	public string illustrator_name;		// イラストレーター
	public string cv;					// CV
	
	public SSvCardRecipeData recipe;	// カード作成レシピ情報
	public int is_lock;					// ロックの状態(0:解除, 1:ロック)
	/// <summary>
	/// Filled in for training previews; it may be absent from other responses.
	/// </summary>
	public SSvNextCardParam next_data;	// 養成が終わったあとのカードパラメータ
}

/**
 *	SSvCardBase.
 *	@brief	カードのベースパラメータ.
 */
public class SSvCardBase
{
}

public class SSvSkillBase
{
}

public class SSvAddonBase
{
}

/**
 旅団能力値情報
 */
public class SSvActorParam
{
	public int actorScore;		// 旅団戦力値
	public int totalHp;			// 合計Hp
	public int totalCost;		// 合計コスト
	public int maxCost;			// 最大利用可能コスト
	public int totalAtk;		// 合計物理攻撃
	public int totalDef;		// 合計物理防御
	public int totalMAtk;		// 合計魔法攻撃
	public int totalMDef;		// 合計魔法防御
	public int ofsHp;			// 合計Hp変化量
	public int ofsAtk;			// 合計物理攻撃変化量
	public int ofsDef;			// 合計物理防御変化量
	public int ofsMAtk;			// 合計魔法攻撃変化量
	public int ofsMDef;			// 合計魔法防御変化量
}

/**
 *	SSvNextCardParam.
 *	@brief	カード養成用カードパラメータ.
 */
public class SSvNextCardParam
{
	public int nextAtk;			// 次の物理攻撃力.
	public int nextMatk;		// 次の魔法攻撃力.
	public int nextDef;			// 次の物理防御力.
	public int nextMdef;		// 次の魔法防御力.
}

/**
 *	SSvCardRecipeData.
 *	@brief	カード作成レシピ情報.
 */
public class SSvCardRecipeData
{
	public int
		price;							// 価格
	public int[]
		matIds,							// 素材ID配列
		matNums;						// 素材数
}

/**
 *	SSvTrainOrderData.
 *	@brief	カード養成指示データ.
 */
public class SSvTrainOrderData
{
	public int beforePer;		// 養成前の養成経験値.
	public int afterPer;		// 養成後の養成経験値.
	public SSvCardData afterCard;	// 養成後のカード.
	/// <summary>
	/// The money spent on training.
	/// </summary>
	public int money;			// 養成後に消費したソウルコイン.
	public int isGreat;			// 進化成功かどうか.
	public float greatRate;		// 進化確率.
	public int maxlv;			// 養成後最大LV
}

/**
 *	SSvEvoOrderData.
 *	@brief	カード進化時パラメータ.
 */
public class SSvEvoOrderData
{
	public int physicAtk;		// 物理攻撃力.進化後のカードの予想
	public int magicAtk;		// 魔法攻撃力.進化後のカードの予想
	public int physicDef;		// 物理防御力.進化後のカードの予想
	public int magicDef;		// 魔法防御力.進化後のカードの予想
	public int addonSlot;		// 搭載可能数.進化後のアドオンスロット数
	public SSvCardRecipeData recipe;	// 進化必要素材情報.
	public int money;			// ソウルコイン.進化に必要なソウルコイン
	public SSvNextCardParam nextData;	// 進化の次のカードのデータ
}

/**
 *	SSvEquipModelData.
 *	@brief	装備モデルデータ.
 */
public class SSvEquipModel
{
	public int id;				// ID
	public string name;			// 未使用
	public string model_m;		// モデル名（男）
	public string model_w;		// モデル名（女）
	public string texture_m;	// 未使用
	public string texture_w;	// 未使用
	public int gender;			// 性別
	public int cloth_bone;		// 子Bone指定[0：ATTACH、1：FOLDER]
	public int flag;			// model_typeと同じ
	public string anime;		// アニメタイプ
}

public class SSvChatThread
{
	public long threadId;		// threadId
	public long time;			// 最新のメッセージ送信時間
	public string title;		// タイトル
	public string comment;		// 説明文
	public float refreshInterval;		// 再取得で使用　何秒に一回取得するか
}

public class SSvChatRecord
{
	public int cardStdId;		// カードのstdId
	public int user_id;			// ユーザーId
	public string playerName;	// プレイヤー名
	public string comment;		// メッセージ
	public long time;			// 時間
	public int isMine;			// 自分が投稿したものか
}

public class SSvChatMember
{
	public int cardStrId;		// アイコンのstdId
	public int userId;			// ユーザーID
	public string name;			// ユーザー名
}


/**
 * 会話ルーム情報.
 */
public class SSvChatRoom
{
	/** ルーム内で固有の数値 */
	public int		chan;
	
	/** 区分（group:グループ, all:横断, personal:個人） */
	public string	cat;
	
	/** 表示名 */
	public string	name;
	
	/** 発言数 */
	public int		say;
}

/**
 * 会話メッセージ情報.
 */
public class SSvChatMessage
{
	/** 会話メッセージのユニークID */
	public long		uid;
	
	/** 区分（all:横断, person:個人） */
	public string	cat;
	
	/** ワールドID */
	public int		world_id;
	
	/** 所有者ID */
	public int		user_id;
	
	/** 所有者名前 */
	public string	user;
	
	/** メッセージ本文 */
	public string	msg;
	
	/** ポップアップフラグ */
	public sbyte	popup;
}

/**
 * 会話ルーム情報.
 */
public class SSvChatGroupRoom
{
	/** ルーム内で固有の数値 */
	public int		chan;
	
	/** ルームのタイトル */
	public string	title;
	
	/** ルームの参加人数 */
	public int		user_num;
	
	/** ルームがパスワード制かどうか */
	public sbyte	password;
}

public class SSvChatNewMessage
{
	/** 会話ユニークID */
	public long threadId;				// 新規メッセージのthreadId
	
	/** 新規メッセージ */
	public string message;				// 新規メッセージ
	
	/** 送信時間 */
	public long time;					// 新規メッセージの送信時間
	
	/** 再取得時間 */
	public long reloadTime;				// 再取得して欲しいタイミング
}

public class SSvVec3
{
	public float x;
	public float y;
	public float z;
}

public class SSvDefaultName
{
	public string[] male;
	public string[] female;
}

/**
 *	SSvPlayerDataFactory.
 *	@brief	プレイヤーの生成施設データ.
 */
public class SSvPlayerDataFactory
{
	/// <summary>
	/// Only type 1 is defined here.
	/// </summary>
	public int type;					// 種別:1=Edge
	public int lv;						// レベル
	public int can_up_grade;			// アップグレード可否
	public string create_name;			// 生成中のEdgeのName
	public int create_num;				// 生成中のEdgeのnum
	public long create_end_time;		// Edge生成完了時間
	public SSvGameDataRecipeData up_grade_recipe;		// アップグレードのレシピ
	public int std_id;					// マスターデータID
}

public class SSvGameDataRecipeData
{
	public int create_time;		// 生成時間
	public int price;			// 必要コイン
	public int[] mat_ids;		// 消費アイテムID
	public int[] mat_nums;		// 消費アイテム数
}

/**
 * 未使用
 */
public class SSvDeckList
{
}

/**
 *	SSvDeckItem.
 *	@brief	 戦闘開始処理 POST /quest/startbattle/をリクエストしたときのレスポンス.
 */
public class SSvDeckItem
{
	/** アイテムのstd_id */
	public int		id;
	
	/** アイテム個数 */
	public int		num;
	
	/** アイテム名 */
	public string	name;
}

/**
 *	SSvActionEquip.
 *	@brief	戦闘用装備状態.
 */
public class SSvActionEquip
{
	/** 装備者ユーザーID. */
	public	int						user_id;

	/** NPCかどうか. */
	public	int						is_npc;
	
	/** HP. */
	public	int						hp;

	/** 物理攻撃(レベル+装備ボーナスぶん). */
	public	float					atk;

	/** 物理防御(レベル+装備ボーナスぶん). */
	public	float					def;

	/** 魔法攻撃(レベル+装備ボーナスぶん). */
	public	float					matk;

	/** 魔法防御(レベル+装備ボーナスぶん). */
	public	float					mdef;

	/** 総合点(レベル+装備ボーナスぶん). */
	public	float					tatk;

	/** 属性別魔法攻撃力?. */
	public	float[]					pr_atk;

	/** 属性別魔法防御力?. */
	public	float[]					pr_def;

	/** クリティカル率. */
	public	float					critical;

	/** クリティカルのダメージ係数. */
	public	float					critical_val;

	/** シールド発動率(ダメージ吸収). */
	public	float					shield;

	/** 予備?. */
	public	float					c3;

	/** 予備?. */
	public	float					c4;

	/** スキルの配列. */
	public	int[]					skill;

	/** 武器のマスターデータID. */
	public	int						w_std_id;

	/** 武器の種類ID 1=剣 2=槍 3=弓 4=杖 5=斧 6=盾 7=鞭 8=書物. */
	public	int						w_sub_type;

	/** 武器のレアリティ. */
	public	int						w_rarity;

	/** 武器の属性ID 1=火 2=水 3=風 4=光 5=闇. */
	public	int						w_attribute;

	/** 技のエフェクトID. */
	public	int						teq_effect;

	/** スペシャルダンジョンのIDと攻撃力UP値の配列. */
	public	SSvSpDungeon[]			sp_duns;

	/** オートガード発動率. */
	public	float					auto_guard;

	/** TAP回復量. */
	public	float					t_recover;

	/** 目眩発動率. */
	public	float					stiff_rate;

	/** 毒発動率. */
	public	float					poison_rate;

	/** 目眩回避率. */
	public	float					stiff_resist;

	/** 毒回避率. */
	public	float					poison_resist;

	/** 弱体耐性. */
	public	float					weak_resist;

	/** 怒り耐性. */
	public	float					angry_resist;

	/** 混乱耐性. */
	public	float					confuse_resist;

	/** hp回復 */
	public	float					add_hp;

	/** スキル効果上昇 */
	public	float					add_skill;

	/** 炎属性ダメージ増加 */
	public	float					add_fire;

	/** 水属性ダメージ増加 */
	public	float					add_water;

	/** 風属性ダメージ増加 */
	public	float					add_storm;

	/** 光属性ダメージ増加 */
	public	float					add_holy;

	/** 闇属性ダメージ増加 */
	public	float					add_dark;

	/** ブースト効果量増加 */
	public	float					add_boost;

	/** ポーション効果量増加 */
	public	float					add_potion;

	/** 即死回避 */
	public	int						evade_death;

	/** クリティカルの確率増加 */
	public	float					add_critical;

	/** バフ効果時間増加 */
	public	float					add_buff;

	/** 回復効果量増加 */
	public	float					add_heal;

	/** 持ち込みアイテムと個数 */
	public	SSvDeckItem[]			items;
}

/**
 *	SSvSpDungeon.
 *	@brief	スペシャルダンジョンの攻撃力UPデータ.
 */
public class SSvSpDungeon
{
	/** ダンジョンID. */
	public	int		dungeon_id;

	/** 攻撃力UP. */
	public	float	power;
}

/**
 *	SSvEquipData.
 *	@brief	装備データ.
 */
public class SSvEquipData
{
	public long actor_id; // キャラクターID
	/// <summary>
	/// sid is the sheet number, and now selects the active sheet among the entries in sheet.
	/// </summary>
	public int sid;	// シートNO
	public int now;	// 使用中のシート
	public SSvEquipSetSheet[] sheet; // シートリスト
}

/**
 *	SSvEquipSetSheet.
 *	@brief	装備データのシート１つ.
 */
public class SSvEquipSetSheet
{
	public int sid;		// シートNO
	public long[] eq;	// 装備IDの配列
	public int[] it;	// アイテムのID
	public int[] unset;
}

/**
 *	SSvEventData.
 *	@brief	ランキングイベント情報.
 */
public class SSvEventData
{
	public int event_id;			// ランキングイベントID
	public int event_std_id;		// ランキングイベントstrid
	public string open_date;		// ランキングイベント公開日時.
	public string close_date;		// ランキングイベント終了日時.
	public string start_time;		// 未使用
	public string end_time;			// 未使用
	public string dist_time;		// 未使用
	public string event_icon;		// ランキングイベントアイコン.
}

/**
 *	SSvRankData.
 *	@brief	ランキングデータ.
 */
public class SSvRankData
{
	public int ranking;		// 順位.
	public int uid;			// ユーザーID.
	public string name;		// ユーザー名.
	public int point;		// ポイント
	public int icon;		// プレイヤーアイコン
}

/**
 *	SSvRankUserData.
 *	@brief	ランキング用プレイヤー情報.
 */
public class SSvRankUserData
{
	public int event_id;		// ランキングイベントID
	public int uid;				// ユーザーID
	public int std_id;
	public int point;			// プレイヤーポイント
	public int rank;			// プレイヤー順位
	public SSvRankRewardData[] next_reward;	// 次の報酬情報
}

/**
 *	SSvRankRewardData.
 *	@brief	ランキング報酬.
 */
public class SSvRankRewardData
{
	public int id;					// ランキング報酬マスターID
	public int event_id;			// ランキングイベントID
	public int reward_range_top;		// ランキング報酬付与範囲(上)
	/// <summary>
	/// Top and bottom are the ranks bounding the range that receives this reward.
	/// </summary>
	public int reward_range_bottom;		// ランキング報酬付与範囲(下)
	public int reward_type;			// 報酬のType
	public int reward_id;			// 報酬のID
	public string reward_name;		// 報酬の名前
	public int num;					// 個数
}

/**
	拡張枠
 */
public class SSvExtendLimit
{
	public int value;		// 拡張限界値	
	public int cost_std_id;	// 消費アイテムマスターID
	public int cost_value;	// 消費アイテム値
}

public class SSvFriendData
{
	public int id;			// ユーザーID
	public int actor_score;	// 旅団戦力値
	public string name;		// 名前
	public int level;		// Level
	public string message;	// フレンドのコメント
	public int stat;		// フレンドのステート
	public long time;		// 時間
	public int icon_stdid;	// アイコンのstrid
}

public class SSvPlayerGhost
{
	/** プレイヤーの情報. */
	public SSvFriendData[]	players;

	/** プレイヤーポイント獲得メッセージ. */
	public string	ghost_pt_msg;
}

/**
	ガチャバナー情報
 */
public class SSvGachaBanner
{
	public int gacha_id;					// ガチャID
	/// <summary>
	/// Banners with higher values are shown first.
	/// </summary>
	public int priority;					// 値が高いほど高優先順位
	public int cost_stdid;					// 消費アイテムのマスターID
	public int cost_value;					// 必要数
	public int[] disp_cost_stdid;			// 表示用消費アイテムID
	public int[] disp_cost_value;			// 表示用必要数
	public int num;							// 連続回数
	public int is_noah;						// (0:NO 1:YES)
	public string banner_image1;			// バナー画像1
	public string banner_image2;			// バナー画像2
	public string title;					// タイトル文言
	public string cost_name;				// 消費アイテム名
	public string info;						// 説明
	public SSvGachaPromote[] promotes;		// プロモート情報
	public int display_lineup;
}

/**
 ガチャプロモート情報
 */
public class SSvGachaPromote
{
	public int id;				// ユニークID
	public string bundle_name;	// モデルのバンドル名
	public int weapon_sid;		// 武器のモデル情報strid
	public int helmet_sid;		// ヘルム
	public int armor_sid;		// アーマー
	public int view_time;		// 表示時間
}

/**
 *	SSvGachaResult.
 *	@brief	ガチャ実行結果.
 */
public class SSvGachaResult
{
	public int effect;				// エフェクトタイプ
	public string message;			// メッセージ
	public SSvRewardData[] reward_list;		// 報酬リスト
}

/**
 *	SSvSkill.
 *	@brief	SKILLデータ.
 */
public class SSvSkill
{
	/** ID. */
	public int	id;

	/** 名前. */
	public string	name;

	/** インフォメーション. */
	public string	info;

	/** アイコンID. */
	public int	icon;

	/** エフェクト. */
	public int	effect;

	/** エフェクト2. */
	public int	effect2;

	/** エフェクト3. */
	public int	effect3;

	/** テキストID. */
	public int	text;

	/** 属性. */
	public int	attr;

	/** 威力. */
	public int	power;

	/** Recast. */
	public int	recast;

	/** タイプ. */
	public int	type;

	/** 範囲. */
	public float	range;

	/** オフセット. */
	public float	offset;

	/** 角度. */
	public float	angle;

	/** DELAY. */
	public float	delay;

	/** データ. */
	public float	data;

	/** データ. */
	public float	data2;

	/** データ. */
	public float	data3;

	/** 状態. */
	public int	status;

	/** 状態率. */
	public float	st_rate;

	/** 状態時間. */
	public float	st_time;

	/** 状態効果量. */
	public float	st_data;

	/** 攻撃フラグ. */
	public int	attack;

	/** 貫通フラグ. */
	public int	penetrable;

	/** 視覚効果の遅延. */
	public int	vdelay;

	/** 視覚エフェクトファイル. */
	public string	vfile;
}

/**
 *	SSvSkillAttack.
 *	@brief	SKILL攻撃データ.
 */
public class SSvSkillAttack
{
	/** ID. */
	public int	id;

	/** アニメーション. */
	public string	anim;

	/** 威力. */
	public float	power;

	/** HIT Time. */
	public float[]	hit_time;

	/** Speed. */
	public float	speed;

	/** 移動時間. */
	public float	move_time;

	/** 移動Type. */
	public int	move_type;

	/** ノックバック率. */
	public int	force;

	/** 当たり判定の状態. */
	public int	col_state;

	/** 当たり判定範囲. */
	public float[]	col_scale;

	/** VisualEffect ID/ 0 = No effect. */
	public int	effect;

	/** Visual効果の発生位置 = 0: Player, 1: Player_BIP, 2: HIT_HEAD, 3: HIT_FOOT, 4: HIT_BODY. */
	public string	origin;

	/** 遅延Time. */
	public float	delay;

	/** 補助モーション. */
	public string	anim0;

	/** 補助モーション発生Time. */
	public float	time0;

	/** 補助エフェクトID. */
	public int	effect0;

	/** 補助発生位置 = 0: Player, 1: Player_BIP, 2: HIT_HEAD  3: HIT_FOOT, 4: HIT_BODY. */
	public string	origin0;

	/** 補助遅延Time. */
	public float	delay0;

	/** 補助モーション1. */
	public string	anim1;

	/** 補助モーション1発生Time. */
	public float	time1;

	/** 補助エフェクト1. */
	public int	effect1;

	/** 補助発生位置1 = 0: Player, 1: Player_BIP, 2: HIT_HEAD, 3: HIT_FOOT, 4: HIT_BODY. */
	public string	origin1;

	/** 補助遅延1. */
	public float	delay1;

	/** カメラ操作 0:揺れ時間, 1:揺れ強度, 2:LOOKAT時間, 3:LOOKAT START ANGLE（横）, 4:LOOKAT START ANGLE（縦）, 5:LOOKAT START DISTANCE, 6:LOOKAT ZOOM DISTANCE, 7: LOOKAT END ANGLE（横）, 8: LOOKAT END ANGLE（縦）, 9: LOOKAT END DISTANCE, 10: LOOKAT START TIME, 11: LOOKAT END TIME.  */
	public float[]	camera;
}

/**
 *	SSvAddon.
 *	@brief	アドオン情報.
 */
public class SSvAddon
{
	/** 標準ID. */
	public int std_id;

	/** 名前. */
	public string name;

	/** Type. */
	public int type;

	/** レアリティ. */
	public int rarity;

	/** 威力. */
	public int power;

	/** 切替. */
	public int _switch;
}

public class SSvAddonType
{
	public int id;				// Addon Type ID.
	public string detail;		// Addon Typeの説明
}

/**
 *	SSvAddonSwitch.
 *	@brief	アドオン切替データ.
 */
public class SSvAddonSwitch
{
	public int id;
	public int stone0;
	public int stone1;
	public int stone2;
	public int stone3;
	public int stone4;
	public int stone5;
	public int price;
}

/**
 *	SSvEquipSeries.
 *	@brief	装備シリーズデータ.
 */
public class SSvEquipSeries
{
	/** 標準ID. */
	public int						std_id;

	/** 名前. */
	public string					name;

	/** LV2条件. */
	public SSvEquipSeriesParam[]	lv2;

	/** LV3条件. */
	public SSvEquipSeriesParam[]	lv3;

	/** LV4条件. */
	public SSvEquipSeriesParam[]	lv4;

	/** LV5条件. */
	public SSvEquipSeriesParam[]	lv5;
}

/**
 *	SSvEquipSeriesParam.
 *	@brief	装備シリーズパラメータ.
 */
public class SSvEquipSeriesParam
{
	/** 標準ID. */
	public int id;

	/** 威力. */
	public int power;
}

/**
 *	SSvEffectParam.
 *	@brief	エフェクトマスターパラメータ.
 */
public class SSvEffectParam
{
	/** ID. */
	public int id;

	/** 名前. */
	public string name;

	/** アセットファイル. */
	public string file;

	/** 時間. */
	public float time;

	/** SE ID. */
	public int se_id;

	/** SE遅延Time. */
	public float se_delay;

	/** スクリプト. */
	public string script;

	/** Type. */
	public int type;
}

/**
 *	SSvLoadingTip.
 *	@brief	ロード画面ヒント情報.
 */
public class SSvLoadingTip
{
	/** ID. */
	public int id;

	/** タイトル. */
	public string title;

	/** Contents. */
	public string message;

	/** 画像ファイル. */
	public string image_file;
}

public class SSvPlayerCombo
{
	/** タイプ. */
	public	int					type;

	/** 各アクションの情報. */
	public	SSvPlayerAttack[]	combo;

	/** 共通アクション. */
	public	string[]			common;
}

/**
 *	SSvPlayerAttack.
 *	@brief	攻撃マスターデータ.
 */
public class SSvPlayerAttack
{
	public	string	anim;
	public	float	power;
	public	float	just_power;
	public	int		collision;
	public	float[]	hit_time;
	public	float	blend_time;
	public	float	just_time;
	public	float	just_span;
	public	float	combo_span;
}

public class SSvEnemy
{
	/** ID. */
	public	int		id;

	/** モデルデータ. */
	public	string	data;

	/** サイズ. */
	public	float	scale;

	/** AI Type. */
	public	int		ai;

	/** 攻撃選択 1=ランダム. */
	public	int		attack_select;

	/** Full HP. */
	public	int		hp;

	/** Counter発動値. */
	public	float	counter;

	/** 移動Speed. */
	public	float	move;

	/** 旋回値. */
	public	float	turn;

	/** ガード値. */
	public	int		guard_lv;

	/** ファイア値. */
	public	int		fire_lv;

	/** 物理防御. */
	public	int		def;

	/** 魔法防御. */
	public	int		mdef;

	/** 物理被害減衰比. */
	public	float	shield;

	/** 魔法被害減衰比. */
	public	float	mshield;

	/** 距離. */
	public	float	distance;

	/** 開始距離. */
	public	float	start_dist;

	/** よろけ値. */
	public	int		yoroke;

	/** ヘイト係数. */
	public	int		hate;

	/** ダウン閾値. */
	public	int		down_damage;

	/** ダウン時間. */
	public	float	down_time;

	/** ダメージ時間. */
	public	float	damage_time;

	/** 範囲型物理防御. */
	public	int		attw;

	/** 範囲型魔法防御. */
	public	int		atts;

	/** 範囲Type. */
	public	float	attnc;

	/** 範囲Type. */
	public	float	attwc;

	/** 範囲Type. */
	public	float	attsc;

	/** 目眩比. */
	public	float	stiff_rate;

	/** 目眩時間. */
	public	float	stiff_time;

	/** 毒比. */
	public	float	poison_rate;

	/** 毒時間. */
	public	float	poison_time;

	/** 歩行アニメーション名. */
	public	string	anim_walk;

	/** ガードアニメーション名. */
	public	string	anim_guard;

	/** 被ダメージアニメーション名. */
	public	string	anim_damaged;

	/** 死亡アニメーション名. */
	public	string	anim_dead;

	/** 当たり判定サイズ. */
	public	SSvVec3	collider_size;

	/** 当たり判定中心Z位置. */
	public	float	collider_center_z;

	/** モデルのYオフセット. */
	public	float	model_offset_y;

	/** スキルダウン率. */
	public	float	skill_down_rate;

	/** 移動アニメーション距離. */
	public	float	move_anim_distance;

	/** ボス種別. */
	public	int		boss;

	/** うろうろ. */
	public	float	wander;

	/** 発見角度. */
	public	int		find_angle;

	/** ミス時間. */
	public	float	miss_time;

	/** de. */
	public	int		__de;

	/** カウンター確率. */
	public	int		counter_prob;

	/** 待機アニメーション名. */
	public	string	anim_idle;

	/** 発見アニメーション名. */
	public	string	anim_find;

	/** ダウンアニメーション名. */
	public	string	anim_down;

	/** 目眩アニメーション名. */
	public	string	anim_stiff;

	/** ai. */
	public	int		__ai;

	/** HPバーの縦位置. */
	public	float	hpb_vpos;

	/** 属性. */
	public	int		attr;

	/** 剣防御. */
	public	float	def_sword;

	/** ハンマー防御. */
	public	float	def_hammer;

	/** 杖防御. */
	public	float	def_stick;
}

/**
 *	SSvEnemyAttack.
 *	@brief	敵攻撃データ.
 */
public class SSvEnemyAttack
{
	/** ID. */
	public int				id;

	/** 次ID. */
	public int				next_id;

	/** Full HP. */
	public int				hp;

	/** スタイル　1：コンボアタック　2：近距離攻撃　3：遠距離攻撃　4：防御. */
	public int				style;

	/** 攻撃数. */
	public int				nocoli;

	/** 攻撃時の動き */
	public string			anime;

	/** 予備動作アニメーション. */
	public string			pre_anim;

	/** 予備動作時間. */
	public float			pre_time;

	/** たじろぎアニメーション. */
	public string			stiff_anim;

	/** たじろぎ時間. */
	public float			stiff_time;

	/** 攻撃との攻撃の間隔. */
	public float			interval;

	/** 距離. */
	public float			distance;

	/** 近い距離. */
	public float			dist_near;

	/** 物理攻撃. */
	public int				power;

	/** 魔法攻撃. */
	public int				mpower;

	/** 状態タイプ. */
	public int				status;

	/** 状態発動比. */
	public int				stat_rate;

	/** Attack Range Type 攻撃型　0：近距離　1：遠距離. */
	public int				type;

	/** 属性 = 1: Physics , 2: Fire , 3: Water, 4: Wind, 5 = Photo, 6 = Bad, 7 = True. */
	public int				attribute;

	/** エフェクト. */
	public SSvEnemyAttackEffect[]	__effect;

	/** 時間. */
	public float[]			time;

	/** HIT判定. */
	public int[]			collision;

	/** 弾_Speed. */
	public float			b_speed;

	/** 弾_Target. */
	public float			b_homing;

	/** 弾_V値. */
	public float			b_vy;

	/** 弾_A値. */
	public float			b_ay;

	/** 弾_発射個数. */
	public int				b_num;

	/** 弾_発射角度. */
	public int				b_ang;

	/** g. */
	public int				__g;

	/** 貫通フラグ. */
	public int				penetrable;
}

public class SSvEnemyAttackEffect
{
	/** 遅延Time. */
	public float	delay;

	/** 発生位置. */
	public string	origin;

	/** e. */
	public int		__e;
}

/**
 *	SSvActorParts.
 *	@brief	旅団パーツデータ.
 */
public class SSvActorParts
{
	public string[] init_model;
	public int[] male_face;
	public int[] female_face;
	public int[] male_hair;
	public int[] female_hair;
}

/**
 *	SSvRewardData.
 *	@brief	報酬情報.
 */
public class SSvRewardData
{
	public int type;					// データType
	public string name;					// 名前
	public int std_id;					// ID
	public int num;						// 個数
	public SSvItemData		item;	// アイテムデータ
	public SSvCardData[]	card_list;	// カードデータ
	public int is_new;					// NEWアイコン
	public int is_in_present_box;		// プレゼントボックスに入ったかどうか
	public int model_flag;				// アイテムマスターで使用しているモデルファイル名と同等の値
	public string model1;				// アイテムマスターで使用しているモデルデータ名と同等の値
	public string tex1;				// アイテムマスターで使用しているテクスチャーデータ名と同等の値
	public string model2;				// アイテムマスターで使用しているモデルデータ名と同等の値
	public string tex2;					// アイテムマスターで使用しているテクスチャーデータ名と同等の値
}

/**
	養成成長関数
 */
public class SSvTrainGrowFunc
{
	public int type;	// Card Type 1=ACTOR, 2=EDGE, 3=SERVANT.
	public int[] rate;	// 確率.
	public int[] exp;	// 養成経験値.
	public int[] price;	// 消費額.
}

/**
	チュートリアルマスターデータ
 */
public class SSvActTutorial
{
	public int type;		// Type
	public string title;	// タイトル
	public string info;		// 説明
	public string image;	// 画像
}

/**
	シーケンスチュートリアルマスターデータ
 */
public class SSvSeqTutorial
{
	public int type;				// ミッションType
	public SSvStartState[] start;	// 開始条件
	public int priority;			// 優先順位
	public string title;			// ミッションタイトル
	public string content;			// 内容
	public string image;			// アイコン画像
	public int focus;				// 画面強調表示
	public int flag;				// 開放フラグ
	public int max_step;			// ミッション数
	public int open;				// 取得条件

	public int key_mission_step;	// KEYミッション受領時対象ミッションを受領したかどうかの情報
}

public class SSvStartState
{
	public int type;	// ステータス
	public int stdid;	// ID
	public int num;		// 数
}

public class SSvNaviChara
{
	/** キャラクタタイプ. */
	public int type;

	/** キャラファイル名. */
	public string file_chara;

	/** ボイス時間. */
	public int voice_time;

	/** メッセージ情報. */
	public SSvNaviCharaMessage[] messages;
}

public class SSvNaviCharaMessage
{
	/** メッセージ. */
	public string message;

	/** ボイスファイル. */
	public string file_voice;
}

/**
 共通ウィンドウデータ
 */
public class SSvCommonWindowData
{
	public int mode;		// モード
	public string type;		// タイプ
	public string head_str;	// ヘッダーText
	public string body_str;	// 本文Text
	public string btn1_str;	// ボタン1Text
	public string btn2_str;	// ボタン2Text
	public string url1;		// ボタン1URL
	public string url2;		// ボタン2URL
}

/**
 テキストマスター
 */
public class SSvText
{
	public int id;			// ID
	public string key;		// KEY
	public string text;		// Text
}

public class SSvGameParam
{
	/** マスターパラメータのKEY値. */
	public int key;

	/** 値. */
	public float value;
}

/**
 プレイヤーランク
 */
public class SSvPlayerRank
{
	public int rank;	// ランク
	public int exp;		// 最小要求経験値
	public int stp;		// 行動力
	public int cost;	// 最大コスト
	public int hp;		// 最大HP
}

/**
 生成アイテムマスター
 */
public class SSvGameDataFactoryItem
{
	public int std_id;						// マスターID
	public int num;							// 個数
	public int type;						// 種別 1=EDGE
	public string name;						// 名前
	public string info;						// 説明
	public int unlock_lv;					// 解放レベル
	public int build_lv;					// 生成レベル
	public int close_lv;					// 終了レベル
	public int priority;					// 優先順位
	public SSvGameDataRecipeData recipe;	// レシピ
}

/**
 *	宝箱エフェクトのアイコン
 */
public class SSvTreasureBoxIcon
{
	public int effect_id;					// エフェクトId
	public int icon;						// アイコンID
	public string icon_name;				// アイコン名
}

public class SSvShopType
{
	public int type;
	public int navi;
	public string button;
}

public class SSvCpImmediate
{
	/** 即時消費するCP種別 0:フリー, 1:有料 */
	public int type;

	/** 即時消費するCP量 */
	public int value;
}

public class SSvSvDef
{
	public int stp_heal_sec;
	public int card_limit_max;
	public int card_limit_add;
	public int friend_limit_max;
	public int friend_limit_add;
	public int chara_edit_flora;
}

/**
 ステージマスター
 */
public class SSvStageModel
{
	public int id;					// ステージマスターID
	public string model;			// 対象モデルファイル名
	public string minimap;			// ミニマップファイル名
	public float
		light_probes;				// ライトプローブ値
	public string env_sound;		// 環境音AssetBundle名
}

/**
 ホームバナー情報
 */
public class SSvGameDataHomeBanner
{
	public string file;			// ファイル名（Assetbundle名）
	public long time;
	public long from;			// 適用開始(unixtime)
	public long to;				// 適用終了(unixtime)
	/// <summary>
	/// action_value is used only when action is 1.
	/// </summary>
	public int action;			// URL行動フラグ(0:なし, 1:連動)
	public string action_value;	// URL
}

/**
 *	メニュー情報.
 */
public class SSvMenuInfo
{
	/**	MenuID */
	public int	id;

	/**	1= OPEN 2= CLOSE.	 */
	public int	enable_flag;
}

public class SSvTreasureBox
{
	public int	id;			// 宝箱のID
	public string	name;	// 宝箱の名前
}

public class SSvEnemyModel
{
	public int id;			// 敵のID
	public string name;		// 名前
	public string data;		// モデルの情報
	public float scale;		// サイズ
}

public class SSvHomeBadge
{
	/** プレゼントの個数 */
	public int nb_present;

	/** メッセージの個数 */
	public int nb_message;

	/** ガチャ */
	public int is_gacha;

	/** フレンド */
	public int is_frined;

	/**	ミッション. */
	public int is_mission;

	/** 最終掲示板Time( =unixtime). */
	public int last_bbs_time;

	/** 緊急 */
	public int is_urgent;

	/** 再取得Time(unixtime値) */
	public int reload_time;

}

/**
 ホームのバルーン情報
 */
public class SSvHomeBalloon
{
	public int id;			// マスターID
	public int type;		// URLTYPE
	public int is_black;	// 黒色テーマ適用
	public string title;	// Text
	public string file;		// ファイル名
	public int time;		// 表示時間[s]
	public long start_time;	// 開始時間
	public long end_time;	// 終了時間
}

/**
 *	CP購入結果情報.
 */
public class SSvCpResult
{
	public int add_cp_buy;	// 有料CP量
	public int add_cp_free;	// フリーCP量
	public int total_cp;	// 現在のCP値
}

public class SSvCpPrizepackPresent
{
	/** イベントタイプ. */
	public int		event_type;

	/** メッセージ. */
	public string	message;

	/** 終了日時 ※Unixtime. */
	public long		end;
}
