/*
 * Panel for a facility upgrade that slides up from y -700 to -63. It lists the required materials,
 * with a red count and a shortage mark for each one the player lacks, and a horizontal row of
 * benefit items tagged as new, speed-up or cost-down. LateInit turns the template children in the
 * scene into hidden prefabs; callers then set Recipe and pass the benefit lists through
 * ConstructBenefitList before activation. OnActivate rebuilds the material list from the recipe,
 * lays out both rows in SetProcessInfo, registers gamepad navigation and starts the slide. Update
 * steps the easing and records when the panel is fully shown or fully hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuFirmExpandingFrame : MonoBhvEx
{
    /// <summary>
    /// Template for one material slot; it stays as a hidden child of the requirement wrapper and is
    /// cloned once per material.
    /// </summary>
    public GameObject m_matPrefab;

    private UILabel mHeading1Lbl;
    private UILabel mHeading2Lbl;
    private GameObject mExpandingRequireTimeObj;
    private UILabel mExpandingRequireTimeText;

    private GameData.RecipeData m_recipe;
    public GameData.RecipeData Recipe
    {
        get { return this.m_recipe; }
        set { 
            this.m_recipe = value;
            this.SetRefresh();
        }
    }

    private UILabel mMoneyAtHandValueLabel;
    private UILabel mProductionPriceValueLabel;

    private Transform mRequirementWrapper;

    private UILabel mLvFromLbl;
    private UILabel mLvToLbl;

    /// <summary>
    /// Local y of the hidden and shown panel; Update compares against these exact values to switch
    /// the machine state.
    /// </summary>
    private readonly float mHideY = -700f;
    private readonly float mShowY = -63f;
    private readonly Vector3 MAT_POS_OFS = new Vector3(-248, -2.0f, 0);
    private readonly Vector3 MAT_POS_SPAN = new Vector3(100, 0, 0);
    private readonly int MATERIAL_MAX = 5;
    private readonly Vector3[] MAT_POSES = { new Vector3(0,0, 0), new Vector3(0,0, 0), new Vector3(0,0, 0) ,  new Vector3(0,0, 0), new Vector3(0,0, 0) };

    private List<MatInfo> m_matList;
    /// <summary>
    /// Per-material row data: the id, the held count (poss and total are both read from ItemNum),
    /// the amount the recipe uses summed over duplicate ids, the icon name, and the spawned icon
    /// texture with its loader.
    /// </summary>
    private class MatInfo 
    {
        public int id;
        public int poss;
        public int use;
        public int total;
        public string iconName;
        public UITexture texIcon;
        public TextureAssetCallBack callBack;

        public MatInfo()
        {
            this.id = 0;
            this.poss = 0;
            this.use = 0;
            this.total = 0;
            this.iconName = null;
            this.texIcon = null;
            this.callBack = null;
        }
    }

    /// <summary>
    /// Selects which badge prefab GenBefefit attaches to a benefit item.
    /// </summary>
    private enum ItemType
    {
        New,
        SpdUp,
        CostDown,
    }

    /// <summary>
    /// Eased local y of the panel; Update writes it to the transform whenever Step returns true.
    /// </summary>
    private CustomEase.EaseVal mPosYEv;

    private GameObject mNewPrefab;
    private GameObject mSpdUpPrefab;
    private GameObject mCostDownPrefab;
    private GameObject mBenefitItemPrefab;
    private Transform mBenefitTran;
    private UIScrollView mBenefitScrollView;
    private GameObject mArrowLeft;
    private GameObject mArrowRight;

    private Vector3 mPrefabScale;

    private List<GameData.FactoryItem> mNewItems;
    private List<GameData.FactoryItem> mCostDownItems;
    private List<GameData.FactoryItem> mSpdUpItems;

    /// <summary>
    /// Set by SetProcessInfo when at least one material fails the stock check; read through
    /// GetIsShortMat.
    /// </summary>
    private bool mIsShortMat;

    // ==========================================================================
    protected override void OnInit()
    {
        // OnInit finds the level labels and starts the panel hidden; the remaining lookups wait
        // for LateInit.
        mLvFromLbl = base.transform.Find("LvFrom/Lbl").GetComponent<UILabel>();
        mLvToLbl = base.transform.Find("LvTo/Lbl").GetComponent<UILabel>();
        base.gameObject.SetActive(false);
    }

    protected override void LateInit()
    {
        if (this.mExpandingRequireTimeObj == null)
        {
            this.mExpandingRequireTimeObj = base.transform.Find("ExpandingRequireTime").gameObject;
            this.mExpandingRequireTimeText = this.mExpandingRequireTimeObj.transform.Find("Text").GetComponent<UILabel>();
        }
        if (this.m_matPrefab == null)
        {
            Dorbetor.Log.e("Mat Prefab is not assigned.");
        }
        // Clones keep the template's scale, because AddMat reapplies it after reparenting.
        mPrefabScale = m_matPrefab.transform.localScale;
        mBenefitTran = base.transform.Find("BenefitWrapper/List");
        mBenefitScrollView = mBenefitTran.GetComponent<UIScrollView>();

        // The four benefit templates under the list are cloned into an inactive container and the
        // originals destroyed, so they serve as prefabs without staying in the list that
        // SetProcessInfo clears and refills.
        Transform tmpTran = new GameObject("tmpContainer").transform;
        tmpTran.parent = transform;

        GameObject goTmp;
        goTmp = mBenefitTran.Find("CostDown").gameObject;
        this.mCostDownPrefab = (GameObject)Object.Instantiate(goTmp);
        this.mCostDownPrefab.transform.parent = tmpTran;
        Object.Destroy(goTmp);
        goTmp = mBenefitTran.Find("SpeedUp").gameObject;
        this.mSpdUpPrefab = (GameObject)Object.Instantiate(goTmp);
        this.mSpdUpPrefab.transform.parent = tmpTran;
        Object.Destroy(goTmp);
        goTmp = mBenefitTran.Find("New").gameObject;
        this.mNewPrefab = (GameObject)Object.Instantiate(goTmp);
        this.mNewPrefab.transform.parent = tmpTran;
        Object.Destroy(goTmp);
        goTmp = mBenefitTran.Find("Item").gameObject;
        this.mBenefitItemPrefab = (GameObject)Object.Instantiate(goTmp);
        this.mBenefitItemPrefab.transform.parent = tmpTran;
        Object.Destroy(goTmp);

        tmpTran.gameObject.SetActive(false);

        if (this.mHeading1Lbl == null)
        {
            this.mHeading1Lbl = base.transform.Find("Header1/Text").GetComponent<UILabel>();
        }
        if (this.mHeading2Lbl == null)
        {
            this.mHeading2Lbl = base.transform.Find("Header2/Text").GetComponent<UILabel>();
        }

        mArrowLeft = base.transform.Find("BenefitWrapper/ArrowLeft").gameObject;
        mArrowRight = base.transform.Find("BenefitWrapper/ArrowRight").gameObject;

        this.mMoneyAtHandValueLabel = base.transform.Find("MoneyAtHand/Value").GetSafeComponent<UILabel>();
        this.mProductionPriceValueLabel = base.transform.Find("ProductionPrice/Value").GetSafeComponent<UILabel>();

        this.mRequirementWrapper = base.transform.Find("RequirementWrapper");
        // Only the material template survives, hidden; any other child left in the wrapper is
        // destroyed.
        for (int i = 0, ie = this.mRequirementWrapper.childCount ; i < ie ; ++i)
        {
            GameObject tmpObj = this.mRequirementWrapper.GetChild(i).gameObject;
            if (tmpObj == this.m_matPrefab)
            {
                tmpObj.SetActive(false);
            }
            else
            {
                Destroy(tmpObj);
            }
        }

        //hide position
        base.transform.localPosition = new Vector3(-147, mHideY, 0);

        this.m_matList = new List<MatInfo>();

        this.mPosYEv = new CustomEase.EaseVal(this.mHideY);
        Vector3 tmpPos = base.transform.localPosition;
        tmpPos.y = mHideY;
        base.transform.localPosition = tmpPos;
    }

    // ==========================================================================
    private void SetRefresh()
    {
    }

    // ==========================================================================
    private void Update()
    {
        // Step returning true means the eased value moved; reaching exactly mShowY marks the panel
        // activated, and reaching mHideY marks it deactivated and hides the object.
        if (this.mPosYEv.Step())
        {
            Vector3 tmpPos = base.transform.localPosition;
            tmpPos.y = this.mPosYEv.Get();
            base.transform.localPosition = tmpPos;
            if (tmpPos.y == this.mShowY)
            {
                this.mMachineState = MachineState.Activated;
            }
            else if (tmpPos.y == this.mHideY)
            {
                this.mMachineState = MachineState.Deactivated;
                this.EventSetActiveFalse();
            }
        }
    }

    public void SetHeading1(string label)
    {
        this.mHeading1Lbl.text = label;
    }
    public void SetHeading2(string label)
    {
        this.mHeading2Lbl.text = label;
    }

    /// <summary>
    /// Shows the current level and the next one; for example, 3 gives Lv.3 and Lv.4.
    /// </summary>
    public void SetUpgradeLv(int lv)
    {
        this.mLvFromLbl.text = "施設Lv." + lv;
        this.mLvToLbl.text = "施設Lv." + (lv + 1);
    }

    public void SetMoneyAtHand(int val)
    {
        this.mMoneyAtHandValueLabel.text = val.ToString();
    }

    public void SetProductionCost(int val)
    {
        this.mProductionPriceValueLabel.text = val.ToString();
    }

    // ==========================================================================
    public void ConstructBenefitList(List<GameData.FactoryItem> newItems,
        List<GameData.FactoryItem> costDownItems, List<GameData.FactoryItem> spdUpItems)
    {
        // Only stores the lists; the next SetProcessInfo reads them and then clears them, so they
        // must be supplied again before each activation.
        mNewItems = newItems;
        mCostDownItems = costDownItems;
        mSpdUpItems = spdUpItems;
    }

    public bool GetIsShortMat()
    {
        return mIsShortMat;
    }

    // ==========================================================================
    private void SetProcessInfo()
    {
        // Resets the benefit list to its unscrolled position and clip offset before it is rebuilt.
        mBenefitTran.localPosition = new Vector3(0, -19.6f, 0);
        UIPanel scrollPanel = mBenefitTran.GetComponent<UIPanel>();
        scrollPanel.clipOffset = Vector2.zero;

        this.mRequirementWrapper = base.transform.Find("RequirementWrapper");
        // Clears the slots from the previous activation, keeping only the template.
        for (int i = 0, ie = this.mRequirementWrapper.childCount ; i < ie ; ++i)
        {
            GameObject tmpObj = this.mRequirementWrapper.GetChild(i).gameObject;
            if (tmpObj != this.m_matPrefab)
            {
                Destroy(tmpObj);
            }
        }
            
        // refer m_matList
        UserStatus us = Singleton<UserStatus>.GetInstance();
        Dictionary<int, int> lackItemMap = null;
        Dictionary<int, int> useItemMap = null;
        // Builds stack maps for all material ids, then checks each material's use amount against
        // them in list order; a false result marks that slot as short.
        List<int> matIds = new List<int>();
        for (int i = 0, ie = m_matList.Count ; i < ie ; ++i)
        {
            matIds.Add(m_matList[i].id);
        }
        us.GenCardItemStack(ref lackItemMap, ref useItemMap, matIds, null);
        this.mIsShortMat = false;

        for (int i = 0, ie = m_matList.Count ; i < ie ; ++i)
        {
            if (!us.SubtractFromCardItemStack(ref lackItemMap, ref useItemMap, this.m_matList[i].id, this.m_matList[i].use))
            {
                this.AddMat(i, false);
                this.mIsShortMat = true;
            }
            else
            {
                this.AddMat(i, true);
            }
        }
        
        #region 効能関連
        // All old benefit items are destroyed, and the new items are laid out 172 units apart
        // starting from -(n-1)*86, which centres the row on x 0: with three items they land at
        // -172, 0 and 172.
        int benefitNum = mNewItems.Count + mCostDownItems.Count + mSpdUpItems.Count;
        for (int i = 0, ie = mBenefitTran.childCount ; i < ie ; ++i)
        {
            Destroy(mBenefitTran.GetChild(i).gameObject);
        }
        float sefSX = -1 * (benefitNum-1) * 86;
        float sx = sefSX;

        // New items come first, then cost-down, then speed-up, each advancing sx.
        for (int i = 0, ie = mNewItems.Count ; i < ie ; ++i)
        {
            this.GenBefefit(ref sx, mNewItems[i], ItemType.New);
        }
        for (int i = 0, ie = mCostDownItems.Count ; i < ie ; ++i)
        {
            this.GenBefefit(ref sx, mCostDownItems[i], ItemType.CostDown);
        }
        for (int i = 0, ie = mSpdUpItems.Count ; i < ie ; ++i)
        {
            this.GenBefefit(ref sx, mSpdUpItems[i], ItemType.SpdUp);
        }

        mNewItems = null;
        mCostDownItems = null;
        mSpdUpItems = null;
        #endregion

        // Recipe must be set before activation; its createTime fills the time label.
        this.mExpandingRequireTimeText.text = m_recipe.createTime.ToString();

        // With more than four items, after the loop sx equals the start plus 172n, so x is 172n +
        // 154 and centerX is always 86. hatena is 86 minus half of x's excess over the panel
        // width. The list moves to -hatena while the clip offset moves to +hatena. The arrows show
        // only in this case.
        if(4 < benefitNum)
        {
            float x = sx-sefSX+154;
            float hoge = (x-scrollPanel.width);
            float centerX = (sx+sefSX)/2;
            float hatena = centerX-hoge/2;
            mBenefitTran.localPosition = new Vector3(-1*hatena, -19.6f, 0);
            scrollPanel.clipOffset = new Vector2(hatena, 0);
            mArrowLeft.SetActive(true);
            mArrowRight.SetActive(true);
        }else{
            mArrowLeft.SetActive(false);
            mArrowRight.SetActive(false);
        }
    }

    /// <summary>
    /// Creates the benefit item image at sx and attaches the badge for the item type as its child
    /// at (5, 110).
    /// </summary>
    private void GenBefefit(ref float sx, GameData.FactoryItem fi, ItemType itemType)
    {
        GameObject tmpGo = null;
        if (itemType == ItemType.New)
        {
            tmpGo = (GameObject)Object.Instantiate(mNewPrefab);
        }
        else if (itemType == ItemType.SpdUp)
        {
            tmpGo = (GameObject)Object.Instantiate(mSpdUpPrefab);
        }
        else if (itemType == ItemType.CostDown)
        {
            tmpGo = (GameObject)Object.Instantiate(mCostDownPrefab);
        }
        Transform genT = tmpGo.transform;

        Transform target = this.GenBefefitItemImage(ref sx, fi);
        genT.parent = target;
        genT.localScale = Vector3.one;
        genT.localPosition = new Vector3(5, 110, 0);
    }

    private Transform GenBefefitItemImage(ref float sx, GameData.FactoryItem fi)
    {
        GameObject prefab = (GameObject)Object.Instantiate(mBenefitItemPrefab);
        Transform genT = prefab.transform;
        genT.parent = mBenefitTran;
        genT.localScale = Vector3.one;
        genT.localPosition = new Vector3(sx, -10, 0);
        // Subtracting -172 advances sx by 172 for the next item.
        sx -= -172;

        UITexture tex = prefab.GetComponent<UITexture>();
        {
            // The stdId stored on the EventListener identifies which item this image stands for.
            var li = EventListener.Get(tex.gameObject);
            li.mStdId = fi.stdId;
        }
        new TextureAssetCallBack(ref tex, string.Empty, "Card/" + fi.fileIconM + ".png", null);

        // The count badge is shown only for a positive num; otherwise the template's state is
        // kept.
        if (0 < fi.num)
        {
            genT.Find("Num").gameObject.SetActive(true);
            genT.Find("Num/Text").GetComponent<UILabel>().text = fi.num.ToString();
        }

        return genT;
    }

    private void AddMat(int _num,bool hasEnough)
    {
        // Slots sit 110 units apart starting from x -220: index 2 lands at 0, and index 4 at 220.
        Vector3 pos = new Vector3(-220 + 110 * _num, 12, 0.0f);
        GameObject prefab = (GameObject)Object.Instantiate(this.m_matPrefab);
        prefab.SetActive(true);

        Transform genT = prefab.transform;
        genT.parent = this.mRequirementWrapper;
        genT.localPosition = pos;
        genT.localScale = mPrefabScale;

        MatInfo matInfo = this.m_matList[_num];
        prefab.name = "MenuMatTarget" + _num;
        {
            var li = EventListener.Get(prefab);
            li.mStdId = matInfo.id;
        }

        Transform numT = genT.FindChild("MatNum");
        // The quantity badge appears only when more than one is needed.
        if (1 < matInfo.use)
        {
            UILabel numLabel = numT.transform.Find("Text").GetComponent<UILabel>();
            numLabel.text = matInfo.use.ToString();
            ((Component)numT).gameObject.SetActive(true);
        }
        else
        {
            ((Component)numT).gameObject.SetActive(false);
        }

        // When total is below use, the held count shows in red NGUI markup; for example, 2 held of
        // 5 gives [ff0000]2[-]/5.
        if (matInfo.total < matInfo.use)
        {
            // accumulated < required.
            genT.FindChild("Label").GetComponent<UILabel>().text = "[ff0000]" + matInfo.total + "[-]/" + matInfo.use;
        }
        else
        {
            // accumulated >= required.
            genT.FindChild("Label").GetComponent<UILabel>().text = "" + matInfo.total + "/" + matInfo.use;
        }

        matInfo.texIcon = prefab.GetComponent<UITexture>();
        matInfo.callBack = new TextureAssetCallBack(ref matInfo.texIcon, string.Empty, "Card/" + matInfo.iconName + ".png", null);
        // The colour and the shortage indicator follow the stock check from SetProcessInfo, not
        // the total/use comparison above.
        matInfo.texIcon.color = (hasEnough) ? ArpgExtensions.mColorWhite : ArpgExtensions.mColorDarkGray;
        GameObject notEnuffInd = genT.Find("NotEnuffIndication").gameObject;
        notEnuffInd.SetActive(!hasEnough);
    }

    private void DestroyAllMat()
    {
        if (this.m_matList == null) { return; }

        for (int i = 0; i < this.m_matList.Count; ++i)
        {
            // texIcon is the UITexture on the spawned slot, so destroying its object removes the
            // whole slot.
            Object.Destroy(this.m_matList[i].texIcon.gameObject);
        }
        this.m_matList.Clear();
    }
    
    private void CheckMatInfo()
    {
        // Walks the recipe's matIds together with the matNums at the same index; a repeated id
        // adds its amount to the existing entry instead of adding a row, so materials stay in
        // first-seen order.
        for (int i = 0; i < this.m_recipe.matIds.Count; ++i)
        {
            bool isFind = false;
            for (int j = 0, je = m_matList.Count; j < je; ++j)
			{
                if (this.m_matList[j].id == this.m_recipe.matIds[i])
                {
                    isFind = true;
                    this.m_matList[j].use += this.m_recipe.matNums[i];
                    break;
                }
			}
            
            if (!isFind)
            {
                UserStatus us = Singleton<UserStatus>.GetInstance();

                MatInfo tmpMatInfo = new MatInfo();
                tmpMatInfo.id = m_recipe.matIds[i];
                tmpMatInfo.poss = Singleton<UserStatus>.GetInstance().ItemNum(m_recipe.matIds[i]);
                tmpMatInfo.use = m_recipe.matNums[i];
                tmpMatInfo.total = us.ItemNum(m_recipe.matIds[i]);
                tmpMatInfo.iconName = "card_s_" + m_recipe.matIds[i];
                this.m_matList.Add(tmpMatInfo);
            }
        }
    }

    // ==========================================================================
    protected override void OnActivate(bool immediate = false)
    {
        // The gamepad view for this panel is created once with the confirm, cancel and menu return
        // button colliders, and restarted on later activations.
        KeyboardGamepad.ViewIds expandStart = KeyboardGamepad.ViewIds.FACTORY_EXPANDING_START;

        if (!KeyboardGamepad.ViewExist(expandStart))
        {
            KeyboardGamepad.StartAView(expandStart, new Collider[] {
                transform.BrutalFind("ConfirmBtn").collider,
                transform.BrutalFind("CancelBtn").collider,
                GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn").collider
            }, true);
        }
        else
        {
            KeyboardGamepad.RestartExistView(expandStart);
        }

        // Order matters: the old slots are destroyed and the list cleared before CheckMatInfo
        // rebuilds it, and SetProcessInfo needs both the rebuilt list and the benefit lists.
        this.DestroyAllMat();
        this.CheckMatInfo();

        this.SetProcessInfo();
        // With immediate, the panel snaps to the shown y and state; otherwise it eases there over
        // 0.5 s and Update sets Activated on arrival.
        if (immediate)
        {
            this.mMachineState = MachineState.Activated;
            this.mPosYEv.Init(this.mShowY);
            Vector3 tmpPos = base.transform.localPosition;
            tmpPos.y = this.mPosYEv.Get();
            base.transform.localPosition = tmpPos;
        }
        else
        {
            this.mMachineState = MachineState.Activating;
            this.mPosYEv.To(this.mShowY, 0.5f);
        }
        base.gameObject.SetActive(true);
    }

    protected override void OnDeactivate(bool immediate = false)
    {
        // Gamepad input is disabled only when the panel was showing or on its way in.
        if (this.mMachineState == MachineState.Activating ||
            this.mMachineState == MachineState.Activated)
        {
            KeyboardGamepad.DisableTillNextView();
        }

        // With immediate, the panel hides at once; otherwise Update deactivates the object when
        // the eased y reaches mHideY.
        if (immediate)
        {
            this.mMachineState = MachineState.Deactivated;
            this.mPosYEv.Init(this.mHideY);
            Vector3 tmpPos = base.transform.localPosition;
            tmpPos.y = this.mPosYEv.Get();
            base.transform.localPosition = tmpPos;

            this.EventSetActiveFalse();
        }
        else
        {
            this.mMachineState = MachineState.Deactivating;
            this.mPosYEv.To(this.mHideY, 0.5f);
        }
    }
    private void EventSetActiveFalse()
    {
        Dorbetor.Log.d(base.name + ": Set Active false.");
        this.m_isDecide = false;
        base.gameObject.SetActive(false);
    }
}
