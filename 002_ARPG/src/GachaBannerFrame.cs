/*
 * Fills in a gacha banner's count and price by setting one digit sprite per place. When the info
 * is off, both groups are hidden. The count uses one or two digit sprites, and the price uses as
 * many as m_priceList holds, lowest digit first. The noah label is hidden in every case.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaBannerFrame : Base
{
	public GameObject m_goNum;

	public List<UISprite> m_numList;

	public UISprite m_numUnit;

	public GameObject m_goPrice;

	public List<UISprite> m_priceList;

	public UILabel m_noahLabel;

	private readonly string SPR_NUM_HEAD = "GachaFontCount";

	private readonly string SPR_PRICE_HEAD = "GachaFontGp";

	public void SetData(bool isDispInfo, int _num, int _price, bool _isGray, bool _isNoah, string _noahTitle)
	{
		if (!isDispInfo)
		{
			this.m_goNum.SetActive(false);
			this.m_goPrice.SetActive(false);
		}
		else
		{
			this.m_goNum.SetActive(true);
			this.m_goPrice.SetActive(true);
			// Gray is only applied here and never set back, so the colours from an earlier gray
			// call remain.
			if (_isGray)
			{
				for (int i = 0; i < this.m_numList.Count; i++)
				{
					this.m_numList[i].color = ArpgExtensions.mColorGray;
				}
				this.m_numUnit.color = ArpgExtensions.mColorGray;
				for (int j = 0; j < this.m_priceList.Count; j++)
				{
					this.m_priceList[j].color = ArpgExtensions.mColorGray;
				}
			}
			// Example: _num=12 puts 1 in m_numList[1] and 2 in m_numList[0]; _num=7 hides
			// m_numList[1].
			if (_num <= 9)
			{
				this.m_numList[1].gameObject.SetActive(false);
				this.m_numList[0].spriteName = this.SPR_NUM_HEAD + _num;
			}
			else
			{
				this.m_numList[1].gameObject.SetActive(true);
				this.m_numList[1].spriteName = this.SPR_NUM_HEAD + _num / 10;
				this.m_numList[0].spriteName = this.SPR_NUM_HEAD + _num % 10;
			}
			// num is 10^k; digit k is shown only if price ≥ 10^k. Example: 350 gives 0, 5, 3 in
			// slots 0 to 2 and hides slot 3.
			int num = 1;
			for (int k = 0; k < this.m_priceList.Count; k++)
			{
				if (_price >= num)
				{
					this.m_priceList[k].gameObject.SetActive(true);
					this.m_priceList[k].spriteName = this.SPR_PRICE_HEAD + _price / num % 10;
				}
				else
				{
					this.m_priceList[k].gameObject.SetActive(false);
				}
				num *= 10;
			}
			// A price of 0 hides every slot in the loop, so slot 0 is turned back on to show 0.
			if (_price == 0)
			{
				this.m_priceList[0].gameObject.SetActive(true);
				this.m_priceList[0].spriteName = this.SPR_PRICE_HEAD + "0";
			}
		}
		this.m_noahLabel.gameObject.SetActive(false);
	}
}
