/*
 * Shows a detail panel for one trade that slides vertically between y -660 (hidden) and -15
 * (shown). SetData fills in the message, lays out the reward icons and sets up keyboard and
 * gamepad navigation. Activation then pushes a select handler and scrolls the icons into place.
 * SetBuy checks the schedule and the player's funds, then sends the order request and sets isBuy,
 * which MenuShop polls through isEnd. Deactivation clears both flags and slides the panel away,
 * and Update deactivates the object once it reaches the hidden position.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuShopInfo : MonoBhvEx
{
	public GameObject m_prefab;
	public UILabel m_title;
	public UILabel m_info;
	public GameObject m_goStrSendPb;
	public Transform m_trRoot;

	List<MenuShopConfIcon> m_iconList;
	GameData.Trade m_trade;
	int m_tradeType;
	/// <summary>
	/// isEnd becomes true once the panel is closed or a purchase has been sent. MenuShop then reads
	/// isBuy to choose between buying and going back to the list.
	/// </summary>
	bool m_isOpen = false;	public bool isEnd {get{return !m_isOpen || m_isBuy;}}
	bool m_isBuy = false;	public bool isBuy {get{return m_isBuy;}}

	readonly float mShowY = -15f;
	readonly float mHideY = -660f;
	CustomEase.EaseVal mPosEv;
	float posY { set { var temp = transform.localPosition; temp.y = value; transform.localPosition = temp; } }

	PanelDrager mPanelDrager;
	UIScrollView mScrollView;
	Transform mBtnNgTran;

	readonly float ICON_OFS = -200f;
	readonly float ICON_SPAN = 150f;
	readonly GameData.SEQ_TUTORIAL_FLAG[] tutPlayTbl =
	{
		GameData.SEQ_TUTORIAL_FLAG.PLAY_TRADE_STONE,
		GameData.SEQ_TUTORIAL_FLAG.PLAY_TRADE_CHANGE,
		GameData.SEQ_TUTORIAL_FLAG.PLAY_TRADE_CHANGE,
		GameData.SEQ_TUTORIAL_FLAG.PLAY_TRADE_ACCEPT
	};

	protected override void OnInit()
	{
		gameObject.SetActive(false);
	}

	protected override void LateInit()
	{
        // Destroys any existing child named MenuShopConfIcon under the root, so only icons created
        // by AddIcon remain.
        var iconTran = m_trRoot.Find("MenuShopConfIcon");
        if(iconTran != null)
            GameObject.Destroy(iconTran.gameObject);

		// The panel starts fully hidden, with the ease value and the position both set to mHideY.
		mPosEv = new CustomEase.EaseVal(mHideY);
		posY = mHideY;

		mScrollView = m_trRoot.GetComponent<UIScrollView>();
		mPanelDrager = new PanelDrager(mScrollView, 10);
	}

	public void SetData(GameData.Trade _trade, int _tradeType)
	{
		SecureInit();

		{
			var viewId = KeyboardGamepad.ViewIds.SHOP_INFO_START;
			// The first call registers a view with the NG, OK and return button colliders. Later
			// calls restart that view instead of building it again.
			if(!KeyboardGamepad.ViewExist(viewId)) {
				var trFrame = transform.BrutalFind("MenuShopInfoFrame");
				var btnOk = trFrame.BrutalFind("BtnOk");
				var btnNg = trFrame.BrutalFind("BtnNg");
				var btnRt = GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn");
				KeyboardGamepad.StartAView(viewId, new Collider[] {
					btnNg.collider,
					btnOk.collider,
					btnRt.collider,
				});
			} else {
				KeyboardGamepad.RestartExistView(viewId);
			}
		}

		// Icons from the previous trade are destroyed before the new list is built.
		if(m_iconList != null)
		{
			for(int i = 0; i < m_iconList.Count; i++)
			{
				GameObject.Destroy(m_iconList[i].gameObject);
			}
		}
		m_trade = _trade;
		string str = Utility.ConvMesString(_trade.confMes , true);
		str = str.Replace("[num]", _trade.tradeMax.ToString());
		str = str.Replace("[item]", _trade.title);
		str = str.Replace("[price]", _trade.payNum.ToString());
		m_info.text = str;
		m_iconList = new List<MenuShopConfIcon>();
		for(int i = 0; i < _trade.items.Count; i++)
		{
			AddIcon(i, _trade.items[i]);
		}
		m_goStrSendPb.SetActive(false);
		m_isOpen = true;
		m_isBuy = false;
		m_tradeType = _tradeType;
	}


	protected override void OnActivate(bool immediate = false)
	{
		mMachineState = MachineState.Activating;

		KeyboardGamepad.push(new KeyboardGamepad.Event() {
			mSelectBtnCb = SetEndCode,
		});

		gameObject.SetActive(true);

		// With one icon, the drag helper is given that icon twice. Otherwise it gets the last two
		// icons.
		int iconNum = m_iconList.Count;
		if(0 < iconNum) {
			if(iconNum == 1) {
				mPanelDrager.Update(mScrollView, m_iconList[0].transform, m_iconList[0].transform, true);
			} else {
				mPanelDrager.Update(mScrollView, m_iconList[iconNum - 2].transform, m_iconList[iconNum - 1].transform, true);
			}

			mScrollView.ResetPositionHack();

			// Each move is the target minus the current x, so the view's local x lands on 120 for
			// an even icon count and on 200 (-ICON_OFS) for an odd one.
			if(iconNum % 2 == 0) {
				mScrollView.MoveRelative(new Vector3(120f - mScrollView.transform.localPosition.x, 0f, 0f));
			} else {
				mScrollView.MoveRelative(new Vector3(-ICON_OFS - mScrollView.transform.localPosition.x, 0f, 0f));
			}
		}

		mPosEv.To(mShowY, .4f);
	}

	protected override void OnDeactivate(bool immediate = false)
	{
		KeyboardGamepad.DisableTillNextView();

		// This guard keeps repeated deactivation from restarting the slide-out or removing the
		// handler again.
		if(m_isOpen || m_isBuy)
		{
			mMachineState = MachineState.Deactivating;

			m_isOpen = false;
			m_isBuy = false;

			KeyboardGamepad.removeEventContainsCb(SetEndCode);

			mPosEv.To(mHideY, .3f);
		}
	}

	void Update()
	{
		if(mPosEv.Step())
		{
			float y = mPosEv.Get();
			posY = y;

			// The state changes only when the eased value equals an endpoint exactly. Reaching the
			// hidden position also deactivates the object.
			if(y == mShowY)
				mMachineState = MachineState.Activated;
			else if(y == mHideY)
            {
				mMachineState = MachineState.Deactivated;
                gameObject.SetActive(false);
            }
		}
	}

	void AddIcon(int _id, GameData.TradeItem _item)
	{
		GameObject go = Instantiate(m_prefab) as GameObject;
		go.transform.parent = m_trRoot;
		// Icons alternate to each side of x -200 in steps of 150. Ids 0, 1, 2, 3 and 4 map to
		// slots 0, 1, -1, 2 and -2, giving x -200, -50, -350, 100 and -500.
		if(_id % 2 == 0) {
			_id = -Mathf.CeilToInt(_id / 2f);
		} else {
			_id = Mathf.CeilToInt(_id / 2f);
		}
		float addOfs = ICON_OFS + (ICON_SPAN * _id);
		go.transform.localPosition = new Vector3(addOfs, 0.0f, 0.0f);
		go.transform.localScale = Vector3.one;
		MenuShopConfIcon icon = go.transform.GetSafeComponent<MenuShopConfIcon>();
		icon.Set(_item.stdId, _item.num);
		m_iconList.Add(icon);
	}

	public void SetBuy()
	{
		if(m_isOpen)
		{
			// The checks run in this order, and the first one that fails opens its window, plays
			// the reject sound and returns: payStdId 0, start time, end time, then funds.
			if(m_trade.payStdId == 0)
            {
				MonoSingleton<CommonWindow>.GetInstance().Open("MenuShopBuyMax");
				SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_no01");
				return;
			}
			string date;
			if(!Utility.GetRemainTime(m_trade.startTime, out date)) {
				MonoSingleton<CommonWindow>.GetInstance().Open("MenuShopTimeBefore");
				SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_no01");
				return;
			}
			if(Utility.GetRemainTime(m_trade.endTime, out date)) {
				MonoSingleton<CommonWindow>.GetInstance().Open("MenuShopTimeOver");
				SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_no01");
				return;
			}
			int stock = Singleton<UserStatus>.GetInstance().StdIdNum(m_trade.payStdId);
			// For example, a price of 300 with a stock of 250 fails here. Only a CP shortage links
			// the window to OpenCpPurchase, and errMes has [cost], [price] and [stock] filled in.
			if(m_trade.payNum > stock)
			{
				if(m_trade.payStdId == StdId.CP) {
					MonoSingleton<CommonWindow>.GetInstance().Open("MenuShopShortCp", OpenCpPurchase);
				} else {
					MonoSingleton<CommonWindow>.GetInstance().Open("MenuShopShortCost");
				}
				string errMes = Utility.ConvMesString(m_trade.errMes , false);
				errMes = errMes.Replace("[cost]", m_trade.payName);
				errMes = errMes.Replace("[price]", m_trade.payNum.ToString());
				errMes = errMes.Replace("[stock]", stock.ToString());
				MonoSingleton<CommonWindow>.GetInstance().SetBodyStr(errMes.ToString());
				SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_no01");
				return;
			}
			Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(tutPlayTbl[m_tradeType]);
			// Setting m_isBuy makes isEnd true, so MenuShop moves to BUY and waits for this order
			// request to finish.
			m_isBuy = true;
			KeyboardGamepad.DisableTillNextView();
			SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_yes01");
			MonoSingleton<RequestManager>.GetInstance().RequestOrderBuyItemShop(m_tradeType, m_trade.tradeId, true);
		}
	}

	void SetEndCode()
	{
		// The NG button is looked up on first use and cached. The gamepad select callback then
		// acts exactly like clicking that button.
		if(mBtnNgTran == null) {
			mBtnNgTran = transform.BrutalFind("MenuShopInfoFrame/BtnNg");
		}
		mBtnNgTran.SendMessage("OnClick");
	}

	public void SetEnd()
	{
		Deactivate(false);
	}
	
    // もっとCP ボタンが押された
    public void OpenCpPurchase()
    {
        // Uses the same MenuBg return-button callbacks as MenuShop while the charge screen is
        // open.
        CpPurchase.StartPurchasingSomeCp(OpenBtnReturn, CloseBtnReturn);;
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
