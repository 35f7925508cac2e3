/*
 * Holds one card (a piece of equipment or a character) and builds it from the server's SSvCardData
 * records. SSvCardDataConv and SSvCardDataConvOne copy the record field by field. Add-on ids and
 * skill ids stay as plain int lists until the addon or skill property is first read; that read
 * turns them into Addon or Skill objects from GameData and ARPG.Action.DataManager and then drops
 * the id list. UpdateFromTrainOrder and UpdateFromEvoOrder overwrite stats in place after training
 * or evolution. Static tables in ATTRIBUTE order give icon names, text keys, frame colours and,
 * for each attribute, the attribute that has the advantage over it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 精霊情報格納クラス
/// </summary>
public class CardData
{
    /// <summary>
    /// Cast straight from the server's int in SSvCardDataConvOne, so a value outside TYPE is kept
    /// as it is.
    /// </summary>
    public TYPE type;
    public int subType;
    public ATTRIBUTE attr;
    /// <summary>
    /// Every icon file name and cardType are built from this value; for example, stdId 1203 gives
    /// card_s_1203.
    /// </summary>
    public int stdId;
    public string name;
    public string getText;
    public string job;
    public STATE state;
    public bool mIsCostover;//生命力消費で呼ばれた事があるかどうか
    public RARITY rarity;
    /// <summary>
    /// isAddon treats a cost of exactly 999 as marking an add-on card.
    /// </summary>
    public int cost;
    /// <summary>
    /// Raw server value; read it through mGenderLimit, which maps it to GenderLimit.
    /// </summary>
    public int equipLimit;
    public int trainExp;
    public int price;
    public int rareSpirit;   //精霊石
    /// <summary>
    /// Ordered like ATTRIBUTE from NO to NEUTRAL, so (int)attr indexes it directly; valid indices
    /// are 0 to 6, and MAX has no entry.
    /// </summary>
    public static readonly string[] AttrIconNames = new string[]
    {
        string.Empty,
        "MenuSortIconFire",
        "MenuSortIconWater",
        "MenuSortIconStorm",
        "MenuSortIconHoly",
        "MenuSortIconDark",
        "MenuSortIconNeutral",
    };
    /// <summary>
    /// Text keys in the same ATTRIBUTE order as AttrIconNames, so the same index gives the matching
    /// key.
    /// </summary>
    public static readonly string[] AttrNameTexts = new string[]
    {
        string.Empty,
        "Attribute.Fire",
        "Attribute.Water",
        "Attribute.Storm",
        "Attribute.Holy",
        "Attribute.Dark",
        "Attribute.Neutral",
    };
    //属性相性（指定した属性に対して相手が有利になる属性）
    public static readonly ATTRIBUTE[] AdvantageAttrs = new ATTRIBUTE[]
    {
        ATTRIBUTE.NO,
        ATTRIBUTE.WATER,
        ATTRIBUTE.STORM,
        ATTRIBUTE.FIRE,
        ATTRIBUTE.DARK,
        ATTRIBUTE.HOLY,
        ATTRIBUTE.NO
    };

    /// <summary>
    /// Null until the addon property is first read; after that, the addon property returns this
    /// same list on every read.
    /// </summary>
    private List<Addon> addon_entity;
    /// <summary>
    /// Raw add-on ids copied in SSvCardDataConvOne; set to null once addon has converted them, so
    /// the conversion runs at most once per card.
    /// </summary>
    private List<int> addons;
    /// <summary>
    /// UpdateFromEvoOrder adds one to this value, and nbAddonSlot is derived from it as evo + 1.
    /// </summary>
    public int evo;
    public int evoMax;
    public int limitbreak;
    public int limitbreakMax;

    /// <summary>
    /// Null until the skill property is first read; after that, the skill property returns this
    /// same list on every read.
    /// </summary>
    private List<Skill> skill_entity;
    /// <summary>
    /// Raw skill ids copied in SSvCardDataConvOne; set to null once skill has converted them.
    /// </summary>
    private List<int> skills;

    /// <summary>
    /// Turned into a new Skill on every read of techniq.
    /// </summary>
    private int tec_stdid;// テクニック
    /// <summary>
    /// Key into GameData.equipSeries; series returns null when the key is absent.
    /// </summary>
    private int ser_stdid; // 装備セットid
    public string flavorText;

    /// <summary>
    /// Copied from the server record's id; icons and cardType use stdId instead.
    /// </summary>
    public long id;
    public int level;
    public int levelMax;
    public int exp;
    public int expMax;
    public int growType;
    public int phisicalAttack;
    public int magicalAttack;
    public int phisicalDefence;
    public int magicalDefence;
    public float attackSpeed;
    public float moveSpeed;
    public float fallPower;
    public float criticalRate;
    public float critivalPower;
    public float shieldRate;
    public float shieldPower;
    public string illustratorName;
    public string cv;
    public GameData.RecipeData recipe;
    public bool isLock;
    /// <summary>
    /// Null when the server sent no next_data; the update methods write into this object's fields
    /// rather than replacing it.
    /// </summary>
    public nextCardParam nextData; // 次の進化の数値差分
    /// <summary>
    /// Copies level, limit-break, experience and the four attack and defence stats from the order's
    /// afterCard. evo, speeds, critical and shield values, addons and skills are left as they were.
    /// When afterCard has no nextData, the differences are zeroed only if this card already holds a
    /// nextData object.
    /// </summary>
    public void UpdateFromTrainOrder(OrderData.Train trainOrder)
    {
        CardData afterCard = trainOrder.afterCard;
        level = afterCard.level;
        levelMax = afterCard.levelMax;
        limitbreak = afterCard.limitbreak;
        limitbreakMax = afterCard.limitbreakMax;
        exp = afterCard.exp;
        expMax = afterCard.expMax;
        phisicalAttack = afterCard.phisicalAttack;
        magicalAttack = afterCard.magicalAttack;
        phisicalDefence = afterCard.phisicalDefence;
        magicalDefence = afterCard.magicalDefence;

        // The new values are written into the existing nextData, so any other holder of that
        // object sees the new numbers.
        if (afterCard.nextData == null)
        {
            if (nextData != null)
            {
                nextData.nextAtk = nextData.nextDef = nextData.nextMatk = nextData.nextMdef = 0;
            }
        }
        else
        {
            nextData.nextAtk = afterCard.nextData.nextAtk;
            nextData.nextDef = afterCard.nextData.nextDef;
            nextData.nextMatk = afterCard.nextData.nextMatk;
            nextData.nextMdef = afterCard.nextData.nextMdef;
        }
    }
    /// <summary>
    /// Records one evolution. evo goes up by one, which also adds a slot to nbAddonSlot (evo 1
    /// becomes 2, so 2 slots become 3). The four stats and the recipe are replaced by the order's
    /// values. Level and experience are not changed here.
    /// </summary>
    public void UpdateFromEvoOrder(OrderData.Evo evoOrder)
    {
        evo++;
        phisicalAttack = evoOrder.physicAtk;
        magicalAttack = evoOrder.magicAtk;
        phisicalDefence = evoOrder.physicDef;
        magicalDefence = evoOrder.magicDef;
        recipe = evoOrder.recipe;

        // With no next step in the order, the four differences are reset to 0; otherwise they are
        // copied into the existing object.
        if (evoOrder.nextData == null)
        {
            nextData.nextAtk = nextData.nextDef = nextData.nextMatk = nextData.nextMdef = 0;
        }
        else
        {
            nextData.nextAtk = evoOrder.nextData.nextAtk;
            nextData.nextDef = evoOrder.nextData.nextDef;
            nextData.nextMatk = evoOrder.nextData.nextMatk;
            nextData.nextMdef = evoOrder.nextData.nextMdef;

        }
    }

    /// <summary>
    /// Falls back to the fixed job text when job is null or empty, so callers get a non-empty
    /// string either way.
    /// </summary>
    public string tmpJob
    {
        get
        {
            if (string.IsNullOrEmpty(job))
            {
                return "無職";
            }
            return job;
        }
    }
    /// <summary>
    /// Unset means the type has not been computed yet; cardType fills it on first read.
    /// </summary>
    private StdId.StdIdTypeDef typeCache = StdId.StdIdTypeDef.Unset;
    /// <summary>
    /// Asks StdId.TellRange about stdId only once, so a later change to stdId does not refresh the
    /// cached type. If TellRange itself returns Unset, the lookup is repeated on each read.
    /// </summary>
    public StdId.StdIdTypeDef cardType
    {
        get
        {
            if (typeCache == StdId.StdIdTypeDef.Unset)
            {
                typeCache = StdId.TellRange(stdId).type;
            }
            return typeCache;
        }
    }

    /// <summary>
    /// NONE is -1, so HAVE, DEL and PRESENT take the values 0, 1 and 2.
    /// </summary>
    public enum STATE
    {
        NONE = -1,
        HAVE,   // 所持
        DEL,    // フレンド枠
        PRESENT // プレゼント枠
    }

    public enum RARITY
    {
        NO = 0,
        N,
        HN,
        R,
        SR,
        SSR,
        UR,
        MAX
    }
    /// <summary>
    /// Values 0 to 6 index AttrIconNames, AttrNameTexts, AdvantageAttrs and SprFrameColorTbl; MAX
    /// (7) is past the end of all four tables.
    /// </summary>
    public enum ATTRIBUTE
    {
        NO = 0,
        FIRE,
        WATER,
        STORM,
        HOLY,
        DARK,
        NEUTRAL,
        MAX
    }
    public enum TYPE
    {
        WEAPON = 0,
        ARMOR,
        HELMET,
        AMULET,
        RING,
        ETC,
        CHARACTER,
    }
    // subType の値 (武器の種類: Action2D のアイコンと同じ 1:剣 2:ハンマー 3:杖)
    public static class SubType
    {
        public const int BLADE = 1, HAMMER = 2, ROD = 3;
    }
    public enum EQUIP_LIMIT
    {
        NO = 0,
        MALE_ONLY,
        FEMALE_ONLY,
        MAX,
    }
    /// <summary>
    /// Same numbering as EQUIP_LIMIT without MAX; mGenderLimit converts the raw equipLimit into
    /// this type.
    /// </summary>
    public enum GenderLimit
    {
        None = 0,
        MaleOnly,
        FemaleOnly,
    }

    /// <summary>
    /// Each icon name is a size prefix plus stdId; stdId 1203 gives card_s_1203, card_m_1203,
    /// card_l_1203, card_ll_1203 and card_c_1203.
    /// </summary>
    public string fileIconS { get { return FileIconS(stdId); } }
    public static string FileIconS(int std_id)
    {
        return "card_s_" + std_id;
    }

    public string fileIconM { get { return FileIconM(stdId); } }
    public static string FileIconM(int std_id)
    {
        return "card_m_" + std_id;
    }

    public string fileIconL { get { return FileIconL(stdId); } }
    public static string FileIconL(int std_id)
    {
        return "card_l_" + std_id;
    }

    public string fileIconLL { get { return FileIconLL(stdId); } }
    public static string FileIconLL(int std_id)
    {
        return "card_ll_" + std_id;
    }

    public string fileIconC { get { return FileIconC(stdId); } }
    /// <summary>
    /// Returns the same name as fileIconC.
    /// </summary>
    public string fileCutin { get { return FileIconC(stdId); } }
    public static string FileIconC(int std_id)
    {
        return "card_c_" + std_id;
    }

    // 性別による装備制限
    public GenderLimit mGenderLimit
    {
        get
        {
            // equipLimit takes the EQUIP_LIMIT numbering (0 no limit, 1 male only, 2 female only);
            // any other value means no limit.
            if (equipLimit == (int)EQUIP_LIMIT.MALE_ONLY) return GenderLimit.MaleOnly;
            if (equipLimit == (int)EQUIP_LIMIT.FEMALE_ONLY) return GenderLimit.FemaleOnly;
            return GenderLimit.None;
        }
    }

    /// <summary>
    /// アドオンList
    /// </summary>
    /// <returns>武器防具パラメーターセットのリスト</returns>
    public List<Addon> addon
    {
        get
        {
            // On first read, builds the list from addons and then drops addons. A card with no ids
            // gets an empty list rather than null. Later reads return the same list object, so
            // changes a caller makes to it persist.
            if (addon_entity == null)
            {
                var entity = new List<Addon>();
                if (addons != null) // キャッシュ
                {
                    for (int i = 0, last = addons.Count; i < last; i++)
                    {
                        entity.Add(new Addon(addons[i]));
                    }
                }
                addon_entity = entity;
                addons = null;
            }
            return addon_entity;
        }
    }

    /// <summary>
    /// Addonスロット数を取得する
    /// </summary>
    /// <returns>Addonスロット数</returns>
    public int nbAddonSlot
    {
        get
        {
            // Example: evo 0 gives 1 slot and evo 3 gives 4.
            return evo + 1;
        }
    }

    /// <summary>
    /// スキルList
    /// </summary>
    /// <returns>スキルのリスト</returns>
    public List<Skill> skill
    {
        get
        {
            // Same one-time build as addon, except that ids of 0 or below are skipped; ids [1201,
            // 0] give a single Skill.
            if (skill_entity == null)
            {
                var entity = new List<Skill>();
                if (skills != null) // キャッシュ
                {
                    for (int i = 0, last = skills.Count; i < last; i++)
                    {
                        if (skills[i] > 0)
                        {
                            entity.Add(new Skill(skills[i]));
                        }
                    }
                }
                skill_entity = entity;
                skills = null;
            }
            return skill_entity;
        }
    }

    /// <summary>
    /// このカードが持つテクニック情報を返す
    /// </summary>
    /// <returns>テクスク情報クラス</returns>
    public Skill techniq
    {
        get
        {
            // A new Skill is built on each read, so each read looks the technique up in
            // DataManager again.
            return new Skill(tec_stdid);
        }
    }

    /// <summary>
    /// 装備セット情報の取得
    /// </summary>
    public GameData.EquipSeries series
    {
        get
        {
            // Checked first, so an unknown ser_stdid returns null instead of reaching the indexer.
            if (!GameData.equipSeries.ContainsKey(ser_stdid)) return null;

            return GameData.equipSeries[ser_stdid];
        }
    }

    public enum ADDON
    {
        NO = 0,
        /// <summary>HP</summary>
        Hp,
        /// <summary>物理攻撃</summary>
        PhysicAtk,
        /// <summary>物理防御</summary>
        PhysicDef,
        /// <summary>魔法攻撃</summary>
        MagicAtk,
        /// <summary>魔法防御</summary>
        MagicDef,
        /// <summary>クリティカル</summary>
        Critical,
        /// <summary>オートガード</summary>
        AutoGuard,
        /// <summary>チャージスキル</summary>
        ChargeSkill,
        /// <summary>チャージテクニック</summary>
        ChargeTech,
        /// <summary>気絶に対する攻撃力</summary>
        StanAtk,
        /// <summary>毒に対する攻撃力</summary>
        PoisonAtk,
        /// <summary>属性に対する攻撃力(通常の属性相性設定を無視した属性相性が発動します)</summary>
        AttrAtk,
        /// <summary>気絶に対する防御力</summary>
        StanDef,
        /// <summary>毒に対する防御力</summary>
        PoisonDef,
        /// <summary>属性に対する防御力(通常の属性相性設定を無視した属性相性が発動します)</summary>
        AttrDef,
        /// <summary>混乱に対する防御力</summary>
        ConfusDef,
        /// <summary>怒りに対する防御力</summary>
        AngerDef,
        /// <summary>魅了に対する防御力</summary>
        WeekDef,
        /// <summary>HP吸収(バステには効きません)</summary>
        DrainHp,
        /// <summary>火の魔法に対する攻撃力</summary>
        MagicFire,
        /// <summary>水の魔法に対する攻撃力</summary>
        MagicWater,
        /// <summary>風の魔法に対する攻撃力</summary>
        MagicWind,
        /// <summary>聖の魔法に対する攻撃力</summary>
        MagicHoly,
        /// <summary>闇の魔法に対する攻撃力</summary>
        MagicDark,
        /// <summary>装備スキル「気絶」</summary>
        Stan,
        /// <summary>ドリップ・ポーションによるHP回復量上昇</summary>
        DrugPowerup,
        /// <summary>気絶無効</summary>
        Toughness,
        /// <summary>クリティカルダメージ増加(通常の攻撃力、魔法力計算後に倍率増加の形で効果)</summary>
        CriticalPowerup,
        /// <summary>NOT IMPLEMENTED</summary>
        ExtendBuff,
        /// <summary>Heal Powerup</summary>
        HealPowerup,
        /// <summary>剣武器に対する攻撃力</summary>
        SwordAtk,
        /// <summary>槌武器に対する攻撃力</summary>
        HammerAtk,
        /// <summary>杖武器に対する攻撃力</summary>
        StaffAtk,
        /// <summary>NOT IMPLEMENTED</summary>
        StatusAilmentDef,
        /// <summary>火属性の敵に対する攻撃力</summary>
        FireEnemyAtk,
        /// <summary>水属性の敵に対する攻撃力</summary>
        WaterEnemyAtk,
        /// <summary>風属性の敵に対する攻撃力</summary>
        WindEnemyAtk,
        /// <summary>聖属性の敵に対する攻撃力</summary>
        HolyEnemyAtk,
        /// <summary>闇属性の敵に対する攻撃力</summary>
        DarkEnemyAtk,
        /// <summary>無属性の敵に対する攻撃力</summary>
        FlatEnemyAtk,
        /// <summary>火属性の攻撃に対する防御力(特大小関係なし)</summary>
        FireDef,
        /// <summary>水属性の攻撃に対する防御力(特大小関係なし)</summary>
        WaterDef,
        /// <summary>風属性の攻撃に対する防御力(特大小関係なし)</summary>
        WindDef,
        /// <summary>聖属性の攻撃に対する防御力(特大小関係なし)</summary>
        HolyDef,
        /// <summary>闇属性の攻撃に対する防御力(特大小関係なし)</summary>
        DarkDef,
        /// <summary>無属性の攻撃に対する防御力(特大小関係なし)</summary>
        FlatDef,
        /// <summary>火属性魔法使用時のSkill Chargeの増加率</summary>
        FireChargeSkill,
        /// <summary>水属性魔法使用時のSkill Chargeの増加率</summary>
        WaterChargeSkill,
        /// <summary>風属性魔法使用時のSkill Chargeの増加率</summary>
        WindChargeSkill,
        /// <summary>聖属性魔法使用時のSkill Chargeの増加率</summary>
        HolyChargeSkill,
        /// <summary>闇属性魔法使用時のSkill Chargeの増加率</summary>
        DarkChargeSkill,
        /// <summary>無属性魔法使用時のSkill Chargeの増加率</summary>
        VoidChargeSkill,
        /// <summary>火属性魔法使用時のTech Chargeの増加率</summary>
        FireChargeTech,
        /// <summary>水属性魔法使用時のTech Chargeの増加率</summary>
        WaterChargeTech,
        /// <summary>風属性魔法使用時のTech Chargeの増加率</summary>
        WindChargeTech,
        /// <summary>聖属性魔法使用時のTech Chargeの増加率</summary>
        HolyChargeTech,
        /// <summary>闇属性魔法使用時のTech Chargeの増加率</summary>
        DarkChargeTech,
        /// <summary>無属性魔法使用時のTech Chargeの増加率</summary>
        VoidChargeTech,
        /// <summary>火属性武器の攻撃時のAdditional Weapon ATKの増加率</summary>
        FireWeaponAtk,
        /// <summary>水属性武器の攻撃時のAdditional Weapon ATKの増加率</summary>
        WaterWeaponAtk,
        /// <summary>風属性武器の攻撃時のAdditional Weapon ATKの増加率</summary>
        WindWeaponAtk,
        /// <summary>聖属性武器の攻撃時のAdditional Weapon ATKの増加率</summary>
        HolyWeaponAtk,
        /// <summary>闇属性武器の攻撃時のAdditional Weapon ATKの増加率</summary>
        DarkWeaponAtk,
        /// <summary>無属性武器の攻撃時のAdditional Weapon ATKの増加率</summary>
        VoidWeaponAtk,
        /// <summary>火属性の攻撃に対するガード時の攻撃力減少率(ガードオートスキル発動中のみ有効)</summary>
        FireGuardDef,
        /// <summary>水属性の攻撃に対するガード時の攻撃力減少率(ガードオートスキル発動中のみ有効)</summary>
        WaterGuardDef,
        /// <summary>風属性の攻撃に対するガード時の攻撃力減少率(ガードオートスキル発動中のみ有効)</summary>
        WindGuardDef,
        /// <summary>聖属性の攻撃に対するガード時の攻撃力減少率(ガードオートスキル発動中のみ有効)</summary>
        HolyGuardDef,
        /// <summary>闇属性の攻撃に対するガード時の攻撃力減少率(ガードオートスキル発動中のみ有効)</summary>
        DarkGuardDef,
        /// <summary>無属性の攻撃に対するガード時の攻撃力減少率(ガードオートスキル発動中のみ有効)</summary>
        VoidGuardDef,

        MAX
    }
    public enum ADDON_RARITY
    {
        NO = 0,
        N,
        Np,
        Npp,
        HN,
        HNp,
        HNpp,
        R,
        Rp,
        Rpp,
        SR,
        SRp,
        SRpp,
        SSR,
        SSRp,
        SSRpp,
        MAX
    }
    /// <summary>
    /// One add-on resolved from GameData tables; the parameterless constructor leaves every field
    /// at its default.
    /// </summary>
    public class Addon
    {
        public ADDON type;
        public ADDON_RARITY rarity;
        public string name;
        public string detail;
        public float power;
        public List<int> switchRates;
        public int switchCost;
        public string spriteType;
        public string spriteRarity;
        public Addon()
        {
        }
        /// <summary>
        /// Addonクラスインスタンスの生成
        /// </summary>
        /// <param name="std_id">標準id</param>
        public Addon(int std_id)
        {
            // Three lookups: the add-on row by std_id, its type row for the detail text, and its
            // switch row for the stone rates and price.
            GameData.Addon addon = GameData.addon[std_id];
            GameData.AddonType at = GameData.addonType[addon.type];

            type = addon.type;
            rarity = addon.rarity;
            name = addon.name;
            // A null or empty type detail becomes empty so Replace can run. The [power]
            // placeholder is then filled with power_str; for example, "ATK +[power]" with
            // power_str "5%" gives "ATK +5%".
            detail = string.IsNullOrEmpty(at.detail) ? string.Empty : at.detail;
            detail = detail.Replace("[power]", string.Empty + addon.power_str);
            power = addon.power;

            GameData.AddonSwitch switchObj = GameData.addonSwitch[addon._switch];
            // Six rates in stone0 to stone5 order, so switchRates[i] is the rate for stone i.
            switchRates = new List<int>();
            switchRates.Add(switchObj.stone0);
            switchRates.Add(switchObj.stone1);
            switchRates.Add(switchObj.stone2);
            switchRates.Add(switchObj.stone3);
            switchRates.Add(switchObj.stone4);
            switchRates.Add(switchObj.stone5);
            switchCost = switchObj.price;
            // Sprite names come from the enum member names; type PhysicAtk gives
            // MenuAddonStrTypePhysicAtk, and rarity SRp gives MenuAddonStrRaritySRp.
            spriteType = "MenuAddonStrType" + type.ToString();
            spriteRarity = "MenuAddonStrRarity" + rarity.ToString();
        }
    }
    public static readonly int ADDON_SLOT_MAX = 4;          // アドオンスロットの最大数
    public static readonly int ADDON_SWITCH_STONE_MAX = 5;  // アドオン入れ替え素材の種類
    /// <summary>
    /// Indexed by (int)ATTRIBUTE, like the name tables. The field is not readonly, so the array
    /// reference itself can be reassigned.
    /// </summary>
    public static Color[] SprFrameColorTbl = new Color[]
    {
        ArpgExtensions.mColorWhite,                 // NO
        new Color32(230, 80, 80, 255),  // 赤      // FIRE
        new Color32(80, 150, 215, 255), // 青      // WATER
        new Color32(130, 210, 90, 255), // 緑      // STORM
        new Color32(245, 210, 60, 255), // 黄      // HOLY
        new Color32(130, 90, 200, 255), // 紫      // DARK
        new Color32(175, 175, 175, 255) // 白（灰） // NEUTRAL
    };
    public static readonly int SKILL_MAX = 2; //スキル最大数

    public static readonly int TRAIN_MAT_MAX = 5;   // 同時に鍛錬できるマテリアルカードの数
    public static readonly int EVO_MAXLV_UP = 10;   // 1回の強化で引き上げるレベルの限界増加数
    public static readonly int CARD_LVMAX_MAX = 99;
    
    public class Skill // 1スキル＞複数効果（MagicEffect＜複数MagicStru
    {
        public int stdId;
        public string name;
        public string info;

        public Skill()
        {
        }
        /// <summary>
        /// stdId is always stored. name and info stay null when DataManager returns no magic entry
        /// for std_id, so a Skill for an unknown id still exists but has no text.
        /// </summary>
        public Skill(int std_id)
        {
            var param = ARPG.Action.DataManager.get().Magic(std_id);
            stdId = std_id;
            if (param != null)
            {
                name = param.name;
                info = param.info;
            }
        }
    }


    public class ActorParam
    {
        public int actorScore;      // 精霊の強さ
        public ATTRIBUTE weaponAttr;// 使用武器の属性
        public int totalHp;         // 最大HP
        public int totalCost;       // 合計Cost（＋で装備した精霊レアリティコスト）
        public int maxCost;         // MAX Cost
        public int totalAtk;        // 物理攻撃力
        public int totalDef;        // 物理防御力
        public int totalMAtk;       // 魔法攻撃力
        public int totalMDef;       // 魔法防御力
        public int ofsHp;           // +補正値
        public int ofsAtk;
        public int ofsDef;
        public int ofsMAtk;
        public int ofsMDef;
    }

    /// 次の進化ステータス情報格納クラス
    public class nextCardParam
    {
        public int nextAtk;
        public int nextMatk;
        public int nextDef;
        public int nextMdef;

        public nextCardParam()
        {
        }

        /// <summary>
        /// Copies the four differences from the server record; SSvCardDataConvOne checks next_data
        /// for null before calling this.
        /// </summary>
        public nextCardParam(SSvNextCardParam next)
        {
            nextAtk = next.nextAtk;
            nextMatk = next.nextMatk;
            nextDef = next.nextDef;
            nextMdef = next.nextMdef;
        }
    }

    /// <summary>
    /// Copies one server record field by field. Enum fields are cast straight from ints with no
    /// range check. Add-on and skill ids are copied into new lists, which are empty when the server
    /// sent none, so addon and skill can later build from them. Any nonzero is_lock becomes true,
    /// and recipe and nextData stay null when the record has none.
    /// </summary>
    public static CardData SSvCardDataConvOne(SSvCardData ssv_cd)
    {
        CardData cd = new CardData();

        cd.type = (TYPE)ssv_cd.type;
        cd.subType = ssv_cd.sub_type;
        cd.attr = (ATTRIBUTE)ssv_cd.attr;
        cd.stdId = ssv_cd.std_id;
        cd.name = ssv_cd.name;
        cd.getText = ssv_cd.get_text;
        cd.job = ssv_cd.job;
        cd.state = (STATE)ssv_cd.state;
        cd.rarity = (RARITY)ssv_cd.rarity;
        cd.cost = ssv_cd.cost;
        cd.equipLimit = ssv_cd.equip_limit;
        cd.trainExp = ssv_cd.train_exp;
        cd.price = ssv_cd.price;
        cd.rareSpirit = ssv_cd.rare_spirit;

        cd.addons = new List<int>();
        if (ssv_cd.addons != null)
        {
            cd.addons.AddRange(ssv_cd.addons);
        }
        cd.evo = ssv_cd.evo;
        cd.evoMax = ssv_cd.evo_max;
        cd.limitbreak = ssv_cd.limitbreak;
        cd.limitbreakMax = ssv_cd.limitbreak_max;

        cd.skills = new List<int>();
        if (ssv_cd.skills != null)
        {
            cd.skills.AddRange(ssv_cd.skills);
        }
        cd.tec_stdid = ssv_cd.tec_stdid;
        cd.ser_stdid = ssv_cd.ser_stdid;

        cd.flavorText = ssv_cd.flavor_text;
        cd.id = ssv_cd.id;
        cd.level = ssv_cd.level;
        cd.levelMax = ssv_cd.level_max;
        cd.exp = ssv_cd.exp;
        cd.expMax = ssv_cd.exp_max;
        cd.growType = ssv_cd.grow_type;
        cd.phisicalAttack = ssv_cd.phisical_attack;
        cd.magicalAttack = ssv_cd.magical_attack;
        cd.phisicalDefence = ssv_cd.phisical_defence;
        cd.magicalDefence = ssv_cd.magical_defence;
        cd.attackSpeed = ssv_cd.attack_speed;
        cd.moveSpeed = ssv_cd.move_speed;
        cd.fallPower = ssv_cd.fall_power;
        cd.criticalRate = ssv_cd.critical_rate;
        cd.critivalPower = ssv_cd.critival_power;
        cd.shieldRate = ssv_cd.shield_rate;
        cd.shieldPower = ssv_cd.shield_power;
        cd.illustratorName = ssv_cd.illustrator_name;
        cd.cv = ssv_cd.cv;
        cd.recipe = (ssv_cd.recipe == null ? null : GameData.RecipeData.ssvRecipeDataConv(ssv_cd.recipe));
        cd.isLock = (ssv_cd.is_lock == 0 ? false : true);
        cd.nextData = (ssv_cd.next_data == null ? null : new nextCardParam(ssv_cd.next_data));


        return cd;
    }

    /// <summary>
    /// Converts each record in array order, so cds[i] comes from ssv_cd[i].
    /// </summary>
    public static List<CardData> SSvCardDataConv(SSvCardData[] ssv_cd)
    {
        List<CardData> cds = new List<CardData>();

        for (int i = 0; i < ssv_cd.Length; i++)
        {
            cds.Add(SSvCardDataConvOne(ssv_cd[i]));
        }

        return cds;
    }

    public bool isAddon
    {
        // True only when cost is exactly 999; any other cost, including 0, gives false.
        get
        {
            return (cost == 999);
        }
    }
}
