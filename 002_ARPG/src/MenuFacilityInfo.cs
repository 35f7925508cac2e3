using UnityEngine;

/// <summary>
/// Facility banner of the pharmacy / magic workshop: title (facility level) and the upgrade button.
/// SetDecide marks the upgrade button as pressed until the banner is shown again.
/// </summary>
public class MenuFacilityInfo : MonoBhvEx
{
	private UILabel mTitle;
	private UILabel mBtnLabel;
	private UIButton mBtn;

	protected override void OnInit()
	{
		mTitle = transform.BrutalFind("Title", true).GetSafeComponent<UILabel>();
		mBtn = transform.BrutalFind("BtnUpgrade", true).GetSafeComponent<UIButton>();
		mBtnLabel = mBtn.transform.BrutalFind("Label", true).GetSafeComponent<UILabel>();
	}

	public void SetBegin()
	{
		m_isDecide = false;
		mMachineState = MachineState.Activated;
		gameObject.SetActive(true);
	}

	public void SetEnd()
	{
		mMachineState = MachineState.Deactivated;
		gameObject.SetActive(false);
	}

	public void SetTitle(string title)
	{
		mTitle.text = title;
	}

	public void SetBtnEnable(bool enable, string label)
	{
		mBtn.isEnabled = enable;
		mBtnLabel.text = label;
	}

	public void SetDecide()
	{
		m_isDecide = true;
		mBtn.isEnabled = false;
	}
}
