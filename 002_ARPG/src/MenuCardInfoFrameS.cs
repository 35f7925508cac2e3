using UnityEngine;

/// <summary>
/// Small card-info frame of the blacksmith selection screens: shows the target card (name, level,
/// exp to be gained, limit breaks to be applied). A tap on the frame asks to pick another card
/// (IsDecide).
/// </summary>
public class MenuCardInfoFrameS : MonoBhvEx
{
	public enum MODE { TRAIN_SEL }

	public MenuCardInfoFrameS.MODE m_mode;
	public CardData targetCard;

	private UILabel mName;
	private UILabel mLevel;
	private UILabel mExp;

	protected override void OnInit()
	{
		mName = transform.BrutalFind("Name", true).GetSafeComponent<UILabel>();
		mLevel = transform.BrutalFind("Level", true).GetSafeComponent<UILabel>();
		mExp = transform.BrutalFind("Exp", true).GetSafeComponent<UILabel>();
	}

	public void SetBegin(int gainExp, int limitBreaking)
	{
		m_isDecide = false;
		mMachineState = MachineState.Activated;
		gameObject.SetActive(true);
		if (targetCard == null) return;
		mName.text = targetCard.name;
		mLevel.text = targetCard.level + "/" + (targetCard.levelMax + limitBreaking);
		mExp.text = "+" + gainExp;
	}

	public void SetEnd()
	{
		mMachineState = MachineState.Deactivated;
	}

	/// <summary>Frame tap: pick another target card.</summary>
	public void OnClick()
	{
		if (mMachineState == MachineState.Activated) m_isDecide = true;
	}
}
