using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The Menu scene's data: MenuController's panels (its inspector fields) under MenuPanel, each panel's own
// inspector references made as blank children named after the field (one shared object per game panel class).
public static partial class SceneTable
{
	static partial void Menu(GameObject[] roots)
	{
		GameObject controllerGo = Array.Find(roots, r => r.name == "MenuController");
		GameObject panel = Array.Find(roots, r => r.name == "MenuPanel");
		MenuController controller = controllerGo.GetComponent<MenuController>();
		GameObject uiRoot = Array.Find(roots, r => r.name == "UI Root (2D)");
		Child(uiRoot, "Camera/SystemPanel/Indicator/IndConnect", false);
		AddCommonWindowUnder(Child(uiRoot, "Camera"));
		UserStatusPanel(Child(uiRoot, "Camera"));
		Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
		shared[typeof(MenuController)] = controller;
		// The background and header panel is the one object that the menus find by its own name ("MenuBg"), not by the field's.
		shared[typeof(MenuBg)] = controller.m_menuBg = Child(panel, "MenuBg").GetComponent<MenuBg>();
		WireFields(controller, panel, shared, 0);
		// The login bonus calendar's 25 day stamps, each with its own parts; the stamps sit in the day's stamp part (m_goEff), shown
		// once the day is received.
		MenuLoginBonus bonus = controller.m_menuLoginBonus;
		for (int i = 0; i < 25; i++)
		{
			MenuLoginBonusIcon icon = Child(bonus.gameObject, "Frame/Icons/Icon" + (i + 1)).AddComponent<MenuLoginBonusIcon>();
			WireFields(icon, icon.gameObject, new Dictionary<Type, Component>(shared), 0);
			for (int k = 1; k <= 3; k++)
			{
				Animation stamp = Child(icon.m_goEff, "Stamp" + k).GetComponent<Animation>();
				stamp.AddClip(new AnimationClip { name = "T_StampAnim0" + k, length = 0.5f }, "T_StampAnim0" + k);
				icon.m_animList.Add(stamp);
			}
			bonus.m_iconList.Add(icon);
		}
		bonus.GetComponent<Animation>().clip = new AnimationClip { name = "LoginBonus", length = 0.5f };
		Child(bonus.gameObject, "Frame").GetComponent<UIButton>().onClick.Add(new EventDelegate(bonus, "SetSkip"));
		// The notice page's close button.
		Child(controller.m_menuTotalInfo.gameObject, "Header/BtnClose").GetComponent<UIButton>().onClick.Add(new EventDelegate(controller.m_menuTotalInfo, "SetClose"));
		// The home screen's content buttons (one per GameData.SEQ_TUTORIAL_CONTENT) and tutorial arrows (one per SEQ_TUTORIAL_FOCUS).
		MenuHomeMain home = controller.m_homeMain;
		for (int i = 0; i < (int)GameData.SEQ_TUTORIAL_CONTENT.MAX; i++)
		{
			string name = "Contents/Content" + i;
			home.m_openContentList.Add(Child(home.gameObject, name + "/Open"));
			home.m_closedContentList.Add(Child(home.gameObject, name + "/Closed"));   // shown until its content opens
			home.m_appearContentList.Add(Child(home.gameObject, name + "/Appear", false));
			home.m_contentBtnAnimList.Add(Child(home.gameObject, name + "/Open/Btn").GetComponent<Animation>());
			home.m_contentClosedAnimList.Add(Child(home.gameObject, name + "/Closed/Icon").GetComponent<Animation>());
			home.m_openSubContentList.Add(Child(home.gameObject, name + "/SubOpen"));
			home.m_closedSubContentList.Add(Child(home.gameObject, name + "/SubClosed", false));
			home.m_appearSubContentList.Add(Child(home.gameObject, name + "/SubAppear", false));
		}
		// The house's entries that open at later tutorial steps: each button is its content's open part, beside it a "not open yet"
		// button as its closed part.
		foreach (var (c, btn, closedCb) in new[] { (GameData.SEQ_TUTORIAL_CONTENT.WAREHOUSE, "BtnWarehouse", "PressOpenSubHmWarehouseClosed"),
			(GameData.SEQ_TUTORIAL_CONTENT.SELL, "BtnSell", "PressOpenSubHmSellClosed"), (GameData.SEQ_TUTORIAL_CONTENT.CHARA_EDIT, "BtnCharaEdit", "PressOpenSubHmCharaEditClosed") })
		{
			home.m_openSubContentList[(int)c] = Child(home.SubMenuHouseBase, btn);
			GameObject closed = home.m_closedSubContentList[(int)c] = Child(home.SubMenuHouseBase, btn + "Closed", false);
			closed.GetComponent<UIButton>().onClick.Add(new EventDelegate(home, closedCb));
			closed.GetComponent<BoxCollider>();
		}
		foreach (int focus in Enum.GetValues(typeof(GameData.SEQ_TUTORIAL_FOCUS)))
			if (focus >= 0)
			{
				while (home.m_tutArrowList.Count <= focus) home.m_tutArrowList.Add(Child(home.gameObject, "TutArrows/Arrow" + home.m_tutArrowList.Count, false));
				while (home.m_tutSubArrowList.Count <= focus) home.m_tutSubArrowList.Add(Child(home.gameObject, "TutArrows/SubArrow" + home.m_tutSubArrowList.Count, false));
			}
		// The 18 kinds of banner balloons (a picture and a label each).
		for (int i = 0; i < 18; i++)
		{
			home.m_balloonTextureList.Add(Child(home.gameObject, "Balloons/Balloon" + i + "/Tex").GetComponent<UITexture>());
			home.m_balloonLabelList.Add(Child(home.gameObject, "Balloons/Balloon" + i + "/Label").GetComponent<UILabel>());
		}
		HomeCall(Child(home.gameObject, "HomeCall", false).AddComponent<MenuHomeCall>());
		// The list rows that the scrolling lists clone (each a widget); the LINE friends' row sits in its scroll view, which stays
		// transparent until the list has friends.
		controller.m_menuLineInvitation.m_FriendListBase = Child(controller.m_menuLineInvitation.gameObject, "FriendListPos");
		Child(controller.m_menuLineInvitation.gameObject, "FriendListPos/FriendList/LineFriendListFrame").AddComponent<UIWidget>();
		Child(controller.m_menuPresentBox.gameObject, "ItemList/PresentItemFrame").AddComponent<UIWidget>();
		Child(controller.m_menuPresentBox.gameObject, "AcceptAllBtn", false);
		// The mission list's row (cloned per mission): a tappable cursor with its labels, frames and colour set.
		MenuMissionList missionList = controller.m_menuMission.m_list;
		MenuMissionCursor row = missionList.m_prefab.AddComponent<MenuMissionCursor>();
		missionList.m_prefab.AddComponent<BoxCollider>();
		// the achievement gauge sits in its bar (a new mission's row hides the gauge's parent)
		row.m_trAchieveGage = Child(row.gameObject, "AchieveBarFrm/m_trAchieveGage").transform;
		WireFields(row, row.gameObject, new Dictionary<Type, Component>(), 0);
		Child(row.gameObject, "m_goTime", false);
		row.m_goFrameNorm.AddComponent<UIWidget>();
		row.m_colorSet = new MenuMissionCursor.ColorSet { m_rootWgt = Child(row.gameObject, "Root").AddComponent<UIWidget>(), m_rootBtn = row.gameObject.AddComponent<UIButton>(), m_achieveBarFrmWgt = Child(row.gameObject, "AchieveBarFrm").AddComponent<UIWidget>() };
		row.m_trAchieveGage.parent = row.m_colorSet.m_achieveBarFrmWgt.transform;   // the gauge in its bar, which a new mission hides
		missionList.m_prefab.SetActive(false);
		// The tavern's home button (the content button of GameData.SEQ_TUTORIAL_CONTENT BAR) opens the missions.
		Child(home.gameObject, "Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.BAR + "/Open/Btn").GetComponent<UIButton>().onClick.Add(new EventDelegate(home, "PressOpenMission"));
		// The mission info's "cleared" stamp animation.
		controller.m_menuMission.m_info.m_goClear.AddComponent<Animation>().clip = new AnimationClip { name = "MissionClear", length = 0.5f };
		// Its button: OK / complete (a cleared mission's first tap stamps it, the next closes it).
		controller.m_menuMission.m_info.m_goBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(controller.m_menuMission.m_info, "BtnClose"));
		// The tutorial window (shared by the panels).
		TutorialWindow(controller.m_tutorial);
		// Each area's panels and home buttons, in its own file (Player/Scenes/Menu.<Area>.cs).
		MenuSmith(controller); MenuEquip(controller); MenuShop(controller); MenuInfo(controller); MenuSocial(controller); MenuAccount(controller); MenuDungeon(controller);
	}

	static partial void MenuSmith(MenuController controller);
	static partial void MenuEquip(MenuController controller);
	static partial void MenuShop(MenuController controller);
	static partial void MenuInfo(MenuController controller);
	static partial void MenuSocial(MenuController controller);
	static partial void MenuAccount(MenuController controller);
	static partial void MenuDungeon(MenuController controller);

	// A tutorial window (MenuCommonTutorial): the animation is the window's own; the window stays at scale zero (as the code sets it
	// when it opens one) until the open clip grows it to full size, and the close clip shrinks it away; and its OK button.
	static void TutorialWindow(MenuCommonTutorial tut)
	{
		tut.m_anim = Child(tut.gameObject, "TutorialWindow").GetComponent<Animation>();
		tut.m_anim.transform.localScale = Vector3.zero;
		tut.m_anim.AddClip(ScaleClip("ActTutorialOpen", "", 0f, 1f), "ActTutorialOpen");
		tut.m_anim.AddClip(new AnimationClip { name = "ActTutorialReopen", length = 0.3f }, "ActTutorialReopen");
		tut.m_anim.AddClip(ScaleClip("ActTutorialClose", "", 1f, 0f), "ActTutorialClose");
		Child(tut.gameObject, "TutorialWindow/Bg/BtnFrame").GetComponent<UIButton>().onClick.Add(new EventDelegate(tut, "Click"));
	}

	// A clip of 0.3 s that scales the object at path (under the animated one) from one size to another.
	static AnimationClip ScaleClip(string name, string path, float from, float to)
	{
		AnimationClip clip = new AnimationClip { name = name, length = 0.3f };
		foreach (string axis in new[] { "x", "y" }) clip.SetCurve(path, typeof(Transform), "localScale." + axis, AnimationCurve.Linear(0f, from, 0.3f, to));
		return clip;
	}

	// A screen's co-op call popup (MenuHomeCall, opened by the home info strip when a call comes): its parts, its window's open and
	// close clips (the code sets the window flat first), and its OK and refuse buttons.
	static void HomeCall(MenuHomeCall call)
	{
		call.m_windowAnim = call.gameObject.GetComponent<Animation>() ?? call.gameObject.AddComponent<Animation>();
		call.m_windowAnim.AddClip(ScaleClip("MenuHomeCallOpen", "Window", 0f, 1f), "MenuHomeCallOpen");
		call.m_windowAnim.AddClip(ScaleClip("MenuHomeCallClose", "Window", 1f, 0f), "MenuHomeCallClose");
		WireFields(call, call.gameObject, new Dictionary<Type, Component>(), 0);
		EqSetArrows(Child(call.gameObject, "EqSetSwitch", false));
		Child(call.gameObject, "Window/BtnOk").GetComponent<UIButton>().onClick.Add(new EventDelegate(call, "OnClickOk"));
		Child(call.gameObject, "Window/BtnNg").GetComponent<UIButton>().onClick.Add(new EventDelegate(call, "OnClickNg"));
	}

	// An equipment-set confirmation (EqSetSwitch): each of its 5 gear slots has attribute up/down arrows that it poses by their clip.
	static void EqSetArrows(GameObject eqSet)
	{
		for (int i = 0; i < 5; i++)
			foreach (string arrow in new[] { "AttrUp", "AttrDown" })
				Child(eqSet, "Wrapper/CardBase/Equip/Eq" + i + "/" + arrow).GetComponent<Animation>().clip = new AnimationClip { name = "EqSetAttrArrow", length = 0.5f };
	}

	// Fills the null inspector fields of a scene component: GameObject/Transform fields get a child of `under`
	// named after the field; component fields of the game's own classes get one shared object per class (a panel
	// that several scripts point at), other components (labels, sprites, animations) a child of their own.
	static void WireFields(Component c, GameObject under, Dictionary<Type, Component> shared, int depth)
	{
		List<Component> made = new List<Component>();
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				if (f.GetValue(c) != null) continue;
				Type ft = f.FieldType;
				if (ft == typeof(GameObject)) f.SetValue(c, Child(under, f.Name));
				else if (ft == typeof(Transform)) f.SetValue(c, Child(under, f.Name).transform);
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
				{
					bool game = ft.Assembly != typeof(GameObject).Assembly;
					Component v;
					if (!game || !shared.TryGetValue(ft, out v))
					{
						v = Child(under, f.Name).GetComponent(ft);
						if (game) { shared[ft] = v; made.Add(v); }
					}
					f.SetValue(c, v);
				}
			}
		// A component's own panels are named after its fields before the panels' parts are made.
		if (depth < 6) foreach (Component v in made) WireFields(v, v.gameObject, shared, depth + 1);
	}
}
