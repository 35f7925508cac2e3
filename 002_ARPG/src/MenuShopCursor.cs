/*
 * Draws one row of the shop list. It shows either a banner, or a normal entry with an icon, title,
 * time limit, remaining count and a price frame, and it slides the row in from the right. A click
 * writes the row id into the owning MenuShopList's selectedId, which MenuShop polls to open the
 * info panel.
 */
using UnityEngine;

public class MenuShopCursor : MenuBase
{
	public UITexture m_texBanner;
	public UISprite m_sprFrame;
	public UISprite m_sprBtn;
	public UILabel m_labelNoah;
	public GameObject m_goNormal;

	public UITexture m_texIcon;
	public UILabel m_labelTitle;
	public UILabel m_labelInfo;
	public UILabel m_labelTime;

	public UILabel m_labelTryNum;
	readonly string ICON_HEAD = "card_m_";

	public GameObject m_goCpFrame;
	public UILabel m_labelCp;
	public GameObject m_goCostFrame;
	public UILabel m_labelCost;
	public GameObject m_goEachFrame;
	public UILabel m_labelEachTitle;
	public UILabel m_labelEachStock;
	public UILabel m_labelEachCost;

	/// <summary>
	/// Rows are stacked downward from y 100 in steps of 220. Row 0 sits at 100 and row 2 at -340.
	/// </summary>
	readonly float CURSOR_POS_OFS = 100.0f;
	readonly float CURSOR_POS_SPAN = -220.0f;
	/// <summary>
	/// Indexed by shop type, so _shopType must be 0 to 3.
	/// </summary>
	readonly string[] btnSprTbl = 
	{
		"MenuBtnBuyItem", 
		"MenuBtnExchange", 
		"MenuBtnExchange", 
		"MenuBtnReceive"
	};

	public GameObject m_goGrayOut;

	MenuShopList m_list;
	int m_id;public int id{set{m_id = value;}}
	Vector3 m_openPos;
	int m_remainTime;
	TweenPosition m_openAnim;
	AssetCallBackBase m_cb;
	bool m_isNoah;

	public void SetData(int _id, int _num, int _shopType, GameData.Trade _trade, MenuShopList _list)
	{
		transform.localPosition = new Vector3(0.0f, CURSOR_POS_OFS + CURSOR_POS_SPAN * _id, 0.0f);
		transform.localRotation = Quaternion.Euler(Vector3.zero);
		transform.localScale = Vector3.one;
		m_openPos = transform.localPosition;
		m_list = _list;
		m_id = _id;
		// Banner rows hide the normal layout and load the texture from "Menu/" plus fileBanner
		// plus ".png". A Noah banner also shows its title and later refuses clicks.
		if(_trade.displayType == GameData.TRADE_DISPLAY_TYPE.BANNER || _trade.displayType == GameData.TRADE_DISPLAY_TYPE.BANNER_NOAH) {
			m_goNormal.SetActive(false);
			m_texBanner.gameObject.SetActive(true);
			m_labelTitle.text = _trade.title;
			m_cb = new TextureAssetCallBack(ref m_texBanner, string.Empty, "Menu/" + _trade.fileBanner + ".png", null, false);
			if(_trade.displayType == GameData.TRADE_DISPLAY_TYPE.BANNER_NOAH) {
				m_labelNoah.text = _trade.title;
				m_isNoah = true;
			} else {
				m_labelNoah.gameObject.SetActive(false);
			}
		} else {
			m_texBanner.gameObject.SetActive(false);
			m_goNormal.SetActive(true);
			m_labelTitle.text = _trade.title;
			m_labelInfo.text = Utility.ConvMesString(_trade.info, false);
			long numTime = _trade.endTime - Singleton<UserStatus>.GetInstance().playerBasic.now();
			// The end time is shown only when the remaining value is below 365*24*60*60 =
			// 31,536,000. A larger gap hides the label.
			if(numTime < 365 * 24 * 60 * 60) {
				m_labelTime.text = Utility.GetTimeStr(_trade.endTime, "到M/d H:mm");
			} else {
				m_labelTime.gameObject.SetActive(false);
			}
			// A tradeMax of 0 or less hides the remaining-count label.
			if(_trade.tradeMax > 0) {
				m_labelTryNum.text = "剩" + _trade.tradeMax + "次";
			} else {
				m_labelTryNum.gameObject.SetActive(false);
			}
			// The icon and the listener id both come from the first item, so a normal row needs at
			// least one item in _trade.items.
			EventListener.Get(m_texIcon.gameObject).mStdId = _trade.items[0].stdId;
			m_cb = new TextureAssetCallBack(ref m_texIcon, string.Empty, ICON_HEAD + _trade.items[0].stdId.ToString(), null, false);
			m_sprBtn.spriteName = btnSprTbl[_shopType];
			switch(_trade.displayType){
			case GameData.TRADE_DISPLAY_TYPE.CP_PRICE:
				m_goCpFrame.SetActive(true);
				m_goCostFrame.SetActive(false);
				m_goEachFrame.SetActive(false);
				m_labelCp.text = _trade.payNum.ToString();
				break;
			case GameData.TRADE_DISPLAY_TYPE.COST_PRICE :
				m_goCpFrame.SetActive(false);
				m_goCostFrame.SetActive(true);
				m_goEachFrame.SetActive(false);
				m_labelCost.text = _trade.payNum.ToString();
				break;
			case GameData.TRADE_DISPLAY_TYPE.EACH:
			case GameData.TRADE_DISPLAY_TYPE.EACH_MONEY:
				m_goCpFrame.SetActive(false);
				m_goCostFrame.SetActive(false);
				m_goEachFrame.SetActive(true);
				m_labelEachTitle.text = _trade.payName;
				m_labelEachCost.text = _trade.payNum.ToString();
				// A negative hasNum means the trade has no stock value of its own, so the player's
				// current amount of the pay currency is shown instead.
				m_labelEachStock.text = (_trade.hasNum < 0)?Singleton<UserStatus>.GetInstance().StdIdNum(_trade.payStdId).ToString():_trade.hasNum.ToString();
				break;
			}
		}
		m_goGrayOut.SetActive(_trade.isGrayOut);
        var pos = m_openPos; pos.x = 730.0f;
		// The row slides from x 730 to its resting position over 0.4 seconds.
		SetTweenPosition(gameObject, ref m_openAnim, pos, m_openPos, 0.4f, UITweener.Method.EaseIn);
		// Later rows start sooner. With _num 5, row 4 waits 0.275 s and row 0 waits 0.575 s.
		m_openAnim.delay = (_num - _id) * 0.075f + 0.2f;
	}

	public void OnClick()
	{
		// Ignored once any row is already selected or while this row is grayed out, so a single
		// click can only start one selection.
		if(m_list.selectedId < 0 && !m_goGrayOut.activeSelf)
        {
            if(m_isNoah)
            {
                CommonWindow commonWindow = MonoSingleton<CommonWindow>.GetInstance();
                commonWindow.Open("CmnErrShortStp");
                commonWindow.SetHeadStr("沒有辦法動");
                commonWindow.SetBodyStr("實行才能動");
            } else {
                m_list.selectedId = m_id;
            }
        }
	}
}
