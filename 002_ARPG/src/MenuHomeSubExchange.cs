/*
 * Fills a four-slot exchange menu. The shop and rare-change slots always show, and the two event
 * slots show according to the player's state flags. Each slot's two labels get the converted name
 * from the trade-menu dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuHomeSubExchange : Base
{
	private const int INDEX_SHOP = 0;

	private const int INDEX_RARE_CHANGE = 1;

	private const int INDEX_EVENT_CHANGE = 2;

	private const int INDEX_EVENT_REWARD = 3;

	public List<GameObject> m_goList;

	public List<UILabel> m_labelList1;

	public List<UILabel> m_labelList2;

	public MenuHomeSubExchange()
	{
	}

	public void Set(Dictionary<int, GameData.TradeMenu> _shopList)
	{
		bool[] array = new bool[3] { true, false, false };
		PlayerData.State playerState = Singleton<UserStatus>.GetInstance().playerState;
		m_goList[0].SetActive(true);
		m_goList[1].SetActive(true);
		m_goList[2].SetActive(playerState.isEventChange);
		m_goList[3].SetActive(playerState.isEventReward);
		// The dictionary must hold keys 0 to 3; a missing key throws KeyNotFoundException, even
		// for a slot that is hidden.
		setText(0, _shopList[0].name);
		setText(1, _shopList[1].name);
		setText(2, _shopList[2].name);
		setText(3, _shopList[3].name);
	}

	private void setText(int index, string text)
	{
		UILabel uILabel = m_labelList1[index];
		string text2 = Utility.ConvMesString(text, true);
		m_labelList2[index].text = text2;
		uILabel.text = text2;
	}
}
