using System;
using System.Collections.Generic;
using UnityEngine;

// The Menu scene's information and settings data: the home's menu list buttons that open the message inbox, user info,
// player profile, sound/push/control settings, the bundle pre-download and the invitation pages, and the buttons inside them.
public static partial class SceneTable
{
	static partial void MenuInfo(MenuController controller)
	{
		MenuHomeMain home = controller.m_homeMain;
		// Home: the menu list button (shared with the other areas' entries in the list; added once) and the message button.
		EventDelegate.Add(Child(home.gameObject, "RightAnchor/FunctionBtnBase/BtnMenu").GetComponent<UIButton>().onClick, new EventDelegate(home, "PressOpenSubMenuList"));
		InfoButton(Child(home.gameObject, "RightAnchor/FunctionBtnBase/BtnMessage"), home, "PressOpenMessage");
		// The menu list's entries of this area.
		foreach (string[] b in new[] { new[] { "BtnUserInfo", "PressOpenSubMenuUserInfo" }, new[] { "BtnUserStatus", "PressOpenSubMenuUserStatus" },
			new[] { "BtnSoundSetting", "PressOpenSubMenuSoundSetting" }, new[] { "BtnPushSetting", "PressOpenSubMenuPushSetting" },
			new[] { "BtnControlSetting", "PressOpenSubControlSetting" }, new[] { "BtnBundleDownload", "PressOpenSubMenuBundleDownloader" },
			new[] { "BtnInviRequest", "PressOpenSubMenuInviRequest" } })
			InfoButton(Child(home.SubMenuListBase, b[0]), home, b[1]);
		// The invitation sub menu: invite code, LINE invitations, serial code.
		InfoButton(Child(home.SubMenuInviRequestBase, "BtnInvitation"), home, "PressOpenSubInvitation");
		InfoButton(Child(home.SubMenuInviRequestBase, "BtnLineInvitation"), home, "PressOpenSubMenuLineInvitation");
		InfoButton(Child(home.SubMenuInviRequestBase, "BtnSerialCode"), home, "PressOpenSubSerialCode");
		InfoButton(Child(home.SubMenuInviRequestBase, "BtnClose"), home, "PressCloseSubMenuInviRequest");
		home.SubMenuInviRequestBase.SetActive(false);
		// The UI camera (MenuPanel is the UI root the panels look up): a touch on a slider is read through its rays.
		Camera cam = Child(home.transform.root.gameObject, "UICamera").GetComponent<Camera>();
		cam.orthographic = true;
		cam.nearClipPlane = -10f;
		cam.gameObject.GetComponent<UICamera>();
		// The local notification object (kept across scenes once made) that schedules notifications when the app leaves the foreground.
		if (GameObject.Find("LocalNotification") == null) new GameObject("LocalNotification").AddComponent<CommonLocalNotification>();
		// Sound settings: the three sliders (each with its value label), the close button.
		MenuHomeSoundSetting sound = home.SubMenuSoundSettingBase.GetComponent<MenuHomeSoundSetting>();
		foreach (string s in new[] { "SliderBGM", "SliderSE", "SliderVOICE" })
		{
			GameObject go = Child(home.SubMenuSoundSettingBase, s);
			go.GetComponent<SliderIntValue>().label = Child(go, "Value").GetComponent<UILabel>();
			UISlider slider = go.GetComponent<UISlider>();
			slider.foregroundWidget = Child(go, "Foreground").GetComponent<UISprite>();
			typeof(MenuHomeSoundSetting).GetField(s).SetValue(sound, slider);
		}
		InfoButton(Child(home.SubMenuSoundSettingBase, "BtnClose"), home, "PressCloseSubMenuSoundSetting");
		home.SubMenuSoundSettingBase.SetActive(false);
		// Push and control settings: their close buttons; the control setting's buttons (button / flick control) with their check marks.
		InfoButton(Child(home.SubMenuPushSettingBase.gameObject, "BtnClose"), home, "PressCloseSubMenuPushSetting");
		foreach (string t in new[] { "VirtualKeyAuto", "Swipe" }) Child(home.SubMenuControlSettingBase.gameObject, t + "/Check").AddComponent<UIWidget>();
		InfoButton(Child(home.SubMenuControlSettingBase.gameObject, "BtnClose"), home, "PressCloseSubMenuControlSetting");
		// The bundle pre-download window: gauge with its progress label, start and close buttons.
		BundleDownload dl = home.m_bundleDownload;
		dl.gameObject.GetComponent<UIPanel>();
		Child(dl.gameObject, "gauge").GetComponent<UISprite>();
		Child(dl.gameObject, "gauge/progressLabel").GetComponent<UILabel>();
		Child(dl.gameObject, "StartBtn").GetComponent<BoxCollider>();
		Child(dl.gameObject, "CloseBtn").GetComponent<BoxCollider>();
		// The mission panel's own navigator: the shared one (WireFields) sits in another panel, hidden while the missions show,
		// and "back" waits for the navigator to have slid in.
		MenuFactoryChara navi = Child(controller.m_menuMission.gameObject, "m_chara").AddComponent<MenuFactoryChara>();
		WireFields(navi, navi.gameObject, new Dictionary<Type, Component>(), 0);
		controller.m_menuMission.m_chara = navi;
		// User info: its title labels and the top page's buttons (as the game wires its own buttons, with EventListener).
		MenuUserInfo info = controller.m_menuUserInfo;
		Child(info.gameObject, "Title/Lbl1").GetComponent<UILabel>();
		Child(info.gameObject, "Title/Lbl2").GetComponent<UILabel>();
		foreach (string p in new[] { "Top", "EmailRegister", "TransactionHistory", "Copyright" }) Child(info.gameObject, p).GetComponent<UIWidget>();
		Child(info.gameObject, "TransactionHistory/Info").GetComponent<UILabel>();
		// The age page's month and year rows (cloned per number): two and four digit sprites.
		foreach (GameObject num in new[] { info.m_MonthNumObj, info.m_YearNumObj })
		{
			UserInfoNum digits = num.AddComponent<UserInfoNum>();
			digits.m_uiSprite = new UISprite[num == info.m_MonthNumObj ? 2 : 4];
			for (int i = 0; i < digits.m_uiSprite.Length; i++) digits.m_uiSprite[i] = Child(num, "Digit" + i).GetComponent<UISprite>();
			num.SetActive(false);
		}
		InfoListener(Child(info.gameObject, "Top/BtnHistory"), go => info.TransactionHistoryBtnCb(go));
		InfoListener(Child(info.gameObject, "Top/BtnAge"), go => info.AgeVerificationBtnCb(go));
		InfoListener(Child(info.gameObject, "Top/BtnLicense"), go => info.CopyrightBtnCb(go));
		InfoButton(Child(info.gameObject, "Top/BtnFAQ"), info, "OnClickFAQBtn");
		InfoButton(Child(info.gameObject, "Top/BtnContact"), info, "OnClickContactUsBtn");
	}

	// A button (UIButton with a collider) whose click calls target.method.
	static void InfoButton(GameObject go, MonoBehaviour target, string method)
	{
		go.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		go.GetComponent<BoxCollider>();
	}

	// A button whose click the game's EventListener delivers to cb (methods taking the clicked object).
	static void InfoListener(GameObject go, Action<GameObject> cb)
	{
		EventListener.Get(go).mOnClick = new VoidDelegate(cb);
		go.GetComponent<BoxCollider>();
	}
}
