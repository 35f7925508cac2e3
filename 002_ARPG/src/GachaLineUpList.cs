/*
 * Shows the gacha line-up from UserStatus as a horizontally scrolling card list that can be sorted
 * and filtered through a MenuSortCondition window. Start finds the scene objects, widens the
 * scroll panel's clip to the camera's share of the screen, and builds a fixed pool of card views
 * through CardObjHolder. It then plays the slide-in and builds the list, and OnEnable repeats
 * these two steps on later activations. InitCardList caches card details and sets a default rarity
 * sort, then goes through SortWinClose to sort, filter and fill the pool, which Update recycles as
 * the panel scrolls. SetEnd slides everything out once and deactivates the object when the tween
 * ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaLineUpList : MenuBase
{
	public Camera					m_camera;

	public GameObject				m_cardPrefab;
	private GameObject				mCardListObj;
	private GameObject				mCardListPosObj;

	private GameObject				mSortFrameObj;

	/// <summary>
	/// Static, so the sort window found in Start is shared by every instance.
	/// </summary>
	public static MenuSortCondition mMenuSortCondition;

	private static int				mCost = 999;

	private static CardData.TYPE mMask;

	private List<CardData>			m_baseCardsData = new List<CardData>();

	private List<CardDetail>		mDObjs = new List<CardDetail>();
	private List<CardDetail>		mFilteredDObjs = new List<CardDetail>();

	private TweenPosition			mCardListAnim;
	private TweenPosition			mSortFrameAnim;

	public UITweener[] ActiveTweeners;

	private CardObjHolder[]			mVObjs;

	private UIPanel					mScrollPanel;
	private UIScrollView			mUiScrollView;

	/// <summary>
	/// While false, the next InitCardList rebuilds the detail cache from the line-up. While true
	/// and not forced, it only refreshes the equip markers.
	/// </summary>
	private bool					mIsInitialized = false;

	public void ResetList()
	{
		mIsInitialized = false;
	}
	public void InitAndResetSelection()
	{
		mIsInitialized = CardObjHolder.mDontResetSelection = false;
	}

	private int						mSortType;

	private UIWidget				mScrollAreaHackWidget;

	void OnEnable()
	{
		// On the first activation Unity calls OnEnable before Start, while mCardListObj is still
		// null, so that pass is skipped and Start does the setup. Later re-activations, such as
		// after EventSetActiveFalse, replay the slide-in and rebuild the list.
		if( mCardListObj == null )
			return;
		SetBeginAnim();
		InitCardList(true);
	}

	// Use this for initialization
	void Start()
	{
		mMenuSortCondition = base.gameObject.GetComponent<Transform>()
				.BrutalFind( "MenuSortCondition" ).GetSafeComponent<MenuSortCondition> ();
		mMenuSortCondition.Init();

		CardObjHolder.mode = CardObjHolder.MODE.BASE;
		Dorbetor.Log.level(Dorbetor.Log.LEVEL.DEBUG);
		Dorbetor.Log.i( "Sel Card Start." );
		ActiveTweeners = base.gameObject.GetComponents<UITweener>();
		m_isDecide = false;

		mCardListPosObj= GameObject.Find ("CardListPos");
		mCardListObj = mCardListPosObj.transform.Find("CardList").gameObject;
		mUiScrollView = mCardListObj.GetSafeComponent<UIScrollView>();

		mSortFrameObj = base.transform.Find("CardSortFrame").gameObject;

		Destroy( mCardListObj.transform.Find( "CardFrameMiddle" ).gameObject );

		float pixelSizeAdjustment = NGUITools.FindInParents<UIRoot>(base.gameObject).pixelSizeAdjustment;
		mScrollPanel = mCardListObj.GetSafeComponent<UIPanel>();
		Vector4 region = mScrollPanel.baseClipRegion;
		Dorbetor.Log.i( Screen.width + "/" + Screen.height + "r:" + region );
		// The clip width becomes the screen width in UI units times the camera's viewport width,
		// and the centre moves to half of that so the clip starts at the panel's left edge. For
		// example, 1280 px with adjustment 1.5 and a full viewport gives z = 1920 and x = 960.
		region.z = Screen.width * pixelSizeAdjustment * m_camera.rect.width;
		region.x = region.z * .5f;
		mScrollPanel.baseClipRegion = region;

		mScrollAreaHackWidget = CardObjHolder.AttachScrollAreaHack(mCardListObj);

		// Builds the pool of card views that Update recycles while scrolling, with SelectCard and
		// DetailCardNew handed to each card as its callbacks.
		CardObjHolder.DupCards(ref mVObjs, m_cardPrefab, base.transform, mCardListObj, SelectCard, DetailCardNew);
		SetBeginAnim();
		InitCardList(true);
	}

	void Update()
	{
		CardObjHolder.UpdateCardsWhileScrolling( base.gameObject, mScrollPanel, mVObjs, mFilteredDObjs );
	}

	public void SetEnd()
	{
		// m_isDecide makes a second SetEnd skip the slide-out. EventSetActiveFalse clears it once
		// the animation ends.
		if(!m_isDecide){
			SetEndAnim ();
		}
		m_isDecide = true;
	}

	private void InitCardList( bool forceInit = false)
	{
		if( Singleton<UserStatus>.GetInstance().gachaLineUps == null){
			Dorbetor.Log.e( "GachaLineUps is not received." );
		}

		if( !mIsInitialized || forceInit)
		{
			mIsInitialized = true;

			CardObjHolder.CacheCardDetails(ref mDObjs, Singleton<UserStatus>.GetInstance().gachaLineUps);
		}else
		{
			List<long> s = Singleton<UserStatus>.GetInstance().equipCardIds;

			CardObjHolder.UpdateMyEqMarker( ref mDObjs, s );
		}

		
		// These two arrays are what SetSortType offers in the sort window.
		mSortMethodFilter = new [] {
			MenuSortCondition.SortMethod.Rarity,
			MenuSortCondition.SortMethod.Atk,
			MenuSortCondition.SortMethod.SpAtk,
			MenuSortCondition.SortMethod.Def,
			MenuSortCondition.SortMethod.SpDef
		};

		mSortTypeFilter = new [] {
			MenuSortCondition.Type.Sword,
			MenuSortCondition.Type.Hammer,
			MenuSortCondition.Type.Staff,
			MenuSortCondition.Type.Armor,
			MenuSortCondition.Type.Helmet
		};

		// The default setting sorts by rarity across the five equipment types, and its mSetting
		// becomes the stored sort type.
		var setdef =  new MenuSortCondition.EnableSetting(
				new []{MenuSortCondition.SortMethod.Rarity},
				mSortTypeFilter,
				null,
				new MenuSortCondition.Order[1]
				);
		mSortType = setdef.mSetting;

		mMenuSortCondition
			.InitActivateSetting( MenuSortCondition.WIN_TYPE.GACHA_LINE_UP,
			                     mSortType,
			                     setdef);

		// GenCardList calls SortWinClose(false), so the list is sorted and filled even when the
		// setting is unchanged.
		GenCardList();

		m_baseCardsData.Clear();

		mUiScrollView.ResetPositionHack(1.0f);
	}
	
	private MenuSortCondition.SortMethod[] mSortMethodFilter;
	private MenuSortCondition.Type[] mSortTypeFilter;
	
	public void SetSortType()
	{
		int orderAsc = mSortType;
		mMenuSortCondition
			.Show( MenuSortCondition.WIN_TYPE.GACHA_LINE_UP,
			      orderAsc,
			      new MenuSortCondition.EnableSetting(mSortMethodFilter, mSortTypeFilter, null, null),
			      new MenuSortCondition.ForceActivateSetting(null, null, null, null),
			      SortWinClose);
	}

	private void GenCardList()
	{
		SortWinClose(false);
	}
	private void SortWinClose()
	{
		SortWinClose(true);
	}

	private void SortWinClose(bool checkSortCondition)
	{
		if( checkSortCondition )
		{
			// If the window closes with the same setting that UserStatus.SortType holds, the list
			// is left as it is.
			if( Singleton<UserStatus>.GetInstance().SortType == mMenuSortCondition.GetSortSetting() ){
				return;
			}
		}

		mSortType = mMenuSortCondition.GetSortSetting();

		FilterNPopulateCardList();

		mUiScrollView.ResetPositionHack(1.0f);
		CardObjHolder.UpdateScrollAreaHack(mScrollAreaHackWidget, 0);
	}

	private void FilterNPopulateCardList()
	{
		CardObjHolder.DetroyRemoveEqCard(mDObjs);
		
		// ソート実行
		CollectionSort<CardDetail>.Sort(mDObjs, mMenuSortCondition.GetSortCondition(mMenuSortCondition.IsOrderAsc()));

		CardObjHolder.PopulateCardFilters p = new CardObjHolder.PopulateCardFilters();
		p.limitShowTypes = mMenuSortCondition.GetTypeFilter( MenuSortCondition.WIN_TYPE.GACHA_LINE_UP );
		p.limitShowAttribute = mMenuSortCondition.GetAttributeFilter();
		p.mAsc = mMenuSortCondition.IsOrderAsc();
		p.greyIsEqByOthers = true;
		p.eqIds = null;
		p.hideCost999 = true;

		CardObjHolder.PopulateCardList( base.gameObject, mDObjs, mVObjs, mFilteredDObjs, p, null, NoCardCb );
	}
	
	private void NoCardCb()
	{
		UnityEngine.Debug.Log( "SelArm" );
	}
	
	public void SelectCard(GameObject go, object obj)
	{
		// Each guard below ignores the click without a message. It stops on no payload, the
		// removal placeholder, no card data, a card flagged over cost, a card not found by
		// reference in gachaLineUps, a false result from UnSelectableReason, or a decision already
		// under way.
		if( obj == null )
			return;
		
		CardDetail c = (CardDetail)obj;
		if( c.mId == CardObjHolder.RemoveEqedCardId )
			return;

		CardData cardData = c.mCardData;
		if( cardData == null )
			return;

		if( cardData.mIsCostover )
			return;

		UserStatus us = Singleton<UserStatus>.GetInstance();
		int i = -1;
		List<CardData> lu = us.gachaLineUps;
		for( int j=0, m=lu.Count; j<m; j++ ){
			if( cardData == lu[j] ){
				i = j;
				break;
			}
		}
		if( i == -1 )
			return;

		us.playerActor.id.ToString();
		if(!CardObjHolder.UnSelectableReason(c, mFilteredDObjs))
		{
			return;
		}
		if( m_isDecide ){
			return;
		}

		// Only a cost above mCost reaches the user, as the EqSetCostOver window.
		if ((int)cardData.cost > mCost)
		{
			MonoSingleton<CommonWindow>.GetInstance().Open("EqSetCostOver");
			return;
		}
	}
	public void SelectCardCommit()
	{
		SetEnd ();
	}
	public void ResetViewState()
	{
	}
	public void SetMaskType(CardData.TYPE equip_item_type)
	{
		mMask = equip_item_type;
	}

	/// <summary>
	/// Recomputes mIsCostover for every line-up card against the new ceiling, and SelectCard later
	/// checks that flag. The removal placeholder is never over cost. For example, with 10 a cost-12
	/// card is flagged and a cost-10 card is not.
	/// </summary>
	public void SetMaxCost(int _cost)
	{
		mCost = _cost;

		UserStatus us = Singleton<UserStatus>.GetInstance();
		for( int i=0, m=us.gachaLineUps.Count; i<m; i++ ){
			CardData cd = us.gachaLineUps[ i ];
			if( cd.stdId == CardObjHolder.RemoveEqedCardId ){
				cd.mIsCostover = false;
			}else{
				cd.mIsCostover = mCost < cd.cost; 
			}
		}
	}
	
	private void DetailCardNew(GameObject go, object obj)
	{
		if( obj == null ){
			Debug.LogError( go.name + "; not clickable" );
			return;
		}
		
		CardDetail c = (CardDetail)obj;
		CardData card = c.mCardData;

		// LockUnLockUpdate is passed so the detail view can have the visible cards redrawn.
		CardObjHolder.DetailCard(card, true, LockUnLockUpdate);
	}

	private void DetailCard(int _id)
	{
		CardObjHolder.DetailCard(_id, true, LockUnLockUpdate);
	}

	private void LockUnLockUpdate()
	{
		CardObjHolder.UpdateCurrentCards(base.gameObject, mScrollPanel, mVObjs, mFilteredDObjs, null);
	}

	public CardData GetBaseCardData()
	{
		return m_baseCardsData[0];
	}

	//*
	//* Transition Utility defines and overrides
	//*
	private void SetBeginAnim()
	{
		// Each tweener on this object is set to play forward and is rewound. Then the card list
		// slides in from x = 1200 and the sort frame moves from y = 360 to 257, both over 0.5 s.
		foreach(UITweener anim in ActiveTweeners)
		{
			anim.Play(true);
			anim.ResetToBeginning();
		}
		SetTweenPosition(mCardListPosObj, ref mCardListAnim, new Vector3(1200, 0, 0), new Vector3(0, 0, 0), 0.5f, UITweener.Method.EaseIn);
		SetTweenPosition(mSortFrameObj, ref mSortFrameAnim, new Vector3(353, 360, 0), new Vector3(353, 257, 0), 0.5f, UITweener.Method.EaseIn);
	}
	
	private void SetEndAnim()
	{
		// Mirrors SetBeginAnim after blocking keyboard and gamepad input until the next view. The
		// tweeners run in reverse, the list slides out to x = -1200 and the sort frame returns to
		// y = 360.
		KeyboardGamepad.DisableTillNextView();
		foreach(UITweener anim in ActiveTweeners)
		{
			anim.Play(false);
			anim.ResetToBeginning();	// This is a hack to handle invoking this method twice in a row
		}
		SetTweenPosition(mCardListPosObj, ref mCardListAnim, new Vector3(0, 0, 0), new Vector3(-1200, 0, 0), 0.5f, UITweener.Method.EaseIn);
		SetTweenPosition(mSortFrameObj, ref mSortFrameAnim, new Vector3(353, 257, 0), new Vector3(353, 360, 0), 0.5f, UITweener.Method.EaseIn);
		
		// EventSetActiveFalse is bound by its name as a string, so renaming it breaks the hookup.
		// The one-shot flag drops the delegate after the list tween finishes once.
		EventDelegate ed = new EventDelegate();
		ed.Set( this, "EventSetActiveFalse" );
		EventDelegate.Add( mCardListAnim.onFinished, ed, true );
	}

	public void EventSetActiveFalse()
	{
		Dorbetor.Log.d( name + ": Set Active false." );
		m_isDecide = false;
		base.gameObject.SetActive( false );
	}

	// Whenever this is called, MAKE SURE to clean up references to all dynamically created objects (including prefabs).
	//  Otherwise, memory is not cleared and will lead to OutOfMemory exceptions on the certain platforms.
	void OnDestroy()
	{
		for( int i=0, m=mVObjs.Length; i<m; i++ ){
			mVObjs[ i ].Uninit();
		}

		m_camera = null;
		m_cardPrefab = null;
		mCardListObj = null;
		mCardListPosObj = null;
		mSortFrameObj = null;
		mCardListAnim = null;
		mSortFrameAnim = null;
		
		if(ActiveTweeners != null)
		{
			for (int i = 0, m=ActiveTweeners.Length; i < m; i++)
				ActiveTweeners[i] = null;
			ActiveTweeners = null;
		}
		mScrollPanel = null;
		mUiScrollView = null;
	}

}
