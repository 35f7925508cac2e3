using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boost-item picker on the map: lists the player's boost items; picking one orders its use
/// (BoostItemUse), the close button just closes. IsDecide tells MapController to close it.
/// </summary>
public class MapBoostSel : MonoBhvEx
{
	public UILabel[] m_itemLabels;

	private List<ItemData> mItems;

	public bool isShown
	{
		get { return gameObject.activeSelf; }
	}

	protected override void OnInit()
	{
		gameObject.SetActive(false);
	}

	public void SetBegin()
	{
		m_isDecide = false;
		mItems = Singleton<UserStatus>.GetInstance().CategorisedItemStock(ItemData.TYPE.BOOST, ItemData.TYPE.BOOST);
		for (int i = 0; i < m_itemLabels.Length; i++)
		{
			m_itemLabels[i].gameObject.SetActive(i < mItems.Count);
			if (i < mItems.Count) m_itemLabels[i].text = mItems[i].name + " x" + mItems[i].num;
		}
		mMachineState = MachineState.Activated;
		gameObject.SetActive(true);
	}

	public void SetEnd()
	{
		mMachineState = MachineState.Deactivated;
		m_isDecide = false;
		gameObject.SetActive(false);
	}

	public void SelectItem(int idx)
	{
		if (m_isDecide || mItems == null || idx >= mItems.Count) return;
		MonoSingleton<RequestManager>.GetInstance().RequestOrderUseBoostItem(mItems[idx].stdId, true);
		m_isDecide = true;
	}

	public void OnClickClose()
	{
		m_isDecide = true;
	}
}
