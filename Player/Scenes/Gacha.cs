using System;
using System.Collections.Generic;
using UnityEngine;

// The Gacha scene's data: the draw screen (MenuGachaMain), its background with the back button (GachaBg), the result
// show (GachaResult, its 2D part under the menu panel and its 3D part under the main camera) and the line-up list,
// all under UI Root (2D)/Camera/MenuPanel where GachaController.Awake and GachaResult's paths look for them.
public static partial class SceneTable
{
	static partial void Gacha(GameObject[] roots)
	{
		GameObject controllerGo = Array.Find(roots, r => r.name == "GachaController");
		GameObject uiRoot = Array.Find(roots, r => r.name == "UI Root (2D)");
		GameObject camera = Child(uiRoot, "Camera");
		GameObject panel = Array.Find(roots, r => r.name == "MenuPanel");
		panel.transform.parent = camera.transform;
		Child(camera, "SystemPanel/Indicator/IndConnect", false).AddComponent<IndConnect>().m_rateSprite = Child(camera, "SystemPanel/Indicator/IndConnect/Rate").AddComponent<UISprite>();
		Child(camera, "SystemPanel/ViewSwitchBlackout").AddComponent<UIWidget>();
		AddCommonWindowUnder(camera);
		// The result show's 3D part: a root "Main Camera" (made from the scene's placeholder data) holding GachaResult.
		GameObject mainCamera = Child(controllerGo, "Main Camera");
		mainCamera.transform.parent = null;
		Child(mainCamera, "GachaResult");
		GachaController controller = controllerGo.GetComponent<GachaController>();
		controller.m_tutorialWindow = Child(uiRoot, "Camera/Action2DTutorial", false).AddComponent<Action2DTutorial>();

		// The back button (GachaBg's SceneBackBtn slides it in and out) leaves for home through GachaController.SetReturn.
		GameObject bg = Child(panel, "GachaBg");
		GameObject back = Child(bg, "BtnReturnFrame");
		back.AddComponent<TweenPosition>().duration = 0.2f;
		Child(back, "BtnReturnTitle").AddComponent<UISprite>();
		back.AddComponent<BoxCollider>();
		back.GetComponent<UIButton>().onClick.Add(new EventDelegate(controller, "SetReturn"));
		Child(bg, "Bg").AddComponent<UITexture>();
		bg.AddComponent<GachaBg>();

		// The draw screen: its labels and tutorial window (inspector fields), the connect guard, the top with the tabs.
		GameObject mainGo = Child(panel, "MenuGachaMain");
		MenuGachaMain main = mainGo.AddComponent<MenuGachaMain>();
		// (the tutorial window's links to the Menu scene's panels stay empty here: made, they would start the Menu inside Gacha)
		Dictionary<Type, Component> noMenu = new Dictionary<Type, Component>();
		foreach (Type t in new[] { typeof(MenuHomeMain), typeof(MenuFactoryItemList), typeof(MenuSelBaseCard), typeof(MenuTrainSel), typeof(MenuAddonSel) }) noMenu[t] = null;
		WireFields(main, mainGo, noMenu, 0);
		main.m_goConnectGuard.SetActive(false);
		TutorialWindow(main.m_tutorial);
		WireFields(main.m_tutorial, main.m_tutorial.gameObject, noMenu, 1);
		GameObject top = Child(mainGo, "GachaTop_New");
		top.AddComponent<UIPanel>();
		Child(top, "CmnBase/TabList").AddComponent<UIScrollView>();
		GameObject tab = Child(top, "CmnBase/TabList/Tab");
		tab.AddComponent<UISprite>(); tab.AddComponent<BoxCollider>();
		Child(tab, "Name").AddComponent<UITexture>();
		Child(tab, "TabEff", false);
		Child(tab, "Badge", false);
		Child(top, "BannerWrapper/DebugGachaList", false);
		Child(top, "GachaPointBase/RsBase/RsText").AddComponent<UILabel>();
		Child(mainGo, "MenuTotalInfo", false).AddComponent<MenuTotalInfo>();

		// The line-up list (GachaLineUpList on "MenuSelBaseCard"), hidden until the line-up button opens it.
		GameObject lineUpGo = Child(mainGo, "MenuSelBaseCard", false);
		GachaLineUpList lineUp = lineUpGo.AddComponent<GachaLineUpList>();
		lineUp.m_camera = camera.GetComponent<Camera>();
		lineUp.m_cardPrefab = Child(lineUpGo, "CardFrame", false);
		GameObject list = Child(lineUpGo, "CardListPos/CardList");
		list.AddComponent<UIPanel>(); list.AddComponent<UIScrollView>();
		Child(list, "CardFrameMiddle");
		// the sort bar opens its sort window (the list is sorted and filtered again when it closes)
		Child(lineUpGo, "CardSortFrame").GetComponent<UIButton>().onClick.Add(new EventDelegate(lineUp, "SetSortType"));
		// its sort window (found by name under the list, as the Menu's is under MenuPanel): the equipment and item roots
		MenuSortCondition sort = Child(lineUpGo, "MenuSortCondition", false).AddComponent<MenuSortCondition>();
		WireFields(sort, sort.gameObject, new Dictionary<Type, Component>(), 0);

		// The CP purchase page (Camera/…Panel/CpPurchase), opened by the buy-CP button or a CP shortfall; its product list scrolls.
		CpPurchaseAgeCheck(CpPurchasePage(camera));

		// The result show's 2D part.
		GameObject resultGo = Child(panel, "GachaResult");
		Child(resultGo, "TransitionMask").AddComponent<UISprite>();
		// a new weapon's show: its card (CardL) fades out for as long as the card's clip
		Child(resultGo, "03_WeaponNew/CardL").GetComponent<Animation>().clip = new AnimationClip { name = "CardL", length = 0.5f };
		resultGo.AddComponent<GachaResult>();
	}

	// The CP purchase page under a UI camera (hidden until CpPurchase shows it): its product list scrolls, its back button slides.
	static CpPurchaseMain CpPurchasePage(GameObject camera)
	{
		GameObject cp = Child(camera, "SystemPanel/CpPurchase", false);
		CpPurchaseMain page = cp.AddComponent<CpPurchaseMain>();
		page.mScrollView = Child(cp, "Scroll").AddComponent<UIScrollView>();
		Child(cp, "BtnReturnFrame").AddComponent<TweenPosition>();
		// its navigator talks in the balloon that the page's fairy summoner shows (MenuFairy/MenuCharaBalloon)
		Child(cp, "MenuFairy").GetComponent<MenuFairy>().m_balloon = Child(cp, "MenuFairy/MenuCharaBalloon").GetComponent<MenuCharaBalloon>();
		return page;
	}

	// The page's age check (CpPurchaseMain shows and hides it through a user info panel of its own). Its root is a plain object with no
	// widget or panel (a blank one gets both, whose alpha MenuUserInfo keeps at 0 when it shows the age check alone), its parts under it.
	static void CpPurchaseAgeCheck(CpPurchaseMain page)
	{
		GameObject infoGo = new GameObject("MenuUserInfo");
		infoGo.transform.parent = page.transform;
		infoGo.SetActive(false);
		MenuUserInfo info = infoGo.AddComponent<MenuUserInfo>();
		GameObject parts = Child(page.gameObject, "MenuUserInfoParts");
		parts.transform.parent = infoGo.transform;
		WireFields(info, parts, new Dictionary<Type, Component>(), 1);
		foreach (string p in new[] { "Title/Lbl1", "Title/Lbl2", "TransactionHistory/Info" }) Child(parts, p).GetComponent<UILabel>();
		AgeWheels(info);   // its date input's wheels, as the user info page's
		page.m_menuUserInfo = info;
	}
}
