/*
 * Runs a horizontally scrolling two-row card picker on a fixed pool of ten reused view objects.
 * PopulateCardList filters CardDetail entries into filteredDObjs and uses UpdateReason to give
 * each one its unselectable reasons and indicator. It then binds the first pool slots.
 * UpdateCardsWhileScrolling moves whole columns of views to the far edge as the panel crosses
 * column boundaries, and rebinds them through SetDetailToCardObj and UpdateTexture; entry i of the
 * filtered list is drawn by vObjs[i % 10]. Selection, filter and scroll state are static fields
 * shared by all these calls, and DupCards creates the pool they index into.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each instance caches the child widgets of one card view. The static members hold the list-wide
/// state that every instance shares: pool layout, scroll column, current filter and selections.
/// </summary>
public class CardObjHolder {
	/// <summary>
	/// Sentinel that marks the equipment-removal entry. It is stored in CardDetail.mId, and in
	/// CardData.stdId by RemoveEqCardData. Per-card routines check it and either skip or switch to
	/// the short layout.
	/// </summary>
	public static readonly int RemoveEqedCardId = -999;
	
	/// <summary>
	/// Column the scroll panel was last seen at. UpdateCardsWhileScrolling compares against it to
	/// detect crossings, and GreyScaleToThoseNotSelected starts its visible range from it.
	/// </summary>
	private static int mLastColPassed = 0;

	/// <summary>
	/// Number of columns kept alive in the pool. With two rows per column this gives
	/// mMaxCachingCards.
	/// </summary>
	private static readonly int mMaxCachingCol = 5;
	/// <summary>
	/// Distance between neighbouring slots. x is the column pitch and y is the offset of the second
	/// row; SetCardPos adds multiples of it to CARD_POS_OFS.
	/// </summary>
	public static Vector3 CARD_POS_SPAN = new Vector3(305.0f, -230.0f, 0.0f);
	public static Vector3 CARD_POS_OFS = new Vector3(192.5f, 92.0f, 0.0f);

	/// <summary>
	/// Entries in the current filtered list, including the removal entry when present.
	/// PopulateCardList recounts it, and the scroll code uses it as the upper bound of valid
	/// indices.
	/// </summary>
	private static int mMaxCards = 15;
	/// <summary>
	/// Static initializers run in text order, so this reads mMaxCachingCol after it has been set: 5
	/// * 2 = 10 pooled views.
	/// </summary>
	public static readonly int mMaxCachingCards = mMaxCachingCol * 2;

	public static readonly string[] StrInfoTbl = { "MenuCardSelInfoSelBase", "MenuCardSelInfoSelBase", "MenuCardSelInfoSelMat", "MenuCardSelInfoSelMat" };

	public      GameObject    mGo;
	public      UISprite      mRootSpt;
	public      UIWidget      mTouchColorWgt;
    public      UITexture     mIconTex;
    /// <summary>
    /// Icon loader currently feeding mIconTex. UpdateTexture flags it stop before it creates the
    /// next one.
    /// </summary>
    public		TextureAssetCallBack	mLoadTexCb;
    public      UITexture     mShiningFxTex;
    public      GameObject    mCardSelGo;
    public      UISprite      mCardSelNumSprite;
	public      UILabel       mCardLvLbl;
	public      UILabel       mParam1Lbl;
	public      UILabel       mParam2Lbl;
    public      UISprite      mAddOnType;
    public      UISprite      mAddOnRarity;
	public      UISprite      mParamSpt;
	public      UILabel       mCardCostLbl;
	public      UIWidget      mAddonBaseWgt;
	public      UISprite[]    mAddonSlots;
	public      UIWidget      mLimitBaseWgt;
	public      UISprite[]    mLimitSlots;
    public      ExpRareStoneInfo mExpRareStone;
    public      GameObject    mCurrEqBadge;
    public      GameObject    mIsLockedBadge;
    public      GameObject    mOthersEqBadge;
    public      UISprite      mEvoIndicatorM;
    public      GameObject    mIndicateChipB;
    public      GameObject    mIndicateCostover;
    public      GameObject    mIndicateIsEquiped;
    public      GameObject    mIndicateNoMat2Evo;
    public      GameObject    mIndicateMaleOnly;
    public      GameObject    mIndicateFemaleOnly;
    public      GameObject    mIndicateLimitBreak;
    public      GameObject    mIndicateIsAddOnMax;
    public      GameObject    mIndicateNoAddOnAttached;
    public      GameObject    mIndicateIsEvoMax;
    public      GameObject    mIndicateIsLvMax;
    public      GameObject    mIndicateIsUnableToTrain;
    public      EventListener mEvntListener;
    public      GameObject    mFocusGo;

	/// <summary>
	/// Cap on simultaneous selections. SelectCardNew refuses further picks once mSelectedCardsIdx
	/// reaches it.
	/// </summary>
	private static int mMaxSelectable = GameData.SEL_CARD_MAX;
	public static int MaxSelectable{
		get{ return mMaxSelectable; }
		set{ mMaxSelectable = value; }
	}

    /// <summary>
    /// Drops references to the cached widgets but destroys nothing. The shared blank texture is
    /// nulled as well, so the next DupCards call loads it again.
    /// </summary>
    public void Uninit()
    {
        if (RareCardHack) {
            mSrCardTex = null;
            mEffectMainTex = null;
            mEffectBgTex = null;
            mEffectStarTex = null;
        }
        mBlankCardTex = null;
        mGo = null;
        mIconTex = null;
        mShiningFxTex = null;
        mCardSelGo = null;
        mCardSelNumSprite = null;
        mCardLvLbl = null;
        mParam1Lbl = null;
        mParam2Lbl = null;
        mParamSpt = null;
        mCardCostLbl = null;
        mAddonBaseWgt = null;
        mExpRareStone = null;
        for (int i = 0, imax = mAddonSlots.Length; i < imax; ++i) {
            mAddonSlots[i] = null;
        }
        mLimitBaseWgt = null;
        for (int j = 0, jmax = mLimitSlots.Length; j < jmax; ++j) {
            mLimitSlots[j] = null;
        }
        mEvoIndicatorM = null;
        mCurrEqBadge = null;
        mOthersEqBadge = null;
        mRootSpt = null;
    }

    /// <summary>
    /// Selection mode of the list. Only MULTI is tested here; it enables numbered selection badges
    /// and decides whether selections survive ReflectSelections.
    /// </summary>
    public enum MODE
    {
        NO,
        BASE,
        MAT,
        MULTI,
        MAX
    }

    public enum CardGreyoutType {
        None,
        Equipment,
        MaxLv,
        Evolvable,
        HasSlot
    }

    /// <summary>
    /// Invoked by PopulateCardList when the filtered list ends up empty.
    /// </summary>
    public delegate void CardHolderNoItemDlg();

	/// <summary>
	/// Shared by all holders. SetDetailToCardObj, ReflectSelections and ResetSelections branch on
	/// it.
	/// </summary>
	private static MODE mMode = MODE.NO;
	public static MODE mode {
		get { return mMode; }
		set { mMode = value; }
	}
	/// <summary>
	/// Column width used to turn the scroll offset into a column index. It is declared after
	/// CARD_POS_SPAN, so it reads 305.
	/// </summary>
	private static float mCardWidth = CARD_POS_SPAN.x;

	/// <summary>
	/// Wraps the experience and rare-stone sub panel. Its two labels are the Para1 and Para2
	/// children of the root it is given.
	/// </summary>
	public class ExpRareStoneInfo
    {
		private UIWidget     mWgt;
		private GameObject   mGo;
		private UILabel      mExpLbl;
        private UILabel      mRareStoneLbl;

		public ExpRareStoneInfo(Transform root)
        {
			mGo   = root.gameObject;
			mWgt  = root.GetComponent<UIWidget>();
            mExpLbl = root.BrutalFind("Para1", true).GetComponent<UILabel>();
			mRareStoneLbl = root.BrutalFind("Para2", true).GetComponent<UILabel>();
		}

		public float alpha {
			set { mWgt.alpha = value; }
		}
		public Color color {
			set { mWgt.color = value; }
		}
		public bool active {
			set { mGo.SetActive(false); }
		}
        /// <summary>
        /// Shows or hides the panel, applies the shared cross-fade value mSubInfoAlpha and fills
        /// both labels from the card.
        /// </summary>
        public void UpdateInfo(bool activate, float alpha, CardData cd)
        {
            mGo.SetActive(activate);
            mWgt.alpha = mSubInfoAlpha;

            int expNum = 0;

            GameData.Train gameTrain = Singleton<UserStatus>.GetInstance().gameTrain;
            // When the filter's base card has this card's attribute, the experience is scaled by
            // attrRate rounded to four decimals in integer math. Example: trainExp 100, level 3
            // and levelRate 50 give 200; attrRate 1.5 then gives 200 * 15000 / 10000 = 300.
            // Multiplying before dividing keeps the fractional part of the rate.
            if (mBaseCard != null && (mBaseCard.attr == cd.attr)) {	// 属性一致
				expNum = (cd.trainExp + (cd.level - 1) * gameTrain.levelRate) * Mathf.RoundToInt(gameTrain.attrRate*10000f)/10000;
            } else {
                expNum = cd.trainExp + (cd.level - 1) * gameTrain.levelRate;
            }
            mExpLbl.text = expNum.ToString();
            mRareStoneLbl.text = cd.rareSpirit.ToString();
        }
    }

	/// <summary>
	/// Binds one card view object by finding each child through its name path with BrutalFind, so
	/// the prefab must contain every one of these names. The click and long-press callbacks go on
	/// the object's EventListener; SetDetailToCardObj later stores the bound CardDetail in its
	/// mObj.
	/// </summary>
	public CardObjHolder(GameObject go, VoidObjDelegate clickCb, VoidObjDelegate longPressCb) {
		mGo = go;
		mRootSpt = go.GetComponent<UISprite>();

		var tran = go.transform;
		mTouchColorWgt = tran.BrutalFind("TouchColor", true).GetComponent<UIWidget>();
		mIconTex = tran.BrutalFind("CardIconM", true).GetComponent<UITexture>();
		mShiningFxTex = tran.BrutalFind("CardEffect", true).GetComponent<UITexture>();
        mCardSelGo = tran.BrutalFind("CardSelection", true).gameObject;
        mCardSelNumSprite = tran.BrutalFind("CardSelection/Num", true).GetComponent<UISprite>();
        mCardLvLbl = tran.BrutalFind("CardLv", true).GetComponent<UILabel>();
		mParam1Lbl = tran.BrutalFind("CardPara1", true).GetComponent<UILabel>();
		mParam2Lbl = tran.BrutalFind("CardPara2", true).GetComponent<UILabel>();
		mParamSpt = tran.BrutalFind("CardFramePara", true).GetComponent<UISprite>();
		mCardCostLbl = tran.BrutalFind("CardCost", true).GetComponent<UILabel>();
        mAddOnType = tran.BrutalFind("AddOnType", true).GetComponent<UISprite>();
        mAddOnRarity = tran.BrutalFind("AddOnRarity", true).GetComponent<UISprite>();
        Transform addOn = tran.BrutalFind("AddOnSlots", true);
		mAddonBaseWgt = addOn.GetComponent<UIWidget>();
		// Four add-on slot sprites named Slot1 to Slot4. SetDetailToCardObj shows only as many of
		// them as the card has slots.
		mAddonSlots = new UISprite[4];
		for (int i = 0; i < 4; ++i) {
			mAddonSlots[i] = addOn.BrutalFind("Slot" + (i + 1), true).GetComponent<UISprite>();
		}
		Transform limitBreak = tran.BrutalFind("LimitSlots", true);
		mLimitBaseWgt = limitBreak.GetComponent<UIWidget>();
		// Three limit-break sprites named Slot1 to Slot3, matching the fixed bound of 3 in
		// SetDetailToCardObj.
		mLimitSlots = new UISprite[3];
		for (int i = 0; i < 3; ++i) {
			mLimitSlots[i] = limitBreak.BrutalFind("Slot" + (i + 1), true).GetComponent<UISprite>();
		}
		mExpRareStone = new ExpRareStoneInfo(tran.BrutalFind("AcquisitionPara", true));
		mCurrEqBadge = tran.BrutalFind("CardEquip", true).gameObject;
		mIsLockedBadge = tran.BrutalFind("CardIsLocked", true).gameObject;
		mOthersEqBadge = tran.BrutalFind("CardEquipOther", true).gameObject;
		GameObject.Destroy(go.GetComponent<SelBaseCardTarget>());
		mEvntListener = EventListener.Get(go);
		mEvntListener.mOnClickObj = clickCb;
		mEvntListener.mOnLongPressObj = longPressCb;
		mEvoIndicatorM = tran.BrutalFind("CardIconM/EvoIndicatorM", true).GetComponent<UISprite>();
		Transform indcBase = tran.BrutalFind("CardIconM/StateIndicator", true);
		// Every state indicator starts hidden; SetDetailToCardObj decides which ones to show for
		// each bound card.
		mIndicateCostover = indcBase.BrutalFind("IsCostover", true).gameObject;
        mIndicateCostover.SetActive(false);
        mIndicateChipB = indcBase.BrutalFind("ChipB", true).gameObject;
        mIndicateChipB.SetActive(false);
        mIndicateIsEquiped = indcBase.BrutalFind("IsEquiped", true).gameObject;
        mIndicateIsEquiped.SetActive(false);
        mIndicateNoMat2Evo = indcBase.BrutalFind("NoMat2Evo", true).gameObject;
        mIndicateNoMat2Evo.SetActive(false);
        mIndicateMaleOnly = indcBase.BrutalFind("MaleOnly", true).gameObject;
        mIndicateMaleOnly.SetActive(false);
        mIndicateFemaleOnly = indcBase.BrutalFind("FemaleOnly", true).gameObject;
        mIndicateFemaleOnly.SetActive(false);
        mIndicateLimitBreak = indcBase.BrutalFind("LimitBreak", true).gameObject;
        mIndicateLimitBreak.SetActive(false);
        mIndicateIsAddOnMax = indcBase.BrutalFind("IsAddOnMax", true).gameObject;
        mIndicateIsAddOnMax.SetActive(false);
        mIndicateNoAddOnAttached = indcBase.BrutalFind("NoAddOnAttached", true).gameObject;
        mIndicateNoAddOnAttached.SetActive(false);
        mIndicateIsEvoMax = indcBase.BrutalFind("IsEvoMax", true).gameObject;
        mIndicateIsEvoMax.SetActive(false);
        mIndicateIsLvMax = indcBase.BrutalFind("IsLvMax", true).gameObject;
        mIndicateIsLvMax.SetActive(false);
        mIndicateIsUnableToTrain = indcBase.BrutalFind("IsUnableToTrain", true).gameObject;
        mIndicateIsUnableToTrain.SetActive(false);
        mFocusGo = tran.BrutalFind("TutorialCursor(Card)", true).gameObject;
        mFocusGo.SetActive(false);
    }


	#region Helper

    /// <summary>
    /// Moves a transform vertically in its parent's space and keeps x and z.
    /// </summary>
    private static void SetY(Transform tran, float y)
    {
        Vector3 pos = tran.localPosition;
        pos.y = y;
        tran.localPosition = pos;
    }
    // 個々のカードの表示（更新も含め）
    public static void SetDetailToCardObj(GameObject root, CardDetail dObj, CardObjHolder vObj, long currActorId)
    {
        // Binds one CardDetail to a pooled view. The view object is renamed after the entry, so
        // its name follows the data it currently shows.
        vObj.mGo.name = dObj.mName;

		// The removal entry uses a short 248×100 layout instead of the 295×232 card frame. The
		// root sprite's width doubles as a flag for which layout is applied, so the switch runs
		// only when the view last showed the other kind. The regular branch below restores the
		// frame the same way.
		if (dObj.mId == RemoveEqedCardId)
		{
			if (vObj.mRootSpt.width != 248)	// 切り替わりOne Shotにする
			{
				vObj.mParam1Lbl.text = string.Empty;
				vObj.mParam2Lbl.text = string.Empty;
	            vObj.mCardCostLbl.text = string.Empty;
	            vObj.mCardLvLbl.text = string.Empty;
	            vObj.mShiningFxTex.gameObject.SetActive(false);
	            vObj.mAddonBaseWgt.gameObject.SetActive(false);
	            vObj.mLimitBaseWgt.gameObject.SetActive(false);
	            vObj.mExpRareStone.active = false;
	            vObj.mEvoIndicatorM.enabled = false;
	            vObj.mIsLockedBadge.SetActive(false);
	            vObj.mRootSpt.spriteName = "MenuEquipRemoveItem";
				vObj.mRootSpt.width = 248;
				vObj.mRootSpt.height = 100;
				vObj.mIconTex.gameObject.SetActive(false);
	            vObj.mParamSpt.gameObject.SetActive(false);
				vObj.mIconTex.enabled = false;
                vObj.mAddOnType.gameObject.SetActive(false);
                vObj.mAddOnRarity.gameObject.SetActive(false);

				if (root != null)		// null以外 = 通常 or 武器変更(Remove)でないなら
				{
					vObj.mEvntListener.mObj = dObj;
				}
				else
				{
					vObj.mEvntListener.mObj = null;
				}
				vObj.mTouchColorWgt.width = 248;
				vObj.mTouchColorWgt.height = 100;
				vObj.mRootSpt.color = ArpgExtensions.mColorWhite;
			}
			return;
		}


		// For a regular card the add-on strip is switched on first, and it is hidden again further
		// down for add-on cards.
		CardData cd = dObj.mCardData;
		vObj.mAddonBaseWgt.gameObject.SetActive(true);
		vObj.mAddonBaseWgt.alpha = mSubInfoAlpha;
		vObj.mExpRareStone.UpdateInfo(mShowExpRStone, 1.0f-mSubInfoAlpha, cd);
		// Limit-break pips appear only when the card has a limit-break maximum and has used some
		// of it. For example, limitbreak 2 shows Slot1 and Slot2 and hides Slot3.
		if (0 < cd.limitbreakMax && 0 < cd.limitbreak) {
			vObj.mLimitBaseWgt.gameObject.SetActive(true);
			for (int i = 0, max = 3; i < max; ++i) {
				vObj.mLimitSlots[i].gameObject.SetActive(i < cd.limitbreak);
			}
		} else {
			vObj.mLimitBaseWgt.gameObject.SetActive(false);
		}

		// Restores the full card frame only when this view is switching back from the removal
		// layout.
		if (vObj.mRootSpt.width != 295)	// 切り替わりOne Shotにする
		{
			vObj.mRootSpt.spriteName = "MenuCardFrameM";
			vObj.mRootSpt.width = 295;
			vObj.mRootSpt.height = 232;
            vObj.mIconTex.enabled = true;
            vObj.mIconTex.gameObject.SetActive(true);
            vObj.mParamSpt.gameObject.SetActive(true);
			vObj.mTouchColorWgt.width = 295;
			vObj.mTouchColorWgt.height = 232;
		}

        // All indicators are cleared first, because the pooled view may still show flags from the
        // card it drew before.
        vObj.mIndicateMaleOnly.SetActive(false);
        vObj.mIndicateFemaleOnly.SetActive(false);
        vObj.mIndicateCostover.SetActive(false);
        vObj.mIndicateIsLvMax.SetActive(false);
        vObj.mIndicateIsEvoMax.SetActive(false);
        vObj.mIndicateIsAddOnMax.SetActive(false);
        vObj.mIndicateNoAddOnAttached.SetActive(false);
        vObj.mIndicateIsUnableToTrain.SetActive(false);
        vObj.mIndicateIsEquiped.SetActive(false);
        vObj.mIndicateNoMat2Evo.SetActive(false);
        vObj.mIndicateLimitBreak.SetActive(false);
        bool showIndicator = false;

        // Gender indicators appear only when the card's limit differs from the player's gender.
        // GenderLimit's MaleOnly and FemaleOnly are the player's gender codes (0 male, 1 female) plus one.
        if ((int)cd.mGenderLimit != Singleton<UserStatus>.GetInstance().playerActor.gender + 1)
        {
            // genderが異なる場合
            if (cd.mGenderLimit == CardData.GenderLimit.MaleOnly)
            {
                vObj.mIndicateMaleOnly.SetActive(true);
                showIndicator = true;
            }
            else if (cd.mGenderLimit == CardData.GenderLimit.FemaleOnly)
            {
                vObj.mIndicateFemaleOnly.SetActive(true);
                showIndicator = true;
            }
        }
        // The gender badges were set just above, so the cost-over badge can only appear when no
        // gender badge is shown.
        if (!(vObj.mIndicateFemaleOnly.activeSelf || vObj.mIndicateMaleOnly.activeSelf) && cd.mIsCostover)
        {
            vObj.mIndicateCostover.SetActive(true);
            showIndicator = true;
        }

        // Reason badges and greying are worked out only when neither a gender nor a cost-over
        // badge is shown. Otherwise GrayOutCard is not called, and the view keeps the tint it had.
        if (!showIndicator)
        {
            CardDetail.UnselectableReason[] ureason = dObj.mUnselectableReason;
            if (ureason != null)
            {
                // kindCount counts the reason badges already placed, so that several of them can
                // stack.
                int i = 0, kindCount=0;
                for (int max = ureason.Length; i < max; ++i)
                {
                    switch (ureason[i]) {
                    case CardDetail.UnselectableReason.MaxLv:
                        vObj.mIndicateIsLvMax.SetActive(true);
                        // Badges fan out around y = 0, alternating below and above: kindCount 0
                        // gives 0, 1 gives -32, 2 gives +32 and 3 gives -64.
                        SetY(vObj.mIndicateIsLvMax.transform, (32 * (kindCount % 2 == 0 ? Mathf.CeilToInt(kindCount / 2.0f) : -Mathf.CeilToInt(kindCount / 2.0f))));
                        kindCount += 1;
                        showIndicator = true;
                        break;
                    case CardDetail.UnselectableReason.NotEvolvable:
                        vObj.mIndicateIsEvoMax.SetActive(true);
                        SetY(vObj.mIndicateIsEvoMax.transform, (32 * (kindCount % 2 == 0 ? Mathf.CeilToInt(kindCount / 2.0f) : -Mathf.CeilToInt(kindCount / 2.0f))));
                        kindCount += 1;
                        showIndicator = true;
                        break;
                    case CardDetail.UnselectableReason.NoAddOnAttached:
                        vObj.mIndicateNoAddOnAttached.SetActive(true);
                        SetY(vObj.mIndicateNoAddOnAttached.transform, (32 * (kindCount % 2 == 0 ? Mathf.CeilToInt(kindCount / 2.0f) : -Mathf.CeilToInt(kindCount / 2.0f))));
                        kindCount += 1;
                        showIndicator = true;
                        break;
                    case CardDetail.UnselectableReason.UnableToTrain:
                        vObj.mIndicateIsUnableToTrain.SetActive(true);
                        SetY(vObj.mIndicateIsUnableToTrain.transform, (32 * (kindCount % 2 == 0 ? Mathf.CeilToInt(kindCount / 2.0f) : -Mathf.CeilToInt(kindCount / 2.0f))));
                        kindCount += 1;
                        showIndicator = true;
                        break;
                    }
                }
            }

            // The informational indicator set by UpdateReason is used only when no reason badge
            // was placed.
            if (!showIndicator) {
                switch (dObj.mShowIndicator) {
                case CardDetail.ShowIndicator.NoMatToEvo:
                    vObj.mIndicateNoMat2Evo.SetActive(true);
                    break;
                case CardDetail.ShowIndicator.HasNoSlots:
                    vObj.mIndicateIsAddOnMax.SetActive(true);
                    break;
                case CardDetail.ShowIndicator.LimitBreakable:
                    vObj.mIndicateLimitBreak.SetActive(true);
                    break;
                case CardDetail.ShowIndicator.MaxLvButLimitBreakable:
                    vObj.mIndicateIsLvMax.SetActive(true);
                    break;
                }
            }
            // A card with reasons is greyed unless UpdateReason also gave it an informational
            // indicator. A card without reasons is drawn in normal colours.
            if (ureason == null) {
                GrayOutCard(vObj, cd, false);
            } else {
                if (dObj.mShowIndicator != CardDetail.ShowIndicator.None) {
                    GrayOutCard(vObj, cd, false);
                } else {
                    GrayOutCard(vObj, cd, true);
                }
            }
        }
		
			if (root != null)		// null以外 = 通常 or 武器変更(Remove)でないなら
			{
				vObj.mEvntListener.mObj = dObj;
			}

        // Badge priority is: equipped in the current set, then equipped elsewhere, then the lock
        // icon, so at most one of the three shows. Both checks read the id lists that
        // PopulateCardList copied from the filter.
        if (IsEq(cd.id)) {
            vObj.mCurrEqBadge.SetActive(true);
            vObj.mOthersEqBadge.SetActive(false);
            vObj.mIsLockedBadge.SetActive(false);
        } else {
            vObj.mCurrEqBadge.SetActive(false);
            if (IsEqOther(cd.id)) {
                vObj.mOthersEqBadge.SetActive(true);
                vObj.mIsLockedBadge.SetActive(false);
            } else {
                vObj.mOthersEqBadge.SetActive(false);
                vObj.mIsLockedBadge.SetActive(cd.isLock);
            }
        }

        // Add-on cards hide the stats, level, cost and sub panels and show their first add-on's
        // type and rarity sprites instead. This branch reads cd.addon[0], so those cards need at
        // least one add-on.
        if (cd.isAddon)
        {
            vObj.mAddonBaseWgt.gameObject.SetActive(false);
            vObj.mLimitBaseWgt.gameObject.SetActive(false);
            vObj.mExpRareStone.active = false;
            vObj.mParamSpt.spriteName = "MenuCardSelFrameParaAddon";
            vObj.mParamSpt.type = UIBasicSprite.Type.Sliced;
            vObj.mParam1Lbl.text = string.Empty;
            vObj.mParam2Lbl.text = string.Empty;
            vObj.mCardCostLbl.text = string.Empty;
            vObj.mCardLvLbl.text = string.Empty;
            vObj.mEvoIndicatorM.enabled = false;
            vObj.mRootSpt.color = new Color32(0, 184, 124, 255);
            vObj.mAddOnType.gameObject.SetActive(true);
            vObj.mAddOnType.spriteName = cd.addon[0].spriteType;
            vObj.mAddOnRarity.gameObject.SetActive(true);
            vObj.mAddOnRarity.spriteName = cd.addon[0].spriteRarity;
        }
        else
        {
            // Slots beyond nbAddonSlot are hidden. Of the rest, the first addon.Count are drawn
            // filled and the others blank; for example, 3 slots with 1 add-on give one filled, two
            // blank and Slot4 hidden.
            for (int i = 0, max = vObj.mAddonSlots.Length, nums = cd.nbAddonSlot, inups = cd.addon.Count; i < max; ++i)
            {
                if (nums <= i) {
                    vObj.mAddonSlots[i].gameObject.SetActive(false);
                } else {
                    vObj.mAddonSlots[i].gameObject.SetActive(true);
                    vObj.mAddonSlots[i].spriteName = (i < inups) ? "MenuAddonIcon" : "MenuAddonIconBlank";
                }
            }

            // Weapons and rings show attack values; every other type shows defence values.
            switch (cd.type) {
            case CardData.TYPE.WEAPON:
            case CardData.TYPE.RING:
                vObj.mParamSpt.spriteName = "MenuCardSelFrameParaAtk";
                vObj.mParam1Lbl.text = cd.phisicalAttack.ToString();
                vObj.mParam2Lbl.text = cd.magicalAttack.ToString();
                break;
            default:
                vObj.mParamSpt.spriteName = "MenuCardSelFrameParaDef";
                vObj.mParam1Lbl.text = cd.phisicalDefence.ToString();
                vObj.mParam2Lbl.text = cd.magicalDefence.ToString();
                break;
            }
            vObj.mParamSpt.type = UIBasicSprite.Type.Simple;

            vObj.mCardCostLbl.text = cd.cost.ToString();
            vObj.mCardLvLbl.text = cd.level.ToString();
            vObj.mEvoIndicatorM.enabled = true;
            // The sprite name is a fixed prefix followed by the rarity and evolution values, so
            // the atlas needs a sprite for each combination that occurs.
            vObj.mEvoIndicatorM.spriteName = "MenuCardSelEvoM" + cd.rarity + cd.evo;
            // The frame colour is indexed by attribute, so SprFrameColorTbl needs an entry for
            // every ATTRIBUTE value used.
            vObj.mRootSpt.color = CardData.SprFrameColorTbl[(int)(cd.attr)];

            vObj.mAddOnType.gameObject.SetActive(false);
            vObj.mAddOnRarity.gameObject.SetActive(false);
        }
        vObj.mFocusGo.SetActive(dObj.mIsFocus);

		// In MULTI mode the view's selection frame and number are re-synced with the entry,
		// because the pooled view may have shown a different entry before.
		if (mode == MODE.MULTI) {
			SetSelected(dObj, vObj, dObj.mSelected);
			vObj.mCardSelNumSprite.spriteName = "MenuCardSelSelectNum" + dObj.mSelectionNumber;
		}
	}

	/// <summary>
	/// Linear search in the equipped ids that PopulateCardList stored for the current set. A null
	/// list means no card counts as equipped.
	/// </summary>
	private static bool IsEq(long cardId)
    {
		if (mEqIds != null) {
			for (int i = 0, imax = mEqIds.Count; i < imax; ++i) {
				if (cardId == mEqIds[i]) {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Same search over the equipped ids from the filter's allEqIds.
	/// </summary>
	private static bool IsEqOther(long cardId)
    {
		if (mAllEqIds != null) {
			for (int i = 0, imax = mAllEqIds.Count; i < imax; ++i) {
				if (cardId == mAllEqIds[i]) {
					return true;
				}
			}
		}
		return false;
	}

    /// <summary>
    /// カードスクロール中処理
    /// </summary>
    /// <param name="root"></param>
    /// <param name="scrollPanel"></param>
    /// <param name="vObjs"></param>
    public static void UpdateCardsWhileScrolling(GameObject root, UIPanel scrollPanel, CardObjHolder[] vObjs, List<CardDetail> filteredDObjs) {
		// The panel moves left as the list scrolls, so its negated x minus the 20-unit start
		// offset is the distance scrolled. For example, x = -650 gives 630 / 305 = column 2.
		float posX = -scrollPanel.transform.localPosition.x - 20.0f;
		int currColId = (int)(posX / mCardWidth);

		if (currColId != mLastColPassed)
        {
			bool cardMove2Right = (currColId - mLastColPassed) > 0;
			int prevColId = mLastColPassed;
            int nextColId = currColId;
			int distance = nextColId - prevColId;
			// This is +1 when scrolling right and -1 when scrolling left; distance cannot be 0
			// inside this branch.
			int signedVelocity = distance / Mathf.Abs(distance);

			mLastColPassed = currColId;

            // Number of columns in the list: 15 entries give 14 / 2 + 1 = 8. The window may start
            // at most at column 8 - 5 = 3.
            int maxViewableIndex = ((mMaxCards - 1) / 2) + 1; // カードの最大表示番号
            int lastColShown = maxViewableIndex - mMaxCachingCol; // スクロールできる限界位置
			int colPassed = prevColId;
			long currActorId = Singleton<UserStatus>.GetInstance().playerActor.id;

			// 移動量とスクロール方向分loop
			while (colPassed != nextColId) {
				colPassed += signedVelocity;
                currColId = colPassed;
				// After this increment, currColId - 1 names the column just left when scrolling
				// right, and the column just entered when scrolling left.
				if (!cardMove2Right) {
					++currColId;
				}
                // Stops at either end of the list, so recycling never targets entries outside it.
                if (currColId <= 0 || lastColShown < currColId) {
					break;
				}

				// Scrolling right moves the views of entries (c-1)*2 and (c-1)*2+1 forward by the
				// ten pooled entries. For example, c = 1 moves the views of entries 0 and 1 to
				// entries 10 and 11.
				int viewIdInCol0 = (currColId - 1) * 2;
				int viewIdInCol1 = viewIdInCol0 + 1;
				int filterIdInCol0 = viewIdInCol0 + mMaxCachingCards;
				int filterIdInCol1 = viewIdInCol1 + mMaxCachingCards;

				// Scrolling left swaps source and target, so the views holding entries 10 and 11
				// return to entries 0 and 1.
				if (!cardMove2Right) {
					int wk = viewIdInCol0;
					viewIdInCol0 = filterIdInCol0;
					filterIdInCol0 = wk;
					wk = viewIdInCol1;
					viewIdInCol1 = filterIdInCol1;
					filterIdInCol1 = wk;
				}

				// x of the target column. For entry 10 it is 192.5 + 305 * 5 = 1717.5. Both views
				// share this x and keep their y, because entry and slot always have the same
				// parity and so the same row.
				float xPosNew = (CARD_POS_OFS + (CARD_POS_SPAN * (filterIdInCol0 / 2.0f))).x;

				// The pool slot is the entry index modulo 10, the same mapping used throughout
				// this class.
				GameObject go0 = vObjs[viewIdInCol0 % mMaxCachingCards].mGo;
				GameObject go1 = vObjs[viewIdInCol1 % mMaxCachingCards].mGo;
				Vector3 pos = go0.transform.localPosition;
				pos.x = xPosNew;
				go0.transform.localPosition = pos;
				SetDetailToCardObj(root, filteredDObjs[filterIdInCol0], vObjs[viewIdInCol0 % mMaxCachingCards], currActorId);
                UpdateTexture(vObjs[viewIdInCol0 % mMaxCachingCards], filteredDObjs[filterIdInCol0], viewIdInCol0 % mMaxCachingCards);

				// With an odd entry count the last column has only a top entry. For example, with
				// 15 entries, entry 15 does not exist, so its bottom view is hidden instead of
				// bound.
				if (filterIdInCol1 == mMaxCards) {
					vObjs[viewIdInCol1 % mMaxCachingCards].mGo.SetActive(false);
				}else {
                    SetDetailToCardObj(root, filteredDObjs[filterIdInCol1], vObjs[viewIdInCol1 % mMaxCachingCards], currActorId);
                    UpdateTexture(vObjs[viewIdInCol1 % mMaxCachingCards], filteredDObjs[filterIdInCol1], viewIdInCol1 % mMaxCachingCards);

					go1.SetActive(true);
                    pos = go1.transform.localPosition;
                    pos.x = xPosNew;
					go1.transform.localPosition = pos;
                }
            }
        }

        // Advances the eased alpha. When one fade completes, it is aimed at the opposite end over
        // 0.3 with a 2.0 pause, so the panels keep alternating.
        if (mSubInfoAlphaEv.Step()) {
            mSubInfoAlpha = mSubInfoAlphaEv.Get();
			if(mSubInfoAlphaEv.GetProgress() == 1.0f)
			{
				mSubInfoAlphaEv.To(mSubInfoAlpha == 0.0f ? 1.0f : 0.0f, 0.3f);
				mSubInfoAlphaEv.pause = 2.0f;
			}

            // Applies the alpha to up to ten cached entries starting at currColId * 2, clamped to
            // mMaxCards.
            int vIdColL = currColId * 2;
            int vIdColR = vIdColL + mMaxCachingCards;

			if (mMaxCards < vIdColR) {
				vIdColR = mMaxCards;
			}
            for (int i = Mathf.Max(vIdColL, 0); i < vIdColR; ++i)
            {
                if (filteredDObjs[i].mId != RemoveEqedCardId)
                {
                    CardData cd = filteredDObjs[i].mCardData;
                    CardObjHolder vObj = vObjs[i % mMaxCachingCards];
                    // Only cards with limit-break pips cross-fade. All others keep the add-on
                    // strip fully visible and the limit strip hidden.
                    if (0 < cd.limitbreakMax && 0 < cd.limitbreak)
                    {
                        vObj.mAddonBaseWgt.alpha = mSubInfoAlpha;
                        vObj.mLimitBaseWgt.alpha = 1.0f - mSubInfoAlpha;
                    }
                    else
                    {
                        vObj.mAddonBaseWgt.alpha = 1.0f;
                        vObj.mLimitBaseWgt.alpha = 0.0f;
                    }
                    if (mShowExpRStone) {
                        vObj.mExpRareStone.alpha = 1.0f - mSubInfoAlpha;
                    }
                }
            }
        }
    }

	/// <summary>
	/// Recomputes reasons and redraws the entries in the visible window without moving any view.
	/// For each redrawn entry that is locked and still selected, it invokes selectCardCb with that
	/// entry.
	/// </summary>
	public static void UpdateCurrentCards(GameObject root, UIPanel scrollPanel, CardObjHolder[] vObjs, List<CardDetail> filteredDObjs,
                                          List<long> allCardIds, VoidObjDelegate selectCardCb = null)
    {
		// The 20-unit offset is subtracted before converting to a column, exactly as in
		// UpdateCardsWhileScrolling.
		float posX = -scrollPanel.transform.localPosition.x - 20.0f;	// scroll 先頭の位置は 20.0f だから
		int currColId = (int)(posX / mCardWidth);
		// The window covers five columns starting at the first visible one.
		int lastColIdToShow = currColId + mMaxCachingCol;

		int maxViewableIndex = ((mMaxCards - 1) / 2) + 1; // カードの最大表示番号
		long currActorId = Singleton<UserStatus>.GetInstance().playerActor.id;
        UserStatus us = Singleton<UserStatus>.GetInstance();
        List<long> allCardsButCurrentActor = us.allCardIdsButCurrentActor;

		// 表示範囲内分loop
        for (int i = currColId; i < lastColIdToShow; ++i)
					{
			// A negative column, where the panel is pulled past the start, ends the refresh.
			if (i < 0) {
				return;
			}
			int vIdColL = i * 2;
			int vIdColR = vIdColL + 1;
			// 最大表示番号を超えたら終了
			if (mMaxCards <= vIdColL) {
				return;
			}
			CardDetail dObj = filteredDObjs[vIdColL];
            UpdateReason(mCurrFilter, dObj, dObj.mCardData, allCardsButCurrentActor, us, allCardIds);
			SetDetailToCardObj(root, dObj, vObjs[vIdColL % mMaxCachingCards], currActorId);
            if (selectCardCb != null && dObj.mCardData.isLock && dObj.mSelected) {
                selectCardCb.Invoke(null, dObj);
            }
			// 奇数の番号の表示
			if (vIdColR < mMaxCards) {
				CardDetail dobjNext = filteredDObjs[vIdColR];
                UpdateReason(mCurrFilter, dobjNext, dobjNext.mCardData, allCardsButCurrentActor, us, allCardIds);
				SetDetailToCardObj(root, dobjNext, vObjs[vIdColR % mMaxCachingCards], currActorId);
                if (selectCardCb != null && dobjNext.mCardData.isLock && dobjNext.mSelected) {
                    selectCardCb.Invoke(null, dobjNext);
                }
            }else {
				return;
			}
		}
	}

	/// <summary>
	/// Places slot or entry idx on the two-row grid, with even indices on the top row and odd ones
	/// on the bottom. For example, idx 3 is column 1, row 1: (192.5 + 305, 92 - 230) = (497.5,
	/// -138).
	/// </summary>
	public static void SetCardPos(int idx, GameObject go)
    {
		int row = idx % 2;
		int col = idx / 2;

		Vector3 newPos = CARD_POS_OFS;
		newPos.x += CARD_POS_SPAN.x * col;
		newPos.y += CARD_POS_SPAN.y * row;
		go.transform.localPosition = newPos;
	}

	/// <summary>
	/// Adds an empty child widget at slot 0, card-sized and pivoted on its left edge.
	/// UpdateScrollAreaHack later sets its width to the extent of the whole list.
	/// </summary>
	public static UIWidget AttachScrollAreaHack(GameObject cardList)
    {
		GameObject newGo = new GameObject();
		newGo.name = "ScrollArea";
		newGo.transform.parent = cardList.transform;
		newGo.transform.localScale = Vector3.one;
		SetCardPos(0, newGo);
		UIWidget wgt = newGo.AddComponent<UIWidget>();
		wgt.width = 295;
		wgt.height = 232;
		wgt.pivot = UIWidget.Pivot.Left;
		wgt.depth = 30;
		newGo.SetActive(true);

		return wgt;
	}
	/// <summary>
	/// A maxCols of 0 means the column count comes from mMaxCards. For example, 15 entries give 8
	/// columns and a width of 8 * 305 = 2440.
	/// </summary>
	public static void UpdateScrollAreaHack(UIWidget widget, int maxCols = 0)
    {
		if (maxCols == 0) {
			maxCols = ((mMaxCards - 1) / 2) + 1;
		}
		widget.width = (int)(CARD_POS_SPAN.x * maxCols);
	}

	/// <summary>
	/// カード生成
	/// </summary>
	/// <param name="vObjs">Card objects(結果出力用)</param>
	/// <param name="cardPrefab"></param>
	/// <param name="rootTran"></param>
	/// <param name="cardList"></param>
	/// <param name="clickCb"></param>
	/// <param name="longPressCb"></param>
	public static void DupCards(ref CardObjHolder[] vObjs, GameObject cardPrefab, Transform rootTran, GameObject cardList, 
                                VoidObjDelegate clickCb, VoidObjDelegate longPressCb)
    {
		// Loads the placeholder icon once; UpdateTexture shows it while a card's own icon is still
		// loading.
		if (mBlankCardTex == null) {
			mBlankCardTex = (Texture)Resources.Load("Menu/card_blank_m", typeof(Texture));
		}
		// Always allocates a fresh pool of ten views, replacing whatever array the caller passed
		// in.
		vObjs = new CardObjHolder[mMaxCachingCards];
		for (int i = 0; i < mMaxCachingCards; ++i) {
			DuplicateCardPrefab(cardPrefab, rootTran, vObjs, cardList, i, clickCb, longPressCb);
		}
		return;
	}

    /// <summary>
    /// Instantiates one card view under cardList at rootTran's world pose and resets its local
    /// scale. It then places the view on slot idx and stores its holder at vObjs[idx].
    /// </summary>
    public static void DuplicateCardPrefab(GameObject cardPrefab, Transform rootTran, CardObjHolder[] vObjs, GameObject cardList,
                                      int idx, VoidObjDelegate clickCb, VoidObjDelegate longPressCb)
    {
        if (cardPrefab == null) {
            Dorbetor.Log.e("Card Prefab is not assigned.");
        }
        GameObject go = (GameObject)Object.Instantiate(cardPrefab, rootTran.position, rootTran.rotation);
        go.transform.parent = cardList.transform;
        go.transform.localScale = Vector3.one;

        SetCardPos(idx, go);
        vObjs[idx] = new CardObjHolder(go, clickCb, longPressCb);
    }
	#endregion

	/// <summary>
	/// Selects the shader-effect path in UpdateTexture for cards of rarity 2 or above; it also
	/// gates the texture clearing in Uninit.
	/// </summary>
	private static readonly bool RareCardHack = false;

	public static Texture mSrCardTex = null;
	public static Texture mEffectMainTex = null;
	public static Texture mEffectBgTex = null;
	public static Texture mEffectStarTex = null;

	/// <summary>
	/// Counter that cycles from 0 to 4 in the effect path.
	/// </summary>
	private static int mRarityIdx = 0;

	/// <summary>
	/// Placeholder icon shared by all views and loaded by DupCards.
	/// </summary>
	public static Texture mBlankCardTex = null;

	/// <summary>
	/// カード詳細を生成
	/// 対象： 修理の装備選択画面、アドオンの装備変更、アドオンの合成選択画面
	/// </summary>
	/// <param name="dObjs">D objects.</param>
	/// <param name="cardDatas">Card datas.</param>
	public static void CacheCardDetails(ref List<CardDetail> dObjs, List<CardData> cardDatas) {
		// Rebuilds dObjs with one entry per card, in the same order. Each entry's mId is its index
		// in cardDatas, and the selection lists use that id as the key.
		int max = cardDatas.Count;
		dObjs.Clear();

		List<long> eqIds = Singleton<UserStatus>.GetInstance().equipCardIds;
		for (int i = 0; i < max; ++i) {
			CacheCardDetail(ref dObjs, cardDatas[i], i, eqIds);
		}
	}
	/// <summary>
	/// 個々のカードの処理
	/// </summary>
	private static void CacheCardDetail(ref List<CardDetail> dObjs,
	                                    CardData cd, int idx, List<long> eqIds) {
		CardDetail dObj = new CardDetail();
		dObj.mId = idx;
		dObj.mCardData = cd;
		// This name becomes the view object's name when the entry is bound.
		dObj.mName = "CardFrame" + idx;

		bool isEq = false;
		for (int i = 0, imax = eqIds.Count; i < imax; ++i) {
			if (cd.id == eqIds[i]) {
				isEq = true;
				break;
			}
		}
		// Equipped cards get -100 plus their type value as a marker (for example, type value 2
		// gives -98); all other cards get 0.
		dObj.mMyEq = isEq ? (-100 + ((int)cd.type)) : 0;
		dObjs.Add(dObj);
	}

#region カード更新
	/// <summary>
	/// Recomputes the same marker as CacheCardDetail after the equipped set changes. The removal
	/// entry is skipped because it has no card data.
	/// </summary>
	public static void UpdateMyEqMarker(ref List<CardDetail> dObjs, List<long> eqIds) {
		for (int i = 0, imax = dObjs.Count; i < imax; ++i) {
			CardDetail dObj = dObjs[i];
			CardData cd = dObj.mCardData;
			if (dObj.mId == RemoveEqedCardId) {
				continue;
			}
			bool isEq = false;

			for (int j = 0, jmax = eqIds.Count; j < jmax; ++j) {
				if (cd.id == eqIds[j]) {
					isEq = true;
					break;
				}
			}
			dObj.mMyEq = isEq ? (-100 + ((int)cd.type)) : 0;
		}
	}

	/// <summary>
	/// Starts loading a card's icon into a pooled view. The removal entry and cards with stdId 0 or
	/// below leave the view's texture unchanged.
	/// </summary>
	public static void UpdateTexture(CardObjHolder vObj, CardDetail dObj, int idx){
		if (dObj.mId == RemoveEqedCardId) {
			return;
		}
		CardData cd = dObj.mCardData;
        if (0 < cd.stdId) {
            if (RareCardHack) {
                if (2 <= (int)cd.rarity) {
                    if (mSrCardTex == null) {
                        mSrCardTex = (Texture)Resources.Load("Menu/ShiningCardEffectTmpRes/transparent_card", typeof(Texture));
                    }
                    if (mEffectMainTex == null) {
                        mEffectMainTex = (Texture)Resources.Load("Menu/ShiningCardEffectTmpRes/foreground", typeof(Texture));
                    }
                    if (mEffectBgTex == null) {
                        mEffectBgTex = (Texture)Resources.Load("Menu/ShiningCardEffectTmpRes/background_smooky", typeof(Texture));
                    }
                    if (mEffectStarTex == null) {
                        mEffectStarTex = (Texture)Resources.Load("Menu/ShiningCardEffectTmpRes/background_star", typeof(Texture));
                    }

                    vObj.mIconTex.mainTexture = mSrCardTex;

                    UITexture effect = vObj.mShiningFxTex;
                    effect.mainTexture = mEffectMainTex;
                    effect.uvRect = new Rect(0f, 0f, 1f, 1f);
                    // Each call writes the next rarity from 2 to 6 into the card data; the switch
                    // below then sets the shader parameters for that rarity.
                    cd.rarity = (CardData.RARITY)(2 + mRarityIdx);
                    ++mRarityIdx;
                    mRarityIdx = mRarityIdx % 5;

                    switch (cd.rarity) {
                        case CardData.RARITY.HN:
                            effect.material.SetTexture("_BgTex", mEffectBgTex);
                            effect.material.SetFloat("_MainAlpha", 1.0f);
                            effect.material.SetFloat("_MainRotSpd", 0f);
                            effect.material.SetFloat("_MainScale", 1f);
                            effect.material.SetFloat("_MainEmissionSpd", 0f);
                            effect.material.SetFloat("_BgAlpha", 0.4f);
                            effect.material.SetFloat("_BgXSpd", -4f);
                            effect.material.SetFloat("_BgYSpd", 0.1f);
                            effect.material.SetFloat("_BgRotSpd", 2f);
                            effect.material.SetFloat("_BgScale", 1f);
                            effect.material.SetFloat("_BgEmissionSpd", 0f);
                            effect.material.SetFloat("_BgUseKaleidoScope", 0f);
                            break;
                        case CardData.RARITY.R:
                            effect.material.SetTexture("_BgTex", mEffectBgTex);
                            effect.material.SetFloat("_MainAlpha", 1.0f);
                            effect.material.SetFloat("_MainRotSpd", 2f);
                            effect.material.SetFloat("_MainScale", 1.2f);
                            effect.material.SetFloat("_MainEmissionSpd", 0f);
                            effect.material.SetFloat("_BgAlpha", 0.4f);
                            effect.material.SetFloat("_BgXSpd", -4f);
                            effect.material.SetFloat("_BgYSpd", 0.1f);
                            effect.material.SetFloat("_BgRotSpd", 2f);
                            effect.material.SetFloat("_BgScale", 1f);
                            effect.material.SetFloat("_BgEmissionSpd", 0f);
                            effect.material.SetFloat("_BgUseKaleidoScope", 0f);
                            break;
                        case CardData.RARITY.SR:
                            effect.material.SetTexture("_BgTex", mEffectBgTex);
                            effect.material.SetFloat("_MainAlpha", 1.0f);
                            effect.material.SetFloat("_MainRotSpd", 2f);
                            effect.material.SetFloat("_MainScale", 1.2f);
                            effect.material.SetFloat("_MainEmissionSpd", 0f);
                            effect.material.SetFloat("_BgAlpha", 0.9f);
                            effect.material.SetFloat("_BgXSpd", -4f);
                            effect.material.SetFloat("_BgYSpd", 0.1f);
                            effect.material.SetFloat("_BgRotSpd", 2f);
                            effect.material.SetFloat("_BgScale", 2.6f);
                            effect.material.SetFloat("_BgEmissionSpd", 0f);
                            effect.material.SetFloat("_BgUseKaleidoScope", 1f);
                            effect.material.SetFloat("_BgKaleidoFaces", 10f);
                            effect.material.SetFloat("_BgKaleidoRay", 1f);
                            break;
                        case CardData.RARITY.SSR:
                            effect.material.SetTexture("_BgTex", mEffectBgTex);
                            effect.material.SetFloat("_MainAlpha", 1.0f);
                            effect.material.SetFloat("_MainRotSpd", 2f);
                            effect.material.SetFloat("_MainScale", 1.2f);
                            effect.material.SetFloat("_MainEmissionSpd", 0f);
                            effect.material.SetFloat("_BgAlpha", 0.9f);
                            effect.material.SetFloat("_BgXSpd", -4f);
                            effect.material.SetFloat("_BgYSpd", 0.1f);
                            effect.material.SetFloat("_BgRotSpd", 2f);
                            effect.material.SetFloat("_BgScale", 2.6f);
                            effect.material.SetFloat("_BgEmissionSpd", 0f);
                            effect.material.SetFloat("_BgUseKaleidoScope", 1f);
                            effect.material.SetFloat("_BgKaleidoFaces", 10f);
                            effect.material.SetFloat("_BgKaleidoRay", 0f);
                            break;
                        case CardData.RARITY.UR:
                            effect.material.SetTexture("_BgTex", mEffectStarTex);
                            effect.material.SetFloat("_MainAlpha", 1.0f);
                            effect.material.SetFloat("_MainRotSpd", 0f);
                            effect.material.SetFloat("_MainScale", 1f);
                            effect.material.SetFloat("_MainEmissionSpd", 0f);
                            effect.material.SetFloat("_BgAlpha", 1f);
                            effect.material.SetFloat("_BgXSpd", 0f);
                            effect.material.SetFloat("_BgYSpd", 0f);
                            effect.material.SetFloat("_BgRotSpd", 4f);
                            effect.material.SetFloat("_BgScale", 1f);
                            effect.material.SetFloat("_BgEmissionSpd", 3f);
                            effect.material.SetFloat("_BgUseKaleidoScope", 0f);
                            break;
                    }
                    effect.material.SetFloat("_AlphaClipping", 1.0f);
                    // Each pool slot gets its own index as _OffsetTime.
                    effect.material.SetFloat("_OffsetTime", (float)idx);
                    vObj.mShiningFxTex.gameObject.SetActive(true);
                }
                else
                {
                    if (vObj.mLoadTexCb != null)
                    {
                        vObj.mLoadTexCb.stop = true;
                    }
                    vObj.mIconTex.mainTexture = mBlankCardTex;
                    vObj.mLoadTexCb = new TextureAssetCallBack(ref vObj.mIconTex, cd.fileIconM);
                    vObj.mShiningFxTex.gameObject.SetActive(false);
                }
            }
            else
            {
                // The view's previous loader is flagged stop before a new loader is created for
                // this card, and the blank texture is shown in the meantime.
                if (vObj.mLoadTexCb != null)
                {
                    vObj.mLoadTexCb.stop = true;
                }
                vObj.mIconTex.mainTexture = mBlankCardTex;
                vObj.mLoadTexCb = new TextureAssetCallBack(ref vObj.mIconTex, cd.fileIconM);
                vObj.mShiningFxTex.gameObject.SetActive(false);
            }
        }
	}

	/// <summary>
	/// Finds the entry's position in the filtered list by mId and returns the pool view for that
	/// position, or null when the entry is filtered out. When that position lies outside the
	/// visible window, the returned view is drawing another entry that shares the slot.
	/// </summary>
	private static CardObjHolder DObjToVObj(CardDetail dObj, List<CardDetail> filteredDObjs, CardObjHolder[] vObjs) {
		for (int i = 0, imax = filteredDObjs.Count; i < imax; ++i) {
			if (filteredDObjs[i].mId == dObj.mId) {
				return vObjs[i % mMaxCachingCards];
			}
		}
		return null;
	}
	/// <summary>
	/// Linear lookup by mId; returns null when no entry has that id.
	/// </summary>
	private static CardDetail MidToDObj(int mid, List<CardDetail> dObjs) {
		for (int i = 0, imax = dObjs.Count; i < imax; ++i) {
			if (dObjs[i].mId == mid) {
				return dObjs[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Reapplies selection visuals after a change. In MULTI mode, numbers follow the order of
	/// mSelectedCardsIdx, so removing the first of three picks renumbers the others 1 and 2.
	/// Returns true when a single-pick list becomes full (others greyed, next reset skipped) or
	/// outside MULTI mode, where every selection is cleared. Otherwise it lifts the greying and
	/// returns false.
	/// </summary>
	private static bool ReflectSelections(List<CardDetail> dObjs, CardDetail dObj, CardObjHolder[] vObjs, CardObjHolder vObj, List<CardDetail> filteredDObjs = null) {
		if (mode == MODE.MULTI) {
			int max = mSelectedCardsIdx.Count;
			for (int i = 0; i < max; ++i) {
				int id = mSelectedCardsIdx[i];
				CardDetail d = MidToDObj(id, dObjs);
				d.mSelectionNumber = i + 1;
				CardObjHolder v = DObjToVObj(d, filteredDObjs, vObjs);
				if (v != null) {
					v.mCardSelNumSprite.spriteName = "MenuCardSelSelectNum" + d.mSelectionNumber;
				}
			}

			if (mMaxSelectable <= max) {
				if (mMaxSelectable == 1) {
					GreyScaleToThoseNotSelected(filteredDObjs, vObjs, true);
					mDontResetSelection = true;

					return true;
				}
			}
			GreyScaleToThoseNotSelected(filteredDObjs, vObjs, false);
        } else {
			ResetSelections(dObjs, filteredDObjs, vObjs);
			return true;
		}
		return false;
	}

	/// <summary>
	/// One-shot flag: while it is set in MULTI mode, ResetSelections skips clearing once, and that
	/// call always resets the flag.
	/// </summary>
	public static bool mDontResetSelection = false;

	/// <summary>
	/// mIds of the selected entries in selection order; each entry's index plus one is the number
	/// shown on its badge.
	/// </summary>
	public static List<int> mSelectedCardsIdx = new List<int>();

	/// <summary>
	/// State last applied by GreyScaleToThoseNotSelected; calling it again with the same value does
	/// nothing.
	/// </summary>
	private static bool mLastGreyscaleState = false;
	/// <summary>
	/// Tints every part of the card gray or white. The level label ends up red at max level, dark
	/// red if the card is also greyed, and black otherwise.
	/// </summary>
	private static void GrayOutCard(CardObjHolder holder, CardData cd, bool greyscaled) {
		Color32 cc = greyscaled ? ArpgExtensions.mColorGray : ArpgExtensions.mColorWhite;
        holder.mShiningFxTex.color = cc;
		holder.mCurrEqBadge.GetComponent<UIWidget>().color = cc;
		holder.mOthersEqBadge.GetComponent<UIWidget>().color = cc;
        holder.mParamSpt.color = cc;
        holder.mIconTex.color = cc;
        holder.mEvoIndicatorM.color = cc;
        for (int i = 0; i < holder.mAddonSlots.Length; ++i) {
            holder.mAddonSlots[i].color = cc;
        }
        for (int i = 0; i < holder.mLimitSlots.Length; ++i) {
            holder.mLimitSlots[i].color = cc;
        }
        holder.mAddonBaseWgt.color = cc;
        holder.mLimitBaseWgt.color = cc;
        holder.mExpRareStone.color = cc;

		if (greyscaled) {
			if (holder.mCardLvLbl.color.r == 1f) {
				holder.mCardLvLbl.color = new Color32(150, 0, 0, 255);
			}
		}
        holder.mCardLvLbl.color = (cd.level == cd.levelMax) ? (greyscaled ? ArpgExtensions.mColorDarkRed : ArpgExtensions.mColorRed) : ArpgExtensions.mColorBlack;
    }

	/// <summary>
	/// Applies greying to the five columns from mLastColPassed. Cards with reasons are always
	/// greyed. Unselected cards without reasons are greyed when greyscaled is set or an equipped,
	/// gender or cost-over indicator is active. Selected cards are left as they are.
	/// </summary>
	private static void GreyScaleToThoseNotSelected(List<CardDetail> dObjs, CardObjHolder[] vObjs, bool greyscaled) {
		if (mLastGreyscaleState == greyscaled) {
			return;
		}
		mLastGreyscaleState = greyscaled;

		int max = dObjs.Count;
        // Returns as soon as an index falls outside the list, so a short list ends the pass early.
        for (int i = mLastColPassed, mci = mLastColPassed + mMaxCachingCol; i < mci; ++i) {
			int d0 = i*2;
			int d1 = d0 + 1;
			if (max <= d0) {
				return;
			}
			CardObjHolder v = vObjs[d0 % mMaxCachingCards];
			CardDetail d = dObjs[d0];
            CardDetail.UnselectableReason[] ureason = d.mUnselectableReason;
            if (ureason == null) {
                if (!d.mSelected) {
                    GrayOutCard(v, d.mCardData,
                            greyscaled || v.mIndicateIsEquiped.activeSelf || v.mIndicateMaleOnly.activeSelf ||
                            v.mIndicateFemaleOnly.activeSelf || v.mIndicateCostover.activeSelf);
                }
            } else {
                GrayOutCard(v, d.mCardData, true);
            }

			if (max <= d1) {
				return;
			}
			v = vObjs[d1 % mMaxCachingCards];
			d = dObjs[d1];
            ureason = d.mUnselectableReason;
            if (ureason == null) {
                if (!d.mSelected) {
                    GrayOutCard(v, d.mCardData,
                            greyscaled || v.mIndicateIsEquiped.activeSelf || v.mIndicateMaleOnly.activeSelf ||
                            v.mIndicateFemaleOnly.activeSelf || v.mIndicateCostover.activeSelf);
                }
            } else {
                GrayOutCard(v, d.mCardData, true);
            }
        }
    }

	/// <summary>
	/// Rebuilds mSelectedCardsIdx from baseCardsData after the list has been reordered. It stores
	/// the mIds of the matching entries.
	/// </summary>
	public static void SortSelectedArray(List<CardDetail> dObjs, CardObjHolder[] vObjs, ref List<CardData> baseCardsData){
		// Each selection is paired with the baseCardsData element at the same index and matched by
		// reference. Both lists must be in the same order, and baseCardsData must be at least as
		// long as mSelectedCardsIdx.
		int max = mSelectedCardsIdx.Count;
		int maxD = dObjs.Count;
		for (int i = 0; i < max; ++i) {
			for (int j = 0; j < maxD; ++j) {
				if (baseCardsData[i] == dObjs[j].mCardData) {
					mSelectedCardsIdx[i] = dObjs[j].mId;
					baseCardsData[i] = dObjs[j].mCardData;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Reference search in the filtered list; returns -1 when the entry is absent or the list is
	/// null.
	/// </summary>
	private static int GetViewIdNew(CardDetail dObj, List<CardDetail> dObjs) {
		if (dObjs != null) {
			int max = dObjs.Count;
			for (int i = 0; i < max; ++i) {
				if (dObjs[i] == dObj) {
					return i;
				}
			}
			return -1;
		}
		return -1;
	}

	/// <summary>
	/// Keeps the data flag and the view's selection frame in step; the caller passes the view for
	/// the entry's filtered position.
	/// </summary>
	private static void SetSelected(CardDetail dObj, CardObjHolder vObj, bool selected) {
		dObj.mSelected = selected;
		vObj.mCardSelGo.SetActive(selected);
	}

	/// <summary>
	/// Toggles an entry's selection on a click. Deselecting removes it from both lists and
	/// renumbers the rest. Selecting requires no reasons and room below mMaxSelectable. A full
	/// single-pick list returns true unchanged, a full multi-pick list returns false, and a card
	/// with reasons shows a message and returns false.
	/// </summary>
	public static bool SelectCardNew(CardObjHolder[] vObjs, ref List<CardData> baseCardsData, CardDetail dObj, List<CardDetail> dObjs, List<CardDetail> filteredDObjs) {
		CardData cd = dObj.mCardData;
		int idx = GetViewIdNew(dObj, filteredDObjs);
		CardObjHolder vObj = vObjs[idx % mMaxCachingCards];

		// Each entry's mId is its index from CacheCardDetails, so Contains decides whether this
		// click deselects.
		if (mSelectedCardsIdx.Contains(dObj.mId)) {
			mSelectedCardsIdx.Remove(dObj.mId);
			baseCardsData.Remove(cd);

			SetSelected(dObj, vObj, false);
			return ReflectSelections(dObjs, dObj, vObjs, vObj, filteredDObjs);
		} else {
			CardDetail.UnselectableReason[] ureason = dObj.mUnselectableReason;
			if (ureason == null) {
				if (mMaxSelectable <= mSelectedCardsIdx.Count) {
					if (mMaxSelectable == 1) {
						return true;
					}
					return false;
				}

				baseCardsData.Add(cd);
				mSelectedCardsIdx.Add(dObj.mId);

				SetSelected(dObj, vObj, true);
				return ReflectSelections(dObjs, dObj, vObjs, vObj, filteredDObjs);
			}
			ShowReason(ureason);
        }
		return false;
	}

    /// <summary>
    /// Returns true when the entry has no reasons; otherwise shows the reason message and returns
    /// false.
    /// </summary>
    public static bool UnSelectableReason(CardDetail dObj, List<CardDetail> filteredDObjs) {
        CardDetail.UnselectableReason[] ureason = dObj.mUnselectableReason;
        if (ureason != null) {
            ShowReason(ureason);
            return false;
        }
        return true;
    }

	/// <summary>
	/// Shows a single message. NotEvolvable wins over MaxLv, which wins over any other reason;
	/// among the others the first one in the array is used.
	/// </summary>
	private static void ShowReason(CardDetail.UnselectableReason[] reasons){
		CommonWindow cmWnd = MonoSingleton<CommonWindow>.GetInstance();
		bool maxEvoed = false;
		bool maxLved = false;
		CardDetail.UnselectableReason reason = CardDetail.UnselectableReason.None;
		for (int i = 0, imax = reasons.Length; i < imax; ++i) {
			CardDetail.UnselectableReason wk = reasons[i];
			if (wk == CardDetail.UnselectableReason.NotEvolvable) {
				maxEvoed = true;
			} else if (wk == CardDetail.UnselectableReason.MaxLv) {
				maxLved = true;
			} else {
                if (reason == CardDetail.UnselectableReason.None) {
                    reason = wk;
                }
            }
        }

        if (maxEvoed) {
			cmWnd.Open("EvoSelErrorMax", null, null);
        } else if (maxLved) {
			cmWnd.Open("TrainSelErrorMax", null, null);
        } else if (reason != CardDetail.UnselectableReason.None) {
            cmWnd.Open("DungeonSelItem", null, null);
			// The text key is the prefix followed by the enum name; for example, IsLocked gives
			// CardObjHolderUnselectableIsLocked.
			cmWnd.SetBodyStr(Singleton<TextResourceManager>.GetInstance().GetText("CardObjHolderUnselectable" + reason));
        }
    }

    /// <summary>
    /// idx indexes the user's cardStock; the removal sentinel opens nothing.
    /// </summary>
    public static void DetailCard(int idx, bool showLockIcon = false, RequestManager.RequestCb lockUnLockUpdateCb = null) {
		if (idx == RemoveEqedCardId) {
			return;
		}
		CardData cardData = Singleton<UserStatus>.GetInstance().cardStock[idx];
		DetailCard(cardData, showLockIcon, lockUnLockUpdateCb);
	}

	/// <summary>
	/// Opens the shared status window for the card and passes showLockIcon and lockUnLockUpdateCb
	/// through.
	/// </summary>
	public static void DetailCard(CardData cardData, bool showLockIcon = false, RequestManager.RequestCb lockUnLockUpdateCb = null) {
        MonoSingleton<CommonMiscStatus>.GetInstance().SetData(cardData, false, showLockIcon, lockUnLockUpdateCb);
    }

    public static void DetailCard(List<CardDetail> dObjs, CardObjHolder[] vObjs, ref List<CardData> baseCardsData, int idx, List<CardDetail> filteredDObjs, 
                                  bool showLockIcon = false, RequestManager.RequestCb lockUnLockUpdateCb = null) {
		// Looks up cardStock[idx] directly and opens the status window with it.
		CardData cardData = Singleton<UserStatus>.GetInstance().cardStock[idx];
        MonoSingleton<CommonMiscStatus>.GetInstance().SetData(cardData, false, showLockIcon, lockUnLockUpdateCb);
    }

	/// <summary>
	/// Clears the selected flag on every entry, turns off the matching view frames, empties both
	/// selection lists and lifts the greying. In MULTI mode a pending mDontResetSelection skips all
	/// of this once; the flag is cleared either way.
	/// </summary>
	public static void ResetSelections(List<CardDetail> dObjs, List<CardDetail> filteredDObjs, CardObjHolder[] vObjs, List<CardData> baseCardsData = null){
		if (mode == MODE.MULTI && mDontResetSelection) {
			// マルチの場合「戻る」が発生しない限り選択し直しだぜ。
		} else {
			int max = filteredDObjs.Count;
			for (int i = 0; i < max; ++i) {
				if (filteredDObjs[i].mSelected) {
					SetSelected(filteredDObjs[i], vObjs[i % mMaxCachingCards], false);
				}
			}
			// The full list is cleared as well, which covers selected entries hidden by the
			// current filter.
			int maxD = dObjs.Count;
			for (int i = 0; i < maxD; ++i) {
				if (dObjs[i].mSelected) {
					dObjs[i].mSelected = false;
				}
			}
			mSelectedCardsIdx.Clear();
			if (baseCardsData != null) {
				baseCardsData.Clear();
			}
            GreyScaleToThoseNotSelected(filteredDObjs, vObjs, false);
        }
		mDontResetSelection = false;
	}

	/// <summary>
	/// Removes the first removal entry from dObjs. The loop stops after one RemoveAt, so the index
	/// shift does not affect it.
	/// </summary>
	public static void DetroyRemoveEqCard(List<CardDetail> dObjs) {
		int max = dObjs.Count;
		for (int i = 0; i < max; ++i) {
			if (dObjs[i].mId == RemoveEqedCardId) {
				dObjs.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Creates the removal entry. It has no card data, which is why consumers check mId before
	/// touching mCardData.
	/// </summary>
	public static CardDetail RemoveEqCardDetail() {
		CardDetail dObj = new CardDetail();
		dObj.mId = RemoveEqedCardId;
		dObj.mName = "removeEq";

		return dObj;
	}

	/// <summary>
	/// Builds a placeholder card of the given equipment type. It is marked by the sentinel in stdId
	/// and named with the MenuEquipNoEq text.
	/// </summary>
	public static CardData RemoveEqCardData(CardData.TYPE equip_item_type) {
		CardData cdata = new CardData();
		cdata.stdId = RemoveEqedCardId;
		cdata.type = equip_item_type;
		cdata.name = Singleton<TextResourceManager>.GetInstance().GetTextOrg("MenuEquipNoEq");

		return cdata;
	}

	/// <summary>
	/// Filter settings read by PopulateCardList and UpdateReason. The boolean options are distinct
	/// bits of one int, 0x1 through 0x10000, so all start false and can be set independently. hide
	/// options drop cards from the list, grey options mostly add unselectable reasons, and indicate
	/// options choose an informational badge.
	/// </summary>
	public class PopulateCardFilters {
		private int flags = 0x0;

		public bool hideLvMaxout {
			get {
				int mask = 0x1;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x1;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		public bool hideEvoMaxIs0 {
			get {
				int mask = 0x2;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x2;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		public bool hideSlotIs0 {
			get {
				int mask = 0x4;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x4;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		public bool hideDiffType {
			get {
				int mask = 0x8;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x8;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		public bool greyIsEquiped {	// 選択不可である状態を示す色で要素をグレーにする条件。
			get {
				int mask = 0x10;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x10;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		public bool hideAccessory {
			get {
				int mask = 0x20;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x20;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		public bool hideLvMaxIs1 {
			get {
				int mask = 0x40;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x40;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		public bool greyLvMaxout{
			get {
				int mask = 0x80;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x80;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		public bool indicateNoMoreSlot{
			get {
				int mask = 0x100;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x100;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		public bool hideIsEquiped {
			get {
				int mask = 0x200;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x200;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		public bool greyEvoMaxout{
			get {
				int mask = 0x400;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x400;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		public bool greyHasNoAddonAttached{
			get {
				int mask = 0x800;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x800;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		public bool greyIsEqByOthers {
			get {
				int mask = 0x1000;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x1000;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		public bool indicateEvoNoMat {
			get {
				int mask = 0x2000;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x2000;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		public bool greyIsLocked {
			get {
				int mask = 0x4000;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x4000;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		/// <summary>
		/// PopulateCardList drops add-on cards when this is set.
		/// </summary>
		public bool hideCost999 {
			get {
				int mask = 0x8000;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x8000;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}
		/// <summary>
		/// Copied into mShowExpRStone, which shows the experience and rare-stone panel and lets it
		/// cross-fade.
		/// </summary>
		public bool showExpRStone {
			get {
				int mask = 0x10000;
				return (flags & mask) == mask;
			}
			set {
				int mask = 0x10000;
				if (value) {
					flags |= mask;
				} else {
					flags &= ~mask;
				}
			}
		}

		/// <summary>
		/// This and limitShowAttribute must both be set, because a null array removes every card
		/// from the list. Add-on cards match only a Mat entry.
		/// </summary>
		public StdId.StdIdTypeDef[] limitShowTypes = null;
		public CardData.ATTRIBUTE[] limitShowAttribute = null;
		/// <summary>
		/// Card ids in this array are never listed, whatever the other options say.
		/// </summary>
		public long[] excludeIds = null;
		/// <summary>
		/// Copied into mEqIds by PopulateCardList and used for the equipped badge and checks.
		/// </summary>
		public List<long> eqIds = null;
		public List<long> allEqIds = null;
        /// <summary>
        /// false reverses the filtered order; the removal entry still stays first.
        /// </summary>
        public bool mAsc = true;
		public bool showAddOnIndicator = false;
		/// <summary>
		/// Type reference for hideDiffType; when it is null, that option keeps every card.
		/// </summary>
		public CardData addOnFilter = null;
		/// <summary>
		/// Stored in mBaseCard; a matching attribute scales the experience shown by
		/// ExpRareStoneInfo.
		/// </summary>
		public CardData baseCard = null;
		public StdId.StdIdRange mRangeFilter = null;
		/// <summary>
		/// stdId that receives the limit-break indicator. The default -1 matches no listed card,
		/// because listed cards have positive stdIds.
		/// </summary>
		public int indicateLimitBreakMat = -1;
		public int indicateLimitStone = -1;
	}

	private static List<long> mEqIds = new List<long>();
	private static List<long> mAllEqIds = new List<long>();
	private static bool mShowAddOnIndicator = false;
	/// <summary>
	/// Last filter passed to PopulateCardList; UpdateCurrentCards reuses it.
	/// </summary>
	private static PopulateCardFilters mCurrFilter = null;
	/// <summary>
	/// Populates the card list.
	/// </summary>
	/// <param name="root">Root.</param>
	/// <param name="dObjs">D objects.</param>
	/// <param name="vObjs">V objects.</param>
	public static void PopulateCardList(GameObject root, List<CardDetail> dObjs,
						CardObjHolder[] vObjs, List<CardDetail> filteredDObjs,
                        PopulateCardFilters filter, List<long> allCardIds,
						CardHolderNoItemDlg noCardDlg = null,
						bool allowRemoveCard = false) {
		// Restarts the cross-fade toward 0 over 0.3 after a 2.0 pause, so every repopulation
		// starts from the same phase.
		mSubInfoAlphaEv.To(0f, 0.3f);
		mSubInfoAlphaEv.pause = 2f;

		// The filter's id lists and options are copied into statics read by SetDetailToCardObj,
		// IsEq and UpdateReason, so this call must come before those run for this list.
		mCurrFilter = filter;
        mShowAddOnIndicator = filter.showAddOnIndicator;
		mEqIds = filter.eqIds;
		mAllEqIds = filter.allEqIds;
		long[] excludeIds = filter.excludeIds;
		mBaseCard = filter.baseCard;
        mShowExpRStone = filter.showExpRStone;

		filteredDObjs.Clear();

		// dObjs itself is modified, so a later call on the same list inserts another entry unless
		// DetroyRemoveEqCard ran first.
		if (allowRemoveCard) {
			// 装備選択の場合、先頭は装備解除を挿入しなければならない。今の所常時表示。
			dObjs.Insert(0, RemoveEqCardDetail());
		}
		// Recounted below: one for the removal entry plus one for each card that passes the
		// filter.
		mMaxCards = 0;
		// 同じリストで回る(33上限を加味しない)
		UserStatus us = Singleton<UserStatus>.GetInstance();
		long currActorId = us.playerActor.id;

		List<long> otherOwnedCardIds = us.allCardIdsButCurrentActor;
		CardDetail removeDObj = null;
		for (int i = 0, max = dObjs.Count; i < max; ++i) {
			CardDetail dObj = dObjs[i];
			// The removal entry is held aside and inserted at the front only after any reversal.
			if (dObj.mId == RemoveEqedCardId) {
				UpdateReason(filter, dObj, null, otherOwnedCardIds, us, allCardIds);
				removeDObj = dObj;
				++mMaxCards;
				continue;
			}
			CardData cd = dObj.mCardData;
			bool onList = true;

			// filterにかかっていたらリストから外す
			bool isAddOn = cd.isAddon;
			if (filter.hideLvMaxIs1) {
				if (cd.levelMax == 1) {
					onList = false;
				}
			}
			if (filter.hideLvMaxout) {
				if (cd.levelMax <= cd.level) {
					onList = false;
				}
			}
			if (filter.hideEvoMaxIs0) {
				if (cd.evoMax < 1) {
					onList = false;
				}
			}
			if (filter.hideCost999) {
				if (isAddOn) {
					onList = false;
				}
			}
			if (filter.hideSlotIs0) {
				if (cd.nbAddonSlot == 0) {
					onList = false;
				}
			}
			if (filter.hideDiffType) {
				if (filter.addOnFilter != null) {
					if (cd.type != filter.addOnFilter.type) {
						onList = false;
					}
				}
			}
			if (filter.hideAccessory) {
				if (cd.type == CardData.TYPE.RING || cd.type == CardData.TYPE.AMULET) {
					onList = false;
				}
			}
			if (filter.hideIsEquiped) {
				if (IsEq(cd.id)) {
					onList = false;
				}
			}
			// Cards with stdId 0 or below never appear, including placeholders built by
			// RemoveEqCardData.
			bool onValidList = 0 < cd.stdId;
			if (excludeIds != null) {
				for (int j = 0, max2 = excludeIds.Length; j < max2; ++j) {
					if (cd.id == excludeIds[j]) {
						onValidList = false;
					}
				}
			}
			if (!onValidList) {
				onList = false;
			}
			// When set, mRangeFilter further limits stdIds to its range.
			if (filter.mRangeFilter != null) {
				if (!filter.mRangeFilter.IsWithinRange(cd.stdId)) {
					onList = false;
				}
			}
			// 表示する種類のカードのみ表示(eg. エサ交換イベントは限られた種類のみ食わせられる)
			if (filter.limitShowTypes == null) {
				onList = false;
			} else {
				bool matchedType = false;
				for (int j = 0, max2 = filter.limitShowTypes.Length; j < max2; ++j) {
					StdId.StdIdTypeDef sitd = filter.limitShowTypes[j];
					if (isAddOn) {
						if (sitd == StdId.StdIdTypeDef.Mat) {
							matchedType = true;
							break;
						}
					} else {
						if (cd.cardType == sitd) {
							matchedType = true;
							break;
						}
					}
				}
				if (!matchedType) {
					onList = false;
				}
			}
			// 指定された属性のみ表示
			if (filter.limitShowAttribute == null) {
				onList = false;
			} else {
				bool matchedType = false;
				for (int j = 0, max2 = filter.limitShowAttribute.Length; j < max2; ++j) {
					if (cd.attr == filter.limitShowAttribute[j]) {
						matchedType = true;
						break;
					}
				}
				if (!matchedType) {
					onList = false;
				}
			}
			// Reasons are computed only for listed cards; UpdateCurrentCards recomputes them for
			// visible entries later.
			if (onList) {
				UpdateReason(filter, dObj, cd, otherOwnedCardIds, us, allCardIds);
				filteredDObjs.Add(dObj);
				++mMaxCards;
			}
		}
		// カードリストの並びを逆順にする
		if (filter.mAsc == false)
		{
			filteredDObjs.Reverse();
		}
		// 装備解除はリストの先頭に表示する
		if (removeDObj != null) {
			filteredDObjs.Insert(0, removeDObj);
		}

		// Binds the first ten entries to the pool in place and hides views past the end; for
		// example, 6 entries leave views 6 to 9 inactive. Later entries are bound as scrolling
		// recycles views.
		for (int i = 0; i < mMaxCachingCards; ++i) {
			GameObject go = vObjs[i].mGo;
			if (i < mMaxCards) {
				SetDetailToCardObj(root, filteredDObjs[i], vObjs[i], currActorId);
				UpdateTexture(vObjs[i], filteredDObjs[i], i);
				SetCardPos(i, go);
				go.SetActive(true);
			}else {
				go.SetActive(false);
			}
		}
		// The removal entry is counted, so with allowRemoveCard the no-item callback cannot fire.
		if (mMaxCards == 0 && noCardDlg != null) {
			noCardDlg.Invoke();
		}
	}

	/// <summary>
	/// Derives an entry's unselectable reasons and informational indicator from the filter and the
	/// card. An empty reason list is stored as null, which the rest of the class treats as
	/// selectable.
	/// </summary>
	private static void UpdateReason(PopulateCardFilters filter, CardDetail dObj, CardData cardData, List<long> allCardsButCurrentActor, 
                                     UserStatus us, List<long> allCardIds){
		if (cardData == null) {
			// 装備解除を押した時。
			return;
		}
		bool greyIsEquiped = filter.greyIsEquiped && IsEq(cardData.id);
		bool greyIsEqByOther = filter.greyIsEqByOthers && IsEqOther(cardData.id);
		bool greyIsLocked = false;
		if (filter.greyIsLocked && cardData.isLock) {
			// ロックされていたら選択不可。
			greyIsLocked = true;
		}
		// Max level means level >= levelMax; max evolution is tested the same way on evo.
		bool greyLvMaxout = filter.greyLvMaxout && (!(cardData.levelMax > cardData.level));
		bool greyEvoMaxout = filter.greyEvoMaxout && (!(cardData.evoMax > cardData.evo));
		bool evoable = true;
		// True when the card's stdId matches the filter's limit-break material or stone; with both
		// left at -1 no card matches.
		bool indcLimitBreakMat = cardData.stdId == filter.indicateLimitBreakMat || cardData.stdId == filter.indicateLimitStone;
		// Builds the needed and owned item stacks for the card's recipe and subtracts each
		// material. Any failed subtraction marks the card as lacking materials; a card without a
		// recipe stays evolvable.
		if (filter.indicateEvoNoMat) {
			Dictionary<int, int> needItems = null;
			Dictionary<int, int> hasItems = null;
			if (cardData.recipe == null) {
				us.GenCardItemStack(ref needItems, ref hasItems, null, allCardIds);
			} else {
				us.GenCardItemStack(ref needItems, ref hasItems, cardData.recipe.matIds, allCardIds);
				for (int i = 0, max = cardData.recipe.matIds.Count; i < max; ++i) {
					if (!us.SubtractFromCardItemStack(ref needItems, ref hasItems, cardData.recipe.matIds[i], cardData.recipe.matNums[i])) {
						evoable = false;
					}
				}
			}
		}
		bool indcNoMoreSlot = filter.indicateNoMoreSlot && (!(cardData.nbAddonSlot > cardData.addon.Count));
		bool greyHasNoAddonAttached = filter.greyHasNoAddonAttached && 0 == cardData.addon.Count;

		List<CardDetail.UnselectableReason> reason = new List<CardDetail.UnselectableReason>();
        dObj.mShowIndicator = CardDetail.ShowIndicator.None;
        // Equipped in the current set takes precedence. Otherwise a card equipped elsewhere
        // becomes EquipedByOthers when its id is in allCardsButCurrentActor, and EquipedInOtherSet
        // if not.
        if (greyIsEquiped) {
			reason.Add(CardDetail.UnselectableReason.IsEquiped);
		} else if (greyIsEqByOther) {
			bool equippedByOtherActor = false;
			for (int i = 0, imax = allCardsButCurrentActor.Count; i < imax; ++i) {
				if (allCardsButCurrentActor[i] == dObj.mCardData.id) {
					equippedByOtherActor = true;
					break;
				}
			}
			if (equippedByOtherActor) {
				reason.Add(CardDetail.UnselectableReason.EquipedByOthers);
			} else {
				reason.Add(CardDetail.UnselectableReason.EquipedInOtherSet);
			}
		}
		if (greyIsLocked) {
			reason.Add(CardDetail.UnselectableReason.IsLocked);
		}

		if (greyLvMaxout) {
			// A max-level card that can still limit break gets no MaxLv reason. It gets the
			// MaxLvButLimitBreakable indicator instead, which the priority chain below may
			// replace.
			if (cardData.limitbreak<cardData.limitbreakMax) {
				dObj.mShowIndicator = CardDetail.ShowIndicator.MaxLvButLimitBreakable;
			}else {
				reason.Add(CardDetail.UnselectableReason.MaxLv);
			}
		}
		if (greyEvoMaxout) {
			reason.Add(CardDetail.UnselectableReason.NotEvolvable);
		}
		if (greyHasNoAddonAttached) {
			reason.Add(CardDetail.UnselectableReason.NoAddOnAttached);
		}

		if (0 == reason.Count) {
			dObj.mUnselectableReason = null;
		} else {
			dObj.mUnselectableReason = reason.ToArray();
		}

		// Indicator priority is limit-break material, then missing evolution materials, then no
		// free slot; any of them overrides MaxLvButLimitBreakable.
		if (indcLimitBreakMat) {
			dObj.mShowIndicator = CardDetail.ShowIndicator.LimitBreakable;
		} else if (!evoable) {
			dObj.mShowIndicator = CardDetail.ShowIndicator.NoMatToEvo;
		} else if (indcNoMoreSlot) {
			dObj.mShowIndicator = CardDetail.ShowIndicator.HasNoSlots;
		}
    }
#endregion

	/// <summary>
	/// Base card from the current filter, read by ExpRareStoneInfo.UpdateInfo when computing
	/// experience.
	/// </summary>
	private static CardData mBaseCard = null;

// 経験値とレア度表示
    private static bool mShowExpRStone = false;

// animation
    private static float mSubInfoAlpha = 1f;
    /// <summary>
    /// Eased value that drives mSubInfoAlpha. PopulateCardList retargets it, and
    /// UpdateCardsWhileScrolling steps it each call.
    /// </summary>
    private static CustomEase.EaseVal mSubInfoAlphaEv = new CustomEase.EaseVal(1f);
}
