/*
 * Runs one shop screen as a step machine driven from Update. SetBegin picks a shop type and starts
 * CONNECT, which requests the shop data. MenuShopList then reports a chosen row through
 * selectedId, and MenuShopInfo reports the decision through isEnd and isBuy. A purchase waits for
 * the order request, applies the result locally, shows a confirmation window and returns to the
 * list. m_type indexes the four parallel tables and UserStatus.shopDict, and m_shopList is the
 * same list object stored in shopDict, so removals and sorting here change that shared data.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuShop : Base
{
	public MenuShopList m_list;
	public MenuShopInfo m_info;
	public UILabel m_title;
	public MenuFairy m_fairy;
	public MenuFactoryChara m_navi;
	public GameObject m_goInd;
	public GameObject m_goCpFrame;
	public UILabel m_remainCp;
	public GameObject m_goStockFrame;
	public UILabel m_remainStock;
	public UILabel m_nameStock;
	public MenuCommonTutorial m_tutorial;

	/// <summary>
	/// The order of these values matters: STEP.NO reaches CONNECT through m_step++.
	/// </summary>
	enum STEP
	{
		NO = 0,
		CONNECT,
		LIST,
		INFO,
		BUY,
		CONF,
		END,
		MAX
	}

	List<GameData.Trade> m_shopList;
	GameData.Trade m_selectedItem;

	int m_type;
	GameData.NAVI_CHARA_TYPE m_naviType;
	bool m_isFairy;

	/// <summary>
	/// Indexed by m_type, like the three tutorial tables below, so m_type must be 0 to 3.
	/// </summary>
	readonly string[] confTbl =
	{ 
		"MenuShopConfBuy", 
		"MenuShopConfExchange", 
		"MenuShopConfExchange", 
		"MenuShopConfReceive"
	};

	readonly GameData.SEQ_TUTORIAL_FLAG[] tutShowTbl =
	{ 
		GameData.SEQ_TUTORIAL_FLAG.SHOW_MENU_SHOP,
		GameData.SEQ_TUTORIAL_FLAG.SHOW_TRADE_STONE,
		GameData.SEQ_TUTORIAL_FLAG.SHOW_TRADE_CHANGE,
		GameData.SEQ_TUTORIAL_FLAG.SHOW_TRADE_ACCEPT
	};

	readonly GameData.SEQ_TUTORIAL_FLAG[] tutPlayTbl =
	{
		GameData.SEQ_TUTORIAL_FLAG.PLAY_MENU_SHOP,
		GameData.SEQ_TUTORIAL_FLAG.PLAY_TRADE_STONE,
		GameData.SEQ_TUTORIAL_FLAG.PLAY_TRADE_CHANGE,
		GameData.SEQ_TUTORIAL_FLAG.PLAY_TRADE_ACCEPT
	};

	readonly GameData.SEQ_TUTORIAL_TYPE[] tutTypeTbl = 
	{
		GameData.SEQ_TUTORIAL_TYPE.SHOP,
		GameData.SEQ_TUTORIAL_TYPE.TRADE_RSTONE,
		GameData.SEQ_TUTORIAL_TYPE.TRADE_EVENT,
		GameData.SEQ_TUTORIAL_TYPE.ACCEPT_EVENT
	};

	STEP m_step = STEP.NO;
	/// <summary>
	/// Starts at MAX, which no real step uses, so the first Update always sees a change and runs
	/// the entry action for the current step.
	/// </summary>
	STEP m_stepHis = STEP.MAX;
	public bool isEnd {get{return m_step == STEP.END;}}

	void OnEnable()
	{
		m_list.Init();
		m_info.Init();
		m_goInd.SetActive(false);
		m_fairy.gameObject.SetActive(false);
		m_navi.gameObject.SetActive(false);
		m_goCpFrame.SetActive(false);
		m_goStockFrame.SetActive(false);
	}

	void Update()
	{
		// The first half runs each step's entry action once, on the frame after the step was set.
		// The second half polls every frame for the condition that leaves the step.
		if(m_step != m_stepHis)
		{
			m_stepHis = m_step;
			switch(m_step)
			{
			case STEP.NO:
				break;
			case STEP.CONNECT:
				MonoSingleton<RequestManager>.GetInstance().RequestItemShop(m_type, true);
				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(tutShowTbl[m_type]);
				break;
			case STEP.LIST:
				m_tutorial.Open(tutTypeTbl[m_type]);
				// Clearing the selection here stops the LIST poll from acting on a row picked
				// before the list was shown again.
				m_list.selectedId = -1;
				SetHeader();
				break;
			case STEP.INFO:
				if(m_isFairy)
					m_fairy.SetBegin(true);
				break;
			case STEP.BUY:
				break;
			case STEP.CONF:
				MonoSingleton<CommonWindow>.GetInstance().Open(confTbl[m_type]);
				var bodyStr = MonoSingleton<CommonWindow>.GetInstance().GetBodyStr();
				// The [stock] value is read after SetLocal has already applied -payNum in the BUY
				// step. For a 50-cost item and a stock of 120, the body shows whatever StdIdNum
				// returns after that change.
				bodyStr = bodyStr.Replace("[item]", m_selectedItem.title);
				bodyStr = bodyStr.Replace("[stock]", Singleton<UserStatus>.GetInstance().StdIdNum(m_selectedItem.payStdId).ToString ());
				bodyStr = bodyStr.Replace ("[cost]", m_selectedItem.payNum.ToString ());
				MonoSingleton<CommonWindow>.GetInstance().SetBodyStr (bodyStr);
				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(tutPlayTbl[m_type]);
				RestoreMsg();
				break;
			case STEP.END:
				break;
			}
		}
		switch(m_step)
		{
		case STEP.NO:
			m_step++;
			break;
		case STEP.CONNECT:
			if(!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
			{
				m_step = STEP.LIST;
				// m_shopList is rebuilt only once the shop request has finished, and before the
				// list widget receives it.
				DistributeShop();
				m_list.SetData(m_type, m_shopList, false, true);
				m_list.Activate(false);
				SetTitle();
			}
			break;
		case STEP.LIST:
			if(m_list.selectedId >= 0)
			{
				// selectedId indexes m_shopList directly, so the list widget must show rows in
				// this same filtered and sorted order.
				m_selectedItem = m_shopList[m_list.selectedId];
				m_info.SetData(m_shopList[m_list.selectedId], m_type);
				m_info.Activate(false);
				SetVoiceList(m_shopList[m_list.selectedId]);
				m_list.Deactivate(false);
				m_step = STEP.INFO;
			}
			break;
		case STEP.INFO:
			if(m_info.isEnd)
			{
				if(m_info.isBuy)
				{
					m_step = STEP.BUY;
				}
				else
				{
					m_list.Activate(false);
					m_step = STEP.LIST;
					// Cancelling from the info panel reshows the list without a new request and
					// restores the guide character.
					RestoreMsg();
				}
			}
			break;
		case STEP.BUY:
			if(!MonoSingleton<RequestManager>.GetInstance().GetIsOrderRequesting())
			{
				m_step = STEP.CONF;
				// SetLocal runs before CONF is entered, so the confirmation text sees the updated
				// amounts. Shop type 3 grants rewards without taking payment.
				SetLocal(m_type == 3);
				// The list is rebuilt because SetLocal may have removed a sold-out trade and
				// re-sorted m_shopList.
				m_list.SetData(m_type, m_shopList, false, false);
				m_list.Activate(false);
				m_info.Deactivate(false);
			}
			break;
		case STEP.CONF:
			// PresentNotify is called on each frame that the window is closed while the step is
			// still CONF. Its callback sets the step back to LIST.
			if(!MonoSingleton<CommonWindow>.GetInstance().GetActive())
			{
				Singleton<UserStatus>.GetInstance().PresentNotify(PresentNotifyCb);
			}
			break;
		case STEP.END:
			// The object is deactivated only after both guide characters have finished hiding.
			if(!m_fairy.gameObject.activeSelf && !m_navi.gameObject.activeSelf)
				gameObject.SetActive(false);
			break;
		}
	}
	void PresentNotifyCb() { m_step = STEP.LIST; }

	void RestoreMsg()
	{
		if(m_isFairy && m_fairy != null)
		{
			m_fairy.type = m_naviType;
		} else if(m_navi != null) {
			m_navi.SetBegin(m_naviType);
		}
	}

	/// <summary>
	/// After a purchase the whole shop is fetched again through CONNECT. From any other step the
	/// screen closes.
	/// </summary>
	public void ReloadList()
	{
		m_info.Deactivate(false);
		if(m_step == STEP.BUY)
		{
			m_step = STEP.CONNECT;
		} else {
			SetEnd();
		}
	}


	/// <summary>
	/// Shows the screen and queues CONNECT. The request goes out on the next Update.
	/// </summary>
	public void SetBegin(int _type, GameData.NAVI_CHARA_TYPE _naviType)
	{
		gameObject.SetActive(true);
		m_type = _type;
		m_naviType = _naviType;
		m_step = STEP.CONNECT;
		m_isFairy = false;
	}

	public bool SetEnd()
	{
		// Refuses and returns false while the shop is loading, already ending, or showing a
		// tutorial. Callers can use this result to tell whether closing happened.
		if(m_step == STEP.CONNECT || m_step == STEP.END || m_tutorial.isOpen)
			return false;
		if(m_isFairy)
		{
			m_fairy.SetEnd();
		} else {
			m_navi.SetEnd();
		}
		m_list.Deactivate(false);
		m_info.Deactivate(false);
		m_goInd.SetActive(false);
		Singleton<LocalSaveData>.GetInstance().Save();
		m_step = STEP.END;
		return true;
	}

	void DistributeShop()
	{
		bool isBefore = false;
		// This aliases the list held in UserStatus.shopDict, so the removals and Sort below change
		// the stored shop data.
		m_shopList = Singleton<UserStatus>.GetInstance().shopDict[m_type].trade;
		for(int i = 0, max = m_shopList.Count; i < max; i++)
		{
			if(m_shopList[i].displayType == 6)
			{
				if(!isBefore)
				{
					// Stepping i and max back after RemoveAt keeps the element that slid into slot
					// i from being skipped.
					m_shopList.RemoveAt(i);
					i--;
					max--;
				}
			}
		}
        m_shopList.Sort(SortShop);
	}
	/// <summary>
	/// Sorts in ascending priority, so the lowest priority value is listed first.
	/// </summary>
	static int SortShop(GameData.Trade _a, GameData.Trade _b) { return _a.priority - _b.priority; }

	/// <summary>
	/// Gives the active guide character a one-line voice list built from the selected trade's
	/// message.
	/// </summary>
	void SetVoiceList(GameData.Trade _trade)
	{
		List<string> voiceList;
		if(!m_isFairy)
		{
			voiceList = new List<string>();
			voiceList.Add(Utility.ConvMesString(_trade.message, false));
			m_navi.voiceList = voiceList;
		} else {
			voiceList = new List<string>();
			voiceList.Add(Utility.ConvMesString(_trade.message, false));
			m_fairy.voiceList = voiceList;
		}
	}

	void SetTitle()
	{
		m_goInd.SetActive(true);
		var shop = Singleton<UserStatus>.GetInstance().shopDict[m_type];
		m_title.text = shop.title;
		RestoreMsg();
		if(m_isFairy)
		{
			m_fairy.SetBegin(true);
		}
		SetHeader();
	}

	void SetHeader()
	{
		var userData = Singleton<UserStatus>.GetInstance();
		var shop = userData.shopDict[m_type];
		// A payStdId of 0 hides both currency frames. CP shows the CP balance. Any other currency
		// shows the stock frame, with its name put into the "MenuShopStockTitle" text.
		if(shop.payStdId == 0)
		{
			m_goCpFrame.SetActive(false);
			m_goStockFrame.SetActive(false);
		} else {
			if(shop.payStdId == StdId.CP)
			{
				m_goCpFrame.SetActive(true);
				m_remainCp.text = userData.playerState.cp.ToString();
				m_goStockFrame.SetActive(false);
			} else {
				m_goStockFrame.SetActive(true);
				m_nameStock.text = Singleton<TextResourceManager>.GetInstance().GetText("MenuShopStockTitle", true);
				m_nameStock.text = m_nameStock.text.Replace("[stock]", shop.payName);
				m_remainStock.text = userData.StdIdNum(shop.payStdId).ToString();
				m_goCpFrame.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Applies a finished purchase locally. It deducts the price unless dont_pay is set, grants
	/// userData.buyItemShop, and then clears it so the same rewards cannot be added twice.
	/// </summary>
	void SetLocal(bool dont_pay = false)
	{
		var userData = Singleton<UserStatus>.GetInstance();
		if(!dont_pay)
		{
			userData.AddStdIdData(m_selectedItem.payStdId, -m_selectedItem.payNum);
		}
		userData.AddRewards(userData.buyItemShop, false);
		userData.buyItemShop = null;
		// Only a positive tradeMax counts as limited. For example, a value of 1 drops to 0, the
		// trade is removed from shopDict, and DistributeShop rebuilds m_shopList.
		if(m_selectedItem.tradeMax > 0)
		{
			m_selectedItem.tradeMax--;
			if(m_selectedItem.tradeMax == 0)
			{
				Singleton<UserStatus>.GetInstance().shopDict[m_type].trade.Remove(m_selectedItem);
			}
			DistributeShop();
		}
	}
	
    // もっとCP ボタンが押された
    public void CpPurchaseBtnClicked()
    {
		m_info.Deactivate(false);   // ショップ情報ウィンドウを消去
        // The two callbacks hide and then restore the return button on MenuBg while the charge
        // screen is open.
        CpPurchase.StartPurchasingSomeCp(OpenBtnReturn, CloseBtnReturn);
        SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch02");
	}

    // チャージ画面を開いた時に 戻る を消去させる処理
    void OpenBtnReturn()
    {
        var mEx = GameObject.Find("MenuBg");        // 親の探索
        if(mEx != null) mEx.GetComponent<MenuBg>().OpenBtnReturn(false);
    }
    // チャージ画面を閉じた時に 戻る を復活させる処理
    void CloseBtnReturn()
    {
        var mEx = GameObject.Find("MenuBg");        // 親の探索
        if(mEx != null) mEx.GetComponent<MenuBg>().CloseBtnReturn();
    }
}
