/*
 * Holds client-side forms of quest results and related dungeon data, built from server records.
 * Result's constructor takes an SSvQuestEnd and copies its numbers. It turns the reward box and
 * link arrays into RewardBox and Xlink lists, and builds state and bonus only when the server sent
 * them. RewardBox extends GameData.Reward with the box kind, the lock state and a special icon
 * resolved through UserStatus. tboxTbl, Bonus and Xlink copy their server records one field at a
 * time.
 */
using System.Collections.Generic;

// ダンジョンデータ
public class DungeonData
{
    #region パッシブスキル状態
    /// <summary>
    /// パッシブスキル状態構造体
    /// </summary>
    public class tboxTbl
    {
        public int effect_id;	// パッシブスキルID
        public int icon;		// スキルアイコンID
        public string icon_name;	// アイコン名称

        public tboxTbl()
        {
        }

        // サーバからなんか食らってきた
        public tboxTbl(SSvTreasureBoxIcon in_icon)
        {
            // Copies the three fields exactly as the server sent them.
            this.effect_id = in_icon.effect_id;
            this.icon = in_icon.icon;
            this.icon_name = in_icon.icon_name;
        }
    }
    #endregion

    #region ボーナス状態
    /// <summary>
    /// パーティー毎ボーナス情報格納クラス
    /// </summary>
    public class Bonus
    {
        // パーティに所属する各メンバーの持っているボーナススキルを足した合計値
        public string flora;
        public string exp;
        public string comp;
        public string drop;
        public string drop_r;
        public string drop_sr;
        public string drop_ssr;

        public Bonus()
        {
        }
        public Bonus(Bonus _src)
        {
            // A null source leaves every field null, so enable is false for the copy.
            if (_src == null) return;
            flora = _src.flora;
            exp = _src.exp;
            comp = _src.comp;
            drop_r = _src.drop_r;
            drop_sr = _src.drop_sr;
            drop_ssr = _src.drop_ssr;
        }
        /// <summary>
        /// Fills the same six fields as the copy constructor, taking them from the server record.
        /// </summary>
        public Bonus(SSvQuestBonus _data)
        {
            flora = _data.flora;
            exp = _data.exp;
            comp = _data.comp;
            drop_r = _data.drop_r;
            drop_sr = _data.drop_sr;
            drop_ssr = _data.drop_ssr;
        }

        /// <summary>
        ///  リザルトボーナスなしで返ってきてる
        /// </summary>
        public bool enable
        {
            // True when any one of flora, exp, comp, drop_r, drop_sr or drop_ssr is non-null; the
            // drop field is not part of this check.
            get { return (flora != null || exp != null || comp != null || drop_r != null || drop_sr != null || drop_ssr != null); }
        }
    }
    #endregion

    #region リンク情報
    /// <summary>
    /// 精霊リンク情報フォーマット
    /// </summary>
    public class Xlink
    {
        public int spiritStdId1;
        public string spiritName1;
        public int spiritStdId2;
        public string spiritName2;
        public string info;

        public Xlink()
        {
        }

        public Xlink(SSvQuestXlink _data)
        {
            spiritStdId1 = _data.spirit1_stdid;
            spiritName1 = _data.spirit1_name;
            spiritStdId2 = _data.spirit2_stdid;
            spiritName2 = _data.spirit2_name;
            info = _data.info;
        }
        /// <summary>
        /// Same naming as CardData.FileIconS; for example, stdId 501 gives card_s_501.
        /// </summary>
        public string spiritIcon1 { get { return "card_s_" + spiritStdId1; } }
        public string spiritIcon2 { get { return "card_s_" + spiritStdId2; } }
    }
    #endregion

    #region 結果情報
    public class Result
    {
        public int playerBeforeExpPer;	///	強化前：経験値％
        public int playerAfterExpPer;	///	強化後：経験値％
        public int addPlayerExp;		///	今回上がった経験値
        public int restPlayerExp;		///	次のレベルまで上がるために必要な経験値
        public int afterMoney;			///	精霊所持後：獲得金額
        public int beforeMoney;			//  精霊所持数：獲得金額
        public int clearBonus;			///	ログイン１回目ボーナスが付いていたら、＋１回分のプレイヤー経験値
        public List<RewardBox> rewardBoxes;	// 報酬ボックスリスト

        public bool isHighSpeed;		/// 瞬殺モード使用時
        public int huntPoint;           /// 獲得討伐数
        public int beforeHunt;          /// 実行前ハンターポイント
        public int afterHunt;           /// 実行後ハンターポイント
        public List<Xlink> xlink;        ///　リンク情報
        public PlayerData.State state;
        public int useElixir;           ///　エリクサー
        public Bonus bonus;             /// 精霊ボーナス
        public int state_money;         /// 所持金(獲得金額も足されて反映されている)
        public int state_gachaPoint;    /// 所持勲章(獲得勲章もたされて反映されている)

        public Result()
        {
        }
        /// <summary>
        /// After construction, rewardBoxes and xlink are non-null, because a null array from the
        /// server gives an empty list. state and bonus stay null when the server leaves them out.
        /// </summary>
        public Result(SSvQuestEnd _data)
        {
            this.playerBeforeExpPer = _data.player_before_exp_per;
            this.playerAfterExpPer = _data.player_after_exp_per;
            this.addPlayerExp = _data.add_player_exp;
            this.restPlayerExp = _data.rest_player_exp;
            this.afterMoney = _data.after_money;
            this.beforeMoney = _data.before_money;
            this.clearBonus = _data.clear_bonus;

            if (rewardBoxes == null)
            {
                rewardBoxes = new List<RewardBox>();
            }

            // Entries are added in server order, so rewardBoxes[i] comes from reward_box_list[i].
            if (_data.reward_box_list != null)
            {
                for (int i = 0; i < _data.reward_box_list.Length; i++)
                {
                    rewardBoxes.Add(new RewardBox(_data.reward_box_list[i]));
                }
            }

            // Any positive is_high_speed counts as the fast mode having been used; 0 or a negative
            // value counts as not used.
            this.isHighSpeed = (_data.is_high_speed > 0);
            this.huntPoint = _data.hunt_point;
            this.beforeHunt = _data.before_hunt;
            this.afterHunt = _data.after_hunt;

            // 精霊リンク
            if (xlink == null)
            {
                xlink = new List<Xlink>();
            }
            if (_data.xlink != null)
            {
                for (int i = 0; i < _data.xlink.Length; i++)
                {
                    xlink.Add(new Xlink(_data.xlink[i]));
                }
            }
            // Built only when present, so readers of state must allow for null.
            if(_data.state != null) {
                state = new PlayerData.State(_data.state);
            }
            state_money = _data.state_money;
            state_gachaPoint = _data.state_gacha_point;
            useElixir = _data.use_elixir;
            // Built only when present; readers must allow for a null bonus as well as a Bonus
            // whose enable is false.
            if(_data.bonus != null) {
                bonus = new Bonus(_data.bonus);
            }
        }

        #region 報酬ボックス
        public class RewardBox : GameData.Reward
        {
            public enum RESULT_REWARD_KIND
            {
                DROP = 0,
                COMP1 = 1,
                COMP2 = 2,
            }

            /// <summary>
            /// Cast straight from the server's int; 0, 1 and 2 map to DROP, COMP1 and COMP2.
            /// </summary>
            public RESULT_REWARD_KIND kind;
            public int tboxType;		// ボックスタイプ
            public bool isLocked;		// TRUE：宝箱ロック中（次までレベルアップ）
            public string spIcon;		// 添付するスペシャルアイコン
            public string spTitle;		// スペシャルアイコン取得用のタイトル

            public RewardBox()
            {
            }
            /// <summary>
            /// Copies eight base fields from an existing reward. kind stays DROP, tboxType 0 and
            /// isLocked false, and spIcon and spTitle stay null.
            /// </summary>
            public RewardBox(GameData.Reward reward)
            {
                this.card = reward.card;
                this.item = reward.item;
                this.type = reward.type;
                this.name = reward.name;
                this.stdId = reward.stdId;
                this.num = reward.num;
                this.isNew = reward.isNew;
                this.isInPresentBox = reward.isInPresentBox;
            }
            /// <summary>
            /// The GameData.Reward base is built from reward_base before these fields are set.
            /// sp_icon is passed to UserStatus.GetTBoxIcon, and the string it returns is stored in
            /// spIcon.
            /// </summary>
            public RewardBox(SSvQuestRewardBox _data)
                : base(_data.reward_base)
            {
                this.kind = (RESULT_REWARD_KIND)_data.kind;
                this.tboxType = _data.tbox_type;
                // Any positive is_locked marks the box as locked; 0 or below leaves it unlocked.
                this.isLocked = (_data.is_locked > 0);
                this.spIcon = Singleton<UserStatus>.GetInstance().GetTBoxIcon(_data.sp_icon);
                this.spTitle = _data.sp_title;
            }
        }
        #endregion
    }
    #endregion
}
