/*
 * Holds the game's master lookup tables as static dictionaries, plus many small data classes that
 * copy fields out of SSv-prefixed source records in their constructors. The initMasterData
 * overloads each replace one or more of those dictionaries wholesale, either from a bundled
 * MasterData object or from an array of source records, so the last call to touch a table decides
 * its contents. The data classes convert millisecond timestamps to seconds, turn nonzero integer
 * flags into bools, and cast stored numbers to the enums declared further down without range
 * checks. EquipSeries.AddonElem.detail reads the static addonType table, so that table must be
 * loaded before addon text is built.
 */
using System.Collections.Generic;

public class GameData {
	/// <summary>
	/// These limits are static readonly fields rather than const, so they are read at run time and
	/// cannot be used in switch case labels, attribute arguments or other places that need a
	/// compile-time constant.
	/// </summary>
	public static readonly int TRAIN_MAT_MAX = 5;
	public static readonly int EVO_MAT_MAX = 5;
	public static readonly int EVO_STEP_MAX = 4;
	public static readonly int ADDON_MAT_MAX = 1;
	public static readonly int SEL_CARD_MAX = 10;

	/// <summary>
	/// Keyed by Addon.std_id and filled by either initMasterData(MasterData) or
	/// initMasterData(SSvAddon[]); both replace the whole dictionary instead of merging into the
	/// existing one.
	/// </summary>
	public static Dictionary<int, Addon> addon;
	/// <summary>
	/// Keyed by the addon enum id. EquipSeries.AddonElem.detail indexes this table directly, so
	/// every id used by an AddonElem needs an entry here before its text is requested.
	/// </summary>
	public static Dictionary<CardData.ADDON, AddonType> addonType;
	public static Dictionary<int, AddonSwitch> addonSwitch;
	public static Dictionary<int,EquipSeries> equipSeries;
	/// <summary>
	/// Stores the source rank records themselves, keyed by their rank, with no wrapper class in
	/// between.
	/// </summary>
	public static Dictionary<int, SSvPlayerRank> playerRank;
	public static Dictionary<int, MenuInfo> menuInfo;
	/// <summary>
	/// Backing store for tutorialStepOpenContentTbl; it stays null until that property is read for
	/// the first time.
	/// </summary>
	static Dictionary<int, SEQ_TUTORIAL_CONTENT> tutorialStepOpenContentTbl_Entity;

	public class InitData {
		public List<CommonWindow.Data> cw;
		public List<TextResourceManager.Response> text;
		public List<DeveloperTool.Param> dev;
	}
	/// <summary>
	/// Bundle read by initMasterData(MasterData). That method reads only addon, atype, asw and
	/// series, and it takes Count on each of the four without a null check, so each must be a list,
	/// possibly empty.
	/// </summary>
	public class MasterData {
		public List<ActionPlayer.SkillAttack> skill;
		public List<ARPG.Action.MagicParam> magic;
		public List<ARPG.Action.EffectParam> effect;
		public List<ARPG.Action.EnemyParam> enemy;
		public List<ARPG.Action.EnemyAttackParam> eatk;
		public List<ActionTutorial.Tips> ltips;
		public List<PlayerAttack> patk;
		public List<Addon> addon;
		public List<AddonType> atype;
		public List<AddonSwitch> asw;
		public List<EquipSeries> series;
	}

	public class MenuInfo {
		public int id;
		public bool enable;
		public MenuInfo(SSvMenuInfo info) {
			id = info.id;
			// Any nonzero enable_flag counts as enabled, so 2 gives true and 0 gives false.
			enable = info.enable_flag != 0;
		}
	}

	/// <summary>
	/// Rebuilds the addon, addon type, addon switch and equipment series tables from objects that
	/// are already converted. Writes go through the indexer, so when two elements share a key the
	/// later one in the list replaces the earlier. An empty list yields an empty table. playerRank
	/// and menuInfo are left as they were.
	/// </summary>
	public static void initMasterData(MasterData mdata)
	{
		addon = new Dictionary<int, Addon>();
		for(int i=0, max=mdata.addon.Count; i<max; i++) {
			Addon elem = mdata.addon[i];
			addon[elem.std_id] = elem;
		}
		addonType = new Dictionary<CardData.ADDON, AddonType>();
		for(int i=0, max=mdata.atype.Count; i<max; i++) {
			AddonType elem = mdata.atype[i];
			addonType[elem.id] = elem;
		}
		addonSwitch = new Dictionary<int, AddonSwitch>();
		for(int i=0, max=mdata.asw.Count; i<max; i++) {
			AddonSwitch elem = mdata.asw[i];
			addonSwitch[elem.id] = elem;
		}
		equipSeries = new Dictionary<int, EquipSeries>();
		for(int i=0, max=mdata.series.Count; i<max; i++) {
			EquipSeries elem = mdata.series[i];
			equipSeries[elem.std_id] = elem;
		}
	}

	/// <summary>
	/// Each array overload below wraps every source record in its data class and rebuilds one
	/// table. Like the bundle version, a duplicate key overwrites the earlier entry, and a null
	/// array throws as soon as foreach starts.
	/// </summary>
	public static void initMasterData(SSvEquipSeries[] list) {
		equipSeries = new Dictionary<int, EquipSeries>();
		foreach(SSvEquipSeries ssv in list) {
			EquipSeries elem = new EquipSeries(ssv);
			equipSeries[elem.std_id] = elem;
		}
	}
	public static void initMasterData(SSvAddonSwitch[] list) {
		addonSwitch = new Dictionary<int, AddonSwitch>();
		foreach(SSvAddonSwitch ssv in list) {
			AddonSwitch elem = new AddonSwitch(ssv);
			addonSwitch[elem.id] = elem;
		}
	}
	public static void initMasterData(SSvAddonType[] list) {
		addonType = new Dictionary<CardData.ADDON, AddonType>();
		foreach(SSvAddonType ssv in list) {
			AddonType elem = new AddonType(ssv);
			addonType[elem.id] = elem;
		}
	}
	public static void initMasterData(SSvAddon[] list) {
		addon = new Dictionary<int, Addon>();
		foreach(SSvAddon ssv in list) {
			Addon elem = new Addon(ssv);
			addon[elem.std_id] = elem;
		}
	}
	/// <summary>
	/// Unlike the addon tables, this table and menuInfo use Add. A duplicate rank therefore throws
	/// ArgumentException, leaving a partly filled dictionary assigned to the static field.
	/// </summary>
	public static void initMasterData(SSvPlayerRank[] list) {
		playerRank = new Dictionary<int, SSvPlayerRank>();
		foreach(SSvPlayerRank ssv in list) {
			playerRank.Add(ssv.rank, ssv);
		}
	}

	/// <summary>
	/// Duplicate ids throw ArgumentException here as well. Each record is wrapped in MenuInfo,
	/// which reduces its flag to a bool.
	/// </summary>
	public static void initMasterData(SSvMenuInfo[] list) {
		menuInfo = new Dictionary<int, MenuInfo>();
		foreach(SSvMenuInfo ssv in list) {
			menuInfo.Add(ssv.id, new MenuInfo(ssv));
		}
	}

	// チュートリアルのステップと、そのステップで開放されるコンテンツの対応表
	public static Dictionary<int, SEQ_TUTORIAL_CONTENT> tutorialStepOpenContentTbl {
		// The table is built on the first read and the same instance is returned afterwards, so
		// changes a caller makes to the returned dictionary persist. Its keys run from 0 to 21.
		get {
			if(tutorialStepOpenContentTbl_Entity == null) {
				tutorialStepOpenContentTbl_Entity = new Dictionary<int, SEQ_TUTORIAL_CONTENT>() {
					{ 0,  SEQ_TUTORIAL_CONTENT.NONE },
					{ 1,  SEQ_TUTORIAL_CONTENT.NONE },
					{ 2,  SEQ_TUTORIAL_CONTENT.NONE },
					{ 3,  SEQ_TUTORIAL_CONTENT.DUN_SINGLE },
					{ 4,  SEQ_TUTORIAL_CONTENT.NONE },
					{ 5,  SEQ_TUTORIAL_CONTENT.NONE },
					{ 6,  SEQ_TUTORIAL_CONTENT.EQUIP },
					{ 7,  SEQ_TUTORIAL_CONTENT.MAGIC },
					{ 8,  SEQ_TUTORIAL_CONTENT.NONE },
					{ 9,  SEQ_TUTORIAL_CONTENT.TRAIN },
					{ 10, SEQ_TUTORIAL_CONTENT.DRUG },
					{ 11, SEQ_TUTORIAL_CONTENT.NONE },
					{ 12, SEQ_TUTORIAL_CONTENT.BAR },
					{ 13, SEQ_TUTORIAL_CONTENT.DUN_MULTI },
					{ 14, SEQ_TUTORIAL_CONTENT.DUN_SP },
					{ 15, SEQ_TUTORIAL_CONTENT.DUN_JOIN },
					{ 16, SEQ_TUTORIAL_CONTENT.GACHA },
					{ 17, SEQ_TUTORIAL_CONTENT.WAREHOUSE },
					{ 18, SEQ_TUTORIAL_CONTENT.SELL },
					{ 19, SEQ_TUTORIAL_CONTENT.EVO },
					{ 20, SEQ_TUTORIAL_CONTENT.ADDON },
					{ 21, SEQ_TUTORIAL_CONTENT.CHARA_EDIT },
				};
			}
			return tutorialStepOpenContentTbl_Entity;
		}
	}

	/// <summary>
	/// Scans the step table for the step that opens the given content and returns the key of the
	/// first matching pair it enumerates. For example, EQUIP returns 6 and GACHA returns 16. NONE
	/// sits under several steps, so its result is one of those keys. Content that appears nowhere,
	/// such as INVALID or MAX, returns 0, the same number as the first step.
	/// </summary>
	public static int GetOpenContentStep(SEQ_TUTORIAL_CONTENT _content) {
		foreach(KeyValuePair<int, SEQ_TUTORIAL_CONTENT> pair in tutorialStepOpenContentTbl) {
			if(pair.Value == _content) {
				return pair.Key;
			}
		}
		return 0;
	}

	/// <summary>
	/// Addon power is stored as a fixed-point integer in hundredths. power and power_str are two
	/// views of that one value.
	/// </summary>
	public class Addon {
		public int std_id;
		public string name;
		public CardData.ADDON type;
		public CardData.ADDON_RARITY rarity;
		public int _switch;
		/// <summary>
		/// Hundredths of the displayed power: 150 means 1.5.
		/// </summary>
		int power_org;

		/// <summary>
		/// type and rarity are cast from the source numbers as they are. An unknown number becomes
		/// an unnamed enum value rather than causing an error.
		/// </summary>
		public Addon(SSvAddon e) {
			this.std_id		= e.std_id;
			this.name		= e.name;
			this.type		= (CardData.ADDON) e.type;
			this.rarity		= (CardData.ADDON_RARITY) e.rarity;
			this.power_org	= e.power;
			this._switch	= e._switch;
		}
		
		/// <summary>
		/// Leaves every field at its default, so power reads 0 and power_str returns "0".
		/// </summary>
		public Addon() {}
		public float power { get { return power_org/100.0f; } }
		public string power_str {
			get {
				// Builds the whole part, a dot and a two-digit remainder, then trims the end.
				// Tracing it: 150 gives "1.50" and then "1.5"; 200 gives "2.00", then "2.", then
				// "2"; 5 gives "0.05", which stays as it is; 0 gives "0.00", which ends as "0".
				string s = (power_org/100)+"."+(power_org%100).ToString("00");
				// Trailing zeros are removed one character at a time. The loop cannot reach the
				// whole part, because the dot always sits between it and the fraction, so 1000
				// stops at "10.".
				while( s[s.Length-1] == '0' ) {
					s = s.Substring(0, s.Length-1);
				}
				// Drops the dot left behind when the fraction was all zeros, so whole values show
				// without a decimal point.
				if( s[s.Length-1] == '.' ) {
					s = s.Substring(0, s.Length-1);
				}
				return s;
			}
		}
	}
	/// <summary>
	/// Maps an addon kind to a description template. AddonElem.detail replaces any [power] token in
	/// that template with the formatted power.
	/// </summary>
	public class AddonType {
		public CardData.ADDON id;
		public string detail;
		public AddonType(SSvAddonType e) {
			this.id = (CardData.ADDON) e.id;
			this.detail = e.detail;
		}
		public AddonType() {}
	}

	public class AddonSwitch {
		public int id;
		public int stone0;
		public int stone1;
		public int stone2;
		public int stone3;
		public int stone4;
		public int stone5;
		public int price;

		public AddonSwitch() {}
		public AddonSwitch(SSvAddonSwitch e) {
			this.id		= e.id;
			this.stone0	= e.stone0;
			this.stone1	= e.stone1;
			this.stone2	= e.stone2;
			this.stone3	= e.stone3;
			this.stone4	= e.stone4;
			this.stone5	= e.stone5;
			this.price	= e.price;
		}
	}

	/// <summary>
	/// Holds the addon entries granted at series levels 2 to 5. The converting constructor always
	/// creates all four lists, even when the source array for a level is null. The parameterless
	/// constructor leaves all four lists null.
	/// </summary>
	public class EquipSeries {
		public int std_id;
		public string name;
		public List<AddonElem> lv2;
		public List<AddonElem> lv3;
		public List<AddonElem> lv4;
		public List<AddonElem> lv5;
		public EquipSeries() {}

		public EquipSeries(SSvEquipSeries e) {
			this.std_id	= e.std_id;
			this.name	= e.name;
			lv2 = new List<AddonElem>();
			// A missing level array gives an empty list instead of null; each present element is
			// wrapped in an AddonElem in its source order.
			if(e.lv2 != null) {
				for( int i=0; i<e.lv2.Length; i++ ) {
					lv2.Add(new AddonElem(e.lv2[i]));
				}
			}
			lv3 = new List<AddonElem>();
			if(e.lv3 != null) {
				for( int i=0; i<e.lv3.Length; i++ ) {
					lv3.Add(new AddonElem(e.lv3[i]));
				}
			}
			lv4 = new List<AddonElem>();
			if(e.lv4 != null) {
				for( int i=0; i<e.lv4.Length; i++ ) {
					lv4.Add(new AddonElem(e.lv4[i]));
				}
			}
			lv5 = new List<AddonElem>();
			if(e.lv5 != null) {
				for( int i=0; i<e.lv5.Length; i++ ) {
					lv5.Add(new AddonElem(e.lv5[i]));
				}
			}
		}

		/// <summary>
		/// One addon granted at a series level. Like Addon, it keeps its power in hundredths.
		/// </summary>
		public class AddonElem {
			public CardData.ADDON id;
			int pow100;

			public AddonElem() {}
			public AddonElem(SSvEquipSeriesParam p) {
				this.id		= (CardData.ADDON) p.id;
				this.pow100	= p.power;
			}
			public string detail {
				get {
					// Throws KeyNotFoundException when GameData.addonType has no entry for id.
					// When that table has not been loaded yet and is still null, this line throws
					// as well.
					string s = GameData.addonType[id].detail;
					// A null template becomes an empty string so that Replace can be called on it;
					// the result is then also empty.
					s = string.IsNullOrEmpty(s)?string.Empty:s;
					// Replaces every [power] token: with pow100 at 250 and the template "ATK
					// +[power]%", the text becomes "ATK +2.5%".
					return s.Replace("[power]", power_str);
				}
			}
			public float power { get { return pow100/100.0f; } }
			public string power_str {
				get {
					// Uses the same trimming as Addon.power_str: 1234 gives "12.34", 1230 gives
					// "12.3" and 1200 gives "12".
					string s = (pow100/100)+"."+(pow100%100).ToString("00");
					while( s[s.Length-1] == '0' ) {
						s = s.Substring(0, s.Length-1);
					}
					if( s[s.Length-1] == '.' ) {
						s = s.Substring(0, s.Length-1);
					}
					return s;
				}
			}
		}
	}

	/// <summary>
	/// Combo definition for one attack type: an ordered list of attack steps, plus a list of shared
	/// strings that is read through the indexer.
	/// </summary>
	public class PlayerAttack {
		public int type;
		public List<Attack> combo;

		List<string> common;
		/// <summary>
		/// Reads the shared string list directly, so an index outside 0 to Count-1 throws
		/// ArgumentOutOfRangeException. Only the converting constructor creates this list.
		/// </summary>
		public string this[int t] { get { return common[t]; } }

		public PlayerAttack() {}

		public PlayerAttack(SSvPlayerCombo e) {
			this.type	= e.type;
			this.combo 	= new List<Attack>();
			// combo and common must both be non-null in the source record. Each combo entry
			// becomes an Attack, and the source order is kept.
			for(int i=0; i<e.combo.Length; i++) {
				this.combo.Add(new Attack(e.combo[i]));
			}
			common = new List<string>(e.common);
		}
		
		public class Attack {
			public string anim;
			public float power;
			public float justPower;
			public List<int> collision;  // 現在は 0 or 1で 1=吹き飛び  int型は後のcollision拡張専用のためのもの
			public List<float> hitTime;
			public float blendTime;
			public float justTime;
			public float justSpan;
			public float comboSpan;

			public Attack() {}
			public Attack(SSvPlayerAttack a) {
				this.anim = a.anim;
				this.power = a.power;
				this.justPower = a.just_power;
				// The source holds a single collision value, so this list always starts with
				// exactly one element.
				this.collision = new List<int>();
				this.collision.Add(a.collision);
				// The List constructor copies hit_time, so later edits to this list do not touch
				// the source array. The source array must be non-null.
				this.hitTime = new List<float>(a.hit_time);
				this.blendTime = a.blend_time;
				this.justTime = a.just_time;
				this.justSpan = a.just_span;
				this.comboSpan = a.combo_span;
			}
		}
	}


	// プレゼントの種類: OBJ は倉庫の枠を使う
	public enum ITEM_TYPE {
		OBJ = 1,
	}

	////  アイテム基底情報
	public class ItemBase {
		// type の値 (card, item, status の順)
		public static class Type {
			/// <summary>
			/// These are plain int constants rather than an enum, so they compare directly against
			/// the int type field.
			/// </summary>
			public const int CARD = 1, ITEM = 2, STATUS = 3;
		}
		/// <summary>
		/// Only the parts present in the source are converted; the other parts stay null.
		/// </summary>
		public int type;
		public CardData card;
		public ItemData item;
		public StatusData status;
		public ItemBase(){}
		public ItemBase(SSvBaseInfo _data) {
			type = _data.type;
			card = _data.card == null ? null : CardData.SSvCardDataConvOne(_data.card);
			item = _data.item == null ? null : new ItemData(_data.item, false);
			status = _data.status == null ? null : new StatusData(_data.status);
		}
		/// <summary>
		/// Returns the id of the first non-null part, checking the card, then the item, then the
		/// status, and returns 0 when none is set. type is not consulted, so a record whose type
		/// disagrees with the part that is filled still returns that part's id.
		/// </summary>
		public int stdId { get {
				if(card != null) {
					return card.stdId;
				}
				if(item != null) {
					return item.stdId;
				}
				if(status != null) {
					return status.stdId;
				}
				return 0;
		}}
	}

	//// ステータス情報
	public class StatusData {
		public int stdId;
		public string name;
		public string info;
		public StatusData(){}
		public StatusData(SSvStatusData _data) {
			stdId = _data.std_id;
			name = _data.name;
			info = _data.info;
		}
	}

	//// カード・アイテムレシピ情報
	public class RecipeData {
		public int createTime;
		public int price;
		/// <summary>
		/// matIds and matNums are filled index by index from two separate source arrays, and their
		/// lengths are never compared.
		/// </summary>
		public List<int> matIds;
		public List<int> matNums;

		public RecipeData() {}
		/// <summary>
		/// mat_ids and mat_nums must be non-null, because foreach over a null array throws.
		/// createTime is copied only on this path.
		/// </summary>
		public RecipeData(SSvGameDataRecipeData src){
			createTime = src.create_time;
			price = src.price;
			matIds = new List<int>();
			matNums = new List<int>();
			foreach(int n in src.mat_ids) {
				matIds.Add(n);
			}
			foreach(int n in src.mat_nums) {
				matNums.Add(n);
			}
		}

		/// <summary>
		/// Builds the small icon name for the material at idx, so id 3001 gives "card_s_3001". idx
		/// must be a valid index into matIds.
		/// </summary>
		public string matTex(int idx) {
			return "card_s_" + matIds[idx];
		}

		/// <summary>
		/// Alternative converter for a card recipe record. It copies the price and both arrays,
		/// treats a null array as empty, and leaves createTime at 0.
		/// </summary>
		public static RecipeData ssvRecipeDataConv(SSvCardRecipeData ssv_recipe) {
			RecipeData recipe_data = new RecipeData();

			recipe_data.price = ssv_recipe.price;

			recipe_data.matIds = new List<int>();
			if( ssv_recipe.matIds != null ) {
				recipe_data.matIds.AddRange(ssv_recipe.matIds);
			}

			recipe_data.matNums = new List<int>();
			if( ssv_recipe.matNums != null ) {
				recipe_data.matNums.AddRange(ssv_recipe.matNums);
			}

			return recipe_data;
		}
	}

	//// キャラ強化能力取得データ
	public class TrainGrowFunc {
		public int type;
		public List<int> rate;
		public List<int> exp;
		public List<int> price;

		public TrainGrowFunc() {}
		/// <summary>
		/// Copies the three integer tables from the source; each source array must be non-null.
		/// </summary>
		public TrainGrowFunc(SSvTrainGrowFunc _data){
			type = _data.type;
			rate = new List<int>();
			foreach(int n in _data.rate) {
				rate.Add(n);
			}
			exp = new List<int>();
			foreach(int n in _data.exp) {
				exp.Add(n);
			}
			price = new List<int>();
			foreach(int n in _data.price) {
				price.Add(n);
			}
		}
	}

	/// <summary>
	/// Nothing in this class fills growFuncs. The two rates below query GameParam on every access,
	/// so a change to the parameter table takes effect without rebuilding Train.
	/// </summary>
	public class Train {
		public List<TrainGrowFunc> growFuncs;

		public Train() {}

		// １キャラクターの成功率合成に使用する係数
		public int levelRate { get { return GameParam.getInt(121); } }

		// １キャラクターのステータスのうち成功率合成で増加する値に対する倍率
		// 最終的には、成功率合成で得られたキャラの能力に対し、この係数を掛けてプレイヤーキャラクターのステータスに加算する
		public float attrRate { get { return GameParam.getFloat(125); } }
	}

	//// 救援メッセージ情報
	public class PresetMsg {
		public int id;
		public string msg;
		public PresetMsg(){}
	}

	public class AutoWord {
		public int id;
		public string title;
		public string msg;
		public bool toggle;
		public AutoWord() {}
		public AutoWord(SSvAutoWord src) {
			id = src.id;
			title = src.title;
			msg = src.msg;
			// Any nonzero source value turns toggle on.
			toggle = src.toggle != 0;
		}
	}

	// playerFactories の添字: 0 が薬屋、1 が魔法
	public enum FactoryType {
		PHARMACY = 0,
		MAGIC = 1,
	}

	//// ファクトリーアイテムデータ
	public class FactoryItem {
		public int stdId;
		public int num;
		public int type;
		public string name;
		public string info;
		public int unlockLv;
		public int buildLv;
		public int closeLv;
		public int priority;
		public RecipeData recipe;
		/// <summary>
		/// recipe goes through the RecipeData constructor that requires non-null material arrays.
		/// </summary>
		public FactoryItem(SSvGameDataFactoryItem src) {
			stdId		= src.std_id;
			num			= src.num;
			type		= src.type;
			name		= src.name;
			info		= src.info;
			unlockLv	= src.unlock_lv;
			buildLv		= src.build_lv;
			closeLv		= src.close_lv;
			priority	= src.priority;
			recipe		= new RecipeData(src.recipe);
		}

		public string fileIcon { get { return "card_s_" + stdId; }}
		public string fileIconM { get { return "card_m_" + stdId; }}

		public bool sortAvailable {
			// True once the player's factory of this item's kind has reached buildLv. type is used
			// as the index into playerFactories, so it must be a valid index there. For example,
			// buildLv 3 gives false at factory level 2 and true at level 3.
			get { return buildLv <= Singleton<UserStatus>.GetInstance().playerFactories[type].lv; }
		}

		public int sortPriority {
			get { return priority; }
		}
	}

	//// ランダムなキャラのメイクデータ
	public class ActorParts {
		public List<int> maleFace;
		public List<int> femaleFace;
		public List<int> maleHair;
		public List<int> femaleHair;
		public ActorParts() {}
		/// <summary>
		/// All four source arrays must be non-null; each one is copied into its own list in source
		/// order.
		/// </summary>
		public ActorParts(SSvActorParts data){
			maleFace = new List<int>();
			foreach(int n in data.male_face) {
				maleFace.Add(n);
			}
			femaleFace = new List<int>();
			foreach(int n in data.female_face) {
				femaleFace.Add(n);
			}
			maleHair = new List<int>();
			foreach(int n in data.male_hair) {
				maleHair.Add(n);
			}
			femaleHair = new List<int>();
			foreach(int n in data.female_hair) {
				femaleHair.Add(n);
			}
		}
	}

	//// 報酬画面表示用データ
	public class RewardView {
		public int type;
		public string name;
		public int id;
		public int num;
		public RewardView() {}
		public RewardView(SSvRewardView _data){
			type = _data.type;
			name = _data.name;
			id = _data.id;
			num = _data.num;
		}
	}

	//// 報酬データ
	public class Reward {
		public int type;
		public string name;
		public int stdId;
		public int num;
		public ItemData item;
		public List<CardData> card;
		public bool isNew;				// キャラクターのみが持つフラグ。未入手のカードを手に入れたかどうか
		public bool isInPresentBox;
		public int modelFlag;
		public string model1;
		public string tex1;
		public string model2;
		public string tex2;

		public Reward() {}
		/// <summary>
		/// A null source leaves every field at its default, including card, which then stays null.
		/// Any other source gets a card list, which is empty when card_list is null. is_new and
		/// is_in_present_box count as true only when they are greater than zero, so negative values
		/// give false.
		/// </summary>
		public Reward(SSvRewardData _data){
			if(_data == null) {
				return;
			}
			type = _data.type;
			name = _data.name;
			stdId = _data.std_id;
			num = _data.num;
			if(_data.item != null) {
				item = new ItemData(_data.item);
			}
			if(card == null) {
				card = new List<CardData>();
			}
			if(_data.card_list != null) {
				for(int i = 0; i < _data.card_list.Length; ++i) {
					card.Add(CardData.SSvCardDataConvOne(_data.card_list[i]));
				}
			}
			isNew = _data.is_new > 0;
			isInPresentBox = _data.is_in_present_box > 0;
			modelFlag = _data.model_flag;
			model1 = _data.model1;
			tex1 = _data.tex1;
			model2 = _data.model2;
			tex2 = _data.tex2;
		}

		/// <summary>
		/// For card rewards this reads the first card, so the card list must hold at least one
		/// entry. For item rewards, item must be set. Any other type reports RARITY.NO.
		/// </summary>
		public CardData.RARITY rarity{get{
				switch(type) {
				case (int)ReceiveType.CARD:
						return card[0].rarity;
				case (int)ReceiveType.ITEM:
						return item.rarity;
					default:
						return CardData.RARITY.NO;
				}
		}}

		public string voiceFile{get{
				// A voice file exists only for a character card whose cost is below 999. The first
				// card's stdId picks the file, so 1205 gives "voice_get_1205". Every other reward
				// returns null, so callers must check for null before playing anything.
				if(type == (int)ReceiveType.CARD && card[0].type == CardData.TYPE.CHARACTER && card[0].cost < 999) {
						return "voice_get_" + card[0].stdId;
				}
				return null;
		}}

		// アイコン画像ファイル名取得
		public string fileIconS{get{
				// Card and item rewards use their own icon names, while magic rewards build
				// "card_s_" plus stdId. Unknown types return an empty string rather than null.
				switch(type) {
					case (int)ReceiveType.CARD:  return card[0].fileIconS;
					case (int)ReceiveType.ITEM:  return item.fileIconS;
					case (int)ReceiveType.MAGIC: return "card_s_" + stdId;
					default: return string.Empty;
				}
		}}
		public string fileIconM{get{
				switch(type) {
					case (int)ReceiveType.CARD:  return card[0].fileIconM;
					case (int)ReceiveType.ITEM:  return item.fileIconM;
					case (int)ReceiveType.MAGIC: return "card_m_" + stdId;
					default: return string.Empty;
				}
		}}
		public string fileIconL{get{
				switch(type) {
					case (int)ReceiveType.CARD:  return card[0].fileIconL;
					case (int)ReceiveType.ITEM:  return item.fileIconL;
					case (int)ReceiveType.MAGIC: return "card_l_" + stdId;
					default: return string.Empty;
				}
		}}
		public string fileIconLL{get{
				switch(type) {
					case (int)ReceiveType.CARD:  return card[0].fileIconLL;
					// Here ITEM falls through to the MAGIC case, so an item reward builds its name
					// from stdId instead of asking its ItemData, unlike the S, M and L sizes.
					case (int)ReceiveType.ITEM:
					case (int)ReceiveType.MAGIC: return "card_ll_" + stdId;
					default: return string.Empty;
				}
		}}
		public string fileIconC{get{
				switch(type) {
					case (int)ReceiveType.CARD:  return card[0].fileIconC;
					case (int)ReceiveType.ITEM:
					case (int)ReceiveType.MAGIC: return "card_c_" + stdId;
					default: return string.Empty;
				}
		}}

		/// <summary>
		/// For items and magic, the cutin name reuses the "card_c_" prefix, so it returns the same
		/// string as fileIconC for those types.
		/// </summary>
		public string fileCutin{get{
				switch(type) {
					case (int)ReceiveType.CARD:  return card[0].fileCutin;
					case (int)ReceiveType.ITEM:
					case (int)ReceiveType.MAGIC: return "card_c_" + stdId;
					default: return string.Empty;
				}
		}}

		/// <summary>
		/// A null array gives an empty list. Otherwise the result holds one Reward per element, in
		/// order, and a null element becomes a default Reward instead of being skipped.
		/// </summary>
		public static List<Reward> ssvRewardConv(SSvRewardData[] ssv_rewards)
		{
			List<GameData.Reward> reward_list = new List<GameData.Reward>();

			if( ssv_rewards != null ) {
				for( int i=0; i<ssv_rewards.Length; i++ ) {
					GameData.Reward new_reward = new GameData.Reward(ssv_rewards[i]);
					reward_list.Add(new_reward);
				}
			}

			return reward_list;
		}
	}

	/// <summary>
	/// Members are numbered from 0 in declaration order, and HomeBanner casts the source's action
	/// number straight to this type. Reordering or inserting members therefore changes what every
	/// stored number means.
	/// </summary>
	public enum BANNER_ACTION {
		NO,				// アクション無し
		GACHA,			// ガチャ移動
		SP_DUNGEON,		// スペシャルマップ移動
		WEB,			// WEBブラウザ起動（外部アプリ起動なので、必ずOS戻ボタンで戻る仕様とする）
		WEB_VIEW,		// WEBViewの起動（必ずShopPopupDemo内タグで戻す仕様とし、戻すときは再利用とする）
		SHOP,			// ショップ起動
		MULTI_DUNGEON,	// マルチ画面起動
		GROUP_CHAT,		// グループチャット起動
		LINE_INVITE,	// LINEで友達招待起動
		LINE_WEB,		// LINE公認WEBブラウザ起動
		CP_PURCHASE,	// CP課金
		DUNGEON_INFO,	// ダンジョン情報見る
		TRADE_SPIRIT,	// 輝石交換
		TRADE_CHANGE,	// 交換依頼を発行する
		TRADE_ACCEPT,	// 交換依頼を受ける
		MISSION,		// ミッション画面
		FRIEND_DUNGEON,	// フレンドマップ移動
		TRAIN,			// 催眠画面移動
		EVO,			// 進化画面移動
		ADDON,			// スイッチボード画面移動
		PHARMACY,		// 薬屋起動
		MAGIC,			// 魔法使い起動
		FRIEND,			// フレンド画面移動
		PICKUP_USER,	// プロフィールの遷移
		MAX
	}
	//// バナー情報
	public class HomeBanner {
		public string file;		// バナーのファイル名
		public long time;		// 他のバナーと入れ替わりを行うインターバル（OFFならこの値は0が入る）
		public long from;		// 表示開始時刻　unixtimestamp
		public long to;			// 表示終了時刻　unixtimestamp
		public BANNER_ACTION action;	// バナータップ後の処理
		public string actionValue;		// バナータップの際に必要になる追加情報（SPダンジョンのworld_idなど）

		public HomeBanner() {}
		/// <summary>
		/// from and to arrive in milliseconds and are cut to whole seconds by integer division, so
		/// 12345 becomes 12. time is copied without conversion.
		/// </summary>
		public HomeBanner(SSvGameDataHomeBanner src){
			file = src.file;
			time = src.time;
			from = src.from / 1000;		// ミリ秒なので1000で割り
			to = src.to / 1000;
			action = (BANNER_ACTION) src.action;
			actionValue = src.action_value;
		}
	}

	public class HomeBalloon {
		public int id;
		public int type;
		public int is_black;
		public string title;
		public string file;
		public int time;
		public long start;
		public long end;
		public HomeBalloon() {}
		/// <summary>
		/// start and end are copied as given; unlike HomeBanner, they get no millisecond
		/// conversion.
		/// </summary>
		public HomeBalloon(SSvHomeBalloon data)
		{
			id = data.id;
			type = data.type;
			is_black = data.is_black;
			title = data.title;
			file = data.file;
			time = data.time;
			start = data.start_time;
			end = data.end_time;
		}
	}
	/// <summary>
	/// Numbered from 1. NaviChara casts the source type without a range check, so a source value of
	/// 0 or above 13 becomes an unnamed value.
	/// </summary>
	public enum NAVI_CHARA_TYPE {
		PHARMACY = 1,
		MATERIAL = 2,
		MAGIC = 3,
		TRAIN = 4,
		EVO = 5,
		ADDON = 6,
		MISSION_LIST = 7,
		MISSION_CLEAR = 8,
		SHOP = 9,
		RARE_STONE = 10,
		EVENT1 = 11,
		EVENT2 = 12,
		CP_PURCHASE = 13
	}
	public class NaviCharaMessage {
		public string message;		// チュートリアル中に吹き出しに表示されるメッセージ
		public string fileVoice;	// チュートリアル中に吹き出しと同時に再生する音声のファイル名

		public NaviCharaMessage() {}
		public NaviCharaMessage(SSvNaviCharaMessage _data){
			message = _data.message;
			fileVoice = _data.file_voice;
		}
	}

	//// チュートリアル誘導ナビキャラ情報
	public class NaviChara {
		public NAVI_CHARA_TYPE type;
		public string fileChara;		// チュートリアル中に表示されるキャラクター画像のファイル名
		public int voiceTime;
		public List<NaviCharaMessage> messages;

		public NaviChara() {}
		/// <summary>
		/// messages is null on entry, so a new list is always created here. _data.messages must be
		/// non-null, and the messages keep their source order.
		/// </summary>
		public NaviChara(SSvNaviChara _data){
			type = (NAVI_CHARA_TYPE) _data.type;
			fileChara = _data.file_chara;
			voiceTime = _data.voice_time;
			if(messages == null) {
				messages = new List<NaviCharaMessage>();
			}
			for(int i = 0; i < _data.messages.Length; ++i) {
				messages.Add(new NaviCharaMessage(_data.messages[i]));
			}
		}
	}

	// 交換所の種類: shopDict と shopMenuList の添字
	public enum eTradeShopType {
		NORMAL = 0,
		RING_CHANGE = 1,
		EVENT_CHANGE = 2,
		EVENT_REWARD = 3,
	}
	/// <summary>
	/// Each member takes its number from the matching eTradeShopType member, so the two enums stay
	/// numerically aligned when converted through int.
	/// </summary>
	public enum TRADE_TYPE {
		ITEM_SPEED = (int)eTradeShopType.NORMAL,
		RARECARD_EXCHANGE_TICKET = (int)eTradeShopType.RING_CHANGE,
		EVENTCARD_EXCHANGE_TICKET = (int)eTradeShopType.EVENT_CHANGE,
		EVENT_REWARD = (int)eTradeShopType.EVENT_REWARD,
	}
	// Trade.displayType の値 (int のまま比べるので定数)
	public static class TRADE_DISPLAY_TYPE {
		public const int CP_PRICE = 0, COST_PRICE = 1, EACH = 2, EACH_MONEY = 3, BANNER = 4, BANNER_NOAH = 5;
	}

	//// トレード・交換詳細情報
	public class TradeItem {
		public int stdId;
		public int num;

		public TradeItem() {}
		public TradeItem(SSvShopItemInfo _data){
			stdId = _data.std_id;
			num = _data.num;
		}
	}
	public class Trade {
		public int tradeId;
		public int displayType;
		public int priority;
		public string title;
		public string info;
		public string message;
		public string confMes;
		public string errMes;
		public string payName;
		public int payStdId;
		public int payNum;
		public int hasNum;
		public int tradeMax;
		public string fileBanner;
		public List<TradeItem> items;
		public bool isGrayOut;
		public long startTime;
		public long endTime;

		public Trade() {}
		/// <summary>
		/// start_time and end_time are milliseconds reduced to whole seconds. A null item_info_list
		/// yields an empty items list, and any nonzero is_gray_out sets isGrayOut.
		/// </summary>
		public Trade(SSvShopItemData _data){
			tradeId = _data.uniq_id;
			displayType = _data.display_type;
			priority = _data.priority;
			title = _data.title;
			info = _data.info;
			message = _data.message;
			confMes = _data.conf_mes;
			errMes = _data.err_mes;
			payName = _data.pay_name;
			payStdId = _data.pay_std_id;
			payNum = _data.pay_num;
			hasNum = _data.has_num;
			tradeMax = _data.trade_max;
			startTime = _data.start_time / 1000;
			endTime = _data.end_time / 1000;
			fileBanner = _data.file_banner;
			if(items == null) {
				items = new List<TradeItem>();
			}
			if( _data.item_info_list != null ) {
				for( int i=0; i<_data.item_info_list.Length; i++ ) {
					items.Add(new TradeItem(_data.item_info_list[i]));
				}
			}
			isGrayOut = _data.is_gray_out != 0;
		}
	}

	//// トレード・交換シヨップ画面情報
	public class TradeShop {
		public string title;
		public string payName;
		public int payStdId;
		public List<Trade> trade;
		public TradeShop() {}
		/// <summary>
		/// item_data_list must be non-null; each entry becomes a Trade in source order.
		/// </summary>
		public TradeShop(SSvShopData _data){
			title = _data.title;
			payName = _data.pay_name;
			payStdId = _data.pay_std_id;
			if(trade == null) {
				trade = new List<Trade>();
			}
			for(int i = 0; i < _data.item_data_list.Length; ++i) {
				trade.Add(new Trade(_data.item_data_list[i]));
			}
		}
	}

	//// トレード・交換メニュー上のトレード開始ボタン情報
	public class TradeMenu {
		public string name;
		public int type;
		public int navi;
		public TradeMenu() {}
		public TradeMenu(SSvShopType _data){
			// The display name comes from the source's button field.
			name = _data.button;
			type = _data.type;
			navi = _data.navi;
		}
	}

	//// ロビー側で個別に設定している値
	public class ChatThreadExt {
		/// <summary>
		/// Stays 0 until a read time is assigned; the property passes the value through without any
		/// conversion.
		/// </summary>
		long mLastReadTime = 0;
		public ChatThreadExt() {}
		public long lastReadTime {
			get {
				return mLastReadTime;
			}
			set {
				mLastReadTime = value;
			}
		}
	}

	// スレッド情報
	public class ChatThread{
		public long				threadId;			// スレッドID
		public List<PlayerData.Friend>	members = new List<PlayerData.Friend>();  // スレッドに参加するメンバー

		public long time;						// スレッドの最終更新時間
		public string title;					// タイトル
		public string comment;					// コメント
		public float refreshInterval;			// スレッド表示画面の更新間隔

		/// <summary>
		/// time is converted from milliseconds to whole seconds, and a zero time stays zero.
		/// members starts empty, and this constructor does not fill it from the source.
		/// </summary>
		public ChatThread(SSvChatThread ssv_chat_thread){
			threadId		= ssv_chat_thread.threadId;
			time			= ssv_chat_thread.time;
			if(ssv_chat_thread.time != 0) {
				time = ssv_chat_thread.time / 1000;  // <-- javaでは1000倍で返している
			}
			title	= ssv_chat_thread.title;
			comment	= ssv_chat_thread.comment;
			refreshInterval = ssv_chat_thread.refreshInterval;
		}

		/// <summary>
		/// ssvList must be non-null. The result holds one ChatThread per element, in the same
		/// order.
		/// </summary>
		public static List<ChatThread> ssvConv(SSvChatThread[] ssvList){
			List<ChatThread> chatThreadList = new List<ChatThread>();
			for( int i = 0; i < ssvList.Length; i++ ){
				chatThreadList.Add( new ChatThread(ssvList[i]));
			}
			return chatThreadList;
		}
	}

	//// １つのメッセージ情報
	public class ChatRecord {
		public int     cardStdId;
		public int     uid;
		public string  playerName;
		public string  comment;
		public long    time;  // <-- 秒
		public long    sv_time;  // <-- ミリ秒のまま
		public bool    isMine;
		/// <summary>
		/// sv_time keeps the millisecond value plus one, while time is whole seconds: a source time
		/// of 5000 gives an sv_time of 5001 and a time of 5. Any nonzero isMine counts as true.
		/// </summary>
		public ChatRecord(SSvChatRecord ssv){
			cardStdId	= ssv.cardStdId;
			uid			= ssv.user_id;
			playerName	= ssv.playerName;
			comment		= ssv.comment;
			sv_time		= ssv.time + 1;

			time		= (ssv.time) / 1000;  // <-- javaでは1000倍で返しているので秒に変換
			isMine      = ssv.isMine == 0 ? false : true;
		}

		/// <summary>
		/// Sorting uses the time in whole seconds, so records sent within the same second compare
		/// as equal.
		/// </summary>
		public long sortTime {
			get { return time; }
		}

		//  カードアイコン
		public string iconS {
			get { return "card_s_" + cardStdId; }
		}

		//  ひとつのスレッドの中の全てのメッセージをSSVからこちらのクラスに変換
		public static List<ChatRecord> ssvConv(SSvChatRecord[] ssv_list){
			// ssv_list must be non-null, and the records keep their source order.
			List<ChatRecord> record_list = new List<ChatRecord>();
			for( int i = 0; i < ssv_list.Length; i++ ){
				record_list.Add ( new ChatRecord(ssv_list[i]) );
			}
			return record_list;
		}
	}

	// tutorialStepOpenContentTbl の段数
	public enum TUTORIAL_STEP {
		MAX = 22,
	}
	public enum FIRST_STEPS {
		FRIEND_CHECK_ACCESS = 15,
	}

	/// <summary>
	/// INVALID is -1 and NONE is 0. The remaining members count up from EQUIP at 1 to CHARA_EDIT at
	/// 15, and MAX is 16. SeqTutorial.open is cast into this type without a check.
	/// </summary>
	public enum SEQ_TUTORIAL_CONTENT {
		INVALID = -1,
		NONE,
		EQUIP,		//	呪文装備
		WAREHOUSE,	//	倉庫
		SELL,		//	所持金、売却
		TRAIN,		//	催眠
		EVO,		//	進化
		ADDON,		//	スイッチボード
		DRUG,		//	薬屋
		MAGIC,		//	魔法使い
		BAR,		//	酒場
		DUN_SINGLE,	//	ダンジョン単独
		DUN_MULTI,	//	ダンジョン複数
		DUN_SP,		//	スペシャルマップ
		DUN_JOIN,	//	ダンジョンの参加、指示
		GACHA,		//	ガチャ
		CHARA_EDIT,	//	キャラ編集
		MAX
	}

	/// <summary>
	/// Members after an explicit value continue from it: KEY_MISSION is 8, DUN_DEAD jumps to 10 and
	/// DUN_TIMEOUT is 11. The later groups start at 20, 30, 40, 50, 60 and 70. StartState casts its
	/// source type into this enum unchecked.
	/// </summary>
	public enum SEQ_TUTORIAL_START {
		NONE = 0,
		DUN_CLEAR,		// (1)ダンジョンクリア
		ITEM,			// (2)アイテム入手数
		SP_DUNGEON,		// (3)スペシャルマップへの移動確認
		PLAYER_LV,		// (4)ユーザーレベルが一定以上
		DUN_NOTCLEAR,	// (5)１の逆設定
		CLEAR_FLAG,		// (6)ダンジョンクリアの結果
		STP,			// (7)STP消費
		KEY_MISSION,	// (8)キーミッションのステップを達成した場合
		DUN_DEAD = 10,	// (10)一度でも死んだらNG
		DUN_TIMEOUT,	// (11)制限時間オーバーでNG

		DRUG_COMPLETE = 20,	//	生成完了して受け取り（アイテム、薬）
		DRUG_EMPTY,			//	空き待ち（アイテム）
		DRUG_RUN,			//	生成中（アイテム）

		MAGIC_COMPLETE = 30,	//	生成完了して受け取り（アイテム、薬）
		MAGIC_EMPTY,			//	空き待ち（アイテム）
		MAGIC_RUN,				//	生成中（アイテム）

		TRAIN_NOTSEL_MAT = 40,	//	催眠、カードが選択されていない
		TRAIN_LIMITBREAK,		//	催眠、限界突破発生

		ADDON_NOTSEL_MAT = 50,	//	スイッチボード　アイテムが選択されていない（アイテム）

		EQUIP_SWORD = 60, 		//	H武器装備
		EQUIP_HAMMER,			//	π武器装備
		EQUIP_STAFF,			//	ξ武器装備

		FRIEND_REQUEST = 70,	//	申請中
	};

	/// <summary>
	/// After MENU_MAX, the numbering restarts at 100 for the map targets and at 200 for the list
	/// targets, so numbers between MENU_MAX and 100 have no name. SeqTutorial casts its focus
	/// number straight into this type.
	/// </summary>
	public enum SEQ_TUTORIAL_FOCUS {
		NONE,

		TRAIN,		// 催眠
		EVO,		// 進化
		ADDON,		// スイッチボード
		FCT_PHARMACY,	// 薬づくり
		FCT_MAGIC,	// 呪文づくり
		EQUIP,		// 装備
		WAREHOUSE_EQUIP,	// 倉庫（#EQ#）
		WAREHOUSE_ITEM,	// 倉庫（#IT#）
		TRADE_STONE,	// 皇帝の次元孔（#RS#）
		TRADE_CHANGE,	// 交換依頼（#SP#_MIN）
		TRADE_ACCEPT,	// 交換依頼受諾（#SP#_ACC）
		DUN_SOLO,	// 単独パーティ
		DUN_MULTI,	// 複数人パーティ
		DUN_SP,		// 冒険の旅
		DUN_JOIN,	// 参加依頼
		MISSION,	// ミッション
		PRESENT,	// 贈り物ボックス
		MESSAGE,	// メッセージ
		INFOMATION,	// ダンジョンの情報
		MENU,		// メニュー
		SHOP,		// ショップ
		CP_PURCHASE,	// CP課金
		FRIEND,		// フレンド
		GACHA,		// ガチャ
		STATUS,		// ステータス
		SPIRIT,		// 輝石数
		BANNER,		// 告知バナー（#BN#）
		TRAIN_SEL,	// 催眠、魔方陣
		MESSAGE_SET,// 事前メッセージ選択
		EQUIP_WEAPON,// 装備、HP武器
		EQUIP_ARMOR,// 装備、HP防具
		EQUIP_HELM,	// 装備、HP兜
		EQUIP_AMULET,// 装備、π胸
		EQUIP_RING,	// 装備、π指輪
		EQUIP_ITEM,	// 装備、HPアイテム
		RESERVE1,	// 配置場所あり
		RESERVE2,	// 配置場所あり
		FCT_PHARMACY_LVUP,	//	薬、強化（#FYL#）
		FCT_MAGIC_LVUP,		//	呪文、強化（#FML#）
		FCT_FAIRY,	// 呪文、マナ補給		（#FF#）
		FCT_RECEIVE,// 受け取り				（#FR#）
		ADDON_SEL,	// 特性発動があるアイテム（#AA0#～#AA5#）
		BACK,		// 戻る
		FCT_CREATE,	// 生成・製造（#FC#）
		TRAIN_EXEC,	// 催眠実施（#TE#）
		TRAIN_GOHOME,// 催眠実施（#TH#）
		BAR_RECEIVE,// 酒場、受け取り（#BS#）
		MENU_MAX,

		MAP_BOOST = 100,
		MAP_GOHOME,
		MAP_MULTI_BANNER,	// バナー説明（#GN#）
		MAP_MULTI_CURSOR,	// カーソル説明（#GC#）

		FCT_PHARMACY_ITEM = 200,	// 所持アイテムリスト（#FPI#）
		FCT_MAGIC_ITEM,				// 所持アイテムリスト（#FMI#）
		CARD_EQUIP_WEAPON,	// 装備箇所 	（#CEW#）
		CARD_EQUIP_ITEM,	// 装備箇所 	（#CEI#）
		CARD_TRAIN_WEAPON_BASE,	// 催眠ステータス（#CTW0#）
		CARD_TRAIN_WEAPON_MAT,	// 催眠ステータス（#CTW1#）
		MISSION_ITEM1,	// ミッションのDecideReceiveの文章（#MI1#）
		ADDON_MATERIAL,	// 所持アイテムリスト（#AI#）
	};

	/// <summary>
	/// Each feature has a block starting at a multiple of ten, and later members count up from the
	/// block's first value; for example, the equip block runs from SHOW_EQUIP at 60 to
	/// PLAY_EQUIP_SAKURA at 64.
	/// </summary>
	public enum SEQ_TUTORIAL_FLAG {
		NONE,

		SHOW_TRAIN = 10,// 画面：催眠強化
		PLAY_TRAIN,		// 実行：催眠強化（STEPを合わせて再生）
		PLAY_LIMITBREAK,// 実行：限界突破

		SHOW_EVO = 20,	// 画面：進化
		PLAY_EVO,		// 実行：進化（STEPを合わせて再生）

		SHOW_ADDON = 30,// 画面：アイテム管理
		PLAY_ADDON,		// 実行：アイテム管理（STEPを合わせて再生）

		SHOW_PHARMACY = 40,	// 画面：薬
		PLAY_PHARMACY,	//	再生：薬
		LVUP_PHARMACY,	//	強化：薬
		RECEIVE_PHARMACY,	// 受け取り：薬

		SHOW_MAGIC = 50,// 画面：呪文
		PLAY_MAGIC,		//	再生：呪文
		LVUP_MAGIC,		//	強化：呪文
		RECEIVE_MAGIC,	//	受け取り：呪文

		SHOW_EQUIP = 60,// 画面：装備
		PLAY_EQUIP_EQUIP,//	再生：Hパーティ装備
		SHOW_EQUIP_ITEM,//	表示：装備

		PLAY_EQUIP_ITEM,//	再生：Pテイル装備
		PLAY_EQUIP_SAKURA,//再生：ついにできた

		SHOW_WAREHOUSE_EQUIP = 70,	//	画面：倉庫（装備が選ばれた）
		PLAY_WAREHOUSE_EQUIP,	//	再生：Hパーティ装備
		SHOW_WAREHOUSE_ITEM,	//	画面：倉庫（アイテムが選ばれた）
		PLAY_WAREHOUSE_ITEM,	//	再生：Pアイテム使用

		SHOW_TRADE_STONE = 80,	//	画面：皇帝の次元孔
		PLAY_TRADE_STONE,		//	再生：皇帝の次元孔

		SHOW_TRADE_CHANGE = 90,	//	画面：交換依頼の発行
		PLAY_TRADE_CHANGE,		//	再生：交換依頼の発行

		SHOW_TRADE_ACCEPT = 100,	//	画面：交換依頼の受諾
		PLAY_TRADE_ACCEPT,			//	再生：交換依頼の受諾

		SHOW_DUN_SINGLE = 110,	//	画面：ダンジョンの単独メニュー
		PLAY_DUN_SINGLE,		//	再生：ダンジョンの単独メニュー

		SHOW_DUN_MULTI = 120,	//	画面：ダンジョンの複数人メニュー
		PLAY_DUN_MULTI,			//	再生：ダンジョンの複数人メニュー

		SHOW_DUN_SPECIAL = 130,	// 画面：ダンジョンのSpecial
		PLAY_DUN_SPECIAL,

		SHOW_DUN_JOIN = 140,// 画面：ダンジョンの募集一覧
		PLAY_DUN_JOIN,	//	再生：ダンジョンの募集一覧

		SHOW_PRESENT = 150,	// 画面：贈り物ボックス
		PLAY_PRESENT,		// 実行：贈り物ボックス

		SHOW_MESSAGE = 160,	// 画面：メッセージ
		PLAY_MESSAGE,		// 実行：メッセージ

		SHOW_GACHA = 170,	// 画面：ガチャ
		PLAY_GACHA,			// 実行：ガチャ
		PLAY_GACHA_NORMAL,	// 実行：ガチャ（通常）

		SHOW_FRIEND = 180,	// 画面：フレンド
		PLAY_FRIEND_SEARCH, // 再生：フレンド検索
		PLAY_FRIEND_CHAT,   // 再生：グループチャット

		SHOW_MISSION = 190, // 画面：ミッション
		PLAY_MISSION,       // 実行：ミッションの受け取り
		KEY_MISSION,       	// 実行：キーミッションの受け取り

		SHOW_MENU = 200,	// 画面：メニュー
		SHOW_MENU_SHOP,		// 画面：メニューのショップを開く
		PLAY_MENU_SHOP,		// 実行：ショップ
		SHOW_MENU_CP,		// 画面：メニューのCP課金を開く
		PLAY_MENU_CP,		// 実行：CP課金

		SHOW_BOOST = 210,	// 画面：臨時加速装置
		PLAY_BOOST,			// 実行：臨時加速装置

		DUN_TUT_SWORD = 220,	// 画面：チュートリアルダンジョン、1件目のタップ
		DUN_TUT_HAMMER,		// 画面：チュートリアルダンジョン、2件目のタップ
		DUN_TUT_STAFF,		// 画面：チュートリアルダンジョン、3件目のタップ

		SHOW_TUTORIAL_MEETING = 230,	// 画面：会議室
		DAIRY = 240,	// 観察日記

		DUN_SINGLE_CLEAR_MIN = 10000,	//	単独ダンジョンのクリア確認用
		DUN_SINGLE_CLEAR_MAX = 500000,	//	単独ダンジョンのクリア確認用

		DUN_MULTI_CLEAR_MIN = 500000,	//	複数ダンジョンのクリア確認用
		DUN_MULTI_CLEAR_MAX = 1000000,	//	複数ダンジョンのクリア確認用

		MAX = 1000001
	};

	////  チュートリアル誘導データ
	public class SeqTutorial {
		public SEQ_TUTORIAL_TYPE type;
		public List<StartState> start;
		public int priority;
		public string title;
		public string content;
		public string image;
		public SEQ_TUTORIAL_FOCUS focus;
		public SEQ_TUTORIAL_FLAG flag;

		public SEQ_TUTORIAL_CONTENT open;
		public int max_step;
		public int key_mission_step;

		public SeqTutorial() {}
		/// <summary>
		/// start is null on entry, so a new list is always created, and _data.start must be
		/// non-null. The type, focus, flag and open numbers are cast to enums unchecked, so an
		/// unknown number survives as an unnamed value rather than failing.
		/// </summary>
		public SeqTutorial(SSvSeqTutorial _data){
			type = (SEQ_TUTORIAL_TYPE) _data.type;
			if(start == null) {
				start = new List<StartState>();
			}
			for(int i = 0; i < _data.start.Length; ++i) {
				start.Add(new StartState(_data.start[i]));
			}
			priority = _data.priority;
			title = _data.title;
			content = _data.content;
			image = _data.image;
			focus = (SEQ_TUTORIAL_FOCUS) _data.focus;
			flag = (SEQ_TUTORIAL_FLAG) _data.flag;

			open = (SEQ_TUTORIAL_CONTENT) _data.open;
			max_step = _data.max_step;
			key_mission_step = _data.key_mission_step;
		}

		public int sortPriority {
			get { return priority; }
		}

		//// 開始条件
		public class StartState {
			public SEQ_TUTORIAL_START type;
			public int stdId;
			public int num;

			public StartState() {}
			/// <summary>
			/// The source type is cast without validation, and stdId is read from the source's
			/// stdid field.
			/// </summary>
			public StartState(SSvStartState _data){
				type = (SEQ_TUTORIAL_START) _data.type;
				stdId = _data.stdid;
				num = _data.num;
			}
		}
	}

	/// <summary>
	/// Members count from NONE at 0 up to FRIEND_GROUPCHAT at 26. The list then jumps to explicit
	/// values at 30, 49 and 100, and the completion and selection members count up from TRAIN_COMP
	/// at 100.
	/// </summary>
	public enum SEQ_TUTORIAL_TYPE {
		NONE,	// 0
		HOME,	// ホーム画面
		TRAIN_SEL_BASE,	// 催眠、カードリスト
		TRAIN_MAIN,		// 催眠、催眠
		EVO_SEL_BASE,	// 進化、カードリスト
		EVO_MAIN,		// 進化、進化
		ADDON_SEL_BASE,	// スイッチボード、カードリスト
		ADDON_MAIN,		// スイッチボード、スイッチボード
		FCT_PHARMACY,	// 薬屋
		FCT_MAGIC,		// 魔法使い
		EQUIP,			// 装備
		SALE_EQUIP,		// 倉庫
		SALE_ITEM,		// 倉庫
		TRADE_RSTONE,	// 皇帝の次元孔
		TRADE_EVENT,	// 交換依頼
		ACCEPT_EVENT,	// 依頼受諾
		GACHA,			// ガチャ
		MISSION,		// ミッション
		FRIEND,			// フレンド
		SHOP,			// ショップ
		RESULT,			// ダンジョンの結果
		DUNGEON_SINGLE_LIST,// ダンジョンに出発
		DUNGEON_MULTI_LIST,// ダンジョンに出発
		DUNGEON_SP_LIST,// ダンジョンに出発
		DUNGEON_JOIN_LIST,// ダンジョンに出発
		DUNGEON_SINGLE_FRIEND,	// 救援依頼
		FRIEND_GROUPCHAT,	// グループチャット
		RESULT_IN = 30,		// ダンジョンの結果、ダンジョンの中
		FINISH = 49,	//  終了後のダンジョン選択などを有効に・・・
		TRAIN_COMP = 100,	// 催眠強化
		EVO_COMP,		// 進化
		ADDON_COMP,		// スイッチボード
		FCT_PHARMACY_COMP,	// 薬の生成
		FCT_MAGIC_COMP,	// 呪文の生成
		EQUIP_EQUIP_COMP,	// 装備の装備
		EQUIP_ITEM_COMP,	// アイテムの装備
		FCT_PHARMACY_RECEIVE,	// 薬の受け取り
		FCT_MAGIC_RECEIVE,	// 呪文の受け取り
		EQUIP_SEL_EQUIP,	// 装備を選択した
		EQUIP_SEL_ITEM,		// アイテムを選択した
		TRAIN_SEL_MAT,		// 催眠の素材選択
		ADDON_SEL_MAT,		// スイッチボード素材選択
		FCT_PHARMACY_DETAIL,	// 薬受け取り確認
		FCT_MAGIC_DETAIL,		// 呪文受け取り確認
		MISSION_SEL,		// ミッション受け取り確認
		MISSION_DECIDE,		// ミッション受け取り確認
	}


	//// 誘導文データ
	public class ActTutorial {
		public int type;		// チュートリアルの識別子
		public string title;	// ジャンル表示名
		public string info;		// 誘導文
		public string image;	// 画像ファイル名
		public ActTutorial() {}
		public ActTutorial(SSvActTutorial _data){
			type = _data.type;
			title = _data.title;
			info = _data.info;
			image = _data.image;
		}
	}
	public enum ACT_TUTORIAL {
		CURE_SUMMON = 8,	// チュートリアル・治療と召喚
		MEETING_ROOM = 123,	// チュートリアル・会議室
		FREE_CONTINUE = 156,// チュートリアル・続けるで始まる

	};

	public class Info {
		public string appVersion;
		public string serverVersion;
		public string assetbundleServer;
		public int assetbundleVersion;
		public List<string> unityMatching;
		public List<string> unityNat;
		public List<string> unityProxy;
		public List<string> unityTest;
		public Info() {}
	}

	public class AssetData {
		public string asset_name;
		public string hashkey;
	}

	public enum DUNGEON_TYPE {
		NO,		/** ダンジョン以外*/
		MAIN,	/** メインダンジョン*/
		SUB,	/** サブダンジョン*/
		TOWER,	/** エクストラダンジョン（タワー）*/
		MAX
	}

	// MissionClientStatusWrite で送る「見る」ミッションの id
	public enum LookMissionType {
		SEND_GROUP_MSG = 108,
	}

	public enum MISSION_STAT {
		NO,
		CLEAR,
		NEW_ANIM,
		NEW,
		ACT,
		MAX
	}

	/// <summary>
	/// NORMAL_MAX and TUTORIAL share the value 90, so comparisons cannot tell them apart, and
	/// converting 90 to text with ToString can give either name.
	/// </summary>
	public enum WORLD_ID {
		NO = 0,
		NORMAL_MAX = 90,
		TUTORIAL = 90,
		SP_SINGLE = 91,
		SPECIAL = 98,
		MULTI = 99,
		FRIEND = 1000,
		MAX = 1001
	}
}
