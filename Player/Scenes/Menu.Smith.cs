using System;
using System.Collections.Generic;
using UnityEngine;

// The Menu scene's blacksmith (train, evolve, add-on) and workshop (pharmacy, magic) data: the home buttons that open them,
// the buttons inside their panels and the rows their lists clone.
public static partial class SceneTable
{
	static partial void MenuSmith(MenuController controller)
	{
		MenuHomeMain home = controller.m_homeMain;
		// Home: the blacksmith button opens its sub menu (train / evolve / add-on / close); the pharmacy and magic buttons pick their modes.
		SmithButton(Child(home.gameObject, "Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.TRAIN + "/Open/Btn"), home, "PressOpenSubMenuBlacksmith");
		SmithButton(Child(home.gameObject, "Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.DRUG + "/Open/Btn"), home, "SetSelDrug");
		SmithButton(Child(home.gameObject, "Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.MAGIC + "/Open/Btn"), home, "SetSelMagic");
		// An entry picked closes the sub menu (as the shop sub menu's entries do), taking its back-key event with it.
		foreach (string[] b in new[] { new[] { "BtnTrain", "SetSelTrain" }, new[] { "BtnEvo", "SetSelEvolution" }, new[] { "BtnAddon", "SetSelAddon" } })
		{
			SmithButton(Child(home.SubMenuBsBase, b[0]), home, b[1]);
			SmithButton(Child(home.SubMenuBsBase, b[0]), home, "PressCloseSubMenuBlacksmith");
		}
		SmithButton(Child(home.SubMenuBsBase, "BtnClose"), home, "PressCloseSubMenuBlacksmith");
		// The sort window the card pickers share (MenuPanel/MenuSortCondition, found by name): its equipment and item roots.
		MenuSortCondition sort = Child(home.transform.parent.gameObject, "MenuSortCondition", false).GetComponent<MenuSortCondition>();
		WireFields(sort, sort.gameObject, new Dictionary<Type, Component>(), 0);
		// the card picker's sort bar opens it
		SmithButton(Child(controller.m_selBaseCard.gameObject, "CardSortFrame"), controller.m_selBaseCard, "SetSortType");
		// Train: the navigator, the decide button; the result screen's five material pictures and its "tap the screen" to close.
		MenuTrainSel train = controller.m_trainSel;
		SmithChara(Child(train.gameObject, "MenuFactoryChara"));
		// The material list: five frames, each a picture with a limit-break mark (no count panel), and the price; plain objects,
		// since the list tells its layout by whether a frame has a "MatNum" part.
		GameObject mats = Plain(train.gameObject, "MenuMatListFrameS");
		for (int i = 1; i <= GameData.TRAIN_MAT_MAX; i++) { Plain(mats, "MatList/MatFrame" + i + "/MatIconS", typeof(UITexture), typeof(BoxCollider)); Plain(mats, "MatList/MatFrame" + i + "/LimitIcon"); }
		Plain(mats, "MoneyFrame/MoneyPrice", typeof(UILabel), typeof(TweenAlpha)); Plain(mats, "MoneyFrame/MoneyStock", typeof(UILabel)); Plain(mats, "Title", typeof(UILabel));
		MenuMatListFrameS matList = mats.AddComponent<MenuMatListFrameS>();
		matList.m_goRareStone = Plain(mats, "RareStone"); matList.m_rareStoneValue = Plain(mats, "RareStone/Val", typeof(UILabel)).GetComponent<UILabel>();
		matList.m_goExpGained = Plain(mats, "ExpGained"); matList.m_expGainedValue = Plain(mats, "ExpGained/Val", typeof(UILabel)).GetComponent<UILabel>();
		SmithButton(Child(train.gameObject, "MenuBtnDecide"), train, "SetDecide");
		MenuTrainMain trainMain = controller.m_trainMain;
		for (int i = 0; i < GameData.TRAIN_MAT_MAX; i++) trainMain.m_matTexList.Add(new MenuTrainMain.TexAsset { tex = Child(trainMain.gameObject, "Mats/Mat" + i).GetComponent<UITexture>() });
		SmithButton(trainMain.m_goTapScreen, trainMain, "SetEnd");
		// The result window: the level-up values sit in the train status part and the evolution values in the evo status part, which
		// the window shows one of; the comment is the window's own.
		MenuTrainResultWindow result = trainMain.m_resultWindow;
		foreach (UILabel l in new[] { result.m_labelTrainLvUp, result.m_labelTrainPhysicTitle, result.m_labelTrainPhysicVal, result.m_labelTrainMagicTitle, result.m_labelTrainMagicVal })
			l.transform.parent = result.m_trainStatus.transform;
		foreach (UILabel l in new[] { result.m_labelEvoLvTitle, result.m_labelEvoLvVal, result.m_labelEvoPhysicTitle, result.m_labelEvoPhysicVal, result.m_labelEvoMagicTitle, result.m_labelEvoMagicVal, result.m_labelEvoAddonTitle, result.m_labelEvoAddonVal })
			l.transform.parent = result.m_evoStatus.transform;
		// Evolution: the decide button, and a tap on the result screen closes it.
		SmithButton(Child(controller.m_evoSel.gameObject, "MenuBtnDecide"), controller.m_evoSel, "SetDecide");
		SmithButton(Child(controller.m_evoMain.gameObject, "TapScreen"), controller.m_evoMain, "OnClickResult");
		// Add-on: the selection screen's target card (re-pick), material slot (pick) and decide; the add-on screen's two card frames
		// (each its own, with CardData.ADDON_SLOT_MAX slot buttons) and its decide and cancel buttons.
		MenuAddonSel addonSel = controller.m_addonSel;
		SmithButton(Child(addonSel.gameObject, "BaseCard"), addonSel, "SelBaseCard");
		SmithButton(Child(addonSel.gameObject, "MatCard"), addonSel, "SelMatCard");
		SmithButton(Child(addonSel.gameObject, "MenuBtnDecide"), addonSel, "SetDecide");
		MenuAddonMain addonMain = controller.m_addonMain;
		addonMain.m_matFrame = Child(addonMain.gameObject, "m_matFrame").GetComponent<MenuAddonFrameCard>();
		foreach (MenuAddonFrameCard frame in new[] { addonMain.m_baseFrame, addonMain.m_matFrame })
		{
			frame.m_addons = new MenuAddonAddon[CardData.ADDON_SLOT_MAX];
			for (int i = 0; i < frame.m_addons.Length; i++)
			{
				GameObject slot = Child(frame.gameObject, "Addon" + i);
				frame.m_addons[i] = slot.AddComponent<MenuAddonAddon>();
				WireFields(frame.m_addons[i], slot, new Dictionary<Type, Component>(), 0);
				SmithButton(frame.m_addons[i].m_baseBtn.gameObject, frame.m_addons[i], "OnClickTarget");
			}
		}
		SmithButton(Child(addonMain.gameObject, "BtnDecide"), addonMain, "SetDecide");
		SmithButton(Child(addonMain.gameObject, "BtnCancel"), addonMain, "SetCancel");
		// Workshops (the panel named as its class, which MenuFactoryCreate looks up): the production frame's button (cancel while
		// making, receive when done) and the fairy button (finish now); the detail page's two frames (item production, factory upgrade) with their own parts.
		MenuFactoryMain factory = controller.m_factoryMain;
		factory.gameObject.name = "MenuFactoryMain";
		SmithButton(factory.m_create.m_btnDecide.gameObject, factory, "SetDecideFactoryCreate");
		// its label as the prefab holds it (MenuCreateItemBtnTarget writes it only when the state turns: "Receive" when done, back to this)
		Child(factory.m_create.m_btnDecide.gameObject, "BtnTitle").GetComponent<UILabel>().text = "Cancel";
		SmithButton(factory.m_btnFairy.gameObject, factory, "SetDecideSpirit");
		MenuFactoryDetail detail = factory.m_detail;
		WireFields(Child(detail.gameObject, "MenuItemProducingFrame").GetComponent<MenuItemProducingFrame>(), Child(detail.gameObject, "MenuItemProducingFrame"), new Dictionary<Type, Component>(), 0);
		WireFields(Child(detail.gameObject, "MenuFirmExpandingFrame").GetComponent<MenuFirmExpandingFrame>(), Child(detail.gameObject, "MenuFirmExpandingFrame"), new Dictionary<Type, Component>(), 0);
	}

	// A navigator character (MenuFactoryChara): its picture, voice balloon and text.
	static void SmithChara(GameObject go)
	{
		MenuFactoryChara chara = go.GetComponent<MenuFactoryChara>();
		WireFields(chara, go, new Dictionary<Type, Component>(), 0);
		chara.m_balloonAnim.gameObject.SetActive(false);
	}

	// A plain object path under parent (made as the code's own objects, so a missing part is not made up on lookup), with components.
	static GameObject Plain(GameObject parent, string path, params Type[] components)
	{
		Transform t = parent.transform;
		foreach (string part in path.Split('/'))
		{
			Transform next = null;
			for (int i = 0; i < t.childCount && next == null; i++) if (t.GetChild(i).name == part) next = t.GetChild(i);
			if (next == null) { next = new GameObject(part).transform; next.parent = t; }
			t = next;
		}
		foreach (Type c in components) if (t.GetComponents(c).Length == 0) t.gameObject.AddComponent(c);
		return t.gameObject;
	}

	// A button (UIButton with a collider) whose click calls target.method.
	static void SmithButton(GameObject go, MonoBehaviour target, string method)
	{
		go.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		go.GetComponent<BoxCollider>();
	}
}
