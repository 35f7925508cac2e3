/*
 * Field-only records for server data: login and login bonuses, matching rooms, missions, player
 * state, presents, quests and shop listings. None has a constructor or methods, so every int field
 * starts at 0 and every string, array and nested-object field starts null until other code assigns
 * it. Several records nest: a matching room holds stages, a stage holds orders, and an order holds
 * objects; a shop holds item entries, each holding id-and-count pairs. Fields named is_* are ints
 * rather than bools, so readers compare them as numbers.
 */
using UnityEngine;

public class SSvLineFriendData
{
	public string mid;

	public string name;
}
public class SSvLineReward
{
	public int invitation_num;

	public string message;

	public int item_id;

	public string item_name;

	public int every;
}
/// <summary>
/// Login result: the user id as an int, the server's time as a long, and a server revision string.
/// </summary>
public class SSvLogin
{
	public int user_id;

	public long server_time;

	public string server_rev;
}
/// <summary>
/// item_list holds one SSvLoginBonusItem per entry. reward_stdid and reward_num pair an id with a
/// count, the same pairing that stdid and num use in each list entry.
/// </summary>
public class SSvLoginBonus
{
	public int month;

	public int login_num;

	public string message;

	public SSvLoginBonusItem[] item_list;

	public int reward_stdid;

	public int reward_num;
}
public class SSvLoginBonusItem
{
	public int stdid;

	public int is_mark;

	public int num;
}

/// <summary>
/// Has text and banner fields and no item list, but keeps the same reward_stdid and reward_num pair
/// as SSvLoginBonus.
/// </summary>
public class SSvLoginBonusSp
{
	public int count;

	public string title;

	public string message;

	public string banner;

	public int reward_stdid;

	public int reward_num;
}
/// <summary>
/// Top of a nesting chain: room, then a stage array, then an order array per stage, then an object
/// array per order. Each array is null until assigned, so a walk through the chain needs a null
/// check at every level.
/// </summary>
public class SSvMatchingRoom
{
	public long room_id;

	public int time;

	public float hp;

	public float atk;

	public float def;

	public SSvMatchingStage[] stage;
}
public class SSvMatchingStage
{
	public int stage_id;

	public string model;

	public string minimap;

	/// <summary>
	/// Uses SSvVec3, the same vector type as SSvMatchingObj.pos.
	/// </summary>
	public SSvVec3 start;

	public int angle;

	public float light_probes;

	public string env_sound;

	public SSvMatchingOrder[] order;
}
public class SSvMatchingOrder
{
	public int index;

	public SSvMatchingObj[] obj;
}
/// <summary>
/// lv1, lv2 and lv3 are three separate int fields rather than an array, so code that picks one by
/// number must branch on it.
/// </summary>
public class SSvMatchingObj
{
	public int local_id;

	public int target;

	public int type;

	public SSvVec3 pos;

	public int lv1;

	public int lv2;

	public int lv3;

	public float radius;

	public long __ga;

	public int __em;

	public int __ef;

	public int __emra;
}
/// <summary>
/// achieve_num and achieve_max are separate counts. A progress ratio built from them must guard
/// against achieve_max being 0, which is its default.
/// </summary>
public class SSvPlayerDataMission
{
	public int id;

	public long uniq;

	public int priority;

	public int is_daily;

	public string file_icon_s;

	public long time;

	public int is_clear;

	public string title;

	public int achieve_num;

	public int achieve_max;

	public string info;

	public string client;

	public string message;

	public string clear_mes;

	public string clear_btn;

	public int open;

	public int key_mission_step;

	/// <summary>
	/// Rewards listed for this mission, each with a name, type, id and count.
	/// </summary>
	public SSvRewardView[] reward;

	public int act;

	public string act_value;

	public string act_title;
}
public class SSvRewardView
{
	public string name;

	public int type;

	public int id;

	public int num;
}
/// <summary>
/// Pairs a mission array with an SSvRewardData array. Nothing in the type ties their lengths or
/// order together.
/// </summary>
public class SSvPlayerDataAcceptMissionResponse
{
	public SSvPlayerDataMission[] mission;

	public SSvRewardData[] reward;
}
public class SSvPlayerClearMission
{
	public int[] ids;
}
public class SSvOption
{
	public int type;

	public int value;
}
/// <summary>
/// Mixes scalar counters with the info_list, banner and balloon arrays, so one instance carries
/// both counters and lists, and any of those arrays may be null.
/// </summary>
public class SSvPlayerState
{
	public int level;

	public int exp;

	public int stp_val;

	public long stp_time;

	public int money;

	public int cp;

	public int gacha_point;

	public int ware_house_size;

	public int equip_max;

	public int friend_num;

	public int friend_max;

	public long boost_time;

	public string boost_title;

	public int is_ev_change;

	public int is_ev_reward;

	public int current_single_world_id;

	public SSvPlayerDataPubInfo[] info_list;

	public SSvGameDataHomeBanner[] banner;

	public SSvHomeBalloon[] balloon;
}
public class SSvPlayerDataCompleteFactory
{
	public SSvPlayerDataFactory factory;

	public SSvRewardData reward;
}
/// <summary>
/// Holds two separate SSvPlayerDataFactory records, factory_chemist and factory_magic. Tutorial
/// progress appears both as tutorialSteps entries and as the single tutorial_step int.
/// </summary>
public class SSvPlayerBasicData
{
	public string searchId;

	public SSvTutorialStep[] tutorialSteps;

	public string mail;

	public int serverTime;

	public SSvPlayerDataFactory factory_chemist;

	public SSvPlayerDataFactory factory_magic;

	public int tutorial_step;

	public int key_mission_step;

	public int clear_single_dungeon;
}
public class SSvTutorialStep
{
	public int tag;

	public int step;
}
/// <summary>
/// from and to are a pair of long values. action and action_value match the act and act_value pair
/// on SSvPlayerDataMission.
/// </summary>
public class SSvPlayerDataPubInfo
{
	public long from;

	public long to;

	public string name;

	public int action;

	public string action_value;
}
public class SSvPresentData
{
	public long uid;

	public int item_stdid;

	public int item_num;

	public string item_name;

	public string description;

	public long time;

	public int type;
}
public class SSvQuestWorld
{
	public int world_id;

	public string title;

	public string file_icon;

	public string file_map;

	public int width;

	public int height;
}
public class SSvQuestArea
{
	public int area_id;

	public int world_id;

	public string title;

	public string info;

	public string file_icon;

	public string file_bg;

	public int pos_x;

	public int pos_y;

	public int limit_lv;

	public int limit_attr;

	public int limit_weapon;

	public string limit_text;

	public int event_id;

	public string file_banner;

	public string event_url;

	public int is_next;

	public int is_clear;

	public int is_new;

	public int is_comp;
}
/// <summary>
/// comp1_* and comp2_* form two parallel prize slots, each an id, a count and a box type.
/// effective_from, effective_to and time_limit are longs. ext, file_items and asset_bundle are
/// arrays that stay null unless filled.
/// </summary>
public class SSvQuestDungeon
{
	public int dungeon_id;

	public int world_id;

	public int area_id;

	public int priority;

	public int attr;

	public string title;

	public int enemy_level;

	public int unmached_recommended_tp;

	public int forced_march;

	public int stp;

	public int config;

	public int is_multi;

	public int dungeon_type;

	public string file_icon;

	public string file_area_bg;

	public string view_stage;

	public string message;

	public string info;

	public long effective_from;

	public long effective_to;

	public int start_type;

	public int limit_level;

	public string limit_level_txt;

	public int limit_attr;

	public string limit_attr_txt;

	public int limit_weapon;

	public string limit_weapon_txt;

	public int comp_open1;

	public int comp_max;

	public int comp1_prize_id;

	public int comp1_prize_num;

	public int comp1_box_type;

	public int comp2_prize_id;

	public int comp2_prize_num;

	public int comp2_box_type;

	public int tower_lv;

	public int tower_max;

	public long time_limit;

	public SSvQuestExtInfo[] ext;

	public string[] file_items;

	public int comp_num;

	public int nb_try;

	public int nb_clear;

	public int is_close;

	public string friend_name;

	public int friend_num;

	public int friend_time;

	public string[] asset_bundle;

	public int urgent;

	public int gacha_id;

	public string message_id;

	public int weapon_id;
}
/// <summary>
/// Wraps a full SSvQuestDungeon and its SSvQuestBonus together with the actor, ticket and timing
/// values for one join.
/// </summary>
public class SSvQuestDungeonJoin
{
	public int state;

	public string actor_name;

	public int actor_stdid;

	public long ticket_id;

	public long create_time;

	public SSvQuestDungeon dungeon;

	public SSvQuestBonus bonus;

	public int friend_state;

	public long collect_limit;

	public int stp;
}
/// <summary>
/// before_* and after_* fields come in pairs, so a change is after minus before; for example,
/// before_money 1200 and after_money 1500 give 300. It also embeds a whole SSvPlayerState.
/// </summary>
public class SSvQuestEnd
{
	public int player_before_exp_per;

	public int player_after_exp_per;

	public int add_player_exp;

	public int rest_player_exp;

	public int after_money;

	public int before_money;

	public int clear_bonus;

	public SSvQuestRewardBox[] reward_box_list;

	public int is_high_speed;

	public int hunt_point;

	public int before_hunt;

	public int after_hunt;

	public int use_elixir;

	public SSvQuestXlink[] xlink;

	public SSvPlayerState state;

	public SSvQuestBonus bonus;

	public int state_money;

	public int state_gacha_point;
}
public class SSvQuestExtInfo
{
	public string info;

	public long end;
}
/// <summary>
/// Every bonus field is a string, not a number, so any arithmetic on them needs parsing first.
/// </summary>
public class SSvQuestBonus
{
	public string flora;

	public string exp;

	public string comp;

	public string drop_r;

	public string drop_sr;

	public string drop_ssr;
}
/// <summary>
/// reward_base holds the SSvRewardData carried by this box.
/// </summary>
public class SSvQuestRewardBox
{
	public int kind;

	public int tbox_type;

	public int is_locked;

	public int sp_icon;

	public string sp_title;

	public SSvRewardData reward_base;
}
public class SSvQuestXlink
{
	public int spirit1_stdid;

	public string spirit1_name;

	public int spirit2_stdid;

	public string spirit2_name;

	public string info;
}
/// <summary>
/// A shop holds item_data_list, and each entry in turn holds item_info_list pairs of std_id and
/// num.
/// </summary>
public class SSvShopData
{
	public string title;

	public string pay_name;

	public int pay_std_id;

	public SSvShopItemData[] item_data_list;
}
public class SSvShopItemData
{
	public int uniq_id;

	public int display_type;

	public int priority;

	public string title;

	public string info;

	public string message;

	public string conf_mes;

	public string err_mes;

	public string pay_name;

	public int pay_std_id;

	public int pay_num;

	public int has_num;

	public int trade_max;

	/// <summary>
	/// start_time and end_time are longs, like the other time fields in these records.
	/// </summary>
	public long start_time;

	public long end_time;

	public string file_banner;

	public SSvShopItemInfo[] item_info_list;

	public int is_gray_out;
}
public class SSvShopItemInfo
{
	public int std_id;

	public int num;
}
public class SSvTutorialFlag
{
	public int tag;

	public int val;
}
