/*
 * Runs the warehouse sale screen in equipment or item mode, each shown by its own child panel. The
 * caller sets SellMode before enabling the object. OnEnable then shows the matching panel and
 * marks its tutorial as seen, and the next Update opens that mode's tutorial and idles in MAIN.
 * SetEnd saves local data, lets the active panel finish and hides this object, while GetIsReturn
 * asks both panels whether leaving is allowed.
 */
using UnityEngine;

public class MenuWarehouseMain : MonoBhvEx
{
	/*--------------------------------------------------------------------------------*/
	// 変数
	/*--------------------------------------------------------------------------------*/
	public enum SELL_MODE
	{
		NONE = 0,
		EQUIPMENT,
		ITEM,
	}
	private enum STEP
	{
		NO = 0,
		BEGIN,
		MAIN,
		MAX,
	}

	// ナビ表示する画面用変数
	public ItemOverall m_ItemOverall;
	public EquipmentOverall m_EquipmentOverall;
	
	// チュートリアル表示オブジェクト
	public MenuCommonTutorial m_tutorial;
	
	// 内部変数
	private STEP m_step;
	private STEP m_stepHis;
	private float m_stepTime;
	
	// 売却モード
	private SELL_MODE mSellMode;
	
	// 売却モード毎のチュートリアルデータ
	private GameData.SEQ_TUTORIAL_TYPE[] tutTypeTbl = 
	{
		GameData.SEQ_TUTORIAL_TYPE.NONE,
		GameData.SEQ_TUTORIAL_TYPE.SALE_EQUIP,
		GameData.SEQ_TUTORIAL_TYPE.SALE_ITEM,
	};


	/*--------------------------------------------------------------------------------*/
	// 関数
	/*--------------------------------------------------------------------------------*/
	/*------------------------------------------------*/
	// 変数操作系関数
	/*------------------------------------------------*/
	public SELL_MODE SellMode
	{
		get { return mSellMode; }
		set { mSellMode = value; }
	}

	/*------------------------------------------------*/
	// 内部関数
	/*------------------------------------------------*/
	// アナリティクス計測のためindex=0とindex=1における選択状態をリセットする
	public void InitAndResetSelection()
	{
		m_ItemOverall.InitAndResetSelection();
		m_EquipmentOverall.InitAndResetSelection();
	}

	/// <summary>
	/// Starts hidden; the screen only runs once something enables it.
	/// </summary>
	protected override void OnInit()
	{
		Dorbetor.Log.level(Dorbetor.Log.LEVEL.DEBUG);
		Dorbetor.Log.i("Equip Main Start.");
		m_isDecide = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Panels not assigned in the Inspector are found by child name.
	/// </summary>
	protected override void LateInit()
	{
		if (m_EquipmentOverall == null) {
			m_EquipmentOverall = transform.Find("EquipmentOverall").GetComponent<EquipmentOverall>();
		}
		m_EquipmentOverall.Init();
		
		if (m_ItemOverall == null) {
			m_ItemOverall = transform.Find("ItemOverall").GetComponent<ItemOverall>();
		}
		m_ItemOverall.Init();
	}

	protected override void UnLateInit()
	{
		// 内部ナビの終了
		m_EquipmentOverall.Uninit();
		m_ItemOverall.Uninit();
	}

	void OnEnable()
	{
		// The step is set to BEGIN so the tutorial opens on the following Update, after the panels
		// are shown.
		SecureInit();
		SetBeginAnim();
		m_step = STEP.BEGIN;
	}

	void Update()
	{
		// m_stepTime counts seconds spent in the current step and restarts on each change.
		if(m_step != m_stepHis){
			m_stepHis = m_step;
			m_stepTime = 0;
		}
		switch (m_step)
		{
		case STEP.BEGIN:
			// tutTypeTbl is indexed by the mode value, so its order must follow SELL_MODE; NONE
			// opens the NONE tutorial type.
			m_tutorial.Open( tutTypeTbl[(int)mSellMode] );
			m_step = STEP.MAIN;
			break;
		case STEP.MAIN:
			break;
		}

		m_stepTime += Time.deltaTime;
	}

	/// <summary>
	/// NONE matches no case, so no panel is shown or hidden and no flag is set.
	/// </summary>
	private void SetBeginAnim()
	{
		// 状態によって使用するリストの種類を変化させる
		switch( mSellMode )
		{
			case SELL_MODE.EQUIPMENT:
				// Equipment mode lets several cards be picked at once, up to
				// GameData.SEL_CARD_MAX.
				CardObjHolder.mode = CardObjHolder.MODE.MULTI;
				CardObjHolder.MaxSelectable = GameData.SEL_CARD_MAX;
				
				m_EquipmentOverall.Show();
				m_ItemOverall.Hide();
				
				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_WAREHOUSE_EQUIP);
				break;
			
			case SELL_MODE.ITEM:
				ItemObjHolder.mode = ItemObjHolder.MODE.BASE;
				
				m_EquipmentOverall.Hide();
				m_ItemOverall.Show();
				
				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_WAREHOUSE_ITEM);
				break;
		}
	}
	
	// 売却後の状態への遷移
	public void SetEnd()
	{
		Singleton<LocalSaveData>.GetInstance().Save();
		SetEndAnim();
	}
	
	// MainNaviに戻る場合は内部ナビのアニメーションを動作させる(OutAnim)
	private void SetEndAnim()
	{
		switch( mSellMode )
		{
			case SELL_MODE.EQUIPMENT:
				m_EquipmentOverall.SetEnd();
				break;
			
			case SELL_MODE.ITEM:
				m_ItemOverall.SetEnd();
				break;
		}
		
		gameObject.SetActive( false );
	}
	
	// Mainに戻って良い状態を返す。(内部ナビがInAnim中は戻ってはいけないため)
	public bool GetIsReturn()
	{
		// 内部ナビが終了するかチェック
		if( !m_EquipmentOverall.IsAbleToQuitElseTryTo() )
			return false;
		
		// 内部ナビが終了するかチェック
		if( !m_ItemOverall.IsAbleToQuitElseTryTo() )
			return false;
		
		// Reached only when both panels agree; the item panel is not asked if the equipment panel
		// refuses.
		return true;
	}
	
	public void SetReturn()
	{
	}
}
