/*
 * Equipment card picker shown from MenuEquipMain. Start finds the card list objects, sizes the
 * scroll panel's clip width to the camera viewport, creates reusable card views through
 * CardObjHolder and builds the list; OnEnable builds it again on later openings. InitCardList
 * builds the card detail cache from the user's card stock on the first run or after ResetList, and
 * otherwise only refreshes the equip markers. It then picks sort and type filters from the current
 * sort category, and FilterNPopulateCardList sorts and shows the cards. SelectCard checks gender,
 * cost and other limits before asking MenuEquipMain to equip or to return. SetEndAnim plays the
 * close tweens, and when the fade ends EventSetActiveFalse hides the window and restarts the main
 * view.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipSelArmsCard : MenuBase
{
    //呼び出し元MenuEquipMain
    public MenuEquipMain m_EquipMain;

    //UI描画されているCamera
    public Camera m_camera;

    /// <summary>
    /// Template that CardObjHolder.DupCards copies in Start to make the card views in mVObjs.
    /// </summary>
    [SerializeField]
    public GameObject m_cardPrefab;
    private GameObject mCardListObj;
    private GameObject mCardListPosObj;
    private GameObject mGuardMaskObj;
    private GameObject mSortFrameObj;

	/// <summary>
	/// Static, so every instance shares it; SetMaskType sets it, and SelectCard passes it to
	/// RemoveEqCardData for the remove-equipment entry.
	/// </summary>
	static private CardData.TYPE mMask;

    private TweenPosition mCardListAnim;
    private TweenPosition mSortFrameAnim;
    private TweenAlpha mGuardMaskAnim;
    public UITweener [] ActiveTweeners;

	//デコレーション装備カードデータセット
	private List<CardData> m_baseCardsData = new List<CardData>();

	//基本信頼度：仲間
	private CardObjHolder[] mVObjs;
	/// <summary>
	/// mDObjs holds a detail for each cached card. mFilteredDObjs is passed to PopulateCardList and
	/// read by Update, SelectCard and LockUnLockUpdate.
	/// </summary>
	private List<CardDetail> mDObjs = new List<CardDetail>();
    /// <summary>
    /// scrollview 絞り込みの後。
    /// </summary>
    private List<CardDetail> mFilteredDObjs = new List<CardDetail>();
    /** 依存性がなくなっています。必要になるまで
     * 外部でResetListをコールしてもらいます。
     * 必要になったタイミングで常駐させることもできますが、
     * 通信料は変化しないので、不毛だ
     */
	private UIPanel mScrollPanel;
    private UIScrollView mUiScrollView;
	private bool mIsInitialized;
	/// <summary>
	/// ResetList makes the next InitCardList rebuild the cache from card stock;
	/// InitAndResetSelection does the same and also clears the static
	/// CardObjHolder.mDontResetSelection.
	/// </summary>
	public void ResetList() { mIsInitialized = false; }
    public void InitAndResetSelection() { mIsInitialized = CardObjHolder.mDontResetSelection = false; }

    void OnEnable()
    {
        // On the first activation OnEnable runs before Start, while mCardListObj is still null, so
        // the first build is left to Start.
        if (mCardListObj == null)
        {
            return;
        }

        m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.EQUIP_SEL_EQUIP, -1f);
        SetBeginAnim();
        InitCardList();
    }

    //チュートリアル
    public MenuCommonTutorial m_tutorial;

	void Start()
	{
        CardObjHolder.mode = CardObjHolder.MODE.BASE;
		Dorbetor.Log.level (Dorbetor.Log.LEVEL.DEBUG);
		Dorbetor.Log.i ("Sel Card Start.");

        // Replaces any tweeners assigned in the inspector with the ones on this object.
        ActiveTweeners = gameObject.GetComponents<UITweener>();

        m_isDecide = false;

        mCardListPosObj = GameObject.Find("CardListPos");
        mCardListObj = mCardListPosObj.transform.Find("CardList").gameObject;
        mUiScrollView = mCardListObj.GetSafeComponent<UIScrollView>();
        mGuardMaskObj = transform.Find("GuardMask").gameObject;
        mSortFrameObj = transform.Find("CardSortFrame").gameObject;

        // CardFrameMiddle is destroyed before the card views are duplicated from the list.
        GameObject.Destroy(mCardListObj.transform.Find("CardFrameMiddle").gameObject);
		{
			float pixadj = NGUITools.FindInParents<UIRoot > ( gameObject ).pixelSizeAdjustment;
			mScrollPanel = mCardListObj.GetSafeComponent<UIPanel>();
			Vector4 r = mScrollPanel.baseClipRegion;
			Dorbetor.Log.i( "" + Screen.width +"/" + Screen.height + "r:" + r );
			// The clip width becomes the viewport width in UI units, and its center half of that;
			// e.g. 1280 wide, pixadj 1 and a 0.5 viewport give width 640 and x 320.
			r.z = (float)Screen.width * pixadj * m_camera.rect.width;
			r.x = r.z * 0.5f;
			mScrollPanel.baseClipRegion = r;
		}

		// Kept so SortWinClose can pass it to UpdateScrollAreaHack after each rebuild.
		mScrollAreaHackWidget = CardObjHolder.AttachScrollAreaHack( mCardListObj );

		// CardObjのリスト作ってdetailCard登録する.
		CardObjHolder.DupCards (ref mVObjs, m_cardPrefab, transform, mCardListObj, SelectCard, DetailCardNew );

		m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.EQUIP_SEL_EQUIP, -1f);

		// アニメーションセット、开始
		SetBeginAnim();

		//  情報を集めて並び替えてセット
		InitCardList();

        mCardListPosObj.GetComponent<CheckChildWidgetChanged>().SetChildWidget();
    }

    private UIWidget mScrollAreaHackWidget;

	void Update()
	{
		// Each frame CardObjHolder gets the scroll panel, the card views and the filtered details.
		CardObjHolder.UpdateCardsWhileScrolling (gameObject,
			mScrollPanel, mVObjs, mFilteredDObjs);
	}

	//終了
	public void SetEnd()
	{
		if( m_isDecide == false )
		{
            SetEndAnim();
        }
        m_isDecide = true;
	}

	/** 排他制御のみ、リストは外部で作る */
	private void InitCardList( bool forceInit = false )
	{
		// A missing card stock is only logged; the method carries on.
		if( Singleton<UserStatus>.GetInstance().cardStock == null )
		{
			Dorbetor.Log.e( "CardStock is not received." );
		}

		// 毎回更新してちゃダメっぽい
		{
			// Only the first call, a call after ResetList, or forceInit rebuilds the cache; other
			// calls only refresh equip markers from equipCardIds, so stock changes show up after
			// ResetList.
			if( !mIsInitialized || forceInit )
			{
				mIsInitialized = true;
				CardObjHolder.CacheCardDetails(ref mDObjs,
					Singleton<UserStatus>.GetInstance().cardStock );
			}
			else
			{
				var eCards=Singleton<UserStatus>.GetInstance().equipCardIds;
				CardObjHolder.UpdateMyEqMarker( ref mDObjs, eCards );
			}
		}

        {
            // Tutorial focus flags are set from the card's stdId; entries without card data and
            // the remove entry are skipped.
            List<int> focusCardList = m_tutorial.focusCardList;
            for (int i = 0, imax=mDObjs.Count; i < imax; ++i)
            {
                var dObj = mDObjs[i];
                if (dObj.mCardData == null || dObj.mId == CardObjHolder.RemoveEqedCardId)
                    continue;
                dObj.mIsFocus = focusCardList.Contains(dObj.mCardData.stdId);
            }
        }

        {
            // Weapons sort by Atk and SpAtk, every other category by Def and SpDef; Time and
            // Rarity are offered in both.
            if (Singleton<UserStatus>.GetInstance().SetSortCategory == UserStatus.SortCategory.EqWeapon)
            {
                mSortMethodFilter = new MenuSortCondition.SortMethod[] {
                    MenuSortCondition.SortMethod.Time,
                    MenuSortCondition.SortMethod.Rarity,
                    MenuSortCondition.SortMethod.Atk,
                    MenuSortCondition.SortMethod.SpAtk,
                } ;
            }
            else
            {
                mSortMethodFilter = new MenuSortCondition.SortMethod[] {
                    MenuSortCondition.SortMethod.Time,
                    MenuSortCondition.SortMethod.Rarity,
                    MenuSortCondition.SortMethod.Def,
                    MenuSortCondition.SortMethod.SpDef
                };
            }

            mSortTypeFilter = null;
            // Categories with no case here leave mSortTypeFilter null.
            switch (Singleton<UserStatus>.GetInstance().SetSortCategory)
            {
                case UserStatus.SortCategory.EqWeapon:
                    mSortTypeFilter = new MenuSortCondition.Type[] { 
                        MenuSortCondition.Type.Sword,
                        MenuSortCondition.Type.Hammer,
                        MenuSortCondition.Type.Staff
                        }; break;
                case UserStatus.SortCategory.EqArmor:
                    mSortTypeFilter = new MenuSortCondition.Type[] { MenuSortCondition.Type.Armor }; break;
                case UserStatus.SortCategory.EqHelmet:
                    mSortTypeFilter = new MenuSortCondition.Type[] { MenuSortCondition.Type.Helmet }; break;
                case UserStatus.SortCategory.EqRing:
                    mSortTypeFilter = new MenuSortCondition.Type[] { MenuSortCondition.Type.Ring }; break;
                case UserStatus.SortCategory.EqAmulet:
                    mSortTypeFilter = new MenuSortCondition.Type[] { MenuSortCondition.Type.Amulet }; break;
            }
            int sortStatus = Singleton<UserStatus>.GetInstance().SortType;
            // The sort window is set up with one-element default arrays for method and order and
            // the type filter chosen above, and its resulting setting is stored back into
            // SortType.
            MenuController.mMenuSortCondition.InitActivateSetting(
                MenuSortCondition.WIN_TYPE.EQUIP,
                sortStatus,
                new MenuSortCondition.EnableSetting(
                    new MenuSortCondition.SortMethod[1],
                    mSortTypeFilter,
                    null, new MenuSortCondition.Order[1]));
            Singleton<UserStatus>.GetInstance().SortType
                = MenuController.mMenuSortCondition.GetSortSetting();
            // GenCardList calls SortWinClose(false), so the list is rebuilt even when the sort
            // setting has not changed.
            GenCardList();
        }

        //  ゴミ掃除、ソート条件設定してポップさせるのは情報のみを収集した後
		m_baseCardsData.Clear();

        ArpgExtensions.ResetPositionHack(mUiScrollView, 1f);
    }


	public void SetSortType()
	{
		int curSort = Singleton<UserStatus> .GetInstance().SortType;
		// In weapon mode the three weapon types are offered as choices; in other modes no type
		// choice is enabled and the single type is forced on. SortWinClose is the close callback.
		bool isWeaponMode =
			(Singleton<UserStatus>.GetInstance().SetSortCategory
			 == UserStatus.SortCategory.EqWeapon);
		MenuController.mMenuSortCondition.Show(
			MenuSortCondition.WIN_TYPE.EQUIP, 
			curSort,
			new MenuSortCondition.EnableSetting(
				mSortMethodFilter, isWeaponMode ? mSortTypeFilter : new MenuSortCondition.Type [ 0 ],
				null,
				null),
			new MenuSortCondition.ForceActivateSetting(
				null,
				isWeaponMode ? null : mSortTypeFilter,
				null,
				null),
			SortWinClose);
	}

    private MenuSortCondition.SortMethod [] mSortMethodFilter;
    private MenuSortCondition.Type [] mSortTypeFilter;
    private void GenCardList()
    {
        SortWinClose(false);
    }

    /// <summary>
    /// MenuSortConditionは閉じるときにこのメソッドをコールバックしてくれる
    /// </summary>
    private void SortWinClose()
    {
        SortWinClose(true);
    }

    /// <summary>
    /// 絞り込みで同じ条件で閉じてもうごかなくていいよ
    /// </summary>
    /// <param name="checkSortCondition"></param>
    private void SortWinClose(bool checkSortCondition)
    {
        // A close from the sort window with an unchanged setting does nothing, so the list and
        // scroll position stay as they were.
        if (checkSortCondition
            && Singleton<UserStatus>.GetInstance().SortType
                == MenuController.mMenuSortCondition.GetSortSetting())
        {
            return;
        }
        Singleton<UserStatus>.GetInstance().SortType
            = MenuController.mMenuSortCondition.GetSortSetting ( );
        FilterNPopulateCardList();
        ArpgExtensions.ResetPositionHack(mUiScrollView, 1f);
        CardObjHolder.UpdateScrollAreaHack(mScrollAreaHackWidget, 0);
    }
    
    private void FilterNPopulateCardList()
    {
        // The whole detail list is sorted by the current condition before the filters below decide
        // which cards are shown.
        CardObjHolder.DetroyRemoveEqCard(mDObjs);

        CollectionSort<CardDetail>.Sort(
            mDObjs,
            MenuController.mMenuSortCondition.GetSortCondition(
                MenuController.mMenuSortCondition.IsOrderAsc()));

        CardObjHolder.PopulateCardFilters filters = new CardObjHolder.PopulateCardFilters();
        filters.limitShowTypes = MenuController.mMenuSortCondition.GetTypeFilter(MenuSortCondition.WIN_TYPE.EQUIP);
        filters.limitShowAttribute = MenuController.mMenuSortCondition.GetAttributeFilter();
        filters.mAsc = MenuController.mMenuSortCondition.IsOrderAsc();
        filters.greyIsEqByOthers = true;  //MenuEquip.cs内部の装備変更中に呼ばれているのでグレーアウトとして表示する。
        filters.eqIds = Singleton<UserStatus>.GetInstance().equipCardIds;
        filters.hideCost999 = true;  // BurstFireをマスクするために指定する

        CardObjHolder.PopulateCardList( gameObject, mDObjs, mVObjs, mFilteredDObjs, filters, null, NoCardCb, true);

    }

    private void NoCardCb(){ Debug.Log("SelArm"); }

	public void SelectCard( GameObject go , object obj )
	{
		if( obj == null ) {
			return;
		}
		var detail = (CardDetail)obj;

		// The remove entry takes the current mMask and commits at once, ahead of the gender, cost
		// and decided checks below.
		if( detail.mId == CardObjHolder.RemoveEqedCardId )
		{
			var removed= CardObjHolder.RemoveEqCardData (mMask);
			m_EquipMain.ChangeEquipArmsCard ( removed, false );
			SelectCardCommit ();
			return;
		}
		// カード
		var data = detail.mCardData;

		// Past a null check, a gender limit of 0 fits any player; otherwise it must equal the
		// player's gender plus 1, e.g. gender 0 matches limit 1.
		if( data == null )
			return;

		// 装備のできない性別
		if ((data.mGenderLimit != 0) && ((int)data.mGenderLimit != Singleton<UserStatus>.GetInstance().playerActor.gender + 1) )
			return;

		// mIsCostover is set by SetMaxCost for cards costing more than the limit.
		if( data.mIsCostover )  //mCostover
            return;

        UserStatus statusInstance = Singleton<UserStatus>.GetInstance();
        int index = -1;

		List<CardData> cards = statusInstance.cardStock;
		// The card is looked up in the stock by reference; a card not found there is ignored.
		for (int i = 0, imax=cards.Count; i < imax; ++i) {
			if (data == cards[i]) {
                index = i;
                break;
			}
		}
		if( index == -1 )
		{
			return;
		}

        // プレイヤーのアクターid
        long playerActorId = statusInstance.playerActor.id;

        bool isEquipedCard = m_EquipMain.CheckEquipCardData(data);
		// The click stops here when UnSelectableReason returns false.
		if (!CardObjHolder.UnSelectableReason(detail, mFilteredDObjs))
			return;
		// m_isDecide stays true from SetEnd until EventSetActiveFalse, so clicks during the close
		// are ignored.
		if( m_isDecide == true )
			return;

		// A card above mCost opens the EqSetCostOver common window instead of being equipped.
		if( data.cost > mCost )
		{
			MonoSingleton<CommonWindow>.GetInstance().Open( "EqSetCostOver" , null , null );
			return;
		}

		// The picked card is kept alone for GetBaseCardData; a card already equipped calls
		// SetReturn on the main menu, any other one is sent to ChangeEquipArmsCard with true.
		m_baseCardsData.Clear();
		m_baseCardsData.Add(data);
		// こちらで判別、装備を外すのは後に回す.
		if (isEquipedCard)
			m_EquipMain.SetReturn();
		else
		{
			// 装備する, リクエスト
			m_EquipMain.ChangeEquipArmsCard( data , true );
		}
	}

	/** カード装備確定: ここが実際にどういうアクションをとるべきかを指定する */
	public void SelectCardCommit()
	{
		// The main menu commits the change before this window starts closing.
		m_EquipMain.ChangeEquipArmsCardCommit();
		SetEnd ();
	}

	public void ResetViewState ()
	{
	}

    /** 画面遷移処理 */
    private void DetailCardNew(GameObject go, object obj)
    {
        if (obj == null)
        {
            UnityEngine.Debug.LogError(go.name + "; not clickable");
            return;
        }

        var detail = (CardDetail)obj;
        var data = detail.mCardData;
        // The remove entry and entries without card data open no detail.
        if (detail.mId == CardObjHolder.RemoveEqedCardId
            || data == null)
            return;

        // A card whose stdId equals RemoveEqedCardId opens its detail with that id rather than a
        // stock index.
        if (null != data && data.stdId == CardObjHolder.RemoveEqedCardId)
        {
            DetailCard(CardObjHolder.RemoveEqedCardId);
            return;
        }
        List<CardData> cards = Singleton<UserStatus>.GetInstance().cardStock;
        // Other cards open their detail by index in cardStock, matched by id; with no match
        // nothing opens.
        for (int i = 0, imax = cards.Count; i < imax; ++i)
        {
            if (cards[i].id == data.id)
            {
                DetailCard(i);
                break;
            }
        }
    }
    private void DetailCard(int _id)
    {
        // LockUnLockUpdate is passed as a callback so the visible cards are refreshed afterward.
        CardObjHolder.DetailCard(_id, true, LockUnLockUpdate);
    }

    private void LockUnLockUpdate()
    {
        CardObjHolder.UpdateCurrentCards ( gameObject,
            mScrollPanel, mVObjs, mFilteredDObjs,
            null, null );
    }
    /// <summary>
    /// Static and shared by all instances; it stays 999 until SetMaxCost is called.
    /// </summary>
    private static int mCost = 999;
    public void SetMaskType ( CardData.TYPE equip_item_type )
    {
        mMask = equip_item_type;
    }
    public void SetMaxCost ( int _cost )
    {
        mCost = _cost;
        // CardStockに.mIsOverCost追加
        UserStatus state = Singleton<UserStatus>.GetInstance();
        // Every stock card is flagged when it costs more than the limit, e.g. cost 10 with limit 8
        // is flagged and cost 8 is not; the remove entry is never flagged.
        for (int i = 0, imax=state.cardStock.Count; i < imax; ++i)
        {
            var card = state.cardStock[i];
            if( card.stdId == CardObjHolder.RemoveEqedCardId) {
                card.mIsCostover = false;
                continue;
            }
            card.mIsCostover = mCost < card.cost;
        }
    }

    /** ベースになるカードを返す */
	public CardData GetBaseCardData()
	{
		// The card picked last; InitCardList clears m_baseCardsData.
		return m_baseCardsData[0];
	}

    //-------------------------------------------
    //公開関数
    //-------------------------------------------

    /** アニメーションオープン */
    void SetBeginAnim()
    {

        //遷移ボタンは閉じられたら無効
        KeyboardGamepad.ViewIds vid = KeyboardGamepad.ViewIds.MY_ROOM_EQ_SEL_START;
        // The gamepad view is registered once with the sort frame and the return button; later
        // openings restart it.
        if (!KeyboardGamepad.ViewExist(vid))
        {
			GameObject sortBarObj = transform.BrutalFind ( "CardSortFrame", true ).gameObject;
			GameObject menuBg= GameObject.Find ( "MenuPanel" );
			GameObject returnBtn
				= menuBg.BrutalFind ( "MenuBg/BtnReturnFrame/ReturnBtn", true ).gameObject;

            KeyboardGamepad.StartAView(vid, new Collider[] { 
				//shortBar,all
				sortBarObj.collider ,
                returnBtn.collider,
            }, true, false);
        }
        else
            KeyboardGamepad.RestartExistView(vid);

        // Each tweener is started forward and then reset to its beginning.
        foreach (UITweener ut in ActiveTweeners)
        {
            ut.Play(true);
            ut.ResetToBeginning();
        }

        // The card list slides in from x 1200 to 0, the sort frame drops from y 360 to 257, and
        // the guard mask fades from 0.01 to 0.75, all over 0.5 seconds.
        SetTweenPosition(mCardListPosObj, ref mCardListAnim, 
            new Vector3(1200f, 0f, 0f), new Vector3(0f, 0f, 0f), 0.5f, UITweener.Method.EaseIn);
        SetTweenPosition(mSortFrameObj, ref mSortFrameAnim,
            new Vector3(353f, 360f, 0f), new Vector3(353f, 257f, 0f), 0.5f, UITweener.Method.EaseIn);
        SetTweenAlpha(mGuardMaskObj, ref mGuardMaskAnim,
            0.01f, 0.75f, 0.5f, UITweener.Method.EaseIn);
    }

    //アニメーションクローズ
    void SetEndAnim()
    {
        KeyboardGamepad.DisableTillNextView();

        foreach (UITweener ut in ActiveTweeners)
        {
            ut.Play(false);
            ut.ResetToBeginning();
        }

        // The close reverses the open: the list leaves toward x -1200, the frame rises back to y
        // 360 and the mask fades to 0.
        SetTweenPosition(mCardListPosObj, ref mCardListAnim,
            new Vector3(0f, 0f, 0f), new Vector3(-1200f, 0f, 0f), 0.5f, UITweener.Method.EaseIn);
        SetTweenPosition(mSortFrameObj, ref mSortFrameAnim,
            new Vector3(353f, 257f, 0f), new Vector3(353f, 360f, 0f), 0.5f, UITweener.Method.EaseIn);
        SetTweenAlpha(mGuardMaskObj, ref mGuardMaskAnim,
            0.75f, 0f, 0.5f, UITweener.Method.EaseIn);

        EventDelegate endEvent;
        endEvent = new EventDelegate();
        endEvent.Set(this, "EventSetActiveFalse");
        // EventSetActiveFalse is added as a one-shot handler on the mask fade, so the window is
        // hidden only after the fade ends.
        EventDelegate.Add(mGuardMaskAnim.onFinished, endEvent, true);
    }

    //アニメーション終了時に、オブジェクトを非表示にする
    public void EventSetActiveFalse()
    {
        Dorbetor.Log.d(name + ": Set Active false.");
        // Clearing the decided flag lets the next opening accept a selection again.
        m_isDecide = false;
        gameObject.SetActive(false);

        //装備メイン起動
        m_EquipMain.ViewStartByEqChange();
    }

    void OnDestroy()
    {
        // Each card view is uninitialized before the references are dropped.
        for (int i = 0, imax=mVObjs.Length; i < imax; ++i)
        {
            mVObjs[i].Uninit();
        }
        m_EquipMain = null;
        m_camera = null;
        m_cardPrefab = null ;
        mCardListObj = null ;
        mCardListPosObj = null;
        mGuardMaskObj = null;
        mSortFrameObj = null;
        mCardListAnim = null;
        mSortFrameAnim = null;
        mGuardMaskAnim = null;
        if(ActiveTweeners != null )
        {
            for (int i = 0, imax=ActiveTweeners.Length; i < imax; ++i)
            {
                ActiveTweeners[i] = null;
            }
            ActiveTweeners = null ;
        }
        mScrollPanel = null;
        mUiScrollView = null;
    }
}
