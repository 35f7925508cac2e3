/*
 * Holds the game's numeric standard ids. Named constants cover single ids, and paired MIN/MAX
 * bounds split the id space into item, card, equipment, gem and character-part bands. TellRange
 * classifies an id by scanning the private mStdIdsRange table in declared order and returning the
 * first StdIdRange whose inclusive bounds contain it. The FileIcon helpers build sprite names from
 * an id and a size prefix. IsEquipAddon tests fixed sub-bands inside the weapon and armor ranges.
 */
using UnityEngine;

public class	StdId{
	//	player status
	public	static	readonly	int	PLAYER_LV	= 1;
	public	static	readonly	int	STP			= 3;
	public	static	readonly	int	FRIEND_NUM	= 5;
	public	static	readonly	int	TOTAL_POWER	= 10;

	//	用途
	public	static	readonly	int PHARMACY_LV	= 100;
	public	static	readonly	int MATERIAL_LV	= 110;
	public	static	readonly	int MAGIC_LV	= 120;

	//	tutrial set
	public	static	readonly	int	TUTORIAL_STEP	= 200;

	//	count
	public	static	readonly	int	INVITE_NUM	= 220;
	public	static	readonly	int	INVITED_NUM	= 221;
	public	static	readonly	int	EQUIP_COST	= 300;

	//	mission
	public static readonly int MISSION_PLAY_FRIENDCHAT = 3101;
	public static readonly int MISSION_LOOK_TEMP_QUEST_JOIN = 3501;

	//	basic item
	public	static	readonly	int	FLORA		= 10000;
	public	static	readonly	int	CP			= 10001;
	public	static	readonly	int	GACHA_POINT	= 10003;

	//	RareStone
	public	static	readonly	int	RARE_STONE	= 210001;

	//	range for item
	public	static	readonly	int	ITEM_MIN	= 100000;
	public	static	readonly	int	ITEM_MATERIAL_MIN	= 100000;
	public	static	readonly	int	ITEM_MATERIAL_MAX	= 100999;
	public	static	readonly	int	ITEM_EVO_MAT_MIN	= 101000;
	public	static	readonly	int	ITEM_EVO_MAT_MAX	= 109999;
	public	static	readonly	int	ITEM_TICKET_MIN	= 110000;
	public	static	readonly	int	ITEM_TICKET_MAX	= 199999;
	public	static	readonly	int	ITEM_DRUG_MIN	= 200000;
	public	static	readonly	int	ITEM_DRUG_MAX	= 200999;
	public	static	readonly	int	ITEM_MAGIC_MIN	= 201000;
	public	static	readonly	int	ITEM_MAGIC_MAX	= 201999;
	public	static	readonly	int	ITEM_BOOST_MIN	= 202000;
	public	static	readonly	int	ITEM_BOOST_MAX	= 202999;
	public	static	readonly	int	ITEM_SPECIAL_MIN	= 203000;
	public	static	readonly	int	ITEM_SPECIAL_MAX	= 219999;
	public	static readonly int	ITEM_EVENT_MIN		= 220000;
	public	static readonly int	ITEM_EVENT_MAX		= 259999;
	public	static readonly int	ITEM_NEVENT_MIN		= 260000;
	public	static readonly int	ITEM_NEVENT_MAX		= 299999;
	/// <summary>
	/// These bounds span the drug, magic, boost, special and event bands (200000 to 259999), so
	/// ITEM_ETC covers ids that also have their own narrower constants.
	/// </summary>
	public	static	readonly	int	ITEM_ETC_MIN	= 200000;
	public	static	readonly	int	ITEM_ETC_MAX	= 259999;

	//	specific item
	public	static	readonly	int	ITEM_ELIXIR				= 203001;
	public	static	readonly	int	ITEM_ADDON_STONE		= 203002;
	public	static	readonly	int	ITEM_SPIRIT				= 203003;
	public	static	readonly	int	ITEM_WH_EXPANDING_TICKET		= 203004;
	public	static	readonly	int	ITEM_STP_MEDICINE		= 203005;
	public	static readonly int ITEM_CHARA_CREATION_TICKET = 203006;
	public	static	readonly	int	ITEM_FRIEND_EXPANDING_TICKET	= 203007;
	public	static	readonly	int	ITEM_EQ_SLOT_EXPANDING_TICKET	= 203011;
	public	static	readonly	int	ITEM_RARE_SPIRIT		= 203008;
	public	static	readonly	int	ITEM_TBOX_KEY			= 203009;
	public	static	readonly	int	TRANSFERRING_STONE		= 203010;
	public	static	readonly	int	LIMIT_STONE_R	= 350101;
	public	static	readonly	int	LIMIT_STONE_SR	= 350102;
	public	static	readonly	int	LIMIT_STONE_SSR	= 350103;


	//	range for item
	public	static	readonly	int	ITEM_MAX	= 299999;

	//	range for card
	public	static	readonly	int	CARD_MIN	= 300000;
	public	static	readonly	int	CARD_MAX	= 399999;

	//	range for gem
	public	static	readonly	int	GEM_IN	= 350001;
	public	static	readonly	int GEM_MAX = 359999;

	//	range for chara
	public	static	readonly	int	MALE_FACE_MIN	= 602000;
	public	static	readonly	int	MALE_FACE_MAX	= 602999;
	public	static	readonly	int	FEMALE_FACE_MIN	= 603000;
	public	static	readonly	int	FEMALE_FACE_MAX	= 603999;
	public	static	readonly	int	MALE_HAIR_MIN	= 600000;
	public	static	readonly	int	MALE_HAIR_MAX	= 600999;
	public	static	readonly	int	FEMALE_HAIR_MIN	= 601000;
	public	static	readonly	int	FEMALE_HAIR_MAX	= 601999;

	//	range for equip
	public	static readonly	int EQ_WEAPON_MIN	= 300000;
	public	static	readonly	int	EQ_WEAPON_MAX	= 349999;
	public	static	readonly	int	EQ_SWORD_MIN	= 300000;
	public	static	readonly	int	EQ_SWORD_MAX	= 304999;
	public	static	readonly	int	EQ_HAMMER_MIN	= 310000;
	public	static	readonly	int	EQ_HAMMER_MAX	= 314999;
	public	static	readonly	int	EQ_STAFF_MIN	= 320000;
	public	static	readonly	int	EQ_STAFF_MAX	= 324999;
	public	static readonly	int EQ_MAT_MIN		= 350000;
	public	static	readonly	int	EQ_MAT_MAX	= 354999;
	public	static readonly	int EQ_HELMET_MIN	= 360000;
	public	static	readonly	int	EQ_HELMET_MAX	= 364999;
	public	static	readonly	int	EQ_ARMOR_MIN	= 370000;
	public	static	readonly	int	EQ_ARMOR_MAX	= 374999;
	public	static	readonly	int	EQ_AMULET_MIN	= 380000;
	public	static	readonly	int	EQ_AMULET_MAX	= 384999;
	public	static	readonly	int	EQ_RING_MIN		= 390000;
	public	static	readonly	int	EQ_RING_MAX	= 394999;


	public	static	readonly	int[]	baseItemTbl	=
	{
		FLORA,
		CP,
		GACHA_POINT,
		ITEM_RARE_SPIRIT,
		RARE_STONE,
	};


	/// <summary>
	/// Order matters because bands overlap and TellRange returns the first hit. For example, 300500
	/// lies in both EQ_SWORD and CARD and gets Sword because that entry comes first, and 200500
	/// gets Drug before the wider Etc entry is reached. Card-band ids that no equipment entry
	/// covers, such as 305000, fall through to Card.
	/// </summary>
	private	static	readonly StdIdRange[]	mStdIdsRange	= {
		new StdIdRange( EQ_SWORD_MIN,	EQ_SWORD_MAX,	StdIdTypeDef.Sword ),
		new StdIdRange( EQ_HAMMER_MIN,	EQ_HAMMER_MAX,	StdIdTypeDef.Hammer ),
		new StdIdRange( EQ_STAFF_MIN,	EQ_STAFF_MAX,	StdIdTypeDef.Staff ),
		new StdIdRange( EQ_HELMET_MIN,	EQ_HELMET_MAX,	StdIdTypeDef.Helmet ),
		new StdIdRange( EQ_MAT_MIN,		EQ_MAT_MAX,		StdIdTypeDef.Mat ),
		new StdIdRange( EQ_ARMOR_MIN,	EQ_ARMOR_MAX,	StdIdTypeDef.Armor ),
		new StdIdRange( EQ_AMULET_MIN,	EQ_AMULET_MAX,	StdIdTypeDef.Amulet ),
		new StdIdRange( EQ_RING_MIN,	EQ_RING_MAX,	StdIdTypeDef.Ring ),
		new StdIdRange( CARD_MIN,		CARD_MAX,		StdIdTypeDef.Card ),
		new StdIdRange( ITEM_DRUG_MIN,	ITEM_DRUG_MAX,	StdIdTypeDef.Drug ),
		new StdIdRange( ITEM_MAGIC_MIN,	ITEM_MAGIC_MAX,	StdIdTypeDef.Magic ),
		new StdIdRange( ITEM_ETC_MIN,	ITEM_ETC_MAX,	StdIdTypeDef.Etc ),
	};

	/// <summary>
	/// Unset is -1 and Unknown is 0, and the rest count up from 1 in declaration order. So Sword is
	/// 1, Etc is 12, and Max is 13, one past the last real type.
	/// </summary>
	public enum StdIdTypeDef{
		Unset	= -1,
		Unknown	=  0,
		Sword,
		Hammer,
		Staff,
		Helmet,
		Mat,
		Armor,
		Amulet,
		Ring,
		Card,
		Drug,
		Magic,
		Etc,
		Max,
	};
	/// <summary>
	/// Describes an inclusive id band tagged with its type; the fields are set only by the
	/// constructor and exposed read-only.
	/// </summary>
	public class StdIdRange{
		int	mMin;
		int	mMax;
		StdIdTypeDef	mType;
		public StdIdRange( int min, int max, StdIdTypeDef type ){
			mMin	= min;
			mMax	= max;
			mType	= type;
		}
		public int min{
			get{ return(mMin); }
		}
		public int max{
			get{ return(mMax); }
		}
		public StdIdTypeDef type{
			get{ return(mType); }
		}
		/// <summary>
		/// Both ends are inclusive: a band of 300000 to 304999 accepts 300000 and 304999 but not
		/// 305000.
		/// </summary>
		public bool IsWithinRange( int stdId ){
			return( ( mMin <= stdId ) && ( stdId <= mMax ) );
		}
	}

	/// <summary>
	/// Scans linearly, so the first matching entry wins. An id that matches no entry, such as 0 or
	/// 600000, gets a new range of 0 to 0 typed Unknown rather than null.
	/// </summary>
	public	static	StdIdRange	TellRange( int stdId ){
		for( int i = 0,iL = mStdIdsRange.Length; i < iL; ++i ){
			if( mStdIdsRange[i].IsWithinRange( stdId ) ){
				return(mStdIdsRange[i]);
			}
		}

		return(new StdIdRange( 0, 0, StdIdTypeDef.Unknown) );
	}

	/// <summary>
	/// The FileIcon helpers differ only in prefix: id 300001 gives card_s_300001, card_m_300001,
	/// card_l_300001, card_ll_300001 or card_c_300001.
	/// </summary>
	public static string	FileIconS( int std_id )
	{
		return "card_s_" + std_id;
	}
	public static string	FileIconM( int std_id )
	{
		return "card_m_" + std_id;
	}
	public static string	FileIconL( int std_id )
	{
		return "card_l_" + std_id;
	}
	public static string	FileIconLL( int std_id )
	{
		return "card_ll_" + std_id;
	}
	public static string	FileIconCutin( int std_id )
	{
		return "card_c_" + std_id;
	}


	//	武器アドオンか防具アドオンかを判定する関数
	public static bool IsEquipAddon(int std_id, bool weapon = true, bool armor = true)
	{
		// The flags choose which groups are tested, and with both false the method always returns
		// false. The weapon sub-bands lie inside the sword, hammer and staff ranges. For example,
		// 311500 returns true by default but false when weapon is false.
		if(weapon)
		{
			//	武器アドオンの詰まれている範囲をチェック
			if((301001 <= std_id && std_id <= 301999) ||		//	大剣
			   (311001 <= std_id && std_id <= 311999) ||
			   (321001 <= std_id && std_id <= 321999))		//	杖
			{
				return true;
			}
		}

		// The armor sub-bands lie inside EQ_HELMET and EQ_ARMOR. An id of 361000 is outside
		// because that band starts at 361001.
		if(armor)
		{
			//	防具アドオンの詰まれている範囲をチェック
			if((361001 <= std_id && std_id <= 361999) ||		//	兜
			   (371001 <= std_id && std_id <= 371999))		//	鎧
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns a fixed id that lies outside every band in mStdIdsRange, so TellRange(getChargeOn())
	/// yields Unknown; the same holds for getSuperArmor.
	/// </summary>
	public static int getChargeOn()
	{
		return 403003;
	}
	public static int getSuperArmor()
	{
		return 403004;
	}
}
