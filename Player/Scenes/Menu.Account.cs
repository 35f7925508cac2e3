using UnityEngine;

public static partial class SceneTable
{
	// The account area of the Menu: the home's menu and house buttons, the sub-menu's pass (account transfer) and
	// character-select buttons, the house's character-edit button, and the transfer screen's inputs and buttons.
	static partial void MenuAccount(MenuController controller)
	{
		MenuHomeMain home = controller.m_homeMain;
		AccountClick(Child(home.gameObject, "RightAnchor/FunctionBtnBase/BtnMenu"), home, "PressOpenSubMenuList");
		AccountClick(Child(home.gameObject, "FacilityBtnBase/BtnHouse/HouseIcon"), home, "PressOpenSubMenuHouse");
		AccountClick(Child(home.SubMenuListBase, "Btn12_pass"), home, "PressOpenSubMenuModelTransfer");
		AccountClick(Child(home.SubMenuListBase, "Btn1_charaSel"), home, "PressOpenSubActorSel");
		AccountClick(Child(home.SubMenuListBase, "BtnClose"), home, "PressCloseSubMenuList");
		AccountClick(Child(home.SubMenuHouseBase, "BtnCharaEdit"), home, "SetSelCharaEdit");
		// The transfer screen (hidden until Show): the transfer ID, the password twice, copy and set, and the "set" mark.
		MenuModelTransfer2 transfer = controller.m_menuModelTransfer;
		GameObject screen = transfer.gameObject;
		Child(screen, "Transfer/AcountID/IDLbl").GetComponent<UILabel>();
		TextField(Child(screen, "Transfer/PaaaSetting/bar_Pass"));   // taken by a tap, the typed password in its label
		TextField(Child(screen, "Transfer/PaaaSetting/bar_Repass"));
		Child(screen, "Transfer/Configured", false);
		EventListener.Get(Child(screen, "Transfer/CopyBtn")).mOnClick = transfer.OnCopyBtnClick;
		EventListener.Get(Child(screen, "Transfer/SetBtn")).mOnClick = transfer.OnSetBtnClick;
		screen.SetActive(false);
	}

	// A button's onClick target, added once (another area may wire the same home button).
	static void AccountClick(GameObject go, MonoBehaviour target, string method)
	{
		EventDelegate d = new EventDelegate(target, method);
		UIButton b = go.GetComponent<UIButton>();
		if (!b.onClick.Contains(d)) b.onClick.Add(d);
	}
}
