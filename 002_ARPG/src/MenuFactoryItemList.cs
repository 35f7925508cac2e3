/*
 * Shows a sliding list of factory items for the type set through `type`. SetBegin slides the list
 * in from x 1000 to 174 over 0.5 s, registers its keyboard/gamepad view and rebuilds the rows from
 * UserStatus. SetEnd slides it back out, and Update moves the transform each frame and disables it
 * at the hide position. Each unlocked row records its item index as the selection, while a row
 * above the facility level calls mGoToFactoryGradeCb.
 */
using UnityEngine;

public class MenuFactoryItemList : MonoBhvEx
{
    public GameObject m_itemPrefab;

    /// <summary>
    /// 100 marks "type not set", and SetData refuses to build rows while it holds that value.
    /// </summary>
    private int m_type = 100;
    private Transform m_trItemListRoot;
    private UIScrollView m_trItemListRootScrollView;
    private System.Collections.Generic.List<GameObject> m_goItems;

	private CustomEase.EaseVal mPosXEv;
	
	private readonly float mHideX = 1000f;
	private readonly float mShowX = 174f;

    public MenuCommonTutorial m_tutorial;

    /// <summary>
    /// -1 means nothing is selected; SetBegin resets it to this value.
    /// </summary>
    private int m_selectedItemId = -1;

    /// <summary>
    /// Row n sits at y = 0 + (-145 × n), so the third created row (n = 2) is at -290.
    /// </summary>
    private float ITEM_POS_OFS = 0;
    private float ITEM_POS_SPAN = -145;
    public int type
    {
        set
        {
            m_type = value;
        }
    }
	public int selectedItemId
	{
		get
		{
			return m_selectedItemId;
		}
		set
		{
			m_selectedItemId = value;
		}
	}
    protected override void OnInit()
    {
        m_trItemListRoot = base.transform.BrutalFind("ItemList");
        m_trItemListRootScrollView = m_trItemListRoot.GetComponent<UIScrollView>();
		// Starts at the hidden x so that the first SetBegin slides the list in.
		mPosXEv = new CustomEase.EaseVal(mHideX);
		Vector3 pos = base.transform.localPosition;
		pos.x = mPosXEv.Get();
		base.transform.localPosition = pos;
		
		gameObject.SetActive(false);
    }
    protected override void LateInit()
    {
        if (m_itemPrefab == null)
        {
            Dorbetor.Log.e("Item prefab is not setting.");
        }
        // Removes the template row in the scene so that only instantiated rows remain under
        // ItemList.
        Destroy(m_trItemListRoot.BrutalFind("FactoryItemFrame").gameObject);
    }
    private void SetData()
    {
        if (m_type == 100)
        {
            Dorbetor.Log.e("Factory type is not setting.");
            return;
        }

        UserStatus us = Singleton<UserStatus>.GetInstance();
        // Old rows are taken out of the gamepad view and destroyed before the list is rebuilt.
        if (m_goItems != null)
        {
            for (int i = 0; i < m_goItems.Count; ++i)
            {
                GameObject goItem = m_goItems[i];
                KeyboardGamepad.RemoveCollider(KeyboardGamepad.ViewIds.FACTORY_LIST_START, goItem.collider);
                Destroy(goItem);
            }
            m_goItems.Clear();
        }
        m_goItems = new System.Collections.Generic.List<GameObject>();
        // 品目の数
        int itemCnt = us.gameFactoryItems[m_type].Count;
        // Both arrays are sized to every item of the type and indexed by item index, so entries
        // for skipped items stay null.
        m_icons = new UITexture[itemCnt];
        m_iconCallBacks = new TextureAssetCallBack[itemCnt];

        int factoryLv = us.playerFactories[m_type].lv;
        // Counts only the rows actually created, so skipped items leave no gaps in the layout.
        int itemTblPtr = 0;

        for (int i = 0; i < itemCnt; ++i)
        {
            AddItem(us, i, factoryLv, ref itemTblPtr);
        }
        // フォーカス合わせ
        SetFocus();
    }
    
    private void AddItem(UserStatus us, int _num, int factoryLv, ref int posIdx)
    {
        if (m_itemPrefab == null)
        {
            Dorbetor.Log.e("Card Prefab is not assigned.");
        }

        GameData.FactoryItem item = us.gameFactoryItems[m_type][_num];

        // 品目工房Lv到達
        if (factoryLv < item.unlockLv)
        {
            return;
        }
		if(item.closeLv <= factoryLv)
		{
			return;
		}

        GameObject tGameObj = (GameObject)Instantiate(m_itemPrefab);
        tGameObj.transform.parent = m_trItemListRoot;
        tGameObj.transform.localScale = new Vector3(1, 1, 1);
        // アイテム配置位置
        float fPosY = ITEM_POS_OFS + ITEM_POS_SPAN * posIdx;
        tGameObj.transform.localPosition = new Vector3(0, fPosY, 0);
		posIdx++; // アイテム配置位置用indexなのでここで++する

        KeyboardGamepad.AddCollider(KeyboardGamepad.ViewIds.FACTORY_LIST_START, tGameObj.collider, false);

        m_goItems.Add(tGameObj);
        UILabel lbl;
        // 品目
        lbl = tGameObj.transform.Find("ItemInfo/Name").GetSafeComponent<UILabel>();
        lbl.text = item.name;
        // 数量
        lbl = tGameObj.transform.Find("ItemInfo/Num").GetSafeComponent<UILabel>();
        lbl.text = "x" + item.num;
        // 説明
        lbl = tGameObj.transform.Find("ItemDescription/Text").GetSafeComponent<UILabel>();
        lbl.text = item.info == null ? null : item.info.Replace("[br]", "\n");

        GameObject goAccessDeniedImg = tGameObj.transform.Find("AccessDeniedBg").gameObject;

        // buildLv is a separate threshold: below it the row is shown locked, a click goes to the
        // upgrade callback, and the label gives the required level.
        if (item.buildLv <= factoryLv)
        {
            goAccessDeniedImg.SetActive(false);
            EventListener.Get(tGameObj).mOnClickObj = ItemClicked;
            // mObj carries the item index, which ItemClicked receives as idx.
            EventListener.Get(tGameObj).mObj = _num;
        }
        else 
        {
            EventListener.Get(tGameObj).mOnClick = this.GoUpgrade; 
            // アクセス拒否画像
            goAccessDeniedImg.SetActive(true);
            UILabel goAccessDeniedLabel = goAccessDeniedImg.transform.Find("AccessDeniedFrame/Text").GetSafeComponent<UILabel>();
            goAccessDeniedLabel.text = "施設Lv." + item.buildLv + "で生産可能";
        }

        m_icons[_num] = tGameObj.transform.SafeFind("IconS").GetSafeComponent<UITexture>();
        
        EventListener.Get(m_icons[_num].gameObject).mStdId = us.gameFactoryItems[m_type][_num].stdId;
        m_iconCallBacks[_num] = new TextureAssetCallBack(ref m_icons[_num], string.Empty, us.gameFactoryItems[m_type][_num].fileIcon, null, false);
   }
    
    private void ItemClicked(GameObject go, object idx)
    {
        m_selectedItemId = (int)idx;
    }
	
	public RequestManager.RequestCb mGoToFactoryGradeCb;
	
	private void GoUpgrade(GameObject go)
	{
		mGoToFactoryGradeCb();
	}
    public void SetBegin()
    {
		// Ignored when the list is already shown or already sliding in.
		if(mPosXEv.GetTo() == mShowX)
			return;
		
		SecureInit();
		
		gameObject.SetActive(true);
		KeyboardGamepad.ViewIds id = KeyboardGamepad.ViewIds.FACTORY_LIST_START;
		// The first opening creates the view with the banner button and the return button as extra
		// colliders; later openings restart it.
		if(!KeyboardGamepad.ViewExist(id))
		{
			KeyboardGamepad.StartAView(id, new Collider[]
            { 
				base.transform.parent.BrutalFind("MenuFactoryBanner/BtnFrame").collider, 
                                                   GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn").collider,
			}, true);
		}
		else
		{
			KeyboardGamepad.RestartExistView(id);
		}

        m_selectedItemId = -1;
        SetData();
		SetBeginAnim();
    }
	
	private void SetBeginAnim()
	{
		mMachineState = MonoBhvEx.MachineState.Activating;
		mPosXEv.To(mShowX, 0.5f);
		m_trItemListRootScrollView.ResetPositionHack();
	}
	
	public void SetEnd()
	{
		// Does nothing when the list is inactive or already sliding out.
		if(!gameObject.activeSelf || mPosXEv.GetTo() == mHideX)
			return;
		
		KeyboardGamepad.DisableTillNextView();
		
		SetEndAnim();
	}
	
	private void SetEndAnim()
	{
		mMachineState = MonoBhvEx.MachineState.Deactivating;
		mPosXEv.To(mHideX, 0.5f);
	}
	
	private void Update()
	{
		// When Step returns true, the x position is applied. Reaching exactly the show or hide x
		// sets the state, and the hide x also disables the object.
		if(mPosXEv.Step())
		{
			Vector3 pos = base.transform.localPosition;
			pos.x = mPosXEv.Get();
			base.transform.localPosition = pos;
			
			if(pos.x == mShowX)
			{
				mMachineState = MonoBhvEx.MachineState.Activated;
			}
			else if(pos.x == mHideX)
			{
				mMachineState = MonoBhvEx.MachineState.Deactivated;
				EventSetActiveFalse();
			}
		}
	}
	
	public void EventSetActiveFalse()
	{
		Dorbetor.Log.i(name + ": Set Active false.");
		
		gameObject.SetActive(false);
	}

    /// <summary>
    /// Only for the pharmacy-item tutorial focus with type 0, or the magic-item focus with type 1.
    /// A cursor is shown on each row whose lock image is inactive.
    /// </summary>
    public void SetFocus()
    {
        bool b_setTutorial = false;
        if (m_tutorial.tutorial != null)
        {
            if ((m_tutorial.tutorial.focus == GameData.SEQ_TUTORIAL_FOCUS.FCT_PHARMACY_ITEM && m_type == 0)
                || (m_tutorial.tutorial.focus == GameData.SEQ_TUTORIAL_FOCUS.FCT_MAGIC_ITEM && m_type == 1))
            {
                b_setTutorial = true;
            }
        }
        if (b_setTutorial == false) { return; }
        if (m_goItems == null) { return; }
        for(int i = 0; i < m_goItems.Count; ++i){
            var locks = m_goItems[i].transform.SafeFind("AccessDeniedBg").gameObject;
            var tutorial = m_goItems[i].transform.SafeFind("TutorialCursor(FctItem)").gameObject;

            if(tutorial != null && !locks.activeSelf)
                tutorial.SetActive(true);
        }
    }

    private UITexture[] m_icons;
    private TextureAssetCallBack[] m_iconCallBacks;
}
