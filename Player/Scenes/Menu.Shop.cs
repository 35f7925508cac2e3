using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The Menu scene's shop area: the exchange shop panel's list row and reward icon (the prefabs it clones), its buy and
// back buttons, and the home buttons to the shops (through the shop sub-menu), the CP purchase page and the Gacha scene.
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
		// the goods' icon is a prefab, not in the scene (AddIcon leaves its clones as the prefab is: shown)
		UnityEngine.Object.Destroy(info.m_prefab);
		info.m_prefab = (GameObject)Resources.Load("Menu/MenuShopConfIcon");
		MenuShopConfIcon icon = info.m_prefab.GetComponent<MenuShopConfIcon>();
		WireFields(icon, icon.gameObject, new Dictionary<Type, Component>(), 0);
		info.m_trRoot.gameObject.AddComponent<UIScrollView>();
		Child(info.gameObject, "MenuShopInfoFrame/BtnOk").GetComponent<UIButton>().onClick.Add(new EventDelegate(info, "SetBuy"));
		Child(info.gameObject, "MenuShopInfoFrame/BtnNg").GetComponent<UIButton>().onClick.Add(new EventDelegate(info, "SetEnd"));
		// The CP purchase page (Camera/…Panel/CpPurchase, where CpPurchase looks for it) under the scene's UI root: the hook gets the
		// controller only and the new roots are still inactive (GameObject.Find skips them), so the newest root of that name is taken
		// from the engine's object list. Its age check is its own, as in the Gacha scene (the user info screen's stays hidden outside it).
		List<GameObject> all = (List<GameObject>)typeof(GameObject).GetField("all", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		GameObject ui = all.FindLast(g => g != null && g.name == "UI Root (2D)" && g.transform.parent == null);
		CpPurchaseMain page = CpPurchasePage(Child(ui, "Camera"));
		CpPurchaseAgeCheck(page);
		MenuFairyBalloon(Child(page.gameObject, "MenuFairy"));
		// The home's shop button opens the shop sub-menu (MenuHomeSubExchange, hidden until then): its entries (the item shop and the
		// three exchanges, each with its two labels for the shop type's name) and its close button. The item shop entry closes the
		// sub-menu as the exchanges do. In the menu list the item shop and CP purchase; the Gacha button.
		MenuHomeMain home = controller.m_homeMain;
		Child(home.gameObject, "RightAnchor/FunctionBtnBase/BtnShop").GetComponent<UIButton>().onClick.Add(new EventDelegate(home, "PressOpenSubMenuExchange"));
		MenuHomeSubExchange exchange = home.SubMenuExchangeBase;
		string[][] entries = { new[] { "BtnShop", "PressOpenItemShop" }, new[] { "BtnEx0", "PressOpenExchange0" }, new[] { "BtnEx1", "PressOpenExchange1" }, new[] { "BtnEx2", "PressOpenExchange2" } };
		foreach (string[] e in entries)
		{
			GameObject entry = Child(exchange.gameObject, e[0]);
			exchange.m_goList.Add(entry);
			exchange.m_labelList1.Add(Child(entry, "Lbl1").GetComponent<UILabel>());
			exchange.m_labelList2.Add(Child(entry, "Lbl2").GetComponent<UILabel>());
			entry.GetComponent<UIButton>().onClick.Add(new EventDelegate(home, e[1]));
		}
		exchange.m_goList[0].GetComponent<UIButton>().onClick.Add(new EventDelegate(home, "PressCloseSubMenuExchange"));
		Child(exchange.gameObject, "BtnClose").GetComponent<UIButton>().onClick.Add(new EventDelegate(home, "PressCloseSubMenuExchange"));
		exchange.gameObject.SetActive(false);
		Child(home.SubMenuListBase, "Btn2_shop").GetComponent<UIButton>().onClick.Add(new EventDelegate(home, "PressOpenItemShop"));
		Child(home.SubMenuListBase, "Btn3_cp").GetComponent<UIButton>().onClick.Add(new EventDelegate(home, "PressOpenCpPurchase"));
		BtnMessageOnClickID gacha = Child(home.gameObject, "RightAnchor/FunctionBtnBase/BtnGacha").AddComponent<BtnMessageOnClickID>();
		gacha.OnClickNotify = home.gameObject;
		gacha.FunctionName = "SetSelGacha";
	}
}
