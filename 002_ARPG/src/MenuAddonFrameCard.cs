using UnityEngine;

/// <summary>
/// Card frame of the add-on screen: shows a card's add-on slots as MenuAddonAddon buttons and keeps
/// the slot the player tapped (selectedIdx, -1 = none).
/// </summary>
public class MenuAddonFrameCard : Base
{
	public MenuAddonAddon[] m_addons;

	public int selectedIdx = -1;

	/// <summary>Fills the slots from the card; empty slots show no add-on.</summary>
	public void SetCard(CardData card)
	{
		selectedIdx = -1;
		for (int i = 0; i < m_addons.Length; i++)
		{
			m_addons[i].frame = this;
			m_addons[i].id = i;
			m_addons[i].sprite = (card != null && i < card.addon.Count) ? card.addon[i] : null;
			m_addons[i].eff = false;
		}
	}

	public void OnClickAddonTarget(int id)
	{
		selectedIdx = id;
		for (int i = 0; i < m_addons.Length; i++)
		{
			m_addons[i].eff = (i == id);
		}
	}
}
