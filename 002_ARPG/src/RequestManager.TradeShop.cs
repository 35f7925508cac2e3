/// <summary>
/// TradeShopクエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
	/// <summary>
	/// 交換所メニュー初回リクエスト
	/// </summary>
	/// <param name="_isUseCw"></param>
	public void RequestTradeShopMenu(bool _isUseCw = true)
	{
	}

	/// <summary>
	/// 交換所リクエスト種別
	/// </summary>
	/// <param name="_type"></param>
	/// <param name="_isUseCw"></param>
	public void RequestItemShop(int _type, bool _isUseCw = true)
	{
		// Dispatches to the list request for the given shop type; a value matching none of the
		// four cases sends nothing.
		switch (_type)
		{
		case ( int )GameData.eTradeShopType.NORMAL:
			RequestNormalShopList(_isUseCw);
			break;
		case ( int )GameData.eTradeShopType.RING_CHANGE:
			RequestRingChangeShopList(_isUseCw);
			break;
		case ( int )GameData.eTradeShopType.EVENT_CHANGE:
			RequestEventChangeShopList(_isUseCw);
			break;
		case ( int )GameData.eTradeShopType.EVENT_REWARD:
			RequestEventRewardList(_isUseCw);
			break;
		}
	}

	/// <summary>
	/// Builds one Unity log message for a cached shop. It starts with a header giving the type and
	/// trade count, then adds one line per trade with its display type, title, pay stdId and pay
	/// count. It reads shopDict[_type] directly, so the shop has to be stored already.
	/// </summary>
	private void ShopListLog(int _type)
	{
		UserStatus user = Singleton<UserStatus>.GetInstance();
		GameData.TradeShop shop = user.shopDict[_type];
		string log = "<color=yellow>RequestManager; type(" + _type + "), tradeLen(" + shop.trade.Count + ")</color>\n";
		for (int i = 0, iMax = shop.trade.Count; i < iMax; ++i)
		{
			GameData.Trade trade = shop.trade[i];
			log += "trade[" + i + "] type(" + trade.displayType + ",  title(" + trade.title + "), paySid(" + trade.payStdId + "), payNum(" + trade.payNum + ")\n";
		}
		UnityEngine.Debug.Log(log);
	}

	/// <summary>
	/// 交換所ノーマルモジュールリクエスト
	/// </summary>
	/// <param name="_isUseCw"></param>
	public void RequestNormalShopList(bool _isUseCw = true)
	{
		// Each shop list uses its own request key, checked and set before sending and cleared by
		// the success handler.
		const string KEY = "ReqNormalShopList";
		if (isCheck(KEY))
		{
			return;
		}

		addCheck(Checker.Read, KEY);
		
		Dorbetor.Log.i(name + ": Request NormalShopList");
		ServerComm.Request<NormalShopListResponse>(
			NormalShopListRequest.Create(),
			(_data) =>
			{
				// The raw shop_data is passed to convertShopResponse tagged with the NORMAL type
				// value.
				convertShopResponse(( int )GameData.eTradeShopType.NORMAL, _data.shop_data);
				delCheck(KEY);
				Dorbetor.Log.i("Received NormalShopList :");
			},
			(res) =>
			{
				Dorbetor.Log.e(">>> Reques NormalShopList Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				return !_isUseCw;
			}
		);
	}

	/// <summary>
	/// 交換所リングチェンジモジュールリクエスト
	/// </summary>
	/// <param name="_isUseCw"></param>
	public void RequestRingChangeShopList(bool _isUseCw = true)
	{
		const string KEY = "ReqRingChangeShopList";
		if (isCheck(KEY))
		{
			return;
		}

		addCheck(Checker.Read, KEY);
		
		Dorbetor.Log.i(name + ": Request RingChangeShopList");
		ServerComm.Request<RingChangeShopListResponse>(
			RingChangeShopListRequest.Create(),
			(_data) =>
			{
				// Same flow as the normal shop list, tagged with RING_CHANGE instead.
				convertShopResponse(( int )GameData.eTradeShopType.RING_CHANGE, _data.shop_data);
				delCheck(KEY);
				Dorbetor.Log.i("Received RingChangeShopList :");
			},
			(res) =>
			{
				Dorbetor.Log.e(">>> Reques RingChangeShopList Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
				return !_isUseCw;
			}
		);
	}
}
