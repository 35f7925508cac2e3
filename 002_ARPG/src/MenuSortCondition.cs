/*
 * Shows a sort-and-filter popup for equipment, gacha line-up or item lists. It keeps the player's
 * choices in one int bitmask, mSetting, which callers read back through GetSortSetting,
 * IsOrderAsc, GetSortCondition and the Get...Filter methods. LateInit builds one button per entry
 * of the BtnDesign tables under the equipment and item roots, and gives each a SortBtnInfo
 * component that tracks and draws its enabled, selected and locked state. Show picks the window
 * type, resets every button, then applies the enable, forced and saved bitmasks in that order
 * through the *Populate helpers, which all walk the same bit layout. Clicks update the button and
 * its bit together, and Hide fades the window out and runs the caller's close callback once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuSortCondition : MonoBhvEx
{
	/// <summary>
	/// Panel shown for EQUIP and GACHA_LINE_UP windows; LateInit looks up its CloseBtn, SortMethod,
	/// TypeFilter and AttributeFilter children and its SortAscBtn/SortDescBtn buttons.
	/// </summary>
	public Transform m_trEquipRoot;

	/// <summary>
	/// Panel shown for ITEM windows; it has the same children as the equipment root except the
	/// attribute group.
	/// </summary>
	public Transform m_trItemRoot;

	/// <summary>
	/// Chooses which root Show makes visible and which design table GetBntDesign returns; every
	/// value except ITEM uses the equipment table.
	/// </summary>
	public enum WIN_TYPE
	{
		NO,
		EQUIP,
		ITEM,
		GACHA_LINE_UP,
		MAX
	}
	/// <summary>
	/// Selection bitmask: bits 0-5 sort method, 6-13 type, 14-19 attribute, 20-21 order, as given
	/// by the *_OFFSET constants. Item windows use only bits 0-1, 6-8 and 20-21.
	/// </summary>
	private int mSetting;

    /// <summary>
    /// Receives the clicked button's position within its own group, which is also its enum value.
    /// </summary>
    public delegate void BtnClickDlg(int idx);

    #region BtnDesign
    /// <summary>
    /// Layout and runtime state of one button group; the design arrays are indexed by SortCat, so
    /// element order must match that enum.
    /// </summary>
    private class BtnDesign
    {
        /// <summary>
        /// Container the buttons of this group hang under; assigned in LateInit.
        /// </summary>
        public Transform mParent;
        /// <summary>
        /// Local y of the first cloned button; DupBtn places button n at mOfsY + n * mSpanY.
        /// </summary>
        public float mOfsY = -40.0f;
        public float mSpanY = -64.0f;
        /// <summary>
        /// One label per button; each group gets exactly this many SortBtnInfo entries.
        /// </summary>
        public string[] mNames;
        /// <summary>
        /// [0] is the normal and hover colour, [1] the pressed colour and also the normal colour
        /// while the button is disabled (see SortBtnInfo.SetEnable).
        /// </summary>
        public Color[] mColors;
        /// <summary>
        /// Filled in LateInit in bit order, so entry n corresponds to bit group offset + n.
        /// </summary>
        public SortBtnInfo[] mSortBtnInfo;
    };
    /// <summary>
    /// Equipment groups in SortCat order: sort method, type, attribute, order. Each names array is
    /// as long as SortMethod.Max, Type.Max, Attribute.Max and Order.Max, which LateInit's
    /// enum-bounded loops rely on.
    /// </summary>
    private BtnDesign[] mBtnEquipDesigns = new BtnDesign[]
    {
        new BtnDesign
        {
            mColors = new Color[] {
                new Color32(15,  210, 235, 255),
                new Color32(10,  120, 135, 255),
            },
            mNames = new string[] {
                "入手順序",
                "稀有順序",
                "攻撃力",
                "特殊攻撃力",
                "防禦力",
                "特殊防禦力",
            }
        },
        new BtnDesign
        {
            mColors = new Color[] {
                new Color32(20,  220, 35, 255),
                new Color32(10,  130, 20, 255),
            },
            mNames = new string[] {
                "雙手劍",
                "鎚",
                "杖",
                "盔甲",
                "頭盔",
                "戒指",
                "護符",
                "其他",
            }

        },
        new BtnDesign
        {
            mColors = new Color[] {
                new Color32(20,  220, 35, 255),
                new Color32(10,  130, 20, 255),
            },
            mNames = new string[] {
                "火",
                "水",
                "風",
                "光",
                "闇",
                "無",
            }
        },
        new BtnDesign
        {
            mColors = new Color[] {
                new Color32(240,  45, 100, 255),
                new Color32(192,  36,  80, 255),
            },
            mNames = new string[] {
                "昇順",
                "降順",
            }
        },
    };

    /// <summary>
    /// Item groups: index 2 (Attribute) is null because item windows have no attribute filter, and
    /// every caller of GetBntDesign that can reach it skips null. Buttons here are spaced wider, at
    /// y = -70, -165, -260.
    /// </summary>
    private BtnDesign[] mBtnItemDesigns = new BtnDesign[]
    {
        new BtnDesign
        {
            mColors = new Color[] {
                new Color32(15,  210, 235, 255),
                new Color32(10,  120, 135, 255),
            },
            mNames = new string[] {
                "種別順序",
                "稀有順序",
            },
            mOfsY = -70.0f,
            mSpanY = -95.0f
        },
        new BtnDesign
        {
            mColors = new Color[] {
                new Color32(20,  220, 35, 255),
                new Color32(10,  130, 20, 255),
            },
            mNames = new string[] {
                "薬",
                "魔法",
                "其他",
            },
            mOfsY = -70.0f,
            mSpanY = -95.0f
        },
        null,
        new BtnDesign
        {
            mColors = new Color[] {
                new Color32(240,  45, 100, 255),
                new Color32(192,  36,  80, 255),
            },
			mNames = new string[] { "昇順", "降順", },

        },
    };
    #endregion

    /// <summary>
    /// Template button cloned by DupBtn; it points at the equipment template first and is switched
    /// to the item template part-way through LateInit.
    /// </summary>
    private Transform mPrefabTran;
    /// <summary>
    /// Scale animation driven by Show and Hide; its viewAlpha also fades the button label effects
    /// in LateUpdate.
    /// </summary>
    private ResultStatusMain.AnimScale mViewScaler;

    /// <summary>
    /// Values double as bit indices 0-5 and as button indices in the sort-method group; Max is the
    /// group size.
    /// </summary>
    public enum SortMethod {
        None = -1, 
        
        Time, 
        
        Rarity, 
        
        Atk, 
        
        SpAtk, 
        
        Def, 
        
        SpDef, 
        
        Max
    };
    /// <summary>
    /// Sort key in effect until a click or a saved setting picks another.
    /// </summary>
    private SortMethod mSortMethod = SortMethod.Atk;

    public enum ItemSortMethod {
        None = -1, 
        
        Time, 
        
        Rarity, 
        
        Max
    }

    /// <summary>
    /// Equipment type buttons in bit order starting at TYPE_OFFSET; Etc (7) is reported as
    /// StdIdTypeDef.Mat by GetTypeFilter.
    /// </summary>
    public enum Type
    {
        None = -1,
        Sword,
        Hammer,
        Staff,
        Armor,
        Helmet,
        Ring,
        Amulet,
        Etc,
        Max
    };

    /// <summary>
    /// Item type buttons; they reuse the type bits, so Drug, Magic and Etc are bits 6, 7 and 8.
    /// </summary>
    public enum ItemType
    {
        Drug = 0,
        Magic,
        Etc,
        Max
    };

    /// <summary>
    /// Attribute buttons at bit ATTRIBUTE_OFFSET + value, so Fire is bit 14 and Neutral bit 19.
    /// </summary>
    public enum Attribute
    {
        None = -1,
        Fire,
        Water,
        Storm,
        Holy,
        Dark,
        Neutral,
        Max
    };

    /// <summary>
    /// Order buttons at bit ORDER_OFFSET + value: Asc is bit 20, Desc bit 21.
    /// </summary>
    public enum Order
    {
        None = -1,
        Asc,
        Desc,
        Max
    };
    /// <summary>
    /// Starts as Asc (value 0) and changes only when an order button ends up selected.
    /// </summary>
    private Order mOrderDirection;

    /// <summary>
    /// Index into mBtnEquipDesigns / mBtnItemDesigns, and the order in which the bit fields follow
    /// one another in the mask.
    /// </summary>
    private enum SortCat
    {
        None = -1,
        SortMethod,
        Type,
        Attribute,
        Order,
        Max
    };

    #region Window Const
    private WIN_TYPE mWinType = WIN_TYPE.NO;
    /// <summary>
    /// Called once by HiddenCb after the close animation, then cleared.
    /// </summary>
    private RequestManager.RequestCb mWinCloseCb;
    private Transform mEqCloseBtnTran;
    private Transform mItemCloseBtnTran;
    #endregion

    /// <summary>
    /// The popup starts hidden; Show turns it on.
    /// </summary>
    protected override void OnInit()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds every button once. The order buttons already exist as children named SortAscBtn and
    /// SortDescBtn and are only wrapped by GetBtn; the other groups are cloned from the template.
    /// Equipment buttons must be cloned before mPrefabTran is switched to the item template.
    /// </summary>
    protected override void LateInit()
	{
		mViewScaler = new ResultStatusMain.AnimScale(transform, false, false, 0.0f, true);

        mEqCloseBtnTran = m_trEquipRoot.BrutalFind("CloseBtn");
        EventListener.Get(mEqCloseBtnTran.gameObject).mOnClick = CloseBtnClicked;

        mBtnEquipDesigns[0].mParent = m_trEquipRoot.BrutalFind("SortMethod");
        mBtnEquipDesigns[1].mParent = m_trEquipRoot.BrutalFind("TypeFilter");
        mBtnEquipDesigns[2].mParent = m_trEquipRoot.BrutalFind("AttributeFilter");
        mBtnEquipDesigns[3].mParent = m_trEquipRoot;

        mPrefabTran = mBtnEquipDesigns[0].mParent.BrutalFind("SortConditionBtn");
        // The template itself stays hidden so only its clones appear.
        mPrefabTran.gameObject.SetActive(false);

        int i = 0;
        int _len = 0;

        BtnDesign bd;

        bd = mBtnEquipDesigns[0];
        bd.mSortBtnInfo = new SortBtnInfo[bd.mNames.Length];
        // The loop is bounded by the enum count, so the names array must be at least that long or
        // the index goes out of range.
        _len = (int)SortMethod.Max;
        for (i = 0; i < _len; i++)
        {
            // The object name comes from the enum and the label from mNames, e.g. index 2 gives an
            // object named AtkBtn.
            bd.mSortBtnInfo[i] = DupBtn(i, ((SortMethod)i).ToString(), bd, SortMethodClicked);
        }

        bd = mBtnEquipDesigns[1];
        bd.mSortBtnInfo = new SortBtnInfo[bd.mNames.Length];
        _len = (int)Type.Max;
        for (i = 0; i < _len; i++)
        {
            bd.mSortBtnInfo[i] = DupBtn(i, ((Type)i).ToString(), bd, TypeClicked);
        }

        bd = mBtnEquipDesigns[2];
        bd.mSortBtnInfo = new SortBtnInfo[bd.mNames.Length];

        _len = (int)Attribute.Max;
        for (i = 0; i < _len; i++)
        {
            // The icon table is read one slot past the attribute value, so Fire (0) uses
            // AttrIconNames[1].
            bd.mSortBtnInfo[i] = DupBtn(i, ((Attribute)i).ToString(), bd, AttributeClicked, CardData.AttrIconNames[i + 1]);
        }


        bd = mBtnEquipDesigns[3];
        bd.mSortBtnInfo = new SortBtnInfo[bd.mNames.Length];
        _len = (int)Order.Max;
        for (i = 0; i < _len; i++)
        {
           // Looks up SortAscBtn for i = 0 and SortDescBtn for i = 1 instead of cloning.
           bd.mSortBtnInfo[i]  = GetBtn(i, m_trEquipRoot.BrutalFind("Sort" + (Order)i + "Btn"), bd.mNames[i], bd.mColors, OrderClicked);
        }

        // アイテム用
        mItemCloseBtnTran = m_trItemRoot.BrutalFind("CloseBtn");
        EventListener.Get(mItemCloseBtnTran.gameObject).mOnClick = CloseBtnClicked;

        mBtnItemDesigns[0].mParent = m_trItemRoot.BrutalFind("SortMethod");
        mBtnItemDesigns[1].mParent = m_trItemRoot.BrutalFind("TypeFilter");
        mBtnItemDesigns[3].mParent = m_trItemRoot;


        mPrefabTran = mBtnItemDesigns[0].mParent.BrutalFind("SortConditionBtn");
        mPrefabTran.gameObject.SetActive(false);

        bd = mBtnItemDesigns[0];
        bd.mSortBtnInfo = new SortBtnInfo[bd.mNames.Length];
        // Item groups are bounded by their names arrays: two sort buttons (Time, Rarity) and three
        // type buttons.
        _len = (int)bd.mNames.Length;
        for (i = 0; i < _len; i++)
        {
            bd.mSortBtnInfo[i] = DupBtn(i, ((SortMethod)i).ToString(), bd, SortMethodClicked);
        }

        bd = mBtnItemDesigns[1];
        bd.mSortBtnInfo = new SortBtnInfo[bd.mNames.Length];
        _len = (int)bd.mNames.Length;
        for (i = 0; i < _len; i++)
        {
            // TypeClicked writes bits from TYPE_OFFSET, so item types share the equipment type
            // bits.
            bd.mSortBtnInfo[i] = DupBtn(i, ((ItemType)i).ToString(), bd, TypeClicked);
        }

        bd = mBtnItemDesigns[3];
        bd.mSortBtnInfo = new SortBtnInfo[bd.mNames.Length];
        _len = (int)Order.Max;
        for (i = 0; i < _len; i++)
        {
            bd.mSortBtnInfo[i]  = GetBtn(i, m_trItemRoot.BrutalFind("Sort" + (Order)i + "Btn"), bd.mNames[i], bd.mColors, OrderClicked);
        }
	}

    /// <summary>
    /// Releases the scaler and the template reference taken in LateInit.
    /// </summary>
    protected override void UnLateInit()
    {
        mViewScaler.Uninit();
        mViewScaler = null;

        mPrefabTran = null;

    }

    /// <summary>
    /// Radio behaviour: selects the clicked button and, only if it really is selected afterwards,
    /// deselects the rest and stores the method. A disabled button ignores SetActivate. Bit index
    /// equals button index because the sort group starts at bit 0.
    /// </summary>
    private void SortMethodClicked(int idx)
    {

        BtnDesign _btnDsn = GetBntDesign(SortCat.SortMethod);
        int i = 0;
        int _len = _btnDsn.mSortBtnInfo.Length;
        bool neoState = false;
        // The loop only locates idx; any other index is left for the second loop.
        for (i = 0; i < _len; i++)
        {
            if (i == idx)
            {
                _btnDsn.mSortBtnInfo[i].SetActivate(true);
                neoState = _btnDsn.mSortBtnInfo[i].GetActivate();
                SetBit(i, ref mSetting,  neoState);
                break;
            }
        }
        if (neoState)
        {
            mSortMethod = (SortMethod)idx;
            for (i = 0, _len = _btnDsn.mSortBtnInfo.Length; i < _len; i++)
            {
                if (i == idx)
                {
                    continue;
                }
                _btnDsn.mSortBtnInfo[i].SetActivate(false);
                // Each bit follows the resulting button state, so a locked button keeps both its
                // selection and its bit.
                SetBit(i, ref mSetting,  _btnDsn.mSortBtnInfo[i].GetActivate());
            }
            
        }
    }

    /// <summary>
    /// Multi-select: toggles the clicked type and mirrors it into bit TYPE_OFFSET + idx, e.g. Ring
    /// (5) gives bit 11.
    /// </summary>
    private void TypeClicked(int idx)
    {
        Type _idx = (Type)idx;
        BtnDesign _btnDsn = GetBntDesign(SortCat.Type);
        _btnDsn.mSortBtnInfo[idx].ToggleActivate();
        int _bitIdx = TYPE_OFFSET + idx;
        SetBit(_bitIdx, ref mSetting,  _btnDsn.mSortBtnInfo[idx].GetActivate());
    }

    /// <summary>
    /// Multi-select like TypeClicked, at bit ATTRIBUTE_OFFSET + idx, e.g. Dark (4) gives bit 18.
    /// </summary>
    private void AttributeClicked(int idx)
    {
        Attribute _idx = (Attribute)idx;
        BtnDesign _btnDsn = GetBntDesign(SortCat.Attribute);
        _btnDsn.mSortBtnInfo[idx].ToggleActivate();
        int _bitIdx = ATTRIBUTE_OFFSET + idx;
        SetBit(_bitIdx, ref mSetting,  _btnDsn.mSortBtnInfo[idx].GetActivate());

    }

    /// <summary>
    /// Radio behaviour over the two order buttons: bits 20 and 21 are rewritten from the resulting
    /// button states, and mOrderDirection changes only if the clicked button ends up selected.
    /// </summary>
    private void OrderClicked(int idx)
    {

        int i = 0;
        int _len = 0;
        BtnDesign _btnDsn = GetBntDesign(SortCat.Order);
        _len = _btnDsn.mSortBtnInfo.Length;
        int _bitIdx = 0;

        for (i = 0; i < _len; i++)
        {
            _bitIdx = ORDER_OFFSET + i;
            if (i == idx)
            {
                _btnDsn.mSortBtnInfo[i].SetActivate(true);
            }
            else
            {
                _btnDsn.mSortBtnInfo[i].SetActivate(false);
            }
            SetBit(_bitIdx, ref mSetting,  _btnDsn.mSortBtnInfo[i].GetActivate());
        }
        if (_btnDsn.mSortBtnInfo[idx].GetActivate())
        {
            mOrderDirection = (Order)idx;
        }
    }

    /// <summary>
    /// idx is reused as the mask, e.g. idx 20 becomes 0x100000, which is then OR-ed in or cleared.
    /// </summary>
    private void SetBit(int idx, ref int setting, bool onoff)
    {
        idx = 1 << idx;
        if (onoff)
        {
            setting |= idx;
        }
        else
        {
            setting &= ~idx;
        }
    }

    /// <summary>
    /// True when the single bit at idx is set in setting.
    /// </summary>
    private bool GetBit(int idx, int setting)
    {
        idx = 1 << idx;
        return (setting & idx) == idx;
    }
	
	/// <summary>
	/// Raw bitmask, decodable with the public *_OFFSET constants; Show accepts it back as
	/// activateSetting.
	/// </summary>
	public int GetSortSetting()
	{
		return mSetting;
	}
	
	public bool IsOrderAsc()
	{
		return mOrderDirection == Order.Asc;
	}
	
	/// <summary>
	/// Maps bits 14-19 to CardData.ATTRIBUTE in enum order. An empty selection means no
	/// restriction: the result then lists every attribute whose button is enabled, and it is empty
	/// only if no attribute button is enabled.
	/// </summary>
	public CardData.ATTRIBUTE[] GetAttributeFilter()
	{
		int _offset = ATTRIBUTE_OFFSET;
		
		List<CardData.ATTRIBUTE> _list = new List<CardData.ATTRIBUTE>();
		
		if (GetBit(_offset, mSetting))
			_list.Add(CardData.ATTRIBUTE.FIRE);
		
		if (GetBit(_offset + 1, mSetting))
			_list.Add(CardData.ATTRIBUTE.WATER);
		
		if (GetBit(_offset + 2, mSetting))
			_list.Add(CardData.ATTRIBUTE.STORM);
		
		if (GetBit(_offset + 3, mSetting))
			_list.Add(CardData.ATTRIBUTE.HOLY);
		
		if (GetBit(_offset + 4, mSetting))
			_list.Add(CardData.ATTRIBUTE.DARK);
		
		if (GetBit(_offset + 5, mSetting))
			_list.Add(CardData.ATTRIBUTE.NEUTRAL);
        
        if (_list.Count == 0)
        {
            BtnDesign _btnDsn = GetBntDesign(SortCat.Attribute);
            for (int i = 0; i < (int)Attribute.Max; i++)
            {
                if (_btnDsn.mSortBtnInfo[i].GetEnable())
                {
                    if (i == 0)
                    {
                        _list.Add(CardData.ATTRIBUTE.FIRE);
                    }
                    else if (i == 1)
                    {
                        _list.Add(CardData.ATTRIBUTE.WATER);
                    }
                    else if (i == 2)
                    {
                        _list.Add(CardData.ATTRIBUTE.STORM);
                    }
                    else if (i == 3)
                    {
                        _list.Add(CardData.ATTRIBUTE.HOLY);
                    }
                    else if (i == 4)
                    {
                        _list.Add(CardData.ATTRIBUTE.DARK);
                    }
                    else if (i == 5)
                    {
                        _list.Add(CardData.ATTRIBUTE.NEUTRAL);
                    }
                }
            }
        }

        return _list.ToArray();
		
	}
	
	/// <summary>
	/// Maps the type bits to StdId types. Bit TYPE_OFFSET + 7 (the Etc button) becomes Mat and is
	/// listed right after Staff, while the fallback lists Mat last. Both window-type branches read
	/// the same bits in the same order. With no type bit set, every enabled type button is
	/// returned.
	/// </summary>
	public StdId.StdIdTypeDef[] GetTypeFilter(WIN_TYPE _winType)
	{
		int _offset = TYPE_OFFSET;

		List<StdId.StdIdTypeDef> _list = new List<StdId.StdIdTypeDef>();
		if (_winType == WIN_TYPE.EQUIP)
		{
            if (GetBit(_offset, mSetting))
                _list.Add(StdId.StdIdTypeDef.Sword);
		
            if (GetBit(_offset + 1, mSetting))
                _list.Add(StdId.StdIdTypeDef.Hammer);
		
            if (GetBit(_offset + 2, mSetting))
                _list.Add(StdId.StdIdTypeDef.Staff);
            
            if (GetBit(_offset + 7, mSetting))
                _list.Add(StdId.StdIdTypeDef.Mat);

            if (GetBit(_offset + 3, mSetting))
                _list.Add(StdId.StdIdTypeDef.Armor);
		
            if (GetBit(_offset + 4, mSetting))
                _list.Add(StdId.StdIdTypeDef.Helmet);
		
            if (GetBit(_offset + 5, mSetting))
                _list.Add(StdId.StdIdTypeDef.Ring);
            
            if (GetBit(_offset + 6, mSetting))
                _list.Add(StdId.StdIdTypeDef.Amulet);	
        }
        else
        {
            if (GetBit(_offset, mSetting))
                _list.Add(StdId.StdIdTypeDef.Sword);
		
            if (GetBit(_offset + 1, mSetting))
                _list.Add(StdId.StdIdTypeDef.Hammer);
		
            if (GetBit(_offset + 2, mSetting))
                _list.Add(StdId.StdIdTypeDef.Staff);

            if (GetBit(_offset + 7, mSetting))
                _list.Add(StdId.StdIdTypeDef.Mat);
			
			if (GetBit(_offset + 3, mSetting))
                _list.Add(StdId.StdIdTypeDef.Armor);
		
            if (GetBit(_offset + 4, mSetting))
                _list.Add(StdId.StdIdTypeDef.Helmet);
		
            if (GetBit(_offset + 5, mSetting))
                _list.Add(StdId.StdIdTypeDef.Ring);
            
            if (GetBit(_offset + 6, mSetting))
                _list.Add(StdId.StdIdTypeDef.Amulet);	
        }
	
		if (_list.Count == 0)
        {
            BtnDesign _btnDsn = GetBntDesign(SortCat.Type);
            for (int i = 0; i < (int)Type.Max; i++)
            {
                if (_btnDsn.mSortBtnInfo[i].GetEnable())
                {
                    if (i == 0)
                    {
                        _list.Add(StdId.StdIdTypeDef.Sword);
                    }
                    else if (i == 1)
                    {
                        _list.Add(StdId.StdIdTypeDef.Hammer);
                    }
                    else if (i == 2)
                    {
                        _list.Add(StdId.StdIdTypeDef.Staff);
                    }
                    else if (i == 3)
                    {
                        _list.Add(StdId.StdIdTypeDef.Armor);
                    }
                    else if (i == 4)
                    {
                        _list.Add(StdId.StdIdTypeDef.Helmet);
                    }
                    else if (i == 5)
                    {
                        _list.Add(StdId.StdIdTypeDef.Ring);
                    }
                    else if (i == 6)
                    {
                        _list.Add(StdId.StdIdTypeDef.Amulet);
                    }
                    else if (i == 7)
                    {
                        _list.Add(StdId.StdIdTypeDef.Mat);
                    }
                }
            }
        }
		
		return _list.ToArray();
	}

    /// <summary>
    /// Reads the type bits with their item meaning: bit 6 gives EQUIP_ITEM, bit 7 EQUIP_MAGIC, and
    /// bit 8 the four types MATERIAL, BOOST, SPECIAL and EVENT. An empty selection falls back to
    /// the enabled item type buttons.
    /// </summary>
    public List<ItemData.TYPE> GetItemTypeFilter()
	{
        List<ItemData.TYPE> _list = new List<ItemData.TYPE>();
		
		int _offset = TYPE_OFFSET;

        if (GetBit(_offset, mSetting))
            _list.Add(ItemData.TYPE.EQUIP_ITEM); // USEは別で

        if (GetBit(_offset + 1, mSetting))
            _list.Add(ItemData.TYPE.EQUIP_MAGIC);
		
        if (GetBit(_offset + 2, mSetting))
		{
            _list.Add(ItemData.TYPE.MATERIAL);
            _list.Add(ItemData.TYPE.BOOST);
            _list.Add(ItemData.TYPE.SPECIAL);
            _list.Add(ItemData.TYPE.EVENT);
        }

		if (_list.Count == 0)
        {
            BtnDesign _btnDsn = GetBntDesign(SortCat.Type);
            // Three matches the three item type buttons built in LateInit.
            for (int i = 0; i < 3; i++)
            {
                if (_btnDsn.mSortBtnInfo[i].GetEnable())
                {
                    if (i == 0)
                    {
                        _list.Add(ItemData.TYPE.EQUIP_ITEM); // USEは別で
                    }
                    else if (i == 1)
                    {
                        _list.Add(ItemData.TYPE.EQUIP_MAGIC);
                    }
                    else if (i == 2)
                    {
                        _list.Add(ItemData.TYPE.MATERIAL);
                        _list.Add(ItemData.TYPE.BOOST);
                        _list.Add(ItemData.TYPE.SPECIAL);
                        _list.Add(ItemData.TYPE.EVENT);
                    }
                }
            }
        }
		
		return _list;
	}
    /// <summary>
    /// Returns a comma-separated list of sort keys for mSortMethod, primary key first, then
    /// attribute, type and id as tie-breakers. myEqAsc true prefixes sortMyEq, false prefixes
    /// sortInvertMyEq and null adds nothing, so Def with true gives "sortMyEq, sortPhxDef,
    /// sortAttr, sortType, sortStdId". The direction is not in the string; read it from IsOrderAsc.
    /// </summary>
    public string GetSortCondition(bool? myEqAsc = null)
    {
		string MyEqInvert = "";
		if(myEqAsc != null){
				if((bool)myEqAsc){
					MyEqInvert = "sortMyEq, ";
				}else{
					MyEqInvert = "sortInvertMyEq, ";
				}
		}
        switch (mSortMethod)
        {
		case SortMethod.Time:
				return MyEqInvert + "sortGetTime";
			
		case SortMethod.Rarity:
			return MyEqInvert + "sortRarity, sortEvo, sortAttr, sortType, sortStdId";
			
		case SortMethod.Atk:
			return MyEqInvert + "sortPhxAtk, sortAttr, sortType, sortStdId";
			
		case SortMethod.SpAtk:
			return MyEqInvert + "sortSpAtk, sortAttr, sortType, sortStdId";
			
		case SortMethod.Def:
			return MyEqInvert + "sortPhxDef, sortAttr, sortType, sortStdId";
			
		case SortMethod.SpDef:
			return MyEqInvert + "sortSpDef, sortAttr, sortType, sortStdId";
		}
        // Reached for None and Max.
        return string.Empty;
    }

    #region Button
    /// <summary>
    /// 分類ボタンを複製する
    /// </summary>
    /// <param name="idx">分類ボタンに張り付けるインデックス</param>
    /// <param name="goName">オブジェクト名</param>
    /// <returns></returns>
    private SortBtnInfo DupBtn(int idx, string goName, BtnDesign _btn, BtnClickDlg btnClickCb, string attrIconName = null)
    {
        // Equipment buttons use -40 + n * -64, so n = 2 gives -168; item buttons use -70 + n *
        // -95, so n = 1 gives -165.
        float _y = _btn.mOfsY + idx * _btn.mSpanY;

        GameObject go = (GameObject)Instantiate(mPrefabTran.gameObject);
        go.SetActive(true);
        Transform tf = go.transform;
        tf.parent = _btn.mParent;
        tf.localScale = Vector3.one;
        // x and z are kept from the template, so clones stack vertically under the parent.
        Vector3 v3 = mPrefabTran.localPosition;
        v3.y = _y;
        tf.localPosition = v3;
        tf.name = goName + "Btn";

        return GetBtn(idx, tf, _btn.mNames[idx], _btn.mColors, btnClickCb, attrIconName);
    }

    private SortBtnInfo GetBtn(int idx, Transform tran, string name,
      Color[] btnColors,
      BtnClickDlg btnClickCb,
      string attrIconName = null)
    {
        // Also used for the order buttons that already exist in the scene, so it only relabels and
        // wires the transform it is given.
        UILabel _lbl = tran.BrutalFind("Lbl").GetComponent<UILabel>();
        _lbl.text = name;

        if (attrIconName != null)
        {
            UISprite _icon = tran.BrutalFind("AttrIcon").GetComponent<UISprite>();
            _icon.spriteName = attrIconName;
            _icon.gameObject.SetActive(true);

            // Mirrors the label to the opposite side of the icon's x so the label and icon sit
            // side by side.
            Vector3 _lblVec3 = _lbl.transform.localPosition;
            _lblVec3.x = -_icon.transform.localPosition.x;
            _lbl.transform.localPosition = _lblVec3;

        }

        UIButtonColor _wgt = tran.GetComponent<UIButtonColor>();
        // Left off here; SortBtnInfo.Init reaches SetEnable, which sets the colours and turns it
        // back on.
        _wgt.enabled = false;

        // コード上でのボタン操作が必要になるのでコンポーネントが必要
        SortBtnInfo _struct = tran.gameObject.AddComponent<SortBtnInfo>();
        _struct.Init(idx, btnClickCb, btnColors);
        return _struct;
    }

    /// <summary>
    ///  ボタンに張り付ける用のクラス
    /// </summary>
    private class SortBtnInfo : MonoBehaviour
    {
        /// <summary>
        /// ボタンクリック時に呼ばれる関数（コールバック関数）
        /// </summary>
        private BtnClickDlg mBtnClickCb = null;

        
        /// <summary>
        /// Selected state; drives the indicator fade and is what the click handlers read back into
        /// the bitmask.
        /// </summary>
        private bool mActivate;
        /// <summary>
        /// Selectable state; a disabled button refuses activation and is left out of the
        /// empty-selection fallbacks.
        /// </summary>
        private bool mEnable;

        /// <summary>
        /// アクティベートのインジケータ
        /// </summary>
        private CustomEase.EaseVal mSelIdktrEv;

        /// <summary>
        /// アクティベートのインジケータの透明度
        /// </summary>
        private UIWidget mSelIdktrWgt;

        private Color[] mColors;
        /// <summary>
        /// クリック範囲
        /// </summary>
        private UIWidget mBtnWgt;

        /// <summary>
        /// ボタンの色
        /// </summary>
        private UIButtonColor mBtnClr;


        /// <summary>
        /// Set by ForceActivatePopulate; while true, SetActivate returns at once, so forced choices
        /// survive clicks and later populate passes until Show unlocks them.
        /// </summary>
        private bool mLock;

        private UILabel mLbl;

        /// <summary>
        /// ボタンのインデックス
        /// </summary>
        private int mIdx = -1;

        /// <summary>
        /// Must run before any other member is used, since it fetches the widgets, the indicator
        /// and the label that the setters touch.
        /// </summary>
        public void Init(int idx, BtnClickDlg btnClickCb, Color[] btnColors)
        {
            mColors = btnColors;

            mBtnWgt = gameObject.GetComponent<UIWidget>();
            mBtnClr = gameObject.GetComponent<UIButtonColor>();

            mIdx = idx;
            mBtnClickCb = btnClickCb;

            EventListener.Get(gameObject).mOnClick = Clicked;

            mSelIdktrEv = new CustomEase.EaseVal(0.0f);
            mSelIdktrWgt = transform.BrutalFind("SelIndicator").GetComponent<UIWidget>();
            // The indicator starts hidden and is sized 2 wider and 3 shorter than the button.
            mSelIdktrWgt.gameObject.SetActive(false);

            mSelIdktrWgt.alpha = mSelIdktrEv.Get();
            mSelIdktrWgt.width = mBtnWgt.width + 2;
            mSelIdktrWgt.height = mBtnWgt.height - 3;

            mLbl = transform.BrutalFind("Lbl").GetComponent<UILabel>();

            // mEnable starts false, so this call takes the full path and applies the colours.
            SetEnable(true, true);
        }

        private void Clicked(GameObject go)
        {
            mBtnClickCb(mIdx);
        }

        public void ToggleActivate()
        {
            SetActivate(!mActivate);
        }

        public bool GetActivate()
        {
            return mActivate;
        }

        /// <summary>
        /// Selects or deselects with an eased indicator fade, or an instant change when immediate
        /// is true. Locked buttons ignore the call.
        /// </summary>
        public void SetActivate(bool activate, bool immediate = false)
        {
            if (mLock)
            {
                return;
            }
            // When disabled or unchanged, the state is not changed, but an inactive or disabled
            // button still has its indicator snapped to transparent.
            if (!mEnable || mActivate == activate)
            {
                if (!mEnable || !mActivate)
                {
                    mSelIdktrEv.Init(0);
                    mSelIdktrWgt.alpha = 0;
                }
                return;
            }

            mActivate = activate;

            if (mActivate)
            {
                // The indicator is shown before it fades in; LateUpdate hides it again once its
                // alpha reaches 0.
                mSelIdktrWgt.gameObject.SetActive(true);
            }

            if (immediate)
            {
                mSelIdktrEv.Init(mActivate ? 1.0f : 0.0f);
                mSelIdktrWgt.alpha = mSelIdktrEv.Get();
            }
            else
            {
                // Starts the fade; LateUpdate applies each step to the widget.
                mSelIdktrEv.To(mActivate ? 1.0f : 0.0f);
            }
        }

        /// <summary>
        /// Applies colours for the enabled or disabled look and deselects when disabling. isLock is
        /// not read.
        /// </summary>
        public void SetEnable(bool enable, bool immediate = false, bool isLock = false)
        {
            if (mEnable == enable)
            {
                if (!mEnable)
                {
                    SetActivate(false, immediate);
                }
                return;
            }
            mEnable = enable;

            Color _orgCol = mColors[0];
            Color _hoverCl = mColors[1];
          
            mLbl.color = mEnable ? ArpgExtensions.mColorWhite : ArpgExtensions.mColorDarkGray;

            mBtnClr.enabled = false;
            // Enabled buttons show mColors[0] normally and on hover and disabled ones show
            // mColors[1]; pressing always shows mColors[1].
            mBtnWgt.color =
            mBtnClr.hover = mBtnClr.defaultColor = mEnable ? _orgCol : _hoverCl;
            mBtnClr.pressed = _hoverCl;
            mBtnClr.enabled = true;
            // With mEnable already false, this call only hides the indicator; mActivate itself is
            // left as it was.
            if (!mEnable)
            {
                SetActivate(false, immediate);

            }
        }

        public bool GetEnable()
        {
            return mEnable;
        }

        /// <summary>
        /// Matching the pressed colour to the current colour removes the press feedback while the
        /// button is locked.
        /// </summary>
        public void SetLock(bool isLock)
        {
            mLock = isLock;
            mBtnClr.pressed = mBtnWgt.color;

        }

        /// <summary>
        /// Called each frame of the window's scale animation so the label effect fades with the
        /// popup.
        /// </summary>
        public void SetLblEffectColorAlpha(float alpha)
        {
            Color _c = mLbl.effectColor;
            _c.a = alpha;
            mLbl.effectColor = _c;
        }

        /// <summary>
        /// Advances the indicator fade and deactivates its object once it is fully transparent.
        /// </summary>
        private void LateUpdate()
        {
            if (mSelIdktrEv.Step())
            {
                mSelIdktrWgt.alpha = mSelIdktrEv.Get();
                if (mSelIdktrWgt.alpha == 0.0f)
                {
                    mSelIdktrWgt.gameObject.SetActive(false);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// While the popup scales in or out, copies its alpha onto every button label of the current
    /// window's groups; the null attribute group of item windows is skipped.
    /// </summary>
    private void LateUpdate()
    {
        if (mViewScaler.Step())
        {
            float _alpha = mViewScaler.viewAlpha;
            int i = 0;
            int _len = (int)SortCat.Max;
            int j = 0;
            int _len2 = 0;
            SortBtnInfo[] _sbis;
            BtnDesign _btnDsn;
            for (i = 0; i < _len; i++)
            {
                _btnDsn = GetBntDesign((SortCat)i);
                if (_btnDsn == null)
                {
                    continue;
                }
                _sbis = _btnDsn.mSortBtnInfo;
                _len2 = _sbis.Length;
                for (j = 0; j < _len2; j++)
                {
                    _sbis[j].SetLblEffectColorAlpha(_alpha);
                }
            }
        }
    }

    /// <summary>
    /// sortBtnInfoに記録してあるインデックス
    /// </summary>
    private void ActivatePopulate(int activateInfo, SortCat sortCat, ref int offsetIdx, int offsetIncr, int loopLen)
    {
        // Selects or deselects, immediately, each button of one group from its bits. offsetIdx is
        // a running cursor shared across calls: offsetIncr moves it from the previous group's
        // start to this one's, and loopLen is the number of buttons read.
        int i = 0;
        int _len = 0;
        BtnDesign _btnDsn = GetBntDesign(sortCat);
        // For equipment the four calls move the cursor 0 → 6 → 14 → 20.
        offsetIdx += offsetIncr;

        _len = offsetIdx + loopLen;

        for (i = offsetIdx; i < _len; i++)
        {
            if (GetBit(i, activateInfo))
            {
                if (sortCat == SortCat.SortMethod)
                {
                    // Valid because the sort group starts at bit 0; no single choice is enforced
                    // here, so with several bits set the last one wins and every matching button
                    // shows selected.
                    mSortMethod = (SortMethod)i;
                }
                else if (sortCat == SortCat.Order)
                {
                    // Order bits start at 6 + 8 + 6 = 20, so bit 21 gives Desc.
                    mOrderDirection = (Order)((i - SORTMETHOD_LEN - TYPE_LEN - ATTRIBUTE_LEN));
                }
                _btnDsn.mSortBtnInfo[i - offsetIdx].SetActivate(true, true);
            }
            else
            {
                _btnDsn.mSortBtnInfo[i - offsetIdx].SetActivate(false, true);
            }
        }
    }

    private void EnablePopulate(int activateInfo, SortCat sortCat, ref int offsetIdx, int offsetIncr, int loopLen)
    {
        // Same cursor walk as ActivatePopulate, but enables or disables each button from its bit;
        // disabling also deselects.
        int i = 0;
        int _len = 0;
        BtnDesign _btnDsn = GetBntDesign(sortCat);
        offsetIdx += offsetIncr;

        _len = offsetIdx + loopLen;

        for (i = offsetIdx; i < _len; i++)
        {
            if (GetBit(i, activateInfo))
            {
                _btnDsn.mSortBtnInfo[i - offsetIdx].SetEnable(true, true);
            }
            else
            {
                _btnDsn.mSortBtnInfo[i - offsetIdx].SetEnable(false, true);
            }
        }
    }

    private void ForceActivatePopulate(int activateInfo, SortCat sortCat, ref int offsetIdx, int offsetIncr, int loopLen)
    {
        // Same cursor walk; each set bit enables, selects and locks its button in that order,
        // since a disabled button would refuse the selection.
        int i = 0;
        int _len = 0;
        BtnDesign _btnDsn = GetBntDesign(sortCat);
        offsetIdx += offsetIncr;

        _len = offsetIdx + loopLen;

        // Clear bits leave the button untouched, so only the forced choices change.
        for (i = offsetIdx; i < _len; i++)
        {
            if (GetBit(i, activateInfo))
            {
                _btnDsn.mSortBtnInfo[i - offsetIdx].SetEnable(true, true);
                _btnDsn.mSortBtnInfo[i - offsetIdx].SetActivate(true, true);
                _btnDsn.mSortBtnInfo[i - offsetIdx].SetLock(true);
            }
        }
    }

    /// <summary>
    /// Stores a saved selection as mSetting and shows it on the buttons, using the bit layout that
    /// matches the window type.
    /// </summary>
    public void InitActivateSetting(WIN_TYPE _winType,
        int activateSetting,
        EnableSetting defaultEnabled)
    {
        SecureInit();

        mWinType = _winType;
        // A zero setting with a default given takes the default's mask as both the stored and the
        // applied selection.
        if (activateSetting == 0 &&
            defaultEnabled != null)
        {
            mSetting = activateSetting = defaultEnabled.mSetting;
        }
        else
        {
            mSetting = activateSetting;
        }
        int _offset = 0;
        if (_winType == WIN_TYPE.EQUIP)
        {
            ActivatePopulate(activateSetting, SortCat.SortMethod, ref _offset, 0, SORTMETHOD_LEN);
            ActivatePopulate(activateSetting, SortCat.Type, ref _offset, SORTMETHOD_LEN, TYPE_LEN_EQUIP);
            // The cursor advances by TYPE_LEN (8), the full type field, so attributes start at bit
            // 14 even though TYPE_LEN_EQUIP buttons were read.
            ActivatePopulate(activateSetting, SortCat.Attribute, ref _offset, TYPE_LEN, ATTRIBUTE_LEN);
        }
        else if (_winType == WIN_TYPE.GACHA_LINE_UP)
        {
            ActivatePopulate(activateSetting, SortCat.SortMethod, ref _offset, 0, SORTMETHOD_LEN);
            ActivatePopulate(activateSetting, SortCat.Type, ref _offset, SORTMETHOD_LEN, TYPE_LEN_EQUIP);
            ActivatePopulate(activateSetting, SortCat.Attribute, ref _offset, TYPE_LEN, ATTRIBUTE_LEN);
        }
        else
        {
            // Item windows read Time and Rarity (bits 0-1) and three types (bits 6-8). With no
            // attribute group, the cursor is moved 8 by hand to bit 14, so the order call below
            // lands on bit 20 as for equipment.
            ActivatePopulate(activateSetting, SortCat.SortMethod, ref _offset, 0, 2);
            ActivatePopulate(activateSetting, SortCat.Type, ref _offset, SORTMETHOD_LEN, 3);
            _offset += 8;
        }
		ActivatePopulate(activateSetting, SortCat.Order, ref _offset, ATTRIBUTE_LEN, ORDER_LEN);
    }

    /// <summary>
    /// Opens the popup for a window type. Buttons are reset, then the enable mask, then the forced
    /// mask, then the saved selection are applied; winCloseCb runs once after Hide finishes.
    /// </summary>
    public void Show(
        WIN_TYPE _winType,
        int activateSetting = 0,
        EnableSetting enableSetting = null,
        ForceActivateSetting forceActivateSetting = null,
        RequestManager.RequestCb winCloseCb = null)
    {
        mWinType = _winType;

        m_trEquipRoot.gameObject.SetActive((mWinType == WIN_TYPE.EQUIP) || (mWinType == WIN_TYPE.GACHA_LINE_UP));
       	m_trItemRoot.gameObject.SetActive(mWinType == WIN_TYPE.ITEM);

        mWinCloseCb = winCloseCb;

        int i = 0;
        int j = 0;
        int _len = (int)SortCat.Max;
        int _len2 = 0;
        SortBtnInfo[] _sbis;
        BtnDesign _btnDsn;

        for (i = 0; i < _len; i++)
        {
            _btnDsn = GetBntDesign((SortCat)i);
            if (_btnDsn == null)
            {
                continue;
            }
            _sbis = _btnDsn.mSortBtnInfo;
            _len2 = _sbis.Length;
            for (j = 0; j < _len2; j++)
            {
                // Unlock first, because a locked button ignores SetActivate; enable before
                // deselecting, because a disabled button ignores it too.
                _sbis[j].SetLock(false);
                _sbis[j].SetEnable(true, true);
                _sbis[j].SetActivate(false, true);
            }
        }

        gameObject.SetActive(true);
        mViewScaler.ScaleTo(1.0f, 0.2f);

        if (enableSetting == null)
        {
            // A default EnableSetting has every bit set, so every button stays enabled.
            enableSetting = new EnableSetting();
        }

        int _offset = 0;

        int _enabledSetting = enableSetting.mSetting;

        if (mWinType == WIN_TYPE.EQUIP)
		{
            EnablePopulate(_enabledSetting, SortCat.SortMethod, ref _offset, 0, SORTMETHOD_LEN);
            EnablePopulate(_enabledSetting, SortCat.Type, ref _offset, SORTMETHOD_LEN, TYPE_LEN_EQUIP);
            EnablePopulate(_enabledSetting, SortCat.Attribute, ref _offset, TYPE_LEN, ATTRIBUTE_LEN);
        }
        else if (mWinType == WIN_TYPE.GACHA_LINE_UP)
        {
            EnablePopulate(_enabledSetting, SortCat.SortMethod, ref _offset, 0, SORTMETHOD_LEN);
            EnablePopulate(_enabledSetting, SortCat.Type, ref _offset, SORTMETHOD_LEN, TYPE_LEN_EQUIP);
            EnablePopulate(_enabledSetting, SortCat.Attribute, ref _offset, TYPE_LEN, ATTRIBUTE_LEN);
        }
		else
		{
			EnablePopulate(_enabledSetting, SortCat.SortMethod, ref _offset, 0, 2);
	        EnablePopulate(_enabledSetting, SortCat.Type, ref _offset, SORTMETHOD_LEN, 3);
	        _offset += 8;
		}

        EnablePopulate(_enabledSetting, SortCat.Order, ref _offset, ATTRIBUTE_LEN, ORDER_LEN);


        // Forced bits are applied before the saved selection; being locked, those buttons keep
        // their selection whatever activateSetting holds.
        if (forceActivateSetting != null)
        {
            int _forceAct = forceActivateSetting.mSetting;
            _offset = 0;
            if (mWinType == WIN_TYPE.EQUIP)
            {
                ForceActivatePopulate(_forceAct, SortCat.SortMethod, ref _offset, 0, SORTMETHOD_LEN);
                ForceActivatePopulate(_forceAct, SortCat.Type, ref _offset, SORTMETHOD_LEN, TYPE_LEN_EQUIP);
                ForceActivatePopulate(_forceAct, SortCat.Attribute, ref _offset, TYPE_LEN, ATTRIBUTE_LEN);
            }
            else if (mWinType == WIN_TYPE.GACHA_LINE_UP)
            {
                ForceActivatePopulate(_forceAct, SortCat.SortMethod, ref _offset, 0, SORTMETHOD_LEN);
                ForceActivatePopulate(_forceAct, SortCat.Type, ref _offset, SORTMETHOD_LEN, TYPE_LEN_EQUIP);
                ForceActivatePopulate(_forceAct, SortCat.Attribute, ref _offset, TYPE_LEN, ATTRIBUTE_LEN);
            }
            else
            {
                ForceActivatePopulate(_forceAct, SortCat.SortMethod, ref _offset, 0, 2);
                ForceActivatePopulate(_forceAct, SortCat.Type, ref _offset, SORTMETHOD_LEN, 3);
                _offset += 8;
            }

            ForceActivatePopulate(_forceAct, SortCat.Order, ref _offset, ATTRIBUTE_LEN, ORDER_LEN);
        }
        

        // Passing null as the default means the saved selection is applied as given.
        if (activateSetting != 0)
        {
            InitActivateSetting(_winType, activateSetting, null);
        }

        // キー操作追加
        KeyboardGamepad.Event ev = new KeyboardGamepad.Event();
        // Routes gamepad select to CloseBtnCode; Hide removes this same callback and calls
        // EnablingColliders(true).
        ev.mSelectBtnCb = CloseBtnCode;
        KeyboardGamepad.push(ev);
        
        KeyboardGamepad.EnablingColliders(false);
    }

    /// <summary>
    /// Sends OnClick to the close button of whichever root Show made visible, so gamepad select and
    /// a tap reach the close button alike.
    /// </summary>
    private void CloseBtnCode()
    {
        if ((mWinType == WIN_TYPE.EQUIP) || (mWinType == WIN_TYPE.GACHA_LINE_UP))
        {
            mEqCloseBtnTran.SendMessage("OnClick");
        }
        else
        {
            mItemCloseBtnTran.SendMessage("OnClick");
        }
    }




    /// <summary>
    /// Builds an enable mask in the full equipment layout of 6 + 8 + 6 + 2 bits. A null array
    /// enables its whole group; otherwise only the listed values are enabled. For example, new
    /// EnableSetting(mType: new[] { Type.Ring }) sets bits 0-5, 11, 14-19 and 20-21.
    /// </summary>
    [System.Serializable]
    public class EnableSetting
    {
        public int mSetting;

        public EnableSetting(SortMethod[] mSort = null,
            Type[] mType = null,
            Attribute[] mAttribute = null,
            Order[] mOrder = null)
        {
            mSetting = 0;
            int i = 0;
            int _len = 0;

            int _offset = 0;
            if (mSort == null)
            {
                _len = _offset + (int)SortMethod.Max;
                for (i = _offset; i < _len; i++)
                {
                    SetBit(i, true);
                }
            }
            else
            {
                _len = mSort.Length;
                for (i = 0; i < _len; i++)
                {
                    // Each value is added to its group offset without a range check, so a value
                    // outside its enum lands in a neighbouring group's bits.
                    SetBit((int)mSort[i] + _offset, true);
                }
            }

            
            _offset += (int)SortMethod.Max;
            if (mType == null)
            {
                _len = _offset + (int)Type.Max;
                for (i = _offset; i < _len; i++)
                {
                    SetBit(i, true);
                }
            }
            else
            {
                _len = mType.Length;
                for (i = 0; i < _len; i++)
                {
                    SetBit((int)mType[i] + _offset, true);
                }
            }

            _offset += (int)Type.Max;
            if (mAttribute == null)
            {
                _len = _offset + (int)Attribute.Max;
                for (i = _offset; i < _len; i++)
                {
                    SetBit(i, true);
                }
            }
            else
            {
                _len = mAttribute.Length;
                for (i = 0; i < _len; i++)
                {
                    SetBit((int)mAttribute[i] + _offset, true);
                }
            }

            _offset += (int)Attribute.Max;
            if (mOrder == null)
            {
                _len = _offset + (int)Order.Max;
                for (i = _offset; i < _len; i++)
                {
                    SetBit(i, true);
                }
            }
            else
            {
                _len = mOrder.Length;
                for (i = 0; i < _len; i++)
                {
                    SetBit((int)mOrder[i] + _offset, true);
                }
            }
        }

        private void SetBit(int idx, bool onoff)
        {
            idx = 1 << idx;
            if (onoff)
            {
                mSetting |= idx;
            }
            else
            {
                mSetting &= ~idx;
            }
        }
    }

    /// <summary>
    /// Same layout as EnableSetting, but a null array forces nothing in that group; new
    /// ForceActivateSetting(mOrder: new[] { Order.Desc }) sets only bit 21.
    /// </summary>
    [System.Serializable]
    public class ForceActivateSetting
    {
        public int mSetting;

        public ForceActivateSetting(SortMethod[] mSort = null,
            Type[] mType = null,
            Attribute[] mAttribute = null,
            Order[] mOrder = null)
        {
            mSetting = 0;
            int i = 0;
            int _len = 0;

            int _offset = 0;
            if (mSort == null)
            {
            }
            else
            {
                _len = mSort.Length;
                for (i = 0; i < _len; i++)
                {
                    SetBit((int)mSort[i] + _offset, true);
                }
            }

            _offset += (int)SortMethod.Max;
            if (mType == null)
            {
            }
            else
            {
                _len = mType.Length;
                for (i = 0; i < _len; i++)
                {
                    SetBit((int)mType[i] + _offset, true);
                }
            }

            _offset += (int)Type.Max;
            if (mAttribute == null)
            {
            }
            else
            {
                _len = mAttribute.Length;
                for (i = 0; i < _len; i++)
                {
                    SetBit((int)mAttribute[i] + _offset, true);
                }
            }

            _offset += (int)Attribute.Max;
            if (mOrder == null)
            {
            }
            else
            {
                _len = mOrder.Length;
                for (i = 0; i < _len; i++)
                {
                    SetBit((int)mOrder[i] + _offset, true);
                }
            }
        }

        private void SetBit(int idx, bool onoff)
        {
            idx = 1 << idx;
            if (onoff)
            {
                mSetting |= idx;
            }
            else
            {
                mSetting &= ~idx;
            }
        }
    }

    /// <summary>
    /// Wired to both close buttons in LateInit and reached through CloseBtnCode for gamepad input.
    /// </summary>
    public void CloseBtnClicked(GameObject go)
    {
        Hide();
    }

    /// <summary>
    /// Undoes Show's keyboard setup at once; the object stays active until the 0.2 s scale-out ends
    /// in HiddenCb.
    /// </summary>
    public void Hide()
    {
        KeyboardGamepad.EnablingColliders(true);
        KeyboardGamepad.removeEventContainsCb(CloseBtnCode);
        
        mViewScaler.ScaleTo(0.0f, 0.2f, HiddenCb);
    }

    /// <summary>
    /// The callback is cleared after one call, so a later Hide without a new Show does not repeat
    /// it.
    /// </summary>
    private void HiddenCb()
    {
        gameObject.SetActive(false);
        if (mWinCloseCb != null)
        {
            mWinCloseCb();
            mWinCloseCb = null;
        }
    }

    /// <summary>
    /// Item windows use the item table, in which SortCat.Attribute returns null; every other window
    /// type uses the equipment table.
    /// </summary>
    private BtnDesign GetBntDesign(SortCat _cat)
    {
        if (mWinType == WIN_TYPE.ITEM)
        {
            return mBtnItemDesigns[(int)_cat];
        }
        return mBtnEquipDesigns[(int)_cat];
    }

    private const int SORTMETHOD_LEN = (int)SortMethod.Max;
    private const int TYPE_LEN = (int)Type.Max;
    /// <summary>
    /// Number of type buttons the equipment populate calls read; the cursor still advances by
    /// TYPE_LEN.
    /// </summary>
    private const int TYPE_LEN_EQUIP = 8;
    private const int ATTRIBUTE_LEN = (int)Attribute.Max;
    private const int ORDER_LEN = (int)Order.Max;

    /// <summary>
    /// Public so callers can decode GetSortSetting: sort method from bit 0, type from 6, attribute
    /// from 14, order from 20.
    /// </summary>
    public const int SORTMETHOD_OFFSET = 0;
    public const int TYPE_OFFSET = SORTMETHOD_OFFSET + SORTMETHOD_LEN;
    public const int ATTRIBUTE_OFFSET = TYPE_OFFSET + TYPE_LEN;
    public const int ORDER_OFFSET = ATTRIBUTE_OFFSET + ATTRIBUTE_LEN;

}
