/*
 * Declares integer prize-pack identifiers as compile-time constants, grouped into numeric bands by
 * name prefix: shop at 1000 and up, mission rewards at 2001 and up, login bonuses at 5001 and up,
 * gacha bonuses at 10001 and up, supplements at 27001 and up, ATOM_REWARD_ entries at 50001 and up
 * (plus a block at 101 to 220), LINE_REWARD_ entries at 60001 and up, and event rewards at 70001
 * and up. Most identifiers are followed by a partner with the same name plus _NUM, which holds a
 * small count between 1 and 6. The class has no fields with state and no methods, so nothing must
 * be called or set up before a value is read. Because every field is const, C# copies each value
 * into any assembly that uses it at compile time, so changing a number means rebuilding every
 * dependent assembly.
 */
using Boomlagoon.JSON;
using System.Security.Cryptography;

/// <summary>
/// Values are read through the type name, as in PrizepackDef.SHOP_PREMIUM_PACK_A. Every identifier
/// value below is distinct, which lets callers use them as keys or switch labels. C# itself does
/// not stop two constants from sharing a value, so a new entry must take a number no other
/// identifier here uses. A repeated value would also fail to compile as a duplicate case label in
/// any switch that lists both.
/// </summary>
public class PrizepackDef
{
    /// <summary>
    /// PRIZEPACK_TEST_1 takes 1000, the lowest four-digit identifier. No conditional compilation
    /// surrounds it, so this TEST entry is present in every build, like all the others.
    /// </summary>
    public const int PRIZEPACK_TEST_1 = 1000;
    public const int PRIZEPACK_TEST_1_NUM = 1;
    /// <summary>
    /// SHOP_PREMIUM_PACK_A_NUM is 3, the first count above 1. Counts are set entry by entry and
    /// have no arithmetic link to the identifier, so changing one means editing its _NUM constant
    /// by hand.
    /// </summary>
    public const int SHOP_PREMIUM_PACK_A = 1001;
    public const int SHOP_PREMIUM_PACK_A_NUM = 3;
    /// <summary>
    /// This block takes 1004 to 1010, and no constant in the class uses 1002 or 1003. The
    /// identifiers do not follow the amounts in the names: 200, 400, 600 and 1500 get 1004 to 1007,
    /// then 80, 20 and 100 get 1008 to 1010. Sorting by identifier therefore does not sort by the
    /// number in the name.
    /// </summary>
    public const int CP_DAIRY_OMAKE_CP_200 = 1004;
    public const int CP_DAIRY_OMAKE_CP_200_NUM = 1;
    public const int CP_DAIRY_OMAKE_CP_400 = 1005;
    public const int CP_DAIRY_OMAKE_CP_400_NUM = 1;
    public const int CP_DAIRY_OMAKE_CP_600 = 1006;
    public const int CP_DAIRY_OMAKE_CP_600_NUM = 1;
    public const int CP_DAIRY_OMAKE_CP_1500 = 1007;
    public const int CP_DAIRY_OMAKE_CP_1500_NUM = 1;
    public const int CP_DAIRY_OMAKE_CP_80 = 1008;
    public const int CP_DAIRY_OMAKE_CP_80_NUM = 1;
    public const int CP_DAIRY_OMAKE_CP_20 = 1009;
    public const int CP_DAIRY_OMAKE_CP_20_NUM = 1;
    public const int CP_DAIRY_OMAKE_CP_100 = 1010;
    public const int CP_DAIRY_OMAKE_CP_100_NUM = 1;
    /// <summary>
    /// The premium sets jump to 1101 to 1103 with counts 4, 5 and 5. ADDON_SET and ADDON_SET_HAMMER
    /// share the count 5, so code that tells them apart has to compare the identifier, not the
    /// count.
    /// </summary>
    public const int SHOP_PREMIUM_PACK_BEGINNER_SET = 1101;
    public const int SHOP_PREMIUM_PACK_BEGINNER_SET_NUM = 4;
    public const int SHOP_PREMIUM_PACK_ADDON_SET = 1102;
    public const int SHOP_PREMIUM_PACK_ADDON_SET_NUM = 5;
    public const int SHOP_PREMIUM_PACK_ADDON_SET_HAMMER = 1103;
    public const int SHOP_PREMIUM_PACK_ADDON_SET_HAMMER_NUM = 5;
    /// <summary>
    /// SHOP_CRYSTAL_BEGINNER_SET_NUM is 6, the largest _NUM value in the class. A loop run once per
    /// counted item goes six times for this pack and no more for any other.
    /// </summary>
    public const int SHOP_CRYSTAL_BEGINNER_SET = 1110;
    public const int SHOP_CRYSTAL_BEGINNER_SET_NUM = 6;
    /// <summary>
    /// From 1111 to 1141 the shop entries form one unbroken run, each with count 1. The 5 in
    /// SHOP_CRYSTAL_RED_5 appears in neither value, since the pair is 1111 and 1.
    /// </summary>
    public const int SHOP_CRYSTAL_RED_5 = 1111;
    public const int SHOP_CRYSTAL_RED_5_NUM = 1;
    public const int SHOP_CRYSTAL_BLUE_5 = 1112;
    public const int SHOP_CRYSTAL_BLUE_5_NUM = 1;
    public const int SHOP_CRYSTAL_GREEN_5 = 1113;
    public const int SHOP_CRYSTAL_GREEN_5_NUM = 1;
    public const int SHOP_CRYSTAL_YELLOW_5 = 1114;
    public const int SHOP_CRYSTAL_YELLOW_5_NUM = 1;
    public const int SHOP_CRYSTAL_PURPLE_5 = 1115;
    public const int SHOP_CRYSTAL_PURPLE_5_NUM = 1;
    public const int SHOP_CRYSTAL_GRAY_5 = 1116;
    public const int SHOP_CRYSTAL_GRAY_5_NUM = 1;
    /// <summary>
    /// The stone colours stop at purple with no gray entry, while the crystal block above has six
    /// colours. Crystal gray is 1116, and the stone run starts right after it at 1117.
    /// </summary>
    public const int SHOP_STONE_RED_5 = 1117;
    public const int SHOP_STONE_RED_5_NUM = 1;
    public const int SHOP_STONE_BLUE_5 = 1118;
    public const int SHOP_STONE_BLUE_5_NUM = 1;
    public const int SHOP_STONE_GREEN_5 = 1119;
    public const int SHOP_STONE_GREEN_5_NUM = 1;
    public const int SHOP_STONE_YELLOW_5 = 1120;
    public const int SHOP_STONE_YELLOW_5_NUM = 1;
    public const int SHOP_STONE_PURPLE_5 = 1121;
    public const int SHOP_STONE_PURPLE_5_NUM = 1;
    /// <summary>
    /// Fragments come in threes per colour, in the order red, blue, green, yellow, purple, gray.
    /// Within the block, the identifier is 1122 + 3 × colour position + (tier − 1), with positions
    /// counted from 0. For gray tier 3 that gives 1122 + 15 + 2 = 1139. The formula holds only
    /// while the six colours stay back to back, and inserting one would shift every later value.
    /// </summary>
    public const int SHOP_RED_FRAGMENT_1 = 1122;
    public const int SHOP_RED_FRAGMENT_1_NUM = 1;
    public const int SHOP_RED_FRAGMENT_2 = 1123;
    public const int SHOP_RED_FRAGMENT_2_NUM = 1;
    public const int SHOP_RED_FRAGMENT_3 = 1124;
    public const int SHOP_RED_FRAGMENT_3_NUM = 1;
    public const int SHOP_BLUE_FRAGMENT_1 = 1125;
    public const int SHOP_BLUE_FRAGMENT_1_NUM = 1;
    public const int SHOP_BLUE_FRAGMENT_2 = 1126;
    public const int SHOP_BLUE_FRAGMENT_2_NUM = 1;
    public const int SHOP_BLUE_FRAGMENT_3 = 1127;
    public const int SHOP_BLUE_FRAGMENT_3_NUM = 1;
    public const int SHOP_GREEN_FRAGMENT_1 = 1128;
    public const int SHOP_GREEN_FRAGMENT_1_NUM = 1;
    public const int SHOP_GREEN_FRAGMENT_2 = 1129;
    public const int SHOP_GREEN_FRAGMENT_2_NUM = 1;
    public const int SHOP_GREEN_FRAGMENT_3 = 1130;
    public const int SHOP_GREEN_FRAGMENT_3_NUM = 1;
    public const int SHOP_YELLOW_FRAGMENT_1 = 1131;
    public const int SHOP_YELLOW_FRAGMENT_1_NUM = 1;
    public const int SHOP_YELLOW_FRAGMENT_2 = 1132;
    public const int SHOP_YELLOW_FRAGMENT_2_NUM = 1;
    public const int SHOP_YELLOW_FRAGMENT_3 = 1133;
    public const int SHOP_YELLOW_FRAGMENT_3_NUM = 1;
    public const int SHOP_PURPLE_FRAGMENT_1 = 1134;
    public const int SHOP_PURPLE_FRAGMENT_1_NUM = 1;
    public const int SHOP_PURPLE_FRAGMENT_2 = 1135;
    public const int SHOP_PURPLE_FRAGMENT_2_NUM = 1;
    public const int SHOP_PURPLE_FRAGMENT_3 = 1136;
    public const int SHOP_PURPLE_FRAGMENT_3_NUM = 1;
    public const int SHOP_GRAY_FRAGMENT_1 = 1137;
    public const int SHOP_GRAY_FRAGMENT_1_NUM = 1;
    public const int SHOP_GRAY_FRAGMENT_2 = 1138;
    public const int SHOP_GRAY_FRAGMENT_2_NUM = 1;
    public const int SHOP_GRAY_FRAGMENT_3 = 1139;
    public const int SHOP_GRAY_FRAGMENT_3_NUM = 1;
    /// <summary>
    /// The two SHOP_MAGIC_KEY_ entries close the shop band at 1140 and 1141, and both counts are 1.
    /// The 6 in the second name is not carried by either value.
    /// </summary>
    public const int SHOP_MAGIC_KEY_1 = 1140;
    public const int SHOP_MAGIC_KEY_1_NUM = 1;
    public const int SHOP_MAGIC_KEY_6 = 1141;
    public const int SHOP_MAGIC_KEY_6_NUM = 1;
    /// <summary>
    /// For suffixes n from 1 to 25, MISSION_REWARD_COIN_RARE_n is 2000 + n, so COIN_RARE_7 is 2007.
    /// </summary>
    public const int MISSION_REWARD_COIN_RARE_1 = 2001;
    public const int MISSION_REWARD_COIN_RARE_1_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_2 = 2002;
    public const int MISSION_REWARD_COIN_RARE_2_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_3 = 2003;
    public const int MISSION_REWARD_COIN_RARE_3_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_4 = 2004;
    public const int MISSION_REWARD_COIN_RARE_4_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_5 = 2005;
    public const int MISSION_REWARD_COIN_RARE_5_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_6 = 2006;
    public const int MISSION_REWARD_COIN_RARE_6_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_7 = 2007;
    public const int MISSION_REWARD_COIN_RARE_7_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_8 = 2008;
    public const int MISSION_REWARD_COIN_RARE_8_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_9 = 2009;
    public const int MISSION_REWARD_COIN_RARE_9_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_10 = 2010;
    public const int MISSION_REWARD_COIN_RARE_10_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_11 = 2011;
    public const int MISSION_REWARD_COIN_RARE_11_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_12 = 2012;
    public const int MISSION_REWARD_COIN_RARE_12_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_13 = 2013;
    public const int MISSION_REWARD_COIN_RARE_13_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_14 = 2014;
    public const int MISSION_REWARD_COIN_RARE_14_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_15 = 2015;
    public const int MISSION_REWARD_COIN_RARE_15_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_16 = 2016;
    public const int MISSION_REWARD_COIN_RARE_16_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_17 = 2017;
    public const int MISSION_REWARD_COIN_RARE_17_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_18 = 2018;
    public const int MISSION_REWARD_COIN_RARE_18_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_19 = 2019;
    public const int MISSION_REWARD_COIN_RARE_19_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_20 = 2020;
    public const int MISSION_REWARD_COIN_RARE_20_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_21 = 2021;
    public const int MISSION_REWARD_COIN_RARE_21_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_22 = 2022;
    public const int MISSION_REWARD_COIN_RARE_22_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_23 = 2023;
    public const int MISSION_REWARD_COIN_RARE_23_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_24 = 2024;
    public const int MISSION_REWARD_COIN_RARE_24_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_25 = 2025;
    public const int MISSION_REWARD_COIN_RARE_25_NUM = 1;
    /// <summary>
    /// The pattern stops here: COIN_RARE_50 is 2026 and COIN_RARE_100 is 2027, not 2050 and 2100.
    /// An identifier must never be computed from a name's suffix, because 2000 + 50 would land on
    /// MISSION_REWARD_STONE_RESONANCE_1.
    /// </summary>
    public const int MISSION_REWARD_COIN_RARE_50 = 2026;
    public const int MISSION_REWARD_COIN_RARE_50_NUM = 1;
    public const int MISSION_REWARD_COIN_RARE_100 = 2027;
    public const int MISSION_REWARD_COIN_RARE_100_NUM = 1;
    /// <summary>
    /// No constant uses 2028 or 2029. The boost entry stands alone at 2030.
    /// </summary>
    public const int MISSION_REWARD_BOOST_GOLD_1_1 = 2030;
    public const int MISSION_REWARD_BOOST_GOLD_1_1_NUM = 1;
    /// <summary>
    /// The gold amounts 100 to 1000 take consecutive identifiers 2040 to 2044 in ascending order of
    /// amount. No constant here uses 2045 to 2049.
    /// </summary>
    public const int MISSION_REWARD_GOLD_100 = 2040;
    public const int MISSION_REWARD_GOLD_100_NUM = 1;
    public const int MISSION_REWARD_GOLD_300 = 2041;
    public const int MISSION_REWARD_GOLD_300_NUM = 1;
    public const int MISSION_REWARD_GOLD_500 = 2042;
    public const int MISSION_REWARD_GOLD_500_NUM = 1;
    public const int MISSION_REWARD_GOLD_800 = 2043;
    public const int MISSION_REWARD_GOLD_800_NUM = 1;
    public const int MISSION_REWARD_GOLD_1000 = 2044;
    public const int MISSION_REWARD_GOLD_1000_NUM = 1;
    /// <summary>
    /// Resonance tier t is 2049 + t, so tier 3 is 2052. The block ends at 2054, and the next
    /// identifier is the first ring at 2061.
    /// </summary>
    public const int MISSION_REWARD_STONE_RESONANCE_1 = 2050;
    public const int MISSION_REWARD_STONE_RESONANCE_1_NUM = 1;
    public const int MISSION_REWARD_STONE_RESONANCE_2 = 2051;
    public const int MISSION_REWARD_STONE_RESONANCE_2_NUM = 1;
    public const int MISSION_REWARD_STONE_RESONANCE_3 = 2052;
    public const int MISSION_REWARD_STONE_RESONANCE_3_NUM = 1;
    public const int MISSION_REWARD_STONE_RESONANCE_4 = 2053;
    public const int MISSION_REWARD_STONE_RESONANCE_4_NUM = 1;
    public const int MISSION_REWARD_STONE_RESONANCE_5 = 2054;
    public const int MISSION_REWARD_STONE_RESONANCE_5_NUM = 1;
    /// <summary>
    /// Ring n is 2060 + n, giving 2061 to 2070. Unlike the COIN_RARE run, every suffix here stays
    /// on the formula up to 10.
    /// </summary>
    public const int MISSION_REWARD_RING_1 = 2061;
    public const int MISSION_REWARD_RING_1_NUM = 1;
    public const int MISSION_REWARD_RING_2 = 2062;
    public const int MISSION_REWARD_RING_2_NUM = 1;
    public const int MISSION_REWARD_RING_3 = 2063;
    public const int MISSION_REWARD_RING_3_NUM = 1;
    public const int MISSION_REWARD_RING_4 = 2064;
    public const int MISSION_REWARD_RING_4_NUM = 1;
    public const int MISSION_REWARD_RING_5 = 2065;
    public const int MISSION_REWARD_RING_5_NUM = 1;
    public const int MISSION_REWARD_RING_6 = 2066;
    public const int MISSION_REWARD_RING_6_NUM = 1;
    public const int MISSION_REWARD_RING_7 = 2067;
    public const int MISSION_REWARD_RING_7_NUM = 1;
    public const int MISSION_REWARD_RING_8 = 2068;
    public const int MISSION_REWARD_RING_8_NUM = 1;
    public const int MISSION_REWARD_RING_9 = 2069;
    public const int MISSION_REWARD_RING_9_NUM = 1;
    public const int MISSION_REWARD_RING_10 = 2070;
    public const int MISSION_REWARD_RING_10_NUM = 1;
    /// <summary>
    /// Revive potion n is 2080 + n for n from 1 to 5, and stamina potions below are 2100 + n for n
    /// from 1 to 3. No constant uses 2071 to 2080 or 2086 to 2100, so each series can grow into the
    /// gap after it without renumbering.
    /// </summary>
    public const int MISSION_REWARD_POT_REVIVE_1 = 2081;
    public const int MISSION_REWARD_POT_REVIVE_1_NUM = 1;
    public const int MISSION_REWARD_POT_REVIVE_2 = 2082;
    public const int MISSION_REWARD_POT_REVIVE_2_NUM = 1;
    public const int MISSION_REWARD_POT_REVIVE_3 = 2083;
    public const int MISSION_REWARD_POT_REVIVE_3_NUM = 1;
    public const int MISSION_REWARD_POT_REVIVE_4 = 2084;
    public const int MISSION_REWARD_POT_REVIVE_4_NUM = 1;
    public const int MISSION_REWARD_POT_REVIVE_5 = 2085;
    public const int MISSION_REWARD_POT_REVIVE_5_NUM = 1;
    public const int MISSION_REWARD_POT_STAMINA_1 = 2101;
    public const int MISSION_REWARD_POT_STAMINA_1_NUM = 1;
    public const int MISSION_REWARD_POT_STAMINA_2 = 2102;
    public const int MISSION_REWARD_POT_STAMINA_2_NUM = 1;
    public const int MISSION_REWARD_POT_STAMINA_3 = 2103;
    public const int MISSION_REWARD_POT_STAMINA_3_NUM = 1;
    /// <summary>
    /// The gacha point pair breaks the suffix pattern again: 100 and 200 map to 2110 and 2111.
    /// </summary>
    public const int MISSION_REWARD_GACHA_POINT_100 = 2110;
    public const int MISSION_REWARD_GACHA_POINT_100_NUM = 1;
    public const int MISSION_REWARD_GACHA_POINT_200 = 2111;
    public const int MISSION_REWARD_GACHA_POINT_200_NUM = 1;
    /// <summary>
    /// GOLD_BAR_S_n is 2120 + n for the two entries declared.
    /// </summary>
    public const int MISSION_REWARD_GOLD_BAR_S_1 = 2121;
    public const int MISSION_REWARD_GOLD_BAR_S_1_NUM = 1;
    public const int MISSION_REWARD_GOLD_BAR_S_2 = 2122;
    public const int MISSION_REWARD_GOLD_BAR_S_2_NUM = 1;
    /// <summary>
    /// FAIRY_1 is 2131 and FAIRY_3 is 2133, while no constant uses 2132. Working out a FAIRY_2
    /// identifier by arithmetic would give a number this class never defines.
    /// </summary>
    public const int MISSION_REWARD_FAIRY_1 = 2131;
    public const int MISSION_REWARD_FAIRY_1_NUM = 1;
    public const int MISSION_REWARD_FAIRY_3 = 2133;
    public const int MISSION_REWARD_FAIRY_3_NUM = 1;
    /// <summary>
    /// The 2500 series numbers entries in declaration order rather than by content. It runs from
    /// 2500 to 2539 with one gap, at 2504 between 2503 and 2505.
    /// </summary>
    public const int MISSION_REWARD_TICKET_FRIEND_MAX_1 = 2500;
    public const int MISSION_REWARD_TICKET_FRIEND_MAX_1_NUM = 1;
    public const int MISSION_REWARD_TICKET_DEPOT_MAX_1 = 2501;
    public const int MISSION_REWARD_TICKET_DEPOT_MAX_1_NUM = 1;
    public const int MISSION_REWARD_ATTCK_SWORD_N = 2502;
    public const int MISSION_REWARD_ATTCK_SWORD_N_NUM = 1;
    public const int MISSION_REWARD_DARIA = 2503;
    public const int MISSION_REWARD_DARIA_NUM = 1;
    public const int MISSION_REWARD_RED_CRYSTAL_3 = 2505;
    public const int MISSION_REWARD_RED_CRYSTAL_3_NUM = 1;
    /// <summary>
    /// Rewards of the same kind are scattered across this series. The red crystal entries 3, 1, 2,
    /// 5 and 7 sit at 2505, 2508, 2509, 2526 and 2531, so gathering one colour's entries means
    /// listing them by name, not by a range.
    /// </summary>
    public const int MISSION_REWARD_WIND_STONE_N_1 = 2506;
    public const int MISSION_REWARD_WIND_STONE_N_1_NUM = 1;
    public const int MISSION_REWARD_WIND_STONE_N_2 = 2507;
    public const int MISSION_REWARD_WIND_STONE_N_2_NUM = 1;
    public const int MISSION_REWARD_RED_CRYSTAL_1 = 2508;
    public const int MISSION_REWARD_RED_CRYSTAL_1_NUM = 1;
    public const int MISSION_REWARD_RED_CRYSTAL_2 = 2509;
    public const int MISSION_REWARD_RED_CRYSTAL_2_NUM = 1;
    /// <summary>
    /// Each elemental stone has an _N_1 and _N_2 pair on consecutive identifiers: fire 2510 and
    /// 2511, water 2512 and 2513, holy 2514 and 2515, dark 2516 and 2517. Wind has the same shape
    /// earlier, at 2506 and 2507.
    /// </summary>
    public const int MISSION_REWARD_FIRE_STONE_N_1 = 2510;
    public const int MISSION_REWARD_FIRE_STONE_N_1_NUM = 1;
    public const int MISSION_REWARD_FIRE_STONE_N_2 = 2511;
    public const int MISSION_REWARD_FIRE_STONE_N_2_NUM = 1;
    public const int MISSION_REWARD_WATER_STONE_N_1 = 2512;
    public const int MISSION_REWARD_WATER_STONE_N_1_NUM = 1;
    public const int MISSION_REWARD_WATER_STONE_N_2 = 2513;
    public const int MISSION_REWARD_WATER_STONE_N_2_NUM = 1;
    public const int MISSION_REWARD_HOLY_STONE_N_1 = 2514;
    public const int MISSION_REWARD_HOLY_STONE_N_1_NUM = 1;
    public const int MISSION_REWARD_HOLY_STONE_N_2 = 2515;
    public const int MISSION_REWARD_HOLY_STONE_N_2_NUM = 1;
    public const int MISSION_REWARD_DARK_STONE_N_1 = 2516;
    public const int MISSION_REWARD_DARK_STONE_N_1_NUM = 1;
    public const int MISSION_REWARD_DARK_STONE_N_2 = 2517;
    public const int MISSION_REWARD_DARK_STONE_N_2_NUM = 1;
    /// <summary>
    /// Both LEAF_ names end in 10, yet their counts are 1. The number in a name is again not a
    /// value stored here.
    /// </summary>
    public const int MISSION_REWARD_LEAF_SPILIT_10 = 2518;
    public const int MISSION_REWARD_LEAF_SPILIT_10_NUM = 1;
    public const int MISSION_REWARD_LEAF_PHANTOM_10 = 2519;
    public const int MISSION_REWARD_LEAF_PHANTOM_10_NUM = 1;
    /// <summary>
    /// MISSION_REWARD_MAGIC_KEY has no suffix and is 2520, and MAGIC_KEY_3 is 2521.
    /// SHOP_MAGIC_KEY_1 at 1140 is a separate identifier, so similar names in the two bands never
    /// share a value.
    /// </summary>
    public const int MISSION_REWARD_MAGIC_KEY = 2520;
    public const int MISSION_REWARD_MAGIC_KEY_NUM = 1;
    public const int MISSION_REWARD_MAGIC_KEY_3 = 2521;
    public const int MISSION_REWARD_MAGIC_KEY_3_NUM = 1;
    /// <summary>
    /// Depot tickets 4 and 5 are 2522 and 2523, while DEPOT_MAX_1 sits at 2501 near the head of the
    /// series. FRIEND_MAX_3 at 2524 likewise sits far from FRIEND_MAX_1 at 2500.
    /// </summary>
    public const int MISSION_REWARD_TICKET_DEPOT_MAX_4 = 2522;
    public const int MISSION_REWARD_TICKET_DEPOT_MAX_4_NUM = 1;
    public const int MISSION_REWARD_TICKET_DEPOT_MAX_5 = 2523;
    public const int MISSION_REWARD_TICKET_DEPOT_MAX_5_NUM = 1;
    public const int MISSION_REWARD_TICKET_FRIEND_MAX_3 = 2524;
    public const int MISSION_REWARD_TICKET_FRIEND_MAX_3_NUM = 1;
    /// <summary>
    /// The gray crystal entries 3 and 7 are 2525 and 2528, with red and green 5 taking 2526 and
    /// 2527 between them.
    /// </summary>
    public const int MISSION_REWARD_GRAY_CRYSTAL_3 = 2525;
    public const int MISSION_REWARD_GRAY_CRYSTAL_3_NUM = 1;
    public const int MISSION_REWARD_RED_CRYSTAL_5 = 2526;
    public const int MISSION_REWARD_RED_CRYSTAL_5_NUM = 1;
    public const int MISSION_REWARD_GREEN_CRYSTAL_5 = 2527;
    public const int MISSION_REWARD_GREEN_CRYSTAL_5_NUM = 1;
    public const int MISSION_REWARD_GRAY_CRYSTAL_7 = 2528;
    public const int MISSION_REWARD_GRAY_CRYSTAL_7_NUM = 1;
    public const int MISSION_REWARD_REWARD_PURPLE_CRYSTAL_3 = 2529;
    public const int MISSION_REWARD_REWARD_PURPLE_CRYSTAL_3_NUM = 1;
    public const int MISSION_REWARD_REWARD_PURPLE_CRYSTAL_7 = 2530;
    public const int MISSION_REWARD_REWARD_PURPLE_CRYSTAL_7_NUM = 1;
    public const int MISSION_REWARD_RED_CRYSTAL_7 = 2531;
    public const int MISSION_REWARD_RED_CRYSTAL_7_NUM = 1;
    /// <summary>
    /// Blue, green and yellow each have a 3 and a 7 entry on adjacent identifiers from 2532 to
    /// 2537, in that colour order. Green's 5 entry sits apart, at 2527.
    /// </summary>
    public const int MISSION_REWARD_BLUE_CRYSTAL_3 = 2532;
    public const int MISSION_REWARD_BLUE_CRYSTAL_3_NUM = 1;
    public const int MISSION_REWARD_BLUE_CRYSTAL_7 = 2533;
    public const int MISSION_REWARD_BLUE_CRYSTAL_7_NUM = 1;
    public const int MISSION_REWARD_GREEN_CRYSTAL_3 = 2534;
    public const int MISSION_REWARD_GREEN_CRYSTAL_3_NUM = 1;
    public const int MISSION_REWARD_GREEN_CRYSTAL_7 = 2535;
    public const int MISSION_REWARD_GREEN_CRYSTAL_7_NUM = 1;
    public const int MISSION_REWARD_YELLOW_CRYSTAL_3 = 2536;
    public const int MISSION_REWARD_YELLOW_CRYSTAL_3_NUM = 1;
    public const int MISSION_REWARD_YELLOW_CRYSTAL_7 = 2537;
    public const int MISSION_REWARD_YELLOW_CRYSTAL_7_NUM = 1;
    /// <summary>
    /// The 2500 series ends at 2539. The next value defined is 4001, and nothing in the class falls
    /// between 2540 and 4000.
    /// </summary>
    public const int MISSION_REWARD_COIN_DANDY_10 = 2538;
    public const int MISSION_REWARD_COIN_DANDY_10_NUM = 1;
    public const int MISSION_REWARD_PAOLA_1 = 2539;
    public const int MISSION_REWARD_PAOLA_1_NUM = 1;
    /// <summary>
    /// NOAH_REWARD_1 is the only entry in the 4000 band.
    /// </summary>
    public const int NOAH_REWARD_1 = 4001;
    public const int NOAH_REWARD_1_NUM = 1;
    /// <summary>
    /// Plain and SP_ login bonus entries share one run from 5001 to 5040 with no missing number,
    /// and the two prefixes are interleaved. For example, 5007 is plain, 5008 to 5014 are SP_, and
    /// 5015 to 5019 are plain again. The prefix cannot be inferred from the number.
    /// </summary>
    public const int LOGIN_BONUS_REWARD_GOLD_500 = 5001;
    public const int LOGIN_BONUS_REWARD_GOLD_500_NUM = 1;
    public const int LOGIN_BONUS_REWARD_COIN_RARE_5 = 5002;
    public const int LOGIN_BONUS_REWARD_COIN_RARE_5_NUM = 1;
    public const int LOGIN_BONUS_REWARD_POT_STAMINA_1 = 5003;
    public const int LOGIN_BONUS_REWARD_POT_STAMINA_1_NUM = 1;
    public const int LOGIN_BONUS_REWARD_BOOST_GOLD_1 = 5004;
    public const int LOGIN_BONUS_REWARD_BOOST_GOLD_1_NUM = 1;
    public const int LOGIN_BONUS_REWARD_TICKET_DEPOT_MAX_1 = 5005;
    public const int LOGIN_BONUS_REWARD_TICKET_DEPOT_MAX_1_NUM = 1;
    public const int LOGIN_BONUS_REWARD_STONE_RESONANCE_1 = 5006;
    public const int LOGIN_BONUS_REWARD_STONE_RESONANCE_1_NUM = 1;
    public const int LOGIN_BONUS_REWARD_COIN_RARE_15 = 5007;
    public const int LOGIN_BONUS_REWARD_COIN_RARE_15_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_COIN_RARE_25 = 5008;
    public const int SP_LOGIN_BONUS_REWARD_COIN_RARE_25_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_COIN_RARE_5 = 5009;
    public const int SP_LOGIN_BONUS_REWARD_COIN_RARE_5_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_GOLD_500 = 5010;
    public const int SP_LOGIN_BONUS_REWARD_GOLD_500_NUM = 1;
    /// <summary>
    /// SP_LOGIN_BONUS_REWARD_SIN_NUM is 2, the first login entry with a count above 1. The other
    /// login entries with count 2 are the three at 5020 to 5022.
    /// </summary>
    public const int SP_LOGIN_BONUS_REWARD_SIN = 5011;
    public const int SP_LOGIN_BONUS_REWARD_SIN_NUM = 2;
    public const int SP_LOGIN_BONUS_REWARD_DL_COIN_RARE_1 = 5012;
    public const int SP_LOGIN_BONUS_REWARD_DL_COIN_RARE_1_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_HOLIDAY_COIN_RARE_1 = 5013;
    public const int SP_LOGIN_BONUS_REWARD_HOLIDAY_COIN_RARE_1_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_HOLIDAY_COIN_RARE_25 = 5014;
    public const int SP_LOGIN_BONUS_REWARD_HOLIDAY_COIN_RARE_25_NUM = 1;
    /// <summary>
    /// These entries, 5020 to 5022, are declared before 5015 to 5019, so declaration order here is
    /// not numeric order. Anything that must list identifiers in ascending order has to sort them.
    /// </summary>
    public const int SP_LOGIN_BONUS_REWARD_HOLIDAY_XMAS = 5020;
    public const int SP_LOGIN_BONUS_REWARD_HOLIDAY_XMAS_NUM = 2;
    /// <summary>
    /// The two names that list two rewards each, such as the one ending COIN_RARE_2_MAGIC_KEY_1,
    /// pair with a count of 2. The single-reward names around them pair with 1.
    /// </summary>
    public const int SP_LOGIN_BONUS_REWARD_DL_COIN_RARE_2_MAGIC_KEY_1 = 5021;
    public const int SP_LOGIN_BONUS_REWARD_DL_COIN_RARE_2_MAGIC_KEY_1_NUM = 2;
    public const int SP_LOGIN_BONUS_REWARD_DL_COIN_RARE_2_POT_STAMINA_1 = 5022;
    public const int SP_LOGIN_BONUS_REWARD_DL_COIN_RARE_2_POT_STAMINA_1_NUM = 2;
    /// <summary>
    /// 5015 to 5019 fill the numbers skipped before 5020, which completes the unbroken run from
    /// 5001.
    /// </summary>
    public const int LOGIN_BONUS_REWARD_GOLD_10 = 5015;
    public const int LOGIN_BONUS_REWARD_GOLD_10_NUM = 1;
    public const int LOGIN_BONUS_REWARD_COIN_RARE_20 = 5016;
    public const int LOGIN_BONUS_REWARD_COIN_RARE_20_NUM = 1;
    public const int LOGIN_BONUS_REWARD_POT_STAMINA_2 = 5017;
    public const int LOGIN_BONUS_REWARD_POT_STAMINA_2_NUM = 1;
    public const int LOGIN_BONUS_REWARD_FAIRY_1 = 5018;
    public const int LOGIN_BONUS_REWARD_FAIRY_1_NUM = 1;
    public const int LOGIN_BONUS_REWARD_POT_REVIVE_1 = 5019;
    public const int LOGIN_BONUS_REWARD_POT_REVIVE_1_NUM = 1;
    /// <summary>
    /// Ascending order resumes at 5023, right after the highest value declared so far in this band.
    /// </summary>
    public const int SP_LOGIN_BONUS_REWARD_NEWYEAR2016_COIN_RARE_5 = 5023;
    public const int SP_LOGIN_BONUS_REWARD_NEWYEAR2016_COIN_RARE_5_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_1MONTH_COIN_RARE_1 = 5024;
    public const int SP_LOGIN_BONUS_REWARD_1MONTH_COIN_RARE_1_NUM = 1;
    /// <summary>
    /// The plain login crystals 5025 to 5029 give red, blue, green, yellow and purple one 3 entry
    /// each, then gray gets 5030 with a 5 in its name. This puts gray last, as the shop fragment
    /// block also does.
    /// </summary>
    public const int LOGIN_BONUS_REWARD_RED_CRYSTAL_3 = 5025;
    public const int LOGIN_BONUS_REWARD_RED_CRYSTAL_3_NUM = 1;
    public const int LOGIN_BONUS_REWARD_BLUE_CRYSTAL_3 = 5026;
    public const int LOGIN_BONUS_REWARD_BLUE_CRYSTAL_3_NUM = 1;
    public const int LOGIN_BONUS_REWARD_GREEN_CRYSTAL_3 = 5027;
    public const int LOGIN_BONUS_REWARD_GREEN_CRYSTAL_3_NUM = 1;
    public const int LOGIN_BONUS_REWARD_YELLOW_CRYSTAL_3 = 5028;
    public const int LOGIN_BONUS_REWARD_YELLOW_CRYSTAL_3_NUM = 1;
    public const int LOGIN_BONUS_REWARD_PURPLE_CRYSTAL_3 = 5029;
    public const int LOGIN_BONUS_REWARD_PURPLE_CRYSTAL_3_NUM = 1;
    public const int LOGIN_BONUS_REWARD_GRAY_CRYSTAL_5 = 5030;
    public const int LOGIN_BONUS_REWARD_GRAY_CRYSTAL_5_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_0214_COIN_RARE_4 = 5031;
    public const int SP_LOGIN_BONUS_REWARD_0214_COIN_RARE_4_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_2MONTHS_COIN_RARE_2 = 5032;
    public const int SP_LOGIN_BONUS_REWARD_2MONTHS_COIN_RARE_2_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_DL_COIN_RARE_5 = 5033;
    public const int SP_LOGIN_BONUS_REWARD_DL_COIN_RARE_5_NUM = 1;
    /// <summary>
    /// The five PORTAL_2_3 entries take 5034 to 5038, each with count 1. Their shared 2_3 ending
    /// appears in no value.
    /// </summary>
    public const int LOGIN_BONUS_REWARD_EXPLOSE_PORTAL_2_3 = 5034;
    public const int LOGIN_BONUS_REWARD_EXPLOSE_PORTAL_2_3_NUM = 1;
    public const int LOGIN_BONUS_REWARD_TORNADE_PORTAL_2_3 = 5035;
    public const int LOGIN_BONUS_REWARD_TORNADE_PORTAL_2_3_NUM = 1;
    public const int LOGIN_BONUS_REWARD_TIDAL_PORTAL_2_3 = 5036;
    public const int LOGIN_BONUS_REWARD_TIDAL_PORTAL_2_3_NUM = 1;
    public const int LOGIN_BONUS_REWARD_DISASTER_PORTAL_2_3 = 5037;
    public const int LOGIN_BONUS_REWARD_DISASTER_PORTAL_2_3_NUM = 1;
    public const int LOGIN_BONUS_REWARD_THUNDER_PORTAL_2_3 = 5038;
    public const int LOGIN_BONUS_REWARD_THUNDER_PORTAL_2_3_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_3MONTHS_COIN_RARE_3 = 5039;
    public const int SP_LOGIN_BONUS_REWARD_3MONTHS_COIN_RARE_3_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_0314_COIN_RARE_4 = 5040;
    public const int SP_LOGIN_BONUS_REWARD_0314_COIN_RARE_4_NUM = 1;
    /// <summary>
    /// The rookie set starts at 5501 and the comeback set at 5601, each numbered 1 to 7 from its
    /// base. Position k is base + k, so the seventh rookie entry is 5500 + 7 = 5507. Positions 2 to
    /// 7 carry the same reward names in both sets, so matching entries differ by exactly 100.
    /// </summary>
    public const int SP_LOGIN_BONUS_REWARD_ROOKIE_SATIUM = 5501;
    public const int SP_LOGIN_BONUS_REWARD_ROOKIE_SATIUM_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_ROOKIE_AGARTHA = 5502;
    public const int SP_LOGIN_BONUS_REWARD_ROOKIE_AGARTHA_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_ROOKIE_HOLYHELM = 5503;
    public const int SP_LOGIN_BONUS_REWARD_ROOKIE_HOLYHELM_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_ROOKIE_POT_STAMINA_3 = 5504;
    public const int SP_LOGIN_BONUS_REWARD_ROOKIE_POT_STAMINA_3_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_ROOKIE_POT_REVIVE_3 = 5505;
    public const int SP_LOGIN_BONUS_REWARD_ROOKIE_POT_REVIVE_3_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_ROOKIE_BOOST_EXP_1_3 = 5506;
    public const int SP_LOGIN_BONUS_REWARD_ROOKIE_BOOST_EXP_1_3_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_ROOKIE_COIN_RARE_250 = 5507;
    public const int SP_LOGIN_BONUS_REWARD_ROOKIE_COIN_RARE_250_NUM = 1;
    /// <summary>
    /// Position 1 is the only place the two sets differ in name. The comeback set has COIN_RARE_25
    /// at 5601, where the rookie set has a different reward at 5501.
    /// </summary>
    public const int SP_LOGIN_BONUS_REWARD_COMEBACK_COIN_RARE_25 = 5601;
    public const int SP_LOGIN_BONUS_REWARD_COMEBACK_COIN_RARE_25_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_COMEBACK_AGARTHA = 5602;
    public const int SP_LOGIN_BONUS_REWARD_COMEBACK_AGARTHA_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_COMEBACK_HOLYHELM = 5603;
    public const int SP_LOGIN_BONUS_REWARD_COMEBACK_HOLYHELM_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_COMEBACK_POT_STAMINA_3 = 5604;
    public const int SP_LOGIN_BONUS_REWARD_COMEBACK_POT_STAMINA_3_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_COMEBACK_POT_REVIVE_3 = 5605;
    public const int SP_LOGIN_BONUS_REWARD_COMEBACK_POT_REVIVE_3_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_COMEBACK_BOOST_EXP_1_3 = 5606;
    public const int SP_LOGIN_BONUS_REWARD_COMEBACK_BOOST_EXP_1_3_NUM = 1;
    public const int SP_LOGIN_BONUS_REWARD_COMEBACK_COIN_RARE_250 = 5607;
    public const int SP_LOGIN_BONUS_REWARD_COMEBACK_COIN_RARE_250_NUM = 1;
    /// <summary>
    /// Gacha bonuses run from 10001 to 10009 without gaps. The two START entries have count 1, and
    /// four of the later entries carry 2 or 3.
    /// </summary>
    public const int GACHA_BONUS_START_1 = 10001;
    public const int GACHA_BONUS_START_1_NUM = 1;
    public const int GACHA_BONUS_START_10 = 10002;
    public const int GACHA_BONUS_START_10_NUM = 1;
    public const int GACHA_BONUS_MAGICKEY_20151222_10 = 10003;
    public const int GACHA_BONUS_MAGICKEY_20151222_10_NUM = 1;
    public const int GACHA_BONUS_MAGICKEY_20151222_10_10 = 10004;
    public const int GACHA_BONUS_MAGICKEY_20151222_10_10_NUM = 1;
    /// <summary>
    /// Among the entries below with otherwise matching names, the one ending _CP1 at 10008 has
    /// count 1, and the one ending _CP10 at 10009 has count 2.
    /// </summary>
    public const int GACHA_BONUS_WATER_20151228_CP10_FIRST = 10005;
    public const int GACHA_BONUS_WATER_20151228_CP10_FIRST_NUM = 2;
    public const int GACHA_BONUS_DARK_20160112_CP10_1ST = 10006;
    public const int GACHA_BONUS_DARK_20160112_CP10_1ST_NUM = 2;
    /// <summary>
    /// This entry's _NUM is 3, the highest count in the gacha band.
    /// </summary>
    public const int GACHA_BONUS_SHINE_20160126_CP10 = 10007;
    public const int GACHA_BONUS_SHINE_20160126_CP10_NUM = 3;
    public const int GACHA_BONUS_WATER_20160301_CP1 = 10008;
    public const int GACHA_BONUS_WATER_20160301_CP1_NUM = 1;
    public const int GACHA_BONUS_WATER_20160301_CP10 = 10009;
    public const int GACHA_BONUS_WATER_20160301_CP10_NUM = 2;
    /// <summary>
    /// Supplement entries run from 27001 to 27009. Their amounts are not in identifier order:
    /// COIN_RARE_50 and COIN_RARE_100 come at 27007 and 27008, after the gacha point pair. A new
    /// supplement has so far taken the next free number rather than a slot by amount.
    /// </summary>
    public const int SUPPLEMENT_COIN_RARE_5 = 27001;
    public const int SUPPLEMENT_COIN_RARE_5_NUM = 1;
    public const int SUPPLEMENT_COIN_RARE_25 = 27002;
    public const int SUPPLEMENT_COIN_RARE_25_NUM = 1;
    public const int SUPPLEMENT_POT_STAMINA_1 = 27003;
    public const int SUPPLEMENT_POT_STAMINA_1_NUM = 1;
    public const int SUPPLEMENT_POT_STAMINA_3 = 27004;
    public const int SUPPLEMENT_POT_STAMINA_3_NUM = 1;
    public const int SUPPLEMENT_GACHA_POINT_1000 = 27005;
    public const int SUPPLEMENT_GACHA_POINT_1000_NUM = 1;
    public const int SUPPLEMENT_GACHA_POINT_2000 = 27006;
    public const int SUPPLEMENT_GACHA_POINT_2000_NUM = 1;
    public const int SUPPLEMENT_COIN_RARE_50 = 27007;
    public const int SUPPLEMENT_COIN_RARE_50_NUM = 1;
    public const int SUPPLEMENT_COIN_RARE_100 = 27008;
    public const int SUPPLEMENT_COIN_RARE_100_NUM = 1;
    public const int SUPPLEMENT_POT_STAMINA_5 = 27009;
    public const int SUPPLEMENT_POT_STAMINA_5_NUM = 1;
    /// <summary>
    /// The ATOM_REWARD_ band starts at 50001. PRE_TEST, PRE_IOS and PRE_ANDROID at 50003 to 50005
    /// all have count 3, so only the identifier tells the three apart.
    /// </summary>
    public const int ATOM_REWARD_INVITED_TEST = 50001;
    public const int ATOM_REWARD_INVITED_TEST_NUM = 1;
    public const int ATOM_REWARD_INVITED = 50002;
    public const int ATOM_REWARD_INVITED_NUM = 1;
    public const int ATOM_REWARD_PRE_TEST = 50003;
    public const int ATOM_REWARD_PRE_TEST_NUM = 3;
    public const int ATOM_REWARD_PRE_IOS = 50004;
    public const int ATOM_REWARD_PRE_IOS_NUM = 3;
    public const int ATOM_REWARD_PRE_ANDROID = 50005;
    public const int ATOM_REWARD_PRE_ANDROID_NUM = 3;
    /// <summary>
    /// INVITE_TEST_n is 50010 + n and INVITE_n is 50049 + n, for n from 01 to 08. So INVITE_TEST_05
    /// is 50015 and INVITE_05 is 50054. The leading zero exists only in the names.
    /// </summary>
    public const int ATOM_REWARD_INVITE_TEST_01 = 50011;
    public const int ATOM_REWARD_INVITE_TEST_01_NUM = 1;
    public const int ATOM_REWARD_INVITE_TEST_02 = 50012;
    public const int ATOM_REWARD_INVITE_TEST_02_NUM = 1;
    public const int ATOM_REWARD_INVITE_TEST_03 = 50013;
    public const int ATOM_REWARD_INVITE_TEST_03_NUM = 1;
    public const int ATOM_REWARD_INVITE_TEST_04 = 50014;
    public const int ATOM_REWARD_INVITE_TEST_04_NUM = 1;
    public const int ATOM_REWARD_INVITE_TEST_05 = 50015;
    public const int ATOM_REWARD_INVITE_TEST_05_NUM = 1;
    public const int ATOM_REWARD_INVITE_TEST_06 = 50016;
    public const int ATOM_REWARD_INVITE_TEST_06_NUM = 1;
    public const int ATOM_REWARD_INVITE_TEST_07 = 50017;
    public const int ATOM_REWARD_INVITE_TEST_07_NUM = 1;
    public const int ATOM_REWARD_INVITE_TEST_08 = 50018;
    public const int ATOM_REWARD_INVITE_TEST_08_NUM = 1;
    public const int ATOM_REWARD_INVITE_01 = 50050;
    public const int ATOM_REWARD_INVITE_01_NUM = 1;
    public const int ATOM_REWARD_INVITE_02 = 50051;
    public const int ATOM_REWARD_INVITE_02_NUM = 1;
    public const int ATOM_REWARD_INVITE_03 = 50052;
    public const int ATOM_REWARD_INVITE_03_NUM = 1;
    public const int ATOM_REWARD_INVITE_04 = 50053;
    public const int ATOM_REWARD_INVITE_04_NUM = 1;
    public const int ATOM_REWARD_INVITE_05 = 50054;
    public const int ATOM_REWARD_INVITE_05_NUM = 1;
    public const int ATOM_REWARD_INVITE_06 = 50055;
    public const int ATOM_REWARD_INVITE_06_NUM = 1;
    public const int ATOM_REWARD_INVITE_07 = 50056;
    public const int ATOM_REWARD_INVITE_07_NUM = 1;
    public const int ATOM_REWARD_INVITE_08 = 50057;
    public const int ATOM_REWARD_INVITE_08_NUM = 1;
    /// <summary>
    /// ATOM_REWARD_CAMPAIGN stands alone at 50101.
    /// </summary>
    public const int ATOM_REWARD_CAMPAIGN = 50101;
    public const int ATOM_REWARD_CAMPAIGN_NUM = 1;
    /// <summary>
    /// PRE_DL_n is 51000 + (n − 120), so PRE_DL_124 is 51004. The counts go 1, then 2, then stay at
    /// 3 from 123 to 127.
    /// </summary>
    public const int ATOM_REWARD_PRE_DL_121 = 51001;
    public const int ATOM_REWARD_PRE_DL_121_NUM = 1;
    public const int ATOM_REWARD_PRE_DL_122 = 51002;
    public const int ATOM_REWARD_PRE_DL_122_NUM = 2;
    public const int ATOM_REWARD_PRE_DL_123 = 51003;
    public const int ATOM_REWARD_PRE_DL_123_NUM = 3;
    public const int ATOM_REWARD_PRE_DL_124 = 51004;
    public const int ATOM_REWARD_PRE_DL_124_NUM = 3;
    public const int ATOM_REWARD_PRE_DL_125 = 51005;
    public const int ATOM_REWARD_PRE_DL_125_NUM = 3;
    public const int ATOM_REWARD_PRE_DL_126 = 51006;
    public const int ATOM_REWARD_PRE_DL_126_NUM = 3;
    public const int ATOM_REWARD_PRE_DL_127 = 51007;
    public const int ATOM_REWARD_PRE_DL_127_NUM = 3;
    /// <summary>
    /// PRE_101 to PRE_120 take three-digit identifiers equal to their own suffix, the only entries
    /// whose value matches the number in the name. They lie below 1000, where the shop band starts,
    /// so they cannot collide with it.
    /// </summary>
    public const int ATOM_REWARD_PRE_101 = 101;
    public const int ATOM_REWARD_PRE_101_NUM = 1;
    public const int ATOM_REWARD_PRE_102 = 102;
    public const int ATOM_REWARD_PRE_102_NUM = 1;
    public const int ATOM_REWARD_PRE_103 = 103;
    public const int ATOM_REWARD_PRE_103_NUM = 1;
    public const int ATOM_REWARD_PRE_104 = 104;
    public const int ATOM_REWARD_PRE_104_NUM = 1;
    public const int ATOM_REWARD_PRE_105 = 105;
    public const int ATOM_REWARD_PRE_105_NUM = 1;
    public const int ATOM_REWARD_PRE_106 = 106;
    public const int ATOM_REWARD_PRE_106_NUM = 1;
    public const int ATOM_REWARD_PRE_107 = 107;
    public const int ATOM_REWARD_PRE_107_NUM = 1;
    public const int ATOM_REWARD_PRE_108 = 108;
    public const int ATOM_REWARD_PRE_108_NUM = 1;
    public const int ATOM_REWARD_PRE_109 = 109;
    public const int ATOM_REWARD_PRE_109_NUM = 1;
    public const int ATOM_REWARD_PRE_110 = 110;
    public const int ATOM_REWARD_PRE_110_NUM = 1;
    public const int ATOM_REWARD_PRE_111 = 111;
    public const int ATOM_REWARD_PRE_111_NUM = 1;
    public const int ATOM_REWARD_PRE_112 = 112;
    public const int ATOM_REWARD_PRE_112_NUM = 1;
    public const int ATOM_REWARD_PRE_113 = 113;
    public const int ATOM_REWARD_PRE_113_NUM = 1;
    public const int ATOM_REWARD_PRE_114 = 114;
    public const int ATOM_REWARD_PRE_114_NUM = 1;
    public const int ATOM_REWARD_PRE_115 = 115;
    public const int ATOM_REWARD_PRE_115_NUM = 1;
    public const int ATOM_REWARD_PRE_116 = 116;
    public const int ATOM_REWARD_PRE_116_NUM = 1;
    public const int ATOM_REWARD_PRE_117 = 117;
    public const int ATOM_REWARD_PRE_117_NUM = 1;
    public const int ATOM_REWARD_PRE_118 = 118;
    public const int ATOM_REWARD_PRE_118_NUM = 1;
    public const int ATOM_REWARD_PRE_119 = 119;
    public const int ATOM_REWARD_PRE_119_NUM = 1;
    public const int ATOM_REWARD_PRE_120 = 120;
    public const int ATOM_REWARD_PRE_120_NUM = 1;
    /// <summary>
    /// PRE_201 to PRE_220 repeat the scheme one hundred higher, with each value equal to its
    /// suffix. Every one of them carries count 2, where the 101 series carries 1. No PRE_121 or
    /// later constant exists; suffixes 121 to 127 appear only in the PRE_DL_ series from 51001.
    /// </summary>
    public const int ATOM_REWARD_PRE_201 = 201;
    public const int ATOM_REWARD_PRE_201_NUM = 2;
    public const int ATOM_REWARD_PRE_202 = 202;
    public const int ATOM_REWARD_PRE_202_NUM = 2;
    public const int ATOM_REWARD_PRE_203 = 203;
    public const int ATOM_REWARD_PRE_203_NUM = 2;
    public const int ATOM_REWARD_PRE_204 = 204;
    public const int ATOM_REWARD_PRE_204_NUM = 2;
    public const int ATOM_REWARD_PRE_205 = 205;
    public const int ATOM_REWARD_PRE_205_NUM = 2;
    public const int ATOM_REWARD_PRE_206 = 206;
    public const int ATOM_REWARD_PRE_206_NUM = 2;
    public const int ATOM_REWARD_PRE_207 = 207;
    public const int ATOM_REWARD_PRE_207_NUM = 2;
    public const int ATOM_REWARD_PRE_208 = 208;
    public const int ATOM_REWARD_PRE_208_NUM = 2;
    public const int ATOM_REWARD_PRE_209 = 209;
    public const int ATOM_REWARD_PRE_209_NUM = 2;
    public const int ATOM_REWARD_PRE_210 = 210;
    public const int ATOM_REWARD_PRE_210_NUM = 2;
    public const int ATOM_REWARD_PRE_211 = 211;
    public const int ATOM_REWARD_PRE_211_NUM = 2;
    public const int ATOM_REWARD_PRE_212 = 212;
    public const int ATOM_REWARD_PRE_212_NUM = 2;
    public const int ATOM_REWARD_PRE_213 = 213;
    public const int ATOM_REWARD_PRE_213_NUM = 2;
    public const int ATOM_REWARD_PRE_214 = 214;
    public const int ATOM_REWARD_PRE_214_NUM = 2;
    public const int ATOM_REWARD_PRE_215 = 215;
    public const int ATOM_REWARD_PRE_215_NUM = 2;
    public const int ATOM_REWARD_PRE_216 = 216;
    public const int ATOM_REWARD_PRE_216_NUM = 2;
    public const int ATOM_REWARD_PRE_217 = 217;
    public const int ATOM_REWARD_PRE_217_NUM = 2;
    public const int ATOM_REWARD_PRE_218 = 218;
    public const int ATOM_REWARD_PRE_218_NUM = 2;
    public const int ATOM_REWARD_PRE_219 = 219;
    public const int ATOM_REWARD_PRE_219_NUM = 2;
    public const int ATOM_REWARD_PRE_220 = 220;
    public const int ATOM_REWARD_PRE_220_NUM = 2;
    /// <summary>
    /// LINE_REWARD_ entries split into four runs by hundreds: invite at 60001, invite bonus at
    /// 60101, second invite bonus at 60201 and share event at 60301. Each run counts up by one from
    /// its start.
    /// </summary>
    public const int LINE_REWARD_INVITE_1 = 60001;
    public const int LINE_REWARD_INVITE_1_NUM = 1;
    public const int LINE_REWARD_INVITE_2 = 60002;
    public const int LINE_REWARD_INVITE_2_NUM = 1;
    public const int LINE_REWARD_INVITE_3 = 60003;
    public const int LINE_REWARD_INVITE_3_NUM = 1;
    /// <summary>
    /// The bonus suffixes step by 5 from 5 to 30, while the identifiers step by 1. So
    /// INVITE_BONUS_20 is 60104, the fourth entry, not 60120.
    /// </summary>
    public const int LINE_REWARD_INVITE_BONUS_5 = 60101;
    public const int LINE_REWARD_INVITE_BONUS_5_NUM = 1;
    public const int LINE_REWARD_INVITE_BONUS_10 = 60102;
    public const int LINE_REWARD_INVITE_BONUS_10_NUM = 1;
    public const int LINE_REWARD_INVITE_BONUS_15 = 60103;
    public const int LINE_REWARD_INVITE_BONUS_15_NUM = 1;
    public const int LINE_REWARD_INVITE_BONUS_20 = 60104;
    public const int LINE_REWARD_INVITE_BONUS_20_NUM = 1;
    public const int LINE_REWARD_INVITE_BONUS_25 = 60105;
    public const int LINE_REWARD_INVITE_BONUS_25_NUM = 1;
    public const int LINE_REWARD_INVITE_BONUS_30 = 60106;
    public const int LINE_REWARD_INVITE_BONUS_30_NUM = 1;
    /// <summary>
    /// The _2_ series has only 5, 10 and 20, at 60201 to 60203, with no 15 entry. Its positions
    /// therefore do not line up with the first bonus series: BONUS_20 is 60104 there, but
    /// BONUS_2_20 is 60203 here.
    /// </summary>
    public const int LINE_REWARD_INVITE_BONUS_2_5 = 60201;
    public const int LINE_REWARD_INVITE_BONUS_2_5_NUM = 1;
    public const int LINE_REWARD_INVITE_BONUS_2_10 = 60202;
    public const int LINE_REWARD_INVITE_BONUS_2_10_NUM = 1;
    public const int LINE_REWARD_INVITE_BONUS_2_20 = 60203;
    public const int LINE_REWARD_INVITE_BONUS_2_20_NUM = 1;
    /// <summary>
    /// Share event counts rise 1, 2, 3, 4 across the 10, 20, 30 and 50 entries. Each count matches
    /// the entry's position in the run, not its threshold, so the 50 entry has 4.
    /// </summary>
    public const int LINE_REWARD_SHARE_EVENT_10 = 60301;
    public const int LINE_REWARD_SHARE_EVENT_10_NUM = 1;
    public const int LINE_REWARD_SHARE_EVENT_20 = 60302;
    public const int LINE_REWARD_SHARE_EVENT_20_NUM = 2;
    public const int LINE_REWARD_SHARE_EVENT_30 = 60303;
    public const int LINE_REWARD_SHARE_EVENT_30_NUM = 3;
    public const int LINE_REWARD_SHARE_EVENT_50 = 60304;
    public const int LINE_REWARD_SHARE_EVENT_50_NUM = 4;
    /// <summary>
    /// Event rewards start at 70001 and follow declaration order, one number per entry.
    /// </summary>
    public const int EVENT_REWARD_LINELIVECAST_20151222_COIN_RARE_25 = 70001;
    public const int EVENT_REWARD_LINELIVECAST_20151222_COIN_RARE_25_NUM = 1;
    public const int EVENT_REWARD_LINELIVECAST_20151222_EQUIP_1 = 70002;
    public const int EVENT_REWARD_LINELIVECAST_20151222_EQUIP_1_NUM = 1;
    public const int EVENT_REWARD_SEGAAPP_20160224_COIN_RARE_25 = 70003;
    public const int EVENT_REWARD_SEGAAPP_20160224_COIN_RARE_25_NUM = 1;
    /// <summary>
    /// The three GECHA entries below name 25, 50 and 100 in identifier order, 70004 to 70006, each
    /// with count 1.
    /// </summary>
    public const int EVENT_REWARD_GECHA_20160225_COIN_RARE_25 = 70004;
    public const int EVENT_REWARD_GECHA_20160225_COIN_RARE_25_NUM = 1;
    public const int EVENT_REWARD_GECHA_20160225_COIN_RARE_50 = 70005;
    public const int EVENT_REWARD_GECHA_20160225_COIN_RARE_50_NUM = 1;
    public const int EVENT_REWARD_GECHA_20160225_COIN_RARE_100 = 70006;
    public const int EVENT_REWARD_GECHA_20160225_COIN_RARE_100_NUM = 1;
    /// <summary>
    /// 70007 is the highest identifier in the class. Since C# lets two constants share a value, any
    /// entry added after it must be checked against every value above before it is used as a key.
    /// </summary>
    public const int EVENT_REWARD_GECHA_20160225_COIN_RARE_150 = 70007;
}
