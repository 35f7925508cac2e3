using UnityEngine;

/// <summary>
/// Add-on selection screen of the blacksmith: target card and one material card. Tapping the target
/// re-picks it (Base), tapping the material slot picks the material (Mats), deciding with a material
/// lets MenuController play MenuAddonMain.
/// </summary>
public class MenuAddonSel : MonoBhvEx
{
	public enum CardSelType { Base, Mats }

	public MenuAddonSel.CardSelType mCardSelType;
	public CardData tagCard;
	public CardData matCard;

	private MenuController mMenuController;
	private MenuBtnDecide m_btnDecide;
	private MenuTrainSel.BlackSmith2HomeBtn mBlackSmith2HomeBtn;
	private ProceduralTweenAlpha mTweenAlpha;

	public MenuController menuController { set { mMenuController = value; } }

	protected override void OnInit()
	{
		gameObject.SetActive(false);
	}

	protected override void LateInit()
	{
		m_btnDecide = transform.Find("MenuBtnDecide").GetSafeComponent<MenuBtnDecide>();
		mBlackSmith2HomeBtn = new MenuTrainSel.BlackSmith2HomeBtn(transform.BrutalFind("HomeBtn", true), new VoidDelegate(mMenuController.BlackSmith2Home));
		mTweenAlpha = new ProceduralTweenAlpha(0f, 1f, gameObject.AddComponent<UIWidget>());
	}

	public void SetBegin()
	{
		SecureInit();
		mMachineState = MachineState.Activating;
		m_isDecide = false;
		gameObject.SetActive(true);
		m_btnDecide.gameObject.SetActive(matCard != null);
		Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_ADDON);
		// The screen's gamepad view, built once and restarted later, as the train screen's: the card pick before it closed its own
		// view, the return button with it.
		KeyboardGamepad.ViewIds viewId = KeyboardGamepad.ViewIds.BLACKSMITH_ADDON_START;
		if (!KeyboardGamepad.ViewExist(viewId))
		{
			KeyboardGamepad.StartAView(viewId, new Collider[] { mBlackSmith2HomeBtn.mGo.collider, transform.BrutalFind("BaseCard", true).collider,
				transform.BrutalFind("MatCard", true).collider, m_btnDecide.gameObject.collider,
				GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn", true).collider }, true, false);
		}
		else
		{
			KeyboardGamepad.RestartExistView(viewId);
		}
		mBlackSmith2HomeBtn.Show();
		mTweenAlpha.Activate();
	}

	public void SetEnd()
	{
		if (!gameObject.activeSelf) return;
		mMachineState = MachineState.Deactivating;
		KeyboardGamepad.DisableTillNextView();
		mBlackSmith2HomeBtn.Hide();
		m_btnDecide.SetEnd();
		mTweenAlpha.Deactivate();
	}

	/// <summary>Target card tap.</summary>
	public void SelBaseCard() { Decide(CardSelType.Base); }

	/// <summary>Material slot tap.</summary>
	public void SelMatCard() { Decide(CardSelType.Mats); }

	/// <summary>Decide button: with a material MenuController moves on to the add-on screen.</summary>
	public void SetDecide()
	{
		if (matCard == null) return;
		Decide(CardSelType.Mats);
	}

	private void Decide(CardSelType type)
	{
		if (m_isDecide) return;
		if (type == CardSelType.Base) matCard = null;
		mCardSelType = type;
		m_isDecide = true;
	}

	private void EventSetActiveTrue() { mMachineState = MachineState.Activated; }

	private void EventSetActiveFalse()
	{
		mMachineState = MachineState.Deactivated;
		m_isDecide = false;
		gameObject.SetActive(false);
	}

	private void Update()
	{
		mBlackSmith2HomeBtn.Step();
		mTweenAlpha.Step(new ProceduralTweenAlpha.PtpDlg(EventSetActiveTrue), new ProceduralTweenAlpha.PtpDlg(EventSetActiveFalse));
	}
}
