/*
 * Shows two numbers, the money held and a price, in the labels under Money/Value and Price/Value;
 * both setters run the Awake label lookup themselves when needed, so values can be set before
 * Unity has called Awake.
 */
using UnityEngine;

public class MenuFactoryMoneyFrame : MenuBase
{
	// ==========================================================
	private UILabel m_moneyStock;
	private UILabel m_moneyPrice;
    private TweenPosition m_anim;

    // ==========================================================
    private void Awake()
    {
		// trunk back.
		if (m_moneyStock != null) {
			// The labels are already resolved, so a later call from a setter or from Unity skips
			// the lookup.
			return;
		}

        GameObject mEditObj = null;

		// Label取得
		mEditObj = transform.Find ("Money/Value").gameObject;
		m_moneyStock = mEditObj.GetSafeComponent<UILabel> ();
		
		// Label取得
		mEditObj = transform.Find ("Price/Value").gameObject;
		m_moneyPrice = mEditObj.GetSafeComponent<UILabel> ();
    }

    // ==========================================================
    private void OnEnable()
    {
		// Awakeメソッド(初期化)が終わっていなければ終了。
		if ((bool)m_moneyStock) {
			// SetStart runs here only once the labels have been resolved.
			SetStart();
		}
    }

    // ==========================================================
    private void Start()
    {
        SetStart();
    }

    // ==========================================================
    private void Update()
    {
    }

	public void SetStock( int _stock ){
		// trunk back.
		if (m_moneyStock == null) {
			// Resolves both labels on demand when this is called before Unity's Awake.
			Awake();
		}

		// 金額(所持)更新.
		this.m_moneyStock.text = _stock.ToString();
	}
	
	public void SetPrice( int _price ){
		// trunk back.
		if (m_moneyPrice == null) {
			Awake();
		}

		// 金額更新.
		m_moneyPrice.text = _price.ToString ();
	}

    // ----------------------------------------------------------
    private void SetStart()
    {
    }

    // ----------------------------------------------------------
    public void SetEnd()
    {
    }
}
