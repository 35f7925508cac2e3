using UnityEngine;

// The Menu scene's social area: the home buttons to the friends (Friend scene), the story archive (StorySel scene)
// and the chat phrase settings, and that settings panel's fields.
public static partial class SceneTable
{
	static partial void MenuSocial(MenuController controller)
	{
		MenuHomeMain home = controller.m_homeMain;
		// The friend button of the home's function buttons (MenuHomeMain.ViewStart's RightAnchor/FunctionBtnBase/BtnFriend).
		Child(home.gameObject, "RightAnchor/FunctionBtnBase/BtnFriend").GetComponent<UIButton>().onClick.Add(new EventDelegate(home, "SetChangeFriend"));
		// The menu button opens the sub-menu list (added once, whichever area wires it first).
		EventDelegate.Add(Child(home.gameObject, "RightAnchor/FunctionBtnBase/BtnMenu").GetComponent<UIButton>().onClick, new EventDelegate(home, "PressOpenSubMenuList"));
		// In the sub-menu: the story archive (its "Btn4_story") and the chat phrase settings (a button the gamepad list does not name).
		Child(home.SubMenuListBase, "Btn4_story").GetComponent<UIButton>().onClick.Add(new EventDelegate(home, "PressOpenSubMenuStoryOverview"));
		Child(home.SubMenuListBase, "BtnMsgSetting").GetComponent<UIButton>().onClick.Add(new EventDelegate(home, "PressOpenSubMsgSetting"));
		// The settings panel: 12 phrases (PresetList's 2 x 6) and the 11 auto-words (ActionMain.AutoWord.ID) with their event's title
		// and their on/off switches (whose parts are the push settings').
		MenuMsgSetting msg = controller.m_menuMsgSetting;
		msg.m_presetInputs = new UIInput[12];
		for (int i = 0; i < msg.m_presetInputs.Length; i++)
			msg.m_presetInputs[i] = TextField(Child(msg.gameObject, "Presets/Preset" + i));
		msg.m_autoWordInputs = new UIInput[11];
		msg.m_autoWordToggles = new UiToggleBtn[11];
		msg.m_autoWordTitles = new UILabel[11];
		for (int i = 0; i < msg.m_autoWordInputs.Length; i++)
		{
			msg.m_autoWordInputs[i] = TextField(Child(msg.gameObject, "AutoWords/AutoWord" + i + "/Input"));
			SwitchParts(Child(msg.gameObject, "AutoWords/AutoWord" + i + "/Toggle"));
			msg.m_autoWordToggles[i] = Child(msg.gameObject, "AutoWords/AutoWord" + i + "/Toggle").GetComponent<UiToggleBtn>();
			msg.m_autoWordTitles[i] = Child(msg.gameObject, "AutoWords/AutoWord" + i + "/Title").GetComponent<UILabel>();
		}
	}

	// A text field with its label and a collider to select it by a tap.
	static UIInput TextField(GameObject go)
	{
		UIInput input = go.GetComponent<UIInput>();
		input.label = Child(go, "Label").GetComponent<UILabel>();
		go.GetComponent<BoxCollider>();
		return input;
	}
}
