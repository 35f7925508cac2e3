/*
 * Fills one reward icon: an amount label from the flora or item unit text, a small card texture
 * for the item, and the item id on the texture's event listener.
 */
using UnityEngine;

public class MenuShopConfIcon : Base
{
	public UILabel m_numLabel;
	public UITexture m_tex;
	AssetCallBackBase m_assetCb;

	readonly string TEXTURE_HEAD = "card_s_";

	public void Set(int _stdId, int _num)
	{
		if(_stdId == StdId.FLORA)
			m_numLabel.text = Singleton<TextResourceManager>.GetInstance().GetText("CmnFpUnit", true).Replace("[num]", _num.ToString());
		else
			m_numLabel.text = Singleton<TextResourceManager>.GetInstance().GetText("CmnItemUnit", true).Replace("[num]", _num.ToString());
		// The texture name is the prefix plus the item id, so id 12 loads "card_s_12".
		m_assetCb = new TextureAssetCallBack(ref m_tex, TEXTURE_HEAD + _stdId.ToString());
		EventListener.Get(m_tex.gameObject).mStdId = _stdId;
	}
}
