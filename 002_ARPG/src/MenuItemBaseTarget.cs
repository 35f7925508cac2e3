/*
 * Makes an item icon touchable. Assigning stdId wires a short touch to SetSkip on the assigned
 * loginBonus and a long press to CommonMiscStatus.SetData with that stdId. It also hides the count
 * plate until SetNum shows it.
 */
using UnityEngine;

public class MenuItemBaseTarget : Base
{
	private MenuLoginBonus m_loginBonus;

	private int m_stdId;

	private GameObject mNumPlate;

	private UILabel mNumber;

	public MenuLoginBonus loginBonus
	{
		set
		{
			m_loginBonus = value;
		}
	}

	public int stdId
	{
		set
		{
			m_stdId = value;
			Set();
		}
	}

	private void Set()
	{
		EventListener eventListener = EventListener.Get(base.gameObject);
		eventListener.mOnLongPress = LongTouchCb;
		eventListener.mOnTouchEnd = TouchCb;
		mNumPlate = base.transform.BrutalFind("MatNum").gameObject;
		mNumber = base.transform.BrutalFind("MatNum/Text").GetComponent<UILabel>();
		mNumPlate.SetActive(false);
	}

	/// <summary>
	/// Needs stdId assigned first, since Set is what finds mNumPlate and mNumber.
	/// </summary>
	public void SetNum(int num)
	{
		mNumPlate.SetActive(true);
		mNumber.text = num.ToString();
	}

	private void TouchCb(GameObject go)
	{
		m_loginBonus.SetSkip();
	}

	private void LongTouchCb(GameObject go)
	{
		MonoSingleton<CommonMiscStatus>.GetInstance().SetData(m_stdId, null);
	}
}
