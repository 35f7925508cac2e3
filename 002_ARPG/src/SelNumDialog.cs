/*
 * Dialog for choosing a stone count and buying stones. Start finds its labels, scroll views and
 * buy button by child name, hides the button effect and resets the getting label. The buy button
 * opens a selection window whose callback opens a confirmation window, and other screens fill the
 * title, getting and stock texts through the setters.
 */
using UnityEngine;

public class SelNumDialog : MenuBase
{
	private UIScrollView m_numScroll1;
	private UIScrollView m_numScroll2;
	private UILabel m_stoneUse;
	private UILabel m_stoneStock;
	private UILabel m_gettingStr;
	private UILabel m_titleStr;

	private GameObject m_btnBuy;
	private GameObject m_btnBuyEff;
	private float SPRITE_STONE_NUM_SIZE = 50f/600f;

	void Start()
	{
		Dorbetor.Log.i("Train Sel Num Dialog Start.");
		GameObject go = null;

		// Missing train data is only logged; setup continues.
		if(Singleton<UserStatus>.GetInstance().gameTrain == null){
			Dorbetor.Log.e("Train data is not received.");
		}

		go = transform.Find("StockStr").gameObject;
		m_stoneStock = go.GetSafeComponent<UILabel>();
		go = transform.Find("GettingStr").gameObject;
		m_gettingStr = go.GetSafeComponent<UILabel>();
		go = transform.Find("SelNumTitle").gameObject;
		m_titleStr = go.GetSafeComponent<UILabel>();

		go = transform.Find("StoneNumScroll1").gameObject;
		m_numScroll1 = go.GetSafeComponent<UIScrollView>();
		go = transform.Find("StoneNumScroll2").gameObject;
		m_numScroll2 = go.GetSafeComponent<UIScrollView>();

		m_btnBuy = transform.Find("BtnBuy").gameObject;
		m_btnBuyEff = m_btnBuy.transform.Find("BtnBuyEff").gameObject;
		m_btnBuyEff.SetActive(false);
		SetData();
	}

	void OnEnable()
	{
		// On first activation OnEnable runs before Start, while the labels are still unset, so
		// this refresh only happens on later enables.
		if(m_stoneStock){
			SetData();
		}
	}
	
	void Update()
	{

	}

	private void SetData()
	{
		m_gettingStr.text = "0";
	}

	/// <summary>
	/// Maps a scroll offset to a digit slot: _num slots of equal width lie between _min and _max,
	/// and out-of-range offsets give 0. With the sizes used here, a slot is 50/600 wide starting at
	/// 25/600, so an offset of 0.3 gives floor((0.3-0.0417)/0.0833) = 3.
	/// </summary>
	private int GetScrollValue( float _range, float _min, float _max, int _num )
	{
		if(_range < _min) return 0;
		if(_range > _max) return 0;		// 値がおかしげな場合は0を返す
		float a = (_max - _min)/_num;
		float b = (_range - _min)/a;
		return Mathf.FloorToInt(b);
	}

	public int GetSelNum()
	{
		Vector2 sp1 = Vector2.zero;
		Vector2 sp2 = Vector2.zero;
		
		float PosMin = SPRITE_STONE_NUM_SIZE * 0.5f;
		float PosMax = SPRITE_STONE_NUM_SIZE * 10.5f;
		
		// The second scroll gives the tens digit and the first the ones.
		int num = GetScrollValue( sp2.y, PosMin, PosMax, 10)*10 + GetScrollValue( sp1.y, PosMin, PosMax, 10);
		
		return num;
	}

	public void OnClickBuyStone()
	{
		Dorbetor.Log.i("Click Buy Stone");
		m_btnBuyEff.SetActive(true);
		MonoSingleton<CommonWindow>.GetInstance().Open("AddonSelBuyStone", SelBuyStoneCallBack, null);
	}

	public void SetActiveBtnBuyStone(bool _isActive)
	{
		m_btnBuy.SetActive(_isActive);
	}

	public void SetTitleStr(string _str)
	{
		m_titleStr.text = _str;
	}

	public void SetGettingStr(string _str)
	{
		m_gettingStr.text = _str;
	}
	
	public void SetStoneNum( int _num){
		m_stoneStock.text = "現在の所持数 :"+_num+"個";
	}

	public void SelBuyStoneCallBack(){
		MonoSingleton<CommonWindow>.GetInstance().Open("AddonCnfBuyStone", null, null);
	}
}
