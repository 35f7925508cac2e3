/*
 * ItemDetail pairs an ItemData with display text, selection state and sort keys, and ItemObjHolder
 * holds the widgets of one item tile. The static members of ItemObjHolder run a recycling grid of
 * two rows. DupCards builds a pool of 10 tiles (5 columns × 2), and CacheItemDetails builds
 * details from UserStatus.itemStock. PopulateCardList filters those details, fills the first tiles
 * and records the count in mMaxCards. UpdateCardsWhileScrolling then moves tiles from the column
 * scrolled past to the column coming into view. The column, count, mode and greyscale state are
 * static, so every list using this class shares them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// mId is the item's position in the cached list, set by CacheItemDetail.
/// </summary>
public class ItemDetail
{
	public int					mId = -1;
	public ItemData				mItemData;

	public string				mName;
	public string				mItemNumLabelText;
	public string				mItemRemoveLabelText;

	public int					mSelectionNumber = 1;
	public bool					mSelected;

	public void Uninit()
	{
		mItemData = null;
		mName = null;
		mItemNumLabelText = null;
		mItemRemoveLabelText = null;
	}

	/// <summary>
	/// sortGetTime returns stdId like sortStdId, and sortEvo and sortAttr are always 0, so items
	/// tie on those two keys.
	/// </summary>
	public int sortGetTime{
		get{
			return mItemData.stdId;
		}
	}
	public int sortType{
		get{
			return (int)mItemData.type;
		}
	}
	public int sortRarity{
		get{
			return (int)mItemData.rarity;
		}
	}
	public int sortStdId{
		get{
			return mItemData.stdId;
		}
	}
	public int sortEvo{
		get{
			return 0;
		}
	}
	public int sortAttr{
		get{
			return 0;
		}
	}
}

public class ItemObjHolder{
	public UISprite mObjSprite;
	public GameObject mGo;

	public UITexture mIconTex;
	public TextureAssetCallBack mLoadTexCb;

	public UILabel mItemNumLabel;
	public UILabel mEqNumLabel;

	public SelBaseCardTarget mSelBaseCardTarget;

	public UISprite mMaxNumSprt;

	public delegate void ItemHolderNoItemDlg();

	public enum MODE {
		NO = 0,
		BASE,
		MAT,
		MULTI,

		MAX
	};

	public ItemObjHolder( GameObject obj, UITexture iconTex, UILabel itemNumLabel, UILabel eqNumLabel, UISprite maxNumSprt, SelBaseCardTarget selBaseCardTarget, GameObject indicator)
	{
		mGo = obj;
		mObjSprite = obj.GetComponent<UISprite>();
		mIconTex = iconTex;
		mIconTex.material.SetFloat( "_GreyScale", 0.0f );
		mItemNumLabel = itemNumLabel;
		mEqNumLabel = eqNumLabel;

		mMaxNumSprt = maxNumSprt;

		mSelBaseCardTarget = selBaseCardTarget;

		mIndNotForSell = indicator.BrutalFind( "NotForSell" );
	}

	public void Uninit()
	{
		mGo = null;
		mIconTex = null;
		mItemNumLabel = null;
		mEqNumLabel = null;
		mSelBaseCardTarget = null;
	}

	private GameObject			mIndNotForSell;
	
	/// <summary>
	/// Five columns of two tiles give the pool of 10 that is reused while scrolling.
	/// </summary>
	private static readonly int mMaxCachingCol = 5;
	/// <summary>
	/// Columns are 305 apart and the bottom row sits 230 below the top; CARD_POS_OFS is the first
	/// tile's position.
	/// </summary>
	public static Vector3 CARD_POS_SPAN = new Vector3(305, -230, 0);
	public static Vector3 CARD_POS_OFS = new Vector3(192.5f, 92, 0);
	public static readonly int mMaxCachingCards = mMaxCachingCol * 2;
	public static readonly string[] StrInfoTbl = {"MenuCardSelInfoSelBase", "MenuCardSelInfoSelBase", "MenuCardSelInfoSelMat", "MenuCardSelInfoSelMat"};
	private static int mLastColPassed = 0;
	private static int mMaxCards = 15;
	private static MODE mMode = MODE.NO;
	private static float mCardWidth = CARD_POS_SPAN.x;
	private static int mMaxSelectable = GameData.TRAIN_MAT_MAX;
	public static Texture mSrCardTex = null;
	public static Texture mEffectMainTex = null;
	public static Texture mEffectBgTex = null;
	public static Texture mEffectStarTex = null;
	private static int mRarityIdx = 0;
	public static Texture mBlankCardTex = null;
	public static bool mDontResetSelection = false;
	private static bool mLastGreyscaleState = false;
	
	public static int MaxSelectable
	{
		get { return mMaxSelectable; }
		set { mMaxSelectable = value; }
	}
	
	public static MODE mode
	{
		get { return mMode; }
		set { mMode = value; }
	}
	
	private static void SetCardGreyscaled(ItemObjHolder holder, bool greyscaled)
	{
		Color c = (greyscaled)? ArpgExtensions.mColorGray : ArpgExtensions.mColorWhite;
		holder.mObjSprite.color = c;
		holder.mIconTex.color = c;
		holder.mMaxNumSprt.color = c;
	}
	
	public static void SetDetailToCardObj(GameObject root, ItemDetail cardDetail, ItemObjHolder holder, List<PlayerData.EquipItem> EqItemList = null)
	{
		if( EqItemList == null )
			EqItemList = Singleton<UserStatus> .GetInstance().equipItems;

		holder.mGo.name = cardDetail.mName;
		// Without a root the tile is redrawn, but its click target keeps its earlier id and notify
		// object.
		if (root != null)
		{
			holder.mSelBaseCardTarget.SetId(cardDetail.mId);
			holder.mSelBaseCardTarget.SetNotify(root);
		}

		ItemData iData = cardDetail.mItemData;
		holder.mItemNumLabel.text = cardDetail.mItemNumLabelText;

		// Items with no equip count get the b frame, an empty count label and a hidden max marker.
		// Others show the count in black.
		if( iData.nbEquip == 0 ){
			holder.mObjSprite.spriteName = "MenuEquipMainBaseb";
			holder.mEqNumLabel.text = string.Empty;
			holder.mMaxNumSprt.gameObject.SetActive( false );
		}else{
			holder.mObjSprite.spriteName =  "MenuEquipMainBaseA";
			holder.mMaxNumSprt.gameObject.SetActive( true );
			holder.mEqNumLabel.color = ArpgExtensions.mColorBlack;
			holder.mEqNumLabel.text = iData.nbEquip.ToString ();
		}

		// A price of zero or less marks the item not for sale: the indicator is shown and the tile
		// is greyed.
		if( iData.price <= 0 ){
			holder.mIndNotForSell.SetActive( true );
			SetCardGreyscaled(holder, true);
		}else{
			holder.mIndNotForSell.SetActive( false );
			SetCardGreyscaled(holder, false);
		}
	}
	
	public static void UpdateCardsWhileScrolling(GameObject root, UIPanel scrollPanel, ItemObjHolder[] itemObjHolder, List<ItemDetail> filteredItemsDetail)
	{
		// The scroll offset is turned into a column. For example, panel x = -650 gives pos 630 and
		// column 2 (630 / 305, truncated). Nothing moves until the column changes.
		float pos = -scrollPanel.transform.localPosition.x - 20;
		int tcol = (int)(pos / mCardWidth);
		if (mLastColPassed == tcol)
			return;
		
		bool increasingCol = (0 < tcol - mLastColPassed);
		int fromCol = mLastColPassed;
		int toCol = tcol;
		int cdiff = toCol - fromCol;
		// csgn is +1 when scrolling right and -1 when scrolling left. The loop steps one column at
		// a time, so a fast scroll still recycles every column it passed.
		int csgn = cdiff / Mathf.Abs( cdiff );
		mLastColPassed = tcol;
		
		List<PlayerData.EquipItem> e = Singleton<UserStatus> .GetInstance().equipItems;
		
		// This is the last column that may be recycled: all columns minus the 5 on screen. For
		// example, 15 items give 8 columns and a limit of 3.
		int maxColToEverImpact = ((mMaxCards -1) / 2) + 1 - mMaxCachingCol;
		for( int i = fromCol; i != toCol; ){
			i+=csgn;
			tcol = i;
			if( !increasingCol )
				tcol += 1;
			if( tcol <= 0 || maxColToEverImpact < tcol )
				break;
			
			int idx1, idx2, cidx1, cidx2;
			// idx1 and idx2 are the top and bottom items of the column left behind, and cidx1 and
			// cidx2 are the items 10 further on, in the column coming into view. Moving forward
			// into column 1, tiles 0 and 1 switch from items 0 and 1 to items 10 and 11. When
			// scrolling back the roles swap; since the pairs differ by 10, the tile slot is the
			// same either way.
			idx1 = (tcol -1) * 2;//0,2,4
			idx2 = idx1+1;//1,3,5
			cidx1 = idx1 + mMaxCachingCards;
			cidx2 = idx2 + mMaxCachingCards;
			
			if( !increasingCol )
			{
				int _idx1 = idx1;
				idx1 = cidx1;
				cidx1 = _idx1;
				
				int _idx2 = idx2;
				idx2 = cidx2;
				cidx2 = _idx2;
			}
			
			// The new x is CARD_POS_OFS.x plus 305 per column, so item 10 lands at 192.5 + 5 × 305
			// = 1717.5. The tile's y, and so its row, is kept.
			float nextPos = (CARD_POS_OFS + CARD_POS_SPAN * cidx1/2).x;
			GameObject go = itemObjHolder[idx1 % mMaxCachingCards].mGo;
			GameObject goo = itemObjHolder[idx2 % mMaxCachingCards].mGo;
			Vector3 pp = go.transform.localPosition;
			pp.x = nextPos;
			go.transform.localPosition = pp;
			SetDetailToCardObj(root, filteredItemsDetail[cidx1], itemObjHolder[idx1 % mMaxCachingCards], e);
			UpdateTexture(itemObjHolder[idx1 % mMaxCachingCards], filteredItemsDetail[cidx1], idx1 % mMaxCachingCards);
			
			// With an odd item count the last column has only a top item, so its bottom tile is
			// hidden.
			if (cidx2 == mMaxCards)
			{
				goo.SetActive(false);
			}
			else
			{
				SetDetailToCardObj(root, filteredItemsDetail[cidx2], itemObjHolder[idx2 % mMaxCachingCards], e);
				UpdateTexture(itemObjHolder[idx2 % mMaxCachingCards], filteredItemsDetail[cidx2], idx2 % mMaxCachingCards);
				goo.SetActive(true);
				pp = goo.transform.localPosition;
				pp.x = nextPos;
				goo.transform.localPosition = pp;
			}
		}
	}
	
	public static void SetCardPos(int idx, GameObject go)
	{
		// Even indices go to the top row and odd ones to the bottom, in column idx / 2. For
		// example, idx 5 gives (192.5 + 610, 92 - 230) = (802.5, -138).
		int x = idx % 2;
		int y = idx / 2;
		
		Vector3 pos = CARD_POS_OFS;
		pos.x += CARD_POS_SPAN.x * y;
		pos.y += CARD_POS_SPAN.y * x;
		
		go.transform.localPosition = pos;
	}
	
	public static void DupCards(ref ItemObjHolder[] itemObjHolder, GameObject cardPrefab, Transform rootTran, GameObject cardList)
	{
		if (mBlankCardTex == null)
			mBlankCardTex = (Texture)Resources.Load("Menu/card_blank_m", typeof(Texture));
		
		itemObjHolder = new ItemObjHolder[mMaxCachingCards];
		for (int j = 0; j < mMaxCachingCards; j++)
			DuplicateCardPrefab(cardPrefab, rootTran, itemObjHolder, cardList, j);
	}
	
	public static void DuplicateCardPrefab(GameObject cardPrefab, Transform rootTran, ItemObjHolder[] itemObjHolder, GameObject cardList, int idx)
	{
		if( cardPrefab == null )
			Dorbetor.Log.e( "Card Prefab is not assigned." );
		
		GameObject goTmpTemp = (GameObject)Object.Instantiate(cardPrefab, rootTran.position, rootTran.rotation);
		goTmpTemp.transform.parent = cardList.transform;
		goTmpTemp.transform.localScale = Vector3.one;
		SetCardPos(idx, goTmpTemp);
		
		Transform childTran = goTmpTemp.transform;
		
		itemObjHolder[idx] = new ItemObjHolder(
			goTmpTemp,
			childTran.Find("ItemIconM").GetSafeComponent<UITexture>(),
			childTran.Find("ItemNum").GetSafeComponent<UILabel>(),
			childTran.Find("EqNum").GetSafeComponent<UILabel>(),
			childTran.Find("MaxNumE").GetSafeComponent<UISprite> ()
			, goTmpTemp.GetSafeComponent<SelBaseCardTarget>()
			, goTmpTemp.BrutalFind("StateIndicator")
		);
	}
	
	public static UIWidget AttachScrollAreaHack(GameObject cardList){
		// This is an invisible widget at the first tile's position that gives the scroll view its
		// content size. UpdateScrollAreaHack later widens it to cover every column.
		GameObject hack = new GameObject();
		hack.name = "ScrollArea";
		hack.transform.parent = cardList.transform;
		hack.transform.localScale = Vector3.one;
		SetCardPos (0, hack);

		UIWidget wd = hack.AddComponent<UIWidget> ();
		wd.width = 295;
		wd.height = 232;
		wd.pivot = UIWidget.Pivot.Left;
		wd.depth = 30;
		hack.SetActive( true );

		return wd;
	}
	
	public static void UpdateScrollAreaHack (UIWidget widget, int maxCols=0)
	{
		// Zero means the width for all filtered items: 15 items give 8 columns, so 8 × 305 = 2440.
		if (maxCols == 0)
			maxCols = ((mMaxCards-1) / 2) + 1;
		widget.width = (int)(CARD_POS_SPAN.x * maxCols);
	}

	public static void CacheItemDetails(List<ItemDetail> cachedItemDetails)
	{
		cachedItemDetails.Clear();

		int i=0;
		// Null entries are skipped without using up an index, so mId values stay consecutive and
		// match positions in the list. The order follows the dictionary's value enumeration.
		foreach (ItemData item in Singleton<UserStatus> .GetInstance().itemStock.Values)
		{
			if(item == null) {
				continue;
			}
			CacheItemDetail(cachedItemDetails, item, i++);
		}
	}

	private static void CacheItemDetail(List<ItemDetail> cachedCardsDetail, ItemData itemData, int idx)
	{
		ItemDetail c = new ItemDetail();
		c.mId = idx;
		c.mItemData = itemData;
		c.mName = "ItemOhFrame" + idx;
		c.mItemNumLabelText = itemData.num.ToString();
		cachedCardsDetail.Add(c);
	}
	
	public static void UpdateTexture(ItemObjHolder itemObjHolder, ItemDetail cardDetail, int idx)
	{
		// Only items with a positive stdId get a new icon. The previous load is flagged stop, the
		// blank texture is shown, and a new TextureAssetCallBack loads the item's fileIconM into
		// the tile.
		if (cardDetail.mItemData.stdId > 0)
		{
			if (itemObjHolder.mLoadTexCb != null)
				itemObjHolder.mLoadTexCb.stop = true;
			itemObjHolder.mIconTex.mainTexture = mBlankCardTex;
			itemObjHolder.mLoadTexCb = new TextureAssetCallBack(ref itemObjHolder.mIconTex, string.Empty, cardDetail.mItemData.fileIconM);
		}
	}
	
	private static bool ReLabelSelectedCards(List<ItemDetail> cachedCardsDetail, ItemObjHolder[] itemObjHolder)
	{
		ResetSelections(cachedCardsDetail, itemObjHolder);
		return true;
	}
	
	private static void GreyScaleToThoseNotSelected(List<ItemDetail> cachedCardsDetail, ItemObjHolder[] itemObjHolder, bool greyscaled)
	{
		// Does nothing when the requested state equals the last one applied. Otherwise it tints
		// the unselected tiles in the five columns on screen, starting at mLastColPassed.
		if (mLastGreyscaleState == greyscaled)
			return;
		mLastGreyscaleState = greyscaled;
		
		for (int i = mLastColPassed, m = (mLastColPassed + mMaxCachingCol); i < m; i++)
		{
			int idx1 = i * 2;//0,2,4
			int idx2 = idx1 + 1;//1,3,5
			if (!cachedCardsDetail[idx1].mSelected)
				SetCardGreyscaled(itemObjHolder[idx1 % mMaxCachingCards], greyscaled);
			if (!cachedCardsDetail[idx2].mSelected)
				SetCardGreyscaled(itemObjHolder[idx2 % mMaxCachingCards], greyscaled);
		}
	}
	
	public static void DetailCard(ItemData item)
	{
		MonoSingleton<CommonMiscStatus>.GetInstance().SetData( item, null );
	}
	
	public static bool SelectCard(List<ItemDetail> cachedCardsDetail, ItemObjHolder[] itemObjHolder,
			ref List<ItemData> baseCardsData, int idx, ItemData cardData)
	{
		// Finds the cached entry with the same stdId. Unsellable items open the
		// WarehouseItemNotForSell window and return false. Others are added to baseCardsData and
		// marked selected, and the call returns true.
		int k = -1;
		for(int i=0, m=cachedCardsDetail.Count; i<m; i++){
			if( cachedCardsDetail[i].mItemData.stdId == cardData.stdId ){
				k = i;
				break;
			}
		}
		ItemDetail cc = cachedCardsDetail[k];
		if(cardData.price <= 0)
		{
			MonoSingleton<CommonWindow>.GetInstance().Open("WarehouseItemNotForSell");
			return false;
		}

		baseCardsData.Add(cardData);
		cc.mSelected = true;
		return ReLabelSelectedCards(cachedCardsDetail, itemObjHolder);
	}
	
	public static void ResetSelections(List<ItemDetail> cachedCardsDetail, ItemObjHolder[] itemObjHolder, List<ItemData> baseCardsData = null)
	{
		// The reset is skipped only in MULTI mode with mDontResetSelection set. The flag is
		// cleared either way, so it spares a single call.
		if (mode != ItemObjHolder.MODE.MULTI || !mDontResetSelection)
		{
			if (baseCardsData != null){
				baseCardsData.Clear();
			}
			
			GreyScaleToThoseNotSelected(cachedCardsDetail, itemObjHolder, false);
		}
		mDontResetSelection = false;
	}
	
	public static void PopulateCardList(GameObject root, List<ItemDetail> cachedCardsDetail, ItemObjHolder[] itemObjHolder, List<ItemDetail> filteredCardsDetail,
	                                    List<ItemData.TYPE> filters, ItemHolderNoItemDlg noCardDlg = null)
	{
		filteredCardsDetail.Clear();
		mMaxCards = 0;
		foreach (ItemDetail cd in cachedCardsDetail)
		{
			//どれも合致しない場合はフォルスのまま＝表示しない
			bool call = false;
			// A null filter list shows every type. Otherwise an item is kept when its type matches
			// any listed type.
			if(filters != null)
			{
				for(int i=0;i<filters.Count;i++)
				{
					if(cd.mItemData.type == filters[i])
						call = true;
					else continue;
				}
			}
			else
			{
				call = true;
			}
			// Items also need a positive stdId and a positive count to appear; mMaxCards ends as
			// the number kept.
			if (call
			    && (0 < cd.mItemData.stdId)
			    && (0 < cd.mItemData.num))
			{
				filteredCardsDetail.Add(cd);
				mMaxCards++;
			}
		}
				
		// Fills the first tiles in order at their home positions and hides the rest of the pool.
		for (int j = 0; j < mMaxCachingCards; j++)
		{
			GameObject go = itemObjHolder[j].mGo;
			if (j < mMaxCards)
			{
				SetDetailToCardObj(root, filteredCardsDetail[j], itemObjHolder[j]);
				UpdateTexture(itemObjHolder[j], filteredCardsDetail[j], j);
				go.SetActive(true);
				SetCardPos(j, go);
			}
			else
			{
				go.SetActive(false);
			}
		}
		
		// 0件かどうかの確認
		if(mMaxCards == 0 && noCardDlg != null)
		{
			noCardDlg();
		}
	}
}
