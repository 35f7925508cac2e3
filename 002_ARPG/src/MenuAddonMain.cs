using UnityEngine;

/// <summary>
/// Add-on transfer screen: the target (baseCard) and material (matCard) are shown in two
/// MenuAddonFrameCard frames; the player picks a material slot and a target slot and decides, which
/// sends the add-on order. The screen closes itself once the order finished (MenuController waits for
/// the object to become inactive).
/// </summary>
public class MenuAddonMain : MonoBhvEx
{
	public MenuAddonFrameCard m_baseFrame;
	public MenuAddonFrameCard m_matFrame;

	public CardData baseCard;
	public CardData matCard;

	private bool mIsRequest;

	public void SetBegin()
	{
		mIsRequest = false;
		gameObject.SetActive(true);
		mMachineState = MachineState.Activated;
		m_baseFrame.SetCard(baseCard);
		m_matFrame.SetCard(matCard);
	}

	/// <summary>Decide button: needs a slot chosen on both cards.</summary>
	public void SetDecide()
	{
		RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
		if (mIsRequest || rm.GetIsRequesting() || m_baseFrame.selectedIdx < 0 || m_matFrame.selectedIdx < 0) return;
		rm.RequestOrderAddon(baseCard, m_baseFrame.selectedIdx, matCard, m_matFrame.selectedIdx, 0, 0, true);
		mIsRequest = true;
	}

	/// <summary>Cancel button: closes without an order.</summary>
	public void SetCancel()
	{
		if (mIsRequest) return;
		SetEnd();
	}

	private void SetEnd()
	{
		mMachineState = MachineState.Deactivated;
		gameObject.SetActive(false);
	}

	private void Update()
	{
		if (mIsRequest && !MonoSingleton<RequestManager>.GetInstance().GetIsOrderRequesting())
		{
			mIsRequest = false;
			SetEnd();
		}
	}
}
