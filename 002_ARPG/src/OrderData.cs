/*
 * Holds the results of card-related orders (training, evolution, addon) and the outcome codes for
 * friend and training actions. OrderData derives from Base and also carries the missions completed
 * during the order. Train and Evo fill their fields in constructors from server-side SSv order
 * objects, converting nested card, recipe and next-card data on the way.
 */
using UnityEngine;
using xsSSV;

public class OrderData : Base
{
    public MissionCompleteResponse missionUpdate;   // 注文中に完了したミッション

    public OrderData()
    {
    }

    public class Try
    {
        private bool isSuccess;
        private string strError;

        public Try()
        {
        }
    }

    public class Train
    {
        public int beforePer;
        public int afterPer;
        public CardData afterCard;
        public int money;
        public TRAIN_RESULT result;
        public float greatRate;
        public int maxlv;

        public Train()
        {
        }

        public Train(SSvTrainOrderData ssv_train)
        {
            this.beforePer = ssv_train.beforePer;
            this.afterPer = ssv_train.afterPer;
            this.money = ssv_train.money;
            this.greatRate = ssv_train.greatRate;
            this.maxlv = ssv_train.maxlv;
            this.afterCard = CardData.SSvCardDataConvOne(ssv_train.afterCard);
            // Any nonzero isGreat gives GREAT, otherwise SUCCESS, so this constructor never yields
            // NO.
            this.result = ssv_train.isGreat != 0 ? TRAIN_RESULT.GREAT : TRAIN_RESULT.SUCCESS;

            // A zero afterPer is replaced with maxlv times 100, so maxlv 5 gives 500.
            if (this.afterPer == 0)
            {
                this.afterPer = this.maxlv * 100;
            }
        }
    }

    public class Evo
    {
        public int physicAtk;
        public int magicAtk;
        public int physicDef;
        public int magicDef;
        public int addonSlot;

        public GameData.RecipeData recipe;
        public int money;
        public CardData.nextCardParam nextData;

        public Evo(SSvEvoOrderData ssv_evo)
        {
            this.physicAtk = ssv_evo.physicAtk;
            this.magicAtk = ssv_evo.magicAtk;
            this.physicDef = ssv_evo.physicDef;
            this.magicDef = ssv_evo.magicDef;
            this.addonSlot = ssv_evo.addonSlot;
            this.money = ssv_evo.money;
            // A null recipe or nextData from the server stays null here instead of being
            // converted.
            this.recipe = (ssv_evo.recipe == null) ? null : GameData.RecipeData.ssvRecipeDataConv(ssv_evo.recipe);
            this.nextData = (ssv_evo.nextData == null) ? null : new CardData.nextCardParam(ssv_evo.nextData);
        }
    }

    public class Addon
    {
        public bool isSuccess;
        public int cutinType;
        public string addonInfo;
        public int money;
        public int useVibStoneNum;
        public CardData.Addon addAddon;

        public Addon()
        {
        }
    }

    public enum FRIEND_RESULT
    {
        NO = 0,
        OVER,
        REQUESTED,
        ALREADY,
        SUCCESS,
        ACCEPT,
        /// <summary>
        /// MAX comes after the last real outcome, so its value 6 equals the number of outcomes
        /// before it.
        /// </summary>
        MAX,
    }

    public enum TRAIN_RESULT
    {
        NO = 0,
        SUCCESS,
        GREAT,
        /// <summary>
        /// MAX has the value 3, one past GREAT.
        /// </summary>
        MAX,
    }
}
