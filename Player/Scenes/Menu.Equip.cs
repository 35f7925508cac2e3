using UnityEngine;

// The Menu scene's equipment (J10) and warehouse (J11) data: the home's house button and its sub menu, the buttons inside
// the equipment and warehouse panels and the rows their lists clone.
public static partial class SceneTable
{
	static partial void MenuEquip(MenuController controller)
	{
		MenuHomeMain home = controller.m_homeMain;
		// Home: the house button opens its sub menu (equipment / warehouse / sell items / close). An entry picked closes the sub menu
		// as the shop sub menu's entries do (its back-key event left behind took the next back key).
		EquipButton(Child(home.gameObject, "Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.EQUIP + "/Open/Btn"), home, "PressOpenSubMenuHouse");
		foreach (string[] b in new[] { new[] { "BtnEquip", "SetSelEquip" }, new[] { "BtnWarehouse", "SetSelWarehouse" }, new[] { "BtnSell", "SetSelItem" } })
		{
			EquipButton(Child(home.SubMenuHouseBase, b[0]), home, b[1]);
			EquipButton(Child(home.SubMenuHouseBase, b[0]), home, "PressCloseSubMenuHouse");
		}
		EquipButton(Child(home.SubMenuHouseBase, "BtnClose"), home, "PressCloseSubMenuHouse");
		// Equipment: one button per card slot of the set in use (opens the card picker for that type); the change window's OK / cancel.
		MenuEquipMain equip = controller.m_equipMain;
		foreach (string slot in new[] { "Weapon", "Armor", "Helmet", "Amulet", "Ring" }) EquipButton(Child(equip.gameObject, "Slots/" + slot), equip, "Open" + slot + "Sel");
		EquipButton(Child(equip.gameObject, "Slots/Item"), equip, "OpenItemSel");
		equip.m_equipChange.gameObject.SetActive(false);
		// The card and item pickers start hidden; each finds its list by name (GameObject.Find("CardListPos")) when first shown.
		foreach (MonoBehaviour picker in new MonoBehaviour[] { equip.m_selArms, equip.m_selItem })
		{
			Child(picker.gameObject, "CardListPos/CardList");
			picker.gameObject.SetActive(false);
		}
		// Each picker's sort bar (the warehouse's too) opens the shared sort window; the list is sorted and filtered again when it closes.
		foreach (MonoBehaviour picker in new MonoBehaviour[] { equip.m_selArms, equip.m_selItem })
			EquipButton(Child(picker.gameObject, "CardSortFrame"), picker, "SetSortType");
		foreach (MonoBehaviour overall in new MonoBehaviour[] { controller.m_warehouseMain.m_EquipmentOverall, controller.m_warehouseMain.m_ItemOverall })
			EquipButton(Child(overall.gameObject, "SelectItem/CardSortFrame"), overall, "SetSortType");
		EquipButton(Child(equip.m_equipChange.gameObject, "EquipChangeFrame/OkBtn"), equip.m_selArms, "SelectCardCommit");
		EquipButton(Child(equip.m_equipChange.gameObject, "EquipChangeFrame/CancelBtn"), equip.m_equipChange, "SetEnd");
		// The recommendation: its button opens the window (hidden until then) and puts the return button away, as the window's
		// closing (ViewStartByRecommen) brings it back. Each element button (RecommendBtn) passes the CardData.ATTRIBUTE whose
		// weapon it picks, in the enum's order ("Str", the strike of no element, first); a pick or the close button closes the window.
		EquipRecommendWindow recommend = equip.m_recommend;
		EquipButton(Child(equip.gameObject, "BtnRecommend"), recommend, "OpenWindow");
		EquipButton(Child(equip.gameObject, "BtnRecommend"), equip, "ToggleReturnBtn");
		string[] elements = { "StrBtn", "FireBtn", "WaterBtn", "WindBtn", "HolytBtn", "DarkBtn", "NeutralBtn" };
		for (int i = 0; i < elements.Length; i++)
		{
			RecommendBtn element = Child(recommend.gameObject, elements[i]).AddComponent<RecommendBtn>();
			element.m_ParentObj = recommend.gameObject;
			element.m_buttonID = i;
			element.GetComponent<UIButton>();
			element.GetComponent<BoxCollider>();
		}
		EquipButton(Child(recommend.gameObject, "CloseBtn"), recommend, "CloseWindow");
		recommend.gameObject.SetActive(false);
		// The warehouse's sell confirmation starts hidden (shown, "back" from the item list took it for open and cancelled it).
		Child(controller.m_warehouseMain.m_EquipmentOverall.gameObject, "DoubleConfirm", false);
		// Item list: the row prefab's icon carries its grey-scale material (ItemObjHolder sets _GreyScale on it).
		ItemOverall items = controller.m_warehouseMain.m_ItemOverall;
		Child(items.mItemPrefab, "ItemIconM").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Transparent Colored Grey"));
	}

	// A button (UIButton with a collider) whose click calls target.method.
	static void EquipButton(GameObject go, MonoBehaviour target, string method)
	{
		go.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		go.GetComponent<BoxCollider>();
	}
}
