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
		// Sound settings: the three sliders (each with its value label, which a change of the slider writes), the close button. A
		// slider's own value in the scene is 0, which its label shows; the panel puts the saved volume in when it opens.
		MenuHomeSoundSetting sound = home.SubMenuSoundSettingBase.GetComponent<MenuHomeSoundSetting>();
		foreach (string s in new[] { "SliderBGM", "SliderSE", "SliderVOICE" })
		{
			GameObject go = Child(home.SubMenuSoundSettingBase, s);
			SliderIntValue value = go.GetComponent<SliderIntValue>();
			value.label = Child(go, "Value").GetComponent<UILabel>();
			value.label.text = "0";
			UISlider slider = go.GetComponent<UISlider>();
			slider.foregroundWidget = Child(go, "Foreground").GetComponent<UISprite>();
			slider.value = 0f;
			slider.onChange.Add(new EventDelegate(value, "OnSliderChange"));
			typeof(MenuHomeSoundSetting).GetField(s).SetValue(sound, slider);
		}
		InfoButton(Child(home.SubMenuSoundSettingBase, "BtnClose"), home, "PressCloseSubMenuSoundSetting");
		home.SubMenuSoundSettingBase.SetActive(false);
		// Push and control settings: their close buttons; each push switch's on and off sprites with their labels; the control setting's
		// buttons (button / flick control) with their check marks.
		InfoButton(Child(home.SubMenuPushSettingBase.gameObject, "BtnClose"), home, "PressCloseSubMenuPushSetting");
		foreach (string t in new[] { "BtnAll", "BtnCompFactory", "BtnBeginDungeon", "BtnInvitation", "BtnStaminaFull", "BtnInfomation" })
			SwitchParts(Child(home.SubMenuPushSettingBase.gameObject, t + "/Toggle"));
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
		InfoListener(Child(info.gameObject, "Top/BtnHistory"), go => info.TransactionHistoryBtnCb(go));
		InfoListener(Child(info.gameObject, "Top/BtnAge"), go => info.AgeVerificationBtnCb(go));
		InfoListener(Child(info.gameObject, "Top/BtnLicense"), go => info.CopyrightBtnCb(go));
		InfoButton(Child(info.gameObject, "Top/BtnFAQ"), info, "OnClickFAQBtn");
		InfoButton(Child(info.gameObject, "Top/BtnContact"), info, "OnClickContactUsBtn");
		// Home: the present box and mission (the tavern's content) buttons, a closed tavern's notice; in the menu list the login bonus
		// calendar, the notices and the credits.
		EventDelegate.Add(Child(home.gameObject, "RightAnchor/BoxBtnBase/BtnPresent").GetComponent<UIButton>().onClick, new EventDelegate(home, "PressOpenPresentBox"));
		string bar = "Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.BAR;
		EventDelegate.Add(Child(home.gameObject, bar + "/Open/Btn").GetComponent<UIButton>().onClick, new EventDelegate(home, "PressOpenMission"));
		InfoButton(Child(home.gameObject, bar + "/Closed/Icon"), home, "PressOpenMissionClosed");
		InfoButton(Child(home.SubMenuListBase, "BtnLoginBonus"), home, "PressOpenChkLoginBonus");
		// The calendar is there to be seen again once the daily bonus runs (tutorial step 15, MenuController): before that the home
		// keeps its button hidden (it has no day to show); it starts hidden until the home's opening shows it.
		home.m_closeInTutorialList.Add(Child(home.SubMenuListBase, "BtnLoginBonus", false));
		InfoButton(Child(home.SubMenuListBase, "Btn9_info"), home, "PressOpenSubVariousInfoSel");
		InfoButton(Child(home.SubMenuListBase, "BtnCredit"), home, "PressOpenSubMenuCredit");
		// The present box's navigator shows its lines in its balloon.
		MenuFairyBalloon(Child(controller.m_menuPresentBox.gameObject, "MenuFairy"));
		// User info's licence page: a label of 20 lines (400 high, 20 point) turned over by a tap, and its page number.
		UILabel content = Child(info.gameObject, "Copyright/Content").GetComponent<UILabel>();
		content.height = 400;
		content.fontSize = 20;
		content.gameObject.AddComponent<BoxCollider>();
		Child(info.gameObject, "Copyright/PageNo").GetComponent<UILabel>();
		// The contact page (the top page's buttons give way to it): the account ID, and the copy and web buttons.
		UnityEngine.Object.Destroy(info.mTopObj);
		info.mTopObj = Child(info.gameObject, "Top");
		info.mContactUsObj.SetActive(false);
		info.mContactUsIdLbl.transform.parent = info.mContactUsObj.transform;
		InfoButton(Child(info.mContactUsObj, "BtnCopy"), info, "OnClickContactUsCopy");
		InfoButton(Child(info.mContactUsObj, "BtnWeb"), info, "OnClickContactUsGoWeb");
		AgeWheels(info);
		HomeBanners(home);
		HomeBadge(home);
	}

	// The home's banners: the info strip's (the Home answer's first banner) and the banner carousel (MenuHomeBanner, in the banner
	// button's frame): a horizontal scroll view whose cell (MenuHomeBannerCursor: its picture, a collider that passes drags on to the
	// view) is cloned per banner, with the cursor dots shown for two banners or more. A tap on either runs the home's ClickBanner.
	static void HomeBanners(MenuHomeMain home)
	{
		InfoButton(Child(home.m_MenuInfo.gameObject, "Info/Banner"), home.m_MenuInfo, "OnClickBanner");
		MenuHomeBanner banner = Child(home.m_btnBannerAnim.gameObject, "MenuHomeBanner").AddComponent<MenuHomeBanner>();
		banner.m_homeMain = home;
		banner.m_goCursor = Child(banner.gameObject, "Cursor");
		GameObject sv = Child(banner.gameObject, "ScrollView");
		banner.m_trRoot = sv.transform;
		UIPanel pane = sv.GetComponent<UIPanel>();
		pane.clipping = UIPanel.Clipping.SoftClip;
		pane.baseClipRegion = new Vector4(0f, 0f, 380f, 120f);
		sv.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Horizontal;
		Child(sv, "RightDummy");
		GameObject cell = Child(sv, "MenuHomeBannerCursor");
		MenuHomeBannerCursor cursor = cell.AddComponent<MenuHomeBannerCursor>();
		cursor.m_tex = Child(cell, "Tex").GetComponent<UITexture>();
		cursor.m_tex.width = 360;
		cursor.m_tex.height = 120;
		cell.GetComponent<BoxCollider>();
		cell.GetComponent<UIDragScrollView>();
		banner.m_cursorPrefab = cell;
	}

	// The home's badges (MenuHomeBadge, fed by the Home answer's home_badge_data): a mark on the button each counts for, the present
	// box's and the inbox's with their number.
	static void HomeBadge(MenuHomeMain home)
	{
		MenuHomeBadge badge = Child(home.gameObject, "Badges").AddComponent<MenuHomeBadge>();
		string function = "RightAnchor/FunctionBtnBase/";
		badge.m_goSpDungeon = Child(home.gameObject, "Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.DUN_SP + "/Open/Btn/Badge");
		badge.m_goPresentBox = Child(home.gameObject, "RightAnchor/BoxBtnBase/BtnPresent/Badge");
		badge.m_presentLabel = Child(badge.m_goPresentBox, "Num").GetComponent<UILabel>();
		badge.m_goMessage = Child(home.gameObject, function + "BtnMessage/Badge");
		badge.m_messageLabel = Child(badge.m_goMessage, "Num").GetComponent<UILabel>();
		badge.m_goGacha = Child(home.gameObject, function + "BtnGacha/Badge");
		badge.m_goFriend = Child(home.gameObject, function + "BtnFriend/Badge");
		badge.m_goChat = Child(home.gameObject, function + "BtnFriend/ChatBadge");
		badge.m_goMission = Child(home.gameObject, "Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.BAR + "/Open/Btn/Badge");
	}

	// The profile (MenuCommonUserStatus under the camera's system panel, hidden until shown): the character view turns its target,
	// and the comment is a text field shown through its label, selected by a tap.
	static void UserStatusPanel(GameObject camera)
	{
		GameObject profile = Child(camera, "SystemPanel/MenuCommonUserStatus", false);
		GameObject actor = Child(profile, "Wrapper/CharacterStatus/ActorBase");
		actor.AddComponent<MenuModelView>().TargetModel = Child(actor, "Target").transform;
		GameObject comment = Child(profile, "Wrapper/PlayerStatus/UserComment");
		comment.AddComponent<UIInputLostFocusSubmit>().label = Child(comment, "Text").GetComponent<UILabel>();
		comment.AddComponent<BoxCollider>();
	}

	// The age page's date view holds the month and year wheels: vertical scroll views that the code snaps to its 60-high rows;
	// a drag on a row turns its wheel. The rows are prefabs (not in the scene), cloned per number.
	static void AgeWheels(MenuUserInfo info)
	{
		GameObject update = Child(info.m_trAgeVerification.gameObject, "UpdateView");
		foreach (Transform wheel in new[] { info.m_trMonthBg, info.m_trYearBgObj })
		{
			wheel.parent = update.transform;
			UIScrollView scroll = wheel.GetComponent<UIScrollView>();
			scroll.movement = UIScrollView.Movement.Vertical;
			scroll.dragEffect = UIScrollView.DragEffect.None;
			scroll.restrictWithinPanel = false;
		}
		UnityEngine.Object.Destroy(info.m_MonthNumObj);
		UnityEngine.Object.Destroy(info.m_YearNumObj);
		info.m_MonthNumObj = AgeRow("Menu/UserInfoMonthNum", 2);
		info.m_YearNumObj = AgeRow("Menu/UserInfoYearNum", 4);
	}

	// A row of the age wheels: its digit sprites, and a collider that passes drags on to the wheel.
	static GameObject AgeRow(string prefab, int digits)
	{
		GameObject row = (GameObject)Resources.Load(prefab);
		UserInfoNum num = row.GetComponent<UserInfoNum>();
		num.m_uiSprite = new UISprite[digits];
		for (int i = 0; i < digits; i++) num.m_uiSprite[i] = row.transform.Find("Digit" + i).GetComponent<UISprite>();
		row.GetComponent<BoxCollider>();
		row.GetComponent<UIDragScrollView>();
		return row;
	}

	// An on/off switch's (UiToggleBtn) parts: sprites of one size, each label above its part and On above Off, so that On hides Off
	// while the switch is on.
	static void SwitchParts(GameObject toggle)
	{
		foreach (string part in new[] { "On", "Off" })
		{
			UISprite sprite = Child(toggle, part).GetComponent<UISprite>();
			sprite.spriteName = "switch_" + part.ToLower();
			sprite.depth = part == "On" ? 3 : 1;
			UILabel lbl = Child(sprite.gameObject, "Lbl").GetComponent<UILabel>();
			lbl.text = part.ToUpper();
			lbl.depth = sprite.depth + 1;
		}
	}

	// A navigator (MenuFairy) with its balloon (MenuCharaBalloon), which its lines go to.
	static void MenuFairyBalloon(GameObject fairy)
	{
		fairy.GetComponent<MenuFairy>().m_balloon = Child(fairy, "MenuCharaBalloon").GetComponent<MenuCharaBalloon>();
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
