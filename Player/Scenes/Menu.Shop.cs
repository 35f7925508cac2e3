using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The Menu scene's shop area: the exchange shop panel's list row and reward icon (the prefabs it clones), its buy and
// back buttons, and the home buttons to the shops, the CP purchase page and the Gacha scene.
public static partial class SceneTable
{
	static partial void MenuShop(MenuController controller)
	{
		MenuShop shop = controller.m_menuShop;
		// The list row (MenuShopCursor, cloned per good): tappable, with its labels, frames and grey-out.
		MenuShopCursor row = shop.m_list.m_prefab.AddComponent<MenuShopCursor>();
		shop.m_list.m_prefab.AddComponent<BoxCollider>();
		WireFields(row, row.gameObject, new Dictionary<Type, Component>(), 0);
		row.m_goGrayOut.SetActive(false);
		shop.m_list.gameObject.AddComponent<UIScrollView>();
		// The confirmation's reward icon (MenuShopConfIcon, cloned per reward) and its buy / cancel buttons.
		MenuShopInfo info = shop.m_info;
		MenuShopConfIcon icon = info.m_prefab.AddComponent<MenuShopConfIcon>();
		WireFields(icon, icon.gameObject, new Dictionary<Type, Component>(), 0);
		info.m_prefab.SetActive(false);
		info.m_trRoot.gameObject.AddComponent<UIScrollView>();
		Child(info.gameObject, "MenuShopInfoFrame/BtnOk").GetComponent<UIButton>().onClick.Add(new EventDelegate(info, "SetBuy"));
		Child(info.gameObject, "MenuShopInfoFrame/BtnNg").GetComponent<UIButton>().onClick.Add(new EventDelegate(info, "SetEnd"));
		// The CP purchase page (Camera/…Panel/CpPurchase, where CpPurchase looks for it) under the scene's UI root: the hook gets the
		// controller only and the new roots are still inactive (GameObject.Find skips them), so the newest root of that name is taken
		// from the engine's object list. Its age check is the user info panel's (MenuUserInfo.showAgeVerification).
		List<GameObject> all = (List<GameObject>)typeof(GameObject).GetField("all", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		GameObject ui = all.FindLast(g => g != null && g.name == "UI Root (2D)" && g.transform.parent == null);
		CpPurchaseMain page = CpPurchasePage(Child(ui, "Camera"));
		page.m_menuUserInfo = controller.m_menuUserInfo;
		MenuFairyBalloon(Child(page.gameObject, "MenuFairy"));
		// The home buttons: item shop, the three exchanges (MenuHomeSubExchange's sub-menu), CP purchase and the Gacha.
		MenuHomeMain home = controller.m_homeMain;
		foreach (string press in new[] { "PressOpenItemShop", "PressOpenExchange0", "PressOpenExchange1", "PressOpenExchange2", "PressOpenCpPurchase" })
			Child(home.gameObject, "ShopButtons/" + press).GetComponent<UIButton>().onClick.Add(new EventDelegate(home, press));
		BtnMessageOnClickID gacha = Child(home.gameObject, "ShopButtons/SetSelGacha").AddComponent<BtnMessageOnClickID>();
		gacha.OnClickNotify = home.gameObject;
		gacha.FunctionName = "SetSelGacha";
	}
}
