/*
 * Shows a row of material card slots for a card-training menu, together with the material cost,
 * the player's money, the experience gained and the rare-stone total, and slides the panel in and
 * out. Awake picks one of two layouts, depending on whether the first frame has a "MatNum" child:
 * count labels, where cards are grouped by stdId, or limit-break markers, with one slot per card.
 * A caller sets matCards, SetLimitBreakBaseInfo and the flags first, then calls SetBegin, because
 * SetData reads all of them. SetEnd plays the exit tween, and EventSetEndAnim then deactivates the
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuMatListFrameS : MenuBase {
	public GameObject m_goRareStone;
	public UILabel m_rareStoneValue;
	public GameObject m_goExpGained;
	public UILabel m_expGainedValue;

	private int mMaxBreakable = 0;
	private int mBaseCardStdId = -1;
	private int mLimitStoneId = -1;
	/// <summary>
	/// When true, the card items themselves are shown mixed into the list.
	/// </summary>
	private bool mCardItemMixed = false; // カード自体がまざったリスト表示になっているかどうか
	/// <summary>
	/// When false, SelectCard ignores every click.
	/// </summary>
	private bool mMatItemSelectable = false; // 素材カードが選択可能かどうか
	private UITexture[] m_iconTexs;
	private MatNum[] m_matNums;
	private GameObject[] mLimitIconGo;

	private TextureAssetCallBack[] m_iconCallBacks;
	private UILabel m_lbMoneyPrice;
	private TweenAlpha mSellingForTA;
	private UILabel m_lbMoneyStock;

	// 合成素材カードリスト(スタッキング拡張のリバート時に使用)
	private List<CardData> m_matCards = new List<CardData>();	// MenuEnhaceにて設定
	public List<CardData> matCards
	{
		get{ return m_matCards; }
		set{ m_matCards = value; }
	}

	private int m_moneyPrice = 0;
	private int m_expGained = 0;

	public void SetLimitBreakBaseInfo(int baseCardStdId, int limitStoneId, int maxBreakable = 0){
		mBaseCardStdId = baseCardStdId;
		mMaxBreakable = maxBreakable;
		mLimitStoneId = limitStoneId;
	}
	public bool cardItemMixed{
		set{ mCardItemMixed = value; }
	}
	public bool matItemSelectable{
		set{ mMatItemSelectable = value; }
	}

	private bool mCheckWzInventory = false;
	private bool m_isShortMat = false;
	public bool isBeginAnimExec{
		get{
			return ( m_beginAnim != null );
		}
	}
	/// <summary>
	/// Counts how many limit-break markers are shown. mLimitIconGo is only allocated in the layout
	/// without count labels.
	/// </summary>
	public int limitBreaking{
		get{
			int breakin = 0;
			for( int idx = 0,max = mLimitIconGo.Length; idx < max; idx++ ){
				if( mLimitIconGo[idx].activeSelf )
					breakin++;
			}
			return breakin;
		}
	}

	private bool mUseAddIcon = true;
	public bool useAddIcon{
		set{
			mUseAddIcon = value;
		}
	}
	public bool checkWzInventory{
		set{ mCheckWzInventory = value; }
	}
	public bool isShortMat{
		get{ return m_isShortMat; }
	}

	// Use this for initialization
	void Awake () {
		// Each of the CardData.TRAIN_MAT_MAX slots is a child "MatFrame1", "MatFrame2" and so on
		// under "MatList". The layout is decided once here, from the first frame only.
		Transform matListTr	= base.transform.SafeFind("MatList");

		bool hasNumPanel = matListTr.BrutalFind("MatFrame1",true).Find("MatNum") != null;

		m_iconTexs = new UITexture[CardData.TRAIN_MAT_MAX];
		if( hasNumPanel ){
			m_matNums = new MatNum[CardData.TRAIN_MAT_MAX];
		}else{
			mLimitIconGo = new GameObject[CardData.TRAIN_MAT_MAX];
		}

		for( int i = 0; i < CardData.TRAIN_MAT_MAX; i++ )
		{
			Transform matFrameTr    = matListTr.BrutalFind( "MatFrame" + (i+1), true);
			Transform iconTr		= matFrameTr.BrutalFind("MatIconS",true);

			m_iconTexs[i]           = iconTr.GetSafeComponent<UITexture>();
			if( hasNumPanel ){
				m_matNums[i]        = new MatNum( matFrameTr.BrutalFind("Label",true) );
			}else{
				mLimitIconGo[i]		= matFrameTr.BrutalFind("LimitIcon",true).gameObject;
			}

			// Each icon gets a SelBaseCardTarget that carries its slot index and reports to this
			// object.
			SelBaseCardTarget selTargetCompo = iconTr.gameObject.AddComponent<SelBaseCardTarget>();
			selTargetCompo.SetId(i);
			selTargetCompo.SetNotify(this.gameObject);
		}

		m_iconCallBacks = new TextureAssetCallBack[CardData.TRAIN_MAT_MAX];

		Transform moneyFrm	= base.transform.SafeFind("MoneyFrame");
		Transform lbMoneyPrice		= moneyFrm.SafeFind("MoneyPrice");
		m_lbMoneyPrice      		= lbMoneyPrice.GetSafeComponent<UILabel> ();
		mSellingForTA				= m_lbMoneyPrice.transform.GetComponent<TweenAlpha>();

		Transform lbMoneyStock		= moneyFrm.SafeFind("MoneyStock");
		m_lbMoneyStock      		= lbMoneyStock.GetSafeComponent<UILabel> ();
	}

	private int[] DetailCardStdIds = new int[5];
	/// <summary>
	/// Opens the detail view for the stdId that SetData last stored in slot idx.
	/// </summary>
	public void DetailCard(int idx){
		CommonMiscStatus cms = MonoSingleton<CommonMiscStatus>.GetInstance();
		cms.SetData( DetailCardStdIds[idx] );
	}

	public void SelectCard( int idx ){
		if( !mMatItemSelectable ) return;
		KeyboardGamepad.DisableTillNextView();

		// ボタンウィンドウ等が開いている場合は何もしない
		if( MonoSingleton<CommonMiscStatus>.GetInstance().isActive )
			return;

		// A target card that is at both max level and max limit break cannot be trained further,
		// so an error window is shown instead.
		if( mIsTargetCardLvMax && mIsTargetCardLimitBreakMax){
			MonoSingleton<CommonWindow>.GetInstance().Open("TrainSelErrorMax", null);
			return;
		}
		Dorbetor.Log.i("OnClick Material.");
		// Marks the choice as made and empties the material list.
		m_isDecide = true;
		m_matCards.Clear();
	}

	private bool mIsTargetCardLvMax = false;
	private bool mIsTargetCardLimitBreakMax = false;
	// 大本
	public void SetBegin(int _moneyPrice, int _expGained,bool _isLvMax, bool _isLbMax){
		base.gameObject.SetActive(true);
		m_moneyPrice = _moneyPrice;
		m_expGained = _expGained;
		mIsTargetCardLvMax = _isLvMax;
		mIsTargetCardLimitBreakMax = _isLbMax;
		if( m_lbMoneyPrice != null ){
			SetData();
			SetBeginAnim();
		}
	}

	public void OnClick()
	{
		SelectCard(0);
	}

	// Use this for initialization
	void Start () {
		SetData();
		SetBeginAnim();
	}

	private void SetData()
	{
		UserStatus us = (Singleton<UserStatus>.GetInstance() as UserStatus);
		m_isShortMat = false;

		// In the count layout, cards sharing a stdId share one slot. For example, stdIds [7,7,9]
		// become {7: 2, 9: 1}, giving two slots with need 2 and need 1. iStockList keeps each
		// stdId once, in the order first seen.
		bool hasNumFrame = m_matNums != null;
		// ItemStock 'CardItemの拡張したもの' からCardItemをキーにしてCardDataを逆検索できるようにonemore
		List<int> iStockList = new List<int>();
		Dictionary<int,CardNumPair> cn = new Dictionary<int, CardNumPair>();
		if( hasNumFrame ){
			for (int i = 0, j = m_matCards.Count; i < j; i++){
				CardData cd = m_matCards[i];
				if( !cn.ContainsKey( cd.stdId ) ){
					cn.Add( cd.stdId, new CardNumPair(){mCd = cd, mNum = 1} );
					iStockList.Add( cd.stdId );
				}else{
					CardNumPair cp = cn[ cd.stdId ];
					cp.mNum++;
				}
			}
		}
		int cardNum = cn.Count;

		Texture blankTex = null;
		int texNum = CardData.TRAIN_MAT_MAX;
		// The blank texture is only loaded when some slot will be empty. cn is empty in the
		// limit-break layout, so there it is always loaded.
		if( cardNum < texNum ){
			blankTex = (Texture) Resources.Load("Menu/card_blank_s", typeof(Texture));
		}

		bool firstBlank = true;
		if( !mUseAddIcon ){
			firstBlank = false;
		}

		Dictionary<int,int> stock = null;
		Dictionary<int,int> store = null;
		// The stock dictionaries are built only for inventory checking. Each slot then asks
		// SubtractFromCardItemStack whether its need is met, with both dictionaries passed by ref
		// from one call to the next.
		if( mCheckWzInventory ){
			us.GenCardItemStack( ref stock, ref store, iStockList );
		}

		int rare = 0;
		int idx = 0;
		if( hasNumFrame ){
			foreach( KeyValuePair<int,CardNumPair> pairs in cn ){
				CardData cd = pairs.Value.mCd;
				int need = pairs.Value.mNum;
				m_iconCallBacks[idx] = new TextureAssetCallBack( ref m_iconTexs[idx], cd.fileIconS );

				DetailCardStdIds[idx] = cd.stdId;
				if( mCheckWzInventory ){
					bool satisfy = us.SubtractFromCardItemStack(ref stock,ref store,cd.stdId, need );
					// A slot that is short is dimmed to 0.4 alpha, and isShortMat reports this to
					// the caller.
					m_iconTexs[idx].alpha = ( satisfy ) ? 1.0f : 0.4f;
					if( !satisfy ){
						m_isShortMat = true;
					}
				}else{
					m_iconTexs[idx].alpha = 1.0f;
				}

				// Shows the owned count against the need, or 0 when the item is not in itemStock.
				m_matNums[idx].setNum( ( us.itemStock.ContainsKey( cd.stdId ) ) ? us.itemStock[ cd.stdId ].num : 0 );
				m_matNums[idx].setNeed( need );
				// The rare-stone total weights each card's rareSpirit by how many copies are
				// needed.
				rare += cd.rareSpirit * need;
				idx++;
			}
		}else{
			int breakin = 0;
			for (int i = 0, j = m_matCards.Count; i < j; i++, idx++){
				CardData cd = m_matCards[i];
				m_iconCallBacks[idx] = new TextureAssetCallBack( ref m_iconTexs[idx], cd.fileIconS );
				DetailCardStdIds[idx] = cd.stdId;
				if( mCheckWzInventory ){
					bool satisfy = us.SubtractFromCardItemStack(ref stock,ref store,cd.stdId,1 );
					m_iconTexs[idx].alpha = ( satisfy ) ? 1.0f : 0.4f;
					if( !satisfy ){
						m_isShortMat = true;
					}
				}else{
					m_iconTexs[idx].alpha = 1.0f;
				}

				rare += cd.rareSpirit;
				// リミットブレイク素材ならばlimitbreak の値を増やして処理
				if( breakin < mMaxBreakable ){
					if( cd.stdId == mBaseCardStdId || cd.stdId == mLimitStoneId ){
						mLimitIconGo[idx].SetActive( true );
						breakin++;
						// continue skips the SetActive(false) below, so a marked slot stays
						// visible.
						continue;
					}
				}
				mLimitIconGo[idx].SetActive( false );
			}
		}
		// Fills the slots left after the cards. When useAddIcon is on, the first of them gets the
		// caption texture and the rest get the plain blank.
		for( ;idx<texNum;idx++ ){
			if( firstBlank ){
				m_iconTexs[idx].mainTexture = (Texture)Resources.Load("Menu/card_blank_s_wz_caption", typeof(Texture));
				firstBlank = false;
			}else{
				m_iconTexs[idx].mainTexture	= blankTex;
			}
			// nothing card
			if( hasNumFrame ){
				m_matNums[idx].setNum( 0 );
				m_matNums[idx].setNeed( 0 );
			}else{
				mLimitIconGo[idx].SetActive( false );
			}
			m_iconTexs[idx].alpha = 1.0f;
		}

		SetSellingFor( m_moneyPrice );
		m_lbMoneyStock.text = us.playerState.money.ToString();

		// Each group is shown only when its value is positive.
		if( m_expGained > 0 ){
			m_goExpGained.SetActive( true );
			m_expGainedValue.text = m_expGained.ToString();
		}else{
			if( m_goExpGained != null ){
				m_goExpGained.SetActive( false );
			}
		}
		if( rare > 0 ){
			m_goRareStone.SetActive( true );
			m_rareStoneValue.text = rare.ToString();
		}else{
			if( m_goRareStone != null ){
				m_goRareStone.SetActive( false );
			}
		}

		blankTex = null;
	}

	private void SetSellingFor(int amountSelling){
		m_lbMoneyPrice.text = amountSelling.ToString();
		// cant afford materials
		if( Singleton<UserStatus>.GetInstance().playerState.money < amountSelling ){
			m_lbMoneyPrice.color = (Color) new Color32( 210, 0, 0, 255 );

			// blink
			mSellingForTA.enabled = true;
		}else{
			m_lbMoneyPrice.color = Color.white;
			mSellingForTA.enabled = false;
		}
	}

	public void SetEnd()
	{
		// The exit tween is not restarted if the panel is already hidden or an exit tween still
		// exists.
		if( gameObject.activeSelf == false ||
		    ( m_endAnim ) ) return;
		SetEndAnim();
		m_isDecide = false;
	}

	TweenPosition m_beginAnim;
	TweenPosition m_endAnim;

	/// <summary>
	/// Slides the panel from its current position to y -37 in 0.4 s. The finish handler is bound by
	/// method name, so renaming EventSetBeginAnim breaks it.
	/// </summary>
	void SetBeginAnim()
	{
        Vector3 begin = transform.localPosition;
        Vector3 end = begin;
        end.y = -37.0f;
        SetTweenPosition(gameObject, ref m_beginAnim, begin, end, 0.4f, UITweener.Method.EaseIn);
        EventDelegate del = new EventDelegate();
        del.Set(this, "EventSetBeginAnim");
        m_beginAnim.onFinished.Add(del);
	}

    void SetEndAnim()
	{
        Vector3 begin = transform.localPosition;
        Vector3 end = begin;
        // Slides the panel down to y -470 in 0.25 s. EventSetEndAnim then hides it.
        end.y = -470.0f;
        SetTweenPosition(gameObject, ref m_endAnim, begin, end, 0.25f, UITweener.Method.EaseIn);
        EventDelegate del = new EventDelegate();
        del.Set(this, "EventSetEndAnim");
        m_endAnim.onFinished.Add(del);
	}

	public void EventSetBeginAnim()
	{
		// Destroying the tween makes isBeginAnimExec report false.
		Base.SafeDestroy( ref m_beginAnim );
	}
	
	public void EventSetEndAnim()
	{
		Dorbetor.Log.d(name + ": Set Active false.");
		m_isDecide	= false;
		// Both tweens are cleared, so the next SetBegin builds fresh ones and SetEnd is no longer
		// blocked.
		Base.SafeDestroy( ref m_beginAnim );
		Base.SafeDestroy( ref m_endAnim );
		gameObject.SetActive( false );
	}

	private class MatNum{
		private GameObject mGo;
		private UILabel mLbl;
		private int mNum = 0;
		private int mNeed = 0;
		public MatNum( Transform root ){
			mGo = root.gameObject;
			mLbl = root.GetComponent<UILabel>();
			mLbl.color = Color.white;
		}
		public void setNum( int val ){
			mNum = val;
			draw();
		}
		public void setNeed( int val ){
			mNeed = val;
			draw();
		}
		private void draw(){
			// Uses NGUI colour tags. For example, num 1 with need 2 gives "[ff0000]1[000000]/2",
			// with the owned count in red. A need of 0 clears the label.
			string red = (mNum < mNeed) ? "[ff0000]" : "[000000]" ;
			mLbl.text = (mNeed > 0) ? red + mNum + "[000000]/" + mNeed : string.Empty ;
		}
	}

	private class CardNumPair{
		public CardData mCd;
		public int mNum;
	}
}
