/*
 * Shows the player's equippable items (equip item and equip magic stock with a count above zero)
 * as a scrollable grid of cards, preceded by a special card that clears the slot. Start finds the
 * scene objects, sizes the clip region and builds the list; later activations through SetBegin
 * rebuild it in OnEnable from the current stock. The shared MenuController.mMenuSortCondition
 * drives sorting and type filtering, and the chosen setting is saved back into
 * UserStatus.SortType. Picking a card hands the item to m_EquipMain, plays the exit tweens, and
 * when the guard mask fade ends, EventSetActiveFalse hides the panel and returns control to
 * m_EquipMain.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipSelItemCard : MenuBase
{
	/// <summary>
	/// SetCardPos places slot 0 at CARD_POS_OFS. Each extra column adds CARD_POS_SPAN.x, and the
	/// second row adds CARD_POS_SPAN.y.
	/// </summary>
	private static Vector3	CARD_POS_SPAN	= new Vector3( 325.0f, -253.0f, 0.0f );
	private static Vector3	CARD_POS_OFS	= new Vector3( 192.5f, 76.0f, 0.0f );

	public	MenuEquipMain				m_EquipMain;
	public	Camera						m_camera;
	public	ItemData					m_baseItemData;
	public	GameObject					m_cardPrefab;
	public	GameObject					m_cardPrefabRemove;
	private GameObject					m_cardList;
	private UIScrollView				mDragablePanel;
	private GameObject					m_cardListPos;
	private GameObject					m_guardMask;
	private GameObject					m_sortFrame;
	private TweenPosition				m_cardListAnim;
	private TweenPosition				m_sortFrameAnim;
	private TweenAlpha					m_guardMaskAnim;
	public UITweener[]					ActiveTweeners;
	/// <summary>
	/// Holds only the item cards, not the remove card. Each card's id is its index here, so
	/// SelectCard and DetailCard can look cards up by id.
	/// </summary>
	private	List<SelBaseCardTarget>		m_goCardArray;
	private	GameObject					mRemoveCardGo;
	/// <summary>
	/// Kept in step with m_equipIconMCb: one icon and one callback per item card, in the order the
	/// cards were added. Both lists are cleared on every rebuild.
	/// </summary>
	private	List<UITexture>				m_equipIconM;
	private	List<TextureAssetCallBack>	m_equipIconMCb;

	public	MenuCommonTutorial			m_tutorial;

	MenuSortCondition.SortMethod[]	mSortMethodFilter;
	MenuSortCondition.Type[]		mSortTypeFilter;


	void OnEnable()
	{
		// OnEnable runs before Start on the first activation, and m_cardList is only assigned in
		// Start. The first enable therefore returns here and Start builds the list; later enables
		// rebuild it.
		if( m_cardList == null )
		{
			return;
		}

		// チュートリアル.
		m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.EQUIP_SEL_ITEM, -1.0f);

		InitCardList();	//Init

		m_cardListPos.GetComponent<CheckChildWidgetChanged>().SetChildWidget();
	}

	// Use this for initialization
	void Start ()
	{
		Dorbetor.Log.level( Dorbetor.Log.LEVEL.DEBUG );
		Dorbetor.Log.i( "Sel Card Start." );
		m_equipIconM		= new List<UITexture>();
		m_equipIconMCb		= new List<TextureAssetCallBack>();

		m_goCardArray		= new List<SelBaseCardTarget>();

		m_isDecide			= false;
		// Collected once. SetBeginAnim plays these forward and SetEndAnim plays them backward.
		ActiveTweeners		= gameObject.GetComponents<UITweener>();
		// Found by name across the whole scene, so an object named CardListPos must exist when
		// Start runs.
		m_cardListPos		= GameObject.Find("CardListPos");
		m_cardList			= m_cardListPos.transform.Find("CardList").gameObject;
		m_guardMask			= transform.Find("GuardMask").gameObject;
		mDragablePanel		= m_cardList.GetComponent<UIScrollView>();

		// prefabインスタンスが残るため、Destroyしておく.
		Destroy( m_cardList.BrutalFind( "ItemFrameRemove", true ) );

		// 種類別ソートボタン.
		m_sortFrame 		= transform.Find("CardSortFrame").gameObject;

		// prefabインスタンスが残るため、Destroyしておく.
		Destroy( m_cardList.transform.Find("ItemFrameMiddle").gameObject );

		// 画面解像度によって表示範囲が違うためチョットいぢり.
		float	game_scale	= NGUITools.FindInParents<UIRoot>(gameObject).pixelSizeAdjustment;
		UIPanel	panel		= m_cardList.GetSafeComponent<UIPanel>();
		Vector4 base_r		= panel.baseClipRegion;
		Dorbetor.Log.i( "" + Screen.width + "/" + Screen.height + "r:" + base_r );

		// Widens the clip region to the camera's share of the screen in UI units and centres it at
		// half that width. For example, width 1280, adjustment 1.0 and camera rect width 1 give z
		// = 1280 and x = 640.
		base_r.z	= Screen.width * game_scale * m_camera.rect.width;
		base_r.x	= base_r.z * 0.5f;

		panel.baseClipRegion	= base_r;

		// Only logs; InitCardList still runs and reads the stock.
		if( Singleton<UserStatus>.GetInstance().itemStock == null )
		{
			Dorbetor.Log.e( "CardStock is not received." );
		}
		// Null is also the value SelectCard stores when the remove card is picked.
		m_baseItemData				= null;



		// チュートリアル.
		m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.EQUIP_SEL_ITEM, -1.0f);



		InitCardList();

		SetBeginAnim();
	}

	public void SetBegin()
	{
		gameObject.SetActive( true );
	}

	public void SetEnd()
	{
		if( false == m_isDecide )	SetEndAnim();
		m_isDecide	= true;

		m_EquipMain.ToggleReturnBtn();
	}

	void InitCardList()
	{
		// Every rebuild starts from scratch: the remove card and all item cards are destroyed and
		// the lists emptied before new cards are created.
		Destroy( mRemoveCardGo );
		mRemoveCardGo   = null;

		foreach( SelBaseCardTarget go_card in m_goCardArray )
		{
			Destroy( go_card.gameObject );
		}
		m_goCardArray.Clear();
		m_equipIconM.Clear();
		m_equipIconMCb.Clear();

		// Id -1 makes AddItem build the remove card, which goes in the first grid slot.
		AddItem( -1, null );
		List<ItemData>	item_list = Singleton<UserStatus>.GetInstance().CategorisedItemStock(ItemData.TYPE.EQUIP_ITEM, ItemData.TYPE.EQUIP_MAGIC);
		int	max_num	= item_list.Count;
		for( int i = 0; i < max_num; i++ )
		{
			// 残数1以上のものだけ表示する.
			int item_num = item_list[i].num;
			// Items with a zero count get no card. The loop index i only selects the item, because
			// AddItem replaces the id.
			if( 0 < item_num )
			{
				AddItem( i, item_list[i] );
			}
		}
		
		
		/* ソート・フィルタリングの設定. */
		mSortMethodFilter = new MenuSortCondition.SortMethod[]{
				 MenuSortCondition.SortMethod.Time
				,MenuSortCondition.SortMethod.Rarity
			};
		mSortTypeFilter = new MenuSortCondition.Type[]{
				 MenuSortCondition.Type.Sword
				,MenuSortCondition.Type.Hammer
				,MenuSortCondition.Type.Staff
			};
		/* ソート・フィルタリングの設定・終了 */
		int	sortType = Singleton<UserStatus>.GetInstance().SortType;
		// Restores the sort window from the stored sort type. The result is written back to
		// UserStatus, and GenCardList then sorts with it unconditionally.
		MenuController.mMenuSortCondition.InitActivateSetting(
				 MenuSortCondition.WIN_TYPE.ITEM
				,sortType
				,new MenuSortCondition.EnableSetting(
					 new MenuSortCondition.SortMethod[1]
					,mSortTypeFilter
					,null
					,new MenuSortCondition.Order[1]
				)
		);
		
		//カードリストの初期化
		Singleton<UserStatus>.GetInstance().SortType	= MenuController.mMenuSortCondition.GetSortSetting();
		GenCardList();
	}

	void AddItem( int i, ItemData _item )
	{
		// Only logs; it does not return.
		if( m_cardPrefab == null )
		{
			Dorbetor.Log.e( "Card Prefab is not assigned." );
		}

		GameObject	frame_obj;

		/* 先頭のカードは、選択することで装備を外せてしまうので、別プレハブにする */
		if (i < 0)
		{
			frame_obj	= (GameObject)Instantiate( m_cardPrefabRemove, transform.position, transform.rotation );
		}
		else
		{
			frame_obj	= (GameObject)Instantiate( m_cardPrefab, transform.position, transform.rotation );
		}

		UIWidget[]	widgetArray = frame_obj.GetComponentsInChildren<UIWidget>();
		foreach (UIWidget widget in widgetArray)
		{
			// Raises every widget of the new card by 10 depth.
			widget.depth	+= 10;
		}
		frame_obj.transform.parent	= m_cardList.transform;
		frame_obj.transform.localScale	= new Vector3( 1.0f, 1.0f, 1.0f );

		SelBaseCardTarget	card = frame_obj.GetSafeComponent<SelBaseCardTarget>();
		// For item cards this id is overwritten below with the card's index in m_goCardArray.
		card.SetId( i );
		card.SetNotify( gameObject );

		//リモーブのカード設定
		if( i < 0 )
		{
			card.SetItemData( null );
			card.SetEnableDetail( false );
			frame_obj.name	= "CardFrameRemove";
			mRemoveCardGo   = frame_obj;
			// SetCardPos(-1) becomes slot 0, which is exactly CARD_POS_OFS, (192.5, 76).
			SetCardPos(i,frame_obj);	//カードの位置をリモーブ用にセットする
		}
		else
		{
			card.SetItemData( _item );
			frame_obj.name	= "ItemFrame" + i;
			//カードの配置は populate時に設定する
			m_goCardArray.Add( card );
			//CardListの配列におけるidを指定しなおす
			card.SetId( m_goCardArray.Count - 1 );

			// 必要なグラフィックを取得していく.
			UITexture	iconM		= frame_obj.transform.FindChild( "ItemIconM" ).GetSafeComponent<UITexture>();
			m_equipIconM.Add( iconM );
			// _item is never null here, because only the remove card is created with a null item.
			TextureAssetCallBack	tcb = new TextureAssetCallBack( ref iconM, string.Empty, _item.fileIconM );
			m_equipIconMCb.Add( tcb );
		}
	}

	public void SelectCard( int idx )
	{
		ItemData	_item   = null;
		// -1 is the remove card's id. It stores null, so ChangeEquipItemSlot receives no item for
		// that slot.
		if( idx != -1 )
		{
			_item   = m_goCardArray[ idx ].GetItemData();
		}

		m_baseItemData  = _item;
		m_EquipMain.ChangeEquipItemSlot( m_baseItemData );

		Dorbetor.Log.d( "Set: " + idx );

		// The exit animation runs after the slot has already been changed.
		SetEnd();
	}

	public void DetailCard( int idx )
	{
		// The remove card has no item to detail.
		if( idx != -1 )
		{
			ItemObjHolder.DetailCard( m_goCardArray[ idx ].GetItemData() );
		}
	}

	/* ソート窓の表示 */
	void SetSortType()
	{
		int	sortType = Singleton<UserStatus>.GetInstance().SortType;
		// Uses the full method and type filters. The parameterless SortWinClose is the close
		// callback.
		MenuController.mMenuSortCondition.Show(
			MenuSortCondition.WIN_TYPE.ITEM,
			sortType,
			new MenuSortCondition.EnableSetting(
					 mSortMethodFilter
					,mSortTypeFilter
					,new MenuSortCondition.Attribute[0]
					,null
			),
			new MenuSortCondition.ForceActivateSetting(),
			SortWinClose
		);
	}
	
	
	/* ソートのコールバック */
	void GenCardList(){
		// Passing false skips the unchanged-setting check, so the first build always sorts and
		// positions the cards.
		SortWinClose(false);
	}
	void SortWinClose(){
		// Called when the sort window closes; the list is only redone if the setting changed.
		SortWinClose(true);
	}
	void SortWinClose(bool checkSortCondition){
		
		//ソートするときのみ、カウント
		if( checkSortCondition == true ){
			if(Singleton<UserStatus>.GetInstance().SortType == MenuController.mMenuSortCondition.GetSortSetting()){
				//処理不要
				return;
			}
		}
		
		Singleton<UserStatus>.GetInstance().SortType	= MenuController.mMenuSortCondition.GetSortSetting();
		
		//カードリストの並び替え時は配置情報も再取得する
		FilterNPopulateCardList();
		
		// Runs after the cards have been repositioned.
		ArpgExtensions.ResetPositionHack(mDragablePanel, 1f);
	}
		
	private void FilterNPopulateCardList(){
		
		/* ソート */
		CollectionSort<SelBaseCardTarget>.Sort(m_goCardArray, MenuController.mMenuSortCondition.GetSortCondition());
		// Descending order is produced by reversing the ascending sort result.
		if( ! MenuController.mMenuSortCondition.IsOrderAsc() ){
			m_goCardArray.Reverse();
		}

		/* フィルター */
		List<ItemData.TYPE>	itemTypeFitler = MenuController.mMenuSortCondition.GetItemTypeFilter();

		// Counts only shown cards, so hidden cards leave no gaps in the grid.
		int	_cardCnt	= 0;
		foreach( SelBaseCardTarget _card in m_goCardArray )
		{
			GameObject	frame_obj	= _card.gameObject;
			
			bool	show = false;
			// A null filter shows every card; a non-null empty filter shows none.
			if( itemTypeFitler != null ){
				for( int i = 0 ; i < itemTypeFitler.Count ; i++ ){
					if( itemTypeFitler[i] == _card.GetItemData().type ){
						show = true;
					}
				}
			}else{
				show = true;
			}
			
			if(show == true){
				
				_card.gameObject.SetActive(true);
				
				//現在の順番でカード表示位置の調整を行う
				SetCardPos( _cardCnt, frame_obj );
				
				ItemData _item = _card.GetItemData();
				
				// Cards with no stock left or already equipped are greyed out and cannot be
				// selected.
				bool	_equiped	= (_item.num <= 0 || m_EquipMain.CheckIsEquiped( _item ));

				UILabel	text	= null;

				// 数量.
				text			= frame_obj.transform.FindChild("ItemNum").GetSafeComponent<UILabel>();
				text.text		= _item.num.ToString();
				//装備個数
				text			= frame_obj.transform.FindChild("EqNum").GetSafeComponent<UILabel>();
				text.color		= ArpgExtensions.mColorBlack; //変なカラーが継承されているようなので明示的に色指定
				text.text		= _item.nbEquip.ToString();

				if( _equiped  )
				{
					_card.SetEnableSelect( false );
					frame_obj.GetSafeComponent<UIWidget>().color	= ArpgExtensions.mColorGray;
					frame_obj.transform.FindChild("ItemIconM").GetSafeComponent<UIWidget>().color	= ArpgExtensions.mColorGray;
					frame_obj.transform.FindChild("MaxNumE").GetSafeComponent<UIWidget>().color	= ArpgExtensions.mColorGray;
				}
				else
				{
					_card.SetEnableSelect( true );
					frame_obj.GetSafeComponent<UIWidget>().color	= ArpgExtensions.mColorWhite;
					frame_obj.transform.FindChild("ItemIconM").GetSafeComponent<UIWidget>().color	= ArpgExtensions.mColorWhite;
					frame_obj.transform.FindChild("MaxNumE").GetSafeComponent<UIWidget>().color	= ArpgExtensions.mColorWhite;
						
					//強調表示命令がきていたら実行する
					List<int>	list_tut_item	= m_tutorial.focusCardList;
					// The tutorial cursor is shown only on selectable cards whose stdId appears in
					// focusCardList.
					for( int i = 0; i < list_tut_item.Count; i++ )
					{
						if( _item.stdId == list_tut_item[ i ] )
						{
							frame_obj.transform.SafeFind( "TutorialCursor(Item)" ).gameObject.SetActive( true );
							break;
						}
					}
				}
				
				_cardCnt++;	//配置した数量をカウント
			}else{
				_card.gameObject.SetActive(false);
			}
		}
		
		//CardListとゲームオブジェクトの対応を振りなおす
		for( int i = 0, max = m_goCardArray.Count; i < max; i++ ){
			// Hidden cards keep ids too, so every id stays equal to the card's list index after
			// sorting.
			m_goCardArray[ i ].SetId( i );
		}
	}
	

	private	void SetCardPos(int _num, GameObject _go)
	{
		// The shift reserves slot 0 for the remove card. The grid is filled column by column in
		// two rows: item 0 becomes slot 1 at (192.5, −177), and item 1 becomes slot 2 at (517.5,
		// 76).
		_num++;

		int	y_num = _num % 2;
		int	x_num = _num / 2;

		Vector3	pos = CARD_POS_OFS;

		pos.x	+= CARD_POS_SPAN.x * x_num;
		pos.y	+= CARD_POS_SPAN.y * y_num;
		
		_go.transform.localPosition = pos;
	}

	public ItemData GetBaseCardData()
	{
		return m_baseItemData;
	}

	void SetBeginAnim()
	{
		foreach(var active in ActiveTweeners)
		{
			active.Play (true);
			active.ResetToBeginning();
		}

		// Over 0.5 s the list slides in from x = 1200, the sort frame drops from y = 360 to 257,
		// and the mask fades to 0.75.
		SetTweenPosition( m_cardListPos, ref m_cardListAnim, new Vector3( 1200, 0, 0 ), new Vector3( 0, 0, 0 ), 0.5f, UITweener.Method.EaseIn );
		SetTweenPosition( m_sortFrame, ref m_sortFrameAnim, new Vector3( 353, 360, 0 ), new Vector3( 353, 257, 0 ), 0.5f, UITweener.Method.EaseIn );
		SetTweenAlpha( m_guardMask, ref m_guardMaskAnim, 0.0f, 0.75f, 0.5f, UITweener.Method.EaseIn );
	}

	void SetEndAnim()
	{
		KeyboardGamepad.DisableTillNextView();

		foreach(var active in ActiveTweeners)
		{
			active.Play (false);
			active.ResetToBeginning();
		}

		// Mirrors SetBeginAnim: the list leaves toward x = −1200 and the mask fades back to 0.
		SetTweenPosition( m_cardListPos, ref m_cardListAnim, new Vector3( 0, 0, 0 ), new Vector3( -1200, 0, 0 ), 0.5f, UITweener.Method.EaseIn );
		SetTweenPosition( m_sortFrame, ref m_sortFrameAnim, new Vector3( 353, 257, 0 ), new Vector3( 353, 360, 0 ), 0.5f, UITweener.Method.EaseIn );
		SetTweenAlpha( m_guardMask, ref m_guardMaskAnim, 0.75f, 0.0f, 0.5f, UITweener.Method.EaseIn );

		EventDelegate EventDelegate = new EventDelegate();
		// The delegate is bound by method name, so renaming EventSetActiveFalse silently breaks
		// hiding the panel.
		EventDelegate.Set(this, "EventSetActiveFalse");
		m_guardMaskAnim.onFinished.Add(EventDelegate);
	}

	public void EventSetActiveFalse()
	{
		Dorbetor.Log.d( name + ": Set Active false." );
		m_isDecide = false;
		// OnEnable does not start the entry tweens, so they are restarted here before
		// deactivating, and the reset flag lets the next SetEnd animate again.
		SetBeginAnim();
		this.gameObject.SetActive( false );

		// Runs after the panel is hidden.
		m_EquipMain.ViewStartByItemChange();
	}
}
