using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// J8 (blacksmith) and J9 (workshops) on the Menu, driven by clicks on the home buttons and the panels, as the Player does.
	public class SmithJobTests : IClassFixture<MenuStart>
	{
		readonly MenuStart start;
		public SmithJobTests(MenuStart start) { this.start = start; }

		const string Picker = "MenuPanel/m_selBaseCard/Anchor -Left/CardListPos/CardList/CardFrame";
		const string Factory = "MenuPanel/MenuFactoryMain/";
		static MenuController C() { return MenuJobTests.Controller(); }
		static UserStatus Us() { return Singleton<UserStatus>.GetInstance(); }
		static CommonWindow Window() { return MonoSingleton<CommonWindow>.GetInstance(); }
		static void Click(string path) { UICamera.Click(GameObject.Find(path)); }

		// Runs frames until done, tapping the tutorial window away whenever it is up.
		static bool Until(Func<bool> done)
		{
			return PlayerStart.RunUntil(() =>
			{
				if (PlayerStart.Shown("MenuPanel/m_tutorial/TutorialWindow/Bg/BtnFrame") && !C().m_tutorial.m_anim.isPlaying) Click("MenuPanel/m_tutorial/TutorialWindow/Bg/BtnFrame");
				return done();
			});
		}

		// Taps path every half second until a common window is up.
		static bool TapUntilWindow(string path) { return Until(() => { if (Time.frameCount % 15 == 0) Click(path); return Window().GetActive(); }); }

		static string FactoryStep() { return typeof(MenuFactoryMain).GetField("m_step", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(C().m_factoryMain).ToString(); }

		// Gives the account a card of the master data (the server stand-in's own AddCard); the client reads its card list anew.
		long AddCard(int std)
		{
			lock (start.server.Endpoints) return (long)((System.Text.Json.Nodes.JsonObject)typeof(Endpoints).GetMethod("AddCard", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(start.server.Endpoints, new object[] { start.Account(), std }))["id"];
		}

		// J8: train from the home's blacksmith menu: the base card alone is refused (no decide button, the material picker's
		// confirm stays down until a card is picked); two same-attribute materials give the exp the picker announced
		// ((60 per rarity star + 0 for level 1) x 1.5 each = 180: level 1 -> 2 with 80 left), cost the grow table's price per
		// material, and are used up. One material is the starting spare blade, which a new user trains with at the tutorial's
		// blacksmith step, the other a plain Bronze Sword.
		[Fact]
		public void J08_TrainWithMaterialsLevelsTheCardAndRefusesNone()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			// One material is the account's spare starting blade, the one card a new player does not wear (the tutorial's training).
			long mat1 = start.Account().Cards.First(c => (int)c.Value["std_id"] == 300101).Key, baseId = AddCard(300101), mat2 = AddCard(300001);
			Us().cardStock = null;
			int money = start.Account().Money;
			Click("MenuPanel/m_homeMain/Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.TRAIN + "/Open/Btn");
			EngineHost.RunFrames(20);
			Click("MenuPanel/m_homeMain/SubMenuBsBase/BtnTrain");
			Assert.True(Until(() => C().Step == MenuController.STEP.SEL_INIT_CARD && PlayerStart.Shown("MenuPanel/m_selBaseCard") && Us().cardStock != null), "no card picker: " + C().Step);
			EngineHost.RunFrames(30);
			Func<long, string> frame = id => Picker + Us().cardStock.FindIndex(c => c.id == id);
			Click(frame(baseId));
			Assert.True(Until(() => C().Step == MenuController.STEP.SEL_TRAIN && PlayerStart.Shown("MenuPanel/m_trainSel/MenuMatListFrameS/MatList")), "no train screen: " + C().Step);
			EngineHost.RunFrames(30);
			Assert.False(PlayerStart.Shown("MenuPanel/m_trainSel/MenuBtnDecide"));
			Click("MenuPanel/m_trainSel/MenuMatListFrameS/MatList/MatFrame1/MatIconS");
			Assert.True(Until(() => C().Step == MenuController.STEP.SEL_MATS && PlayerStart.Shown("MenuPanel/m_selBaseCard")), "no material picker: " + C().Step);
			EngineHost.RunFrames(30);
			Assert.Equal(-370f, GameObject.Find("MenuPanel/m_selBaseCard/ConfirmBtn").transform.localPosition.y);
			Click(frame(mat1));
			Click(frame(mat2));
			EngineHost.RunFrames(10);
			Assert.Equal("180", GameObject.Find("MenuPanel/m_selBaseCard/ExpGained/Val").GetComponent<UILabel>().text);
			Click("MenuPanel/m_selBaseCard/ConfirmBtn");
			Assert.True(Until(() => C().Step == MenuController.STEP.SEL_TRAIN && PlayerStart.Shown("MenuPanel/m_trainSel/MenuBtnDecide")), "no decide: " + C().Step);
			Click("MenuPanel/m_trainSel/MenuBtnDecide");
			Assert.True(Until(() => PlayerStart.Shown("MenuPanel/m_trainMain/m_goTapScreen")), "no result: " + C().Step);
			Click("MenuPanel/m_trainMain/m_goTapScreen");
			Assert.True(Until(() => C().Step == MenuController.STEP.SEL_TRAIN && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()), "not back: " + C().Step);
			System.Text.Json.Nodes.JsonObject card = start.Account().Cards[baseId];
			Assert.Equal(2, (int)card["level"]);
			Assert.Equal(80, (int)card["exp"]);
			Assert.False(start.Account().Cards.ContainsKey(mat1) || start.Account().Cards.ContainsKey(mat2));
			Assert.Equal(money - 2 * 10, start.Account().Money);
			Assert.Equal(start.Account().Money, Us().playerState.money);
			Assert.Equal(2, Us().cardStock.First(c => c.id == baseId).level);
			Assert.DoesNotContain(Us().cardStock, c => c.id == mat1);
			// The train screen's home button leaves the blacksmith.
			EngineHost.RunFrames(30);
			Click("MenuPanel/m_trainSel/HomeBtn");
			Assert.True(Until(() => C().Step == MenuController.STEP.HOME_MAIN), "not home: " + C().Step);
		}

		// J8: evolve from the blacksmith menu (the evolve screen's return button goes back to the card picker): the screen shows the
		// worn sword's recipe (money, two Copper Ore), which raises its stage and sets the next stage's stats, which the battle's
		// parameters then hold. Evolving again without the ore is refused by the evolve screen itself, as the craft screen does:
		// its "not enough materials" window, no order sent, and the screen stays until its home button.
		[Fact]
		public void J08_EvolveUsesTheRecipeAndRaisesTheStage()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			long id = start.Account().Cards.Where(c => (int)c.Value["type"] == 0).Min(c => c.Key);
			lock (start.server.Endpoints) start.Account().Items[100001] = 2;
			Us().cardStock = null; Us().itemStock = null;
			int money = start.Account().Money;
			Click("MenuPanel/m_homeMain/Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.TRAIN + "/Open/Btn");
			EngineHost.RunFrames(20);
			Click("MenuPanel/m_homeMain/SubMenuBsBase/BtnEvo");
			Assert.True(Until(() => C().Step == MenuController.STEP.SEL_INIT_CARD && C().Mode == MenuController.MODE.EVOLUTION && PlayerStart.Shown("MenuPanel/m_selBaseCard") && Us().cardStock != null), "no card picker: " + C().Step);
			EngineHost.RunFrames(30);
			// the card picked, the evolve screen's return button goes back to the picker; the card is picked again
			for (int pick = 0; pick < 2; pick++)
			{
				if (pick > 0)
				{
					// the return button takes no tap while a request runs (the home strip's call poll, for one)
					Assert.True(Until(() => !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()), "requesting");
					Click("MenuPanel/MenuBg/BtnReturnFrame/ReturnBtn");
					Assert.True(Until(() => C().Step == MenuController.STEP.SEL_CARD && PlayerStart.Shown("MenuPanel/m_selBaseCard")), "not returned: " + C().Step);
					EngineHost.RunFrames(30);
				}
				Click(Picker + Us().cardStock.FindIndex(c => c.id == id));
				Assert.True(Until(() => C().Step == MenuController.STEP.SEL_EVO && PlayerStart.Shown("MenuPanel/m_evoSel/MenuBtnDecide")), "no evolve screen: " + C().Step);
				EngineHost.RunFrames(30);
			}
			// The screen shows the card, its stage, the recipe's cost and its material as held / needed.
			Func<string, string> label = p => GameObject.Find("MenuPanel/m_evoSel/EvoInfo/" + p).GetComponent<UILabel>().text;
			Assert.Equal(new[] { "Bronze Sword", "0/2", "100", "Copper Ore 2/2" }, new[] { label("Name"), label("Evo"), label("Price"), label("Mats") });
			// the decide button takes no tap while a request runs (the home strip's call poll, for one)
			Assert.True(Until(() => !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()), "requesting");
			Click("MenuPanel/m_evoSel/MenuBtnDecide");
			Assert.True(Until(() => C().Step == MenuController.STEP.EVOLUTION_ANIME && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()), "no result: " + C().Step);
			EngineHost.RunFrames(10);
			Click("MenuPanel/m_evoMain/TapScreen");
			Assert.True(Until(() => C().Step == MenuController.STEP.SEL_EVO), "not back: " + C().Step);
			System.Text.Json.Nodes.JsonObject card = start.Account().Cards[id];
			Assert.Equal(1, (int)card["evo"]);
			Assert.Equal(30, (int)card["phisical_attack"]);
			Assert.Equal(0, start.Account().Items[100001]);
			Assert.Equal(money - 100, start.Account().Money);
			CardData cd = Us().cardStock.First(c => c.id == id);
			Assert.Equal(1, cd.evo);
			Assert.Equal(30, cd.phisicalAttack);
			Assert.Equal(start.Account().Money, Us().playerState.money);
			// the battle's parameters (as ActionMain asks for them) hold the worn sword's new attack
			UserEquipListResponse equip = null;
			ServerComm.Request<UserEquipListResponse>(UserEquipListRequest.Create(new[] { start.Account().UserId }, new[] { 0 }, new[] { 0 }), r => equip = r);
			Assert.True(Until(() => equip != null), "no battle parameters");
			Assert.Equal(30f, equip.equip_param[0].atk);
			EngineHost.RunFrames(30);
			Assert.True(Until(() => !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()), "requesting");
			Click("MenuPanel/m_evoSel/MenuBtnDecide");
			Assert.True(Until(() => Window().GetActive()), "no refusal: " + C().Step);
			Assert.Equal("You do not have enough materials.", GameObject.Find("MenuCommonWindow/BodyStr").GetComponent<UILabel>().text);
			Assert.False(MonoSingleton<RequestManager>.GetInstance().GetIsOrderRequesting());
			Window().OnClickBtn1();
			EngineHost.RunFrames(30);
			Assert.Equal(MenuController.STEP.SEL_EVO, C().Step);
			Click("MenuPanel/m_evoSel/HomeBtn");
			Assert.True(Until(() => C().Step == MenuController.STEP.HOME_MAIN), "not home: " + C().Step);
			Assert.Equal(1, (int)start.Account().Cards[id]["evo"]);
		}

		// J8: add-on from the blacksmith menu: target card (the starting sword), then the material slot; a material with no add-on
		// is refused with its reason, one with an add-on is taken; a slot on each card and decide move the add-on for its switch
		// price and use the material up; the return button then goes back to the card picker.
		[Fact]
		public void J08_AddonMovesTheMaterialsAddonToTheCard()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			long baseId = start.Account().Cards.Where(c => (int)c.Value["type"] == 0).Min(c => c.Key), plain = AddCard(300101), matId = AddCard(300102);
			// As MenuController.UpdateCardListBroadcasting(true) does when cards come in: the stock is read anew and the picker rebuilt.
			Us().cardStock = null; C().m_selBaseCard.InitAndResetSelection();
			int money = start.Account().Money;
			Click("MenuPanel/m_homeMain/Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.TRAIN + "/Open/Btn");
			EngineHost.RunFrames(20);
			Click("MenuPanel/m_homeMain/SubMenuBsBase/BtnAddon");
			Assert.True(Until(() => C().Step == MenuController.STEP.SEL_INIT_CARD && C().Mode == MenuController.MODE.ADDON && PlayerStart.Shown("MenuPanel/m_selBaseCard") && Us().cardStock != null), "no card picker: " + C().Step);
			EngineHost.RunFrames(30);
			Func<long, string> frame = id => Picker + Us().cardStock.FindIndex(c => c.id == id);
			Click(frame(baseId));
			Assert.True(Until(() => C().Step == MenuController.STEP.SEL_ADDON && PlayerStart.Shown("MenuPanel/m_addonSel")), "no add-on screen: " + C().Step);
			Assert.False(PlayerStart.Shown("MenuPanel/m_addonSel/MenuBtnDecide"));
			EngineHost.RunFrames(30);
			Click("MenuPanel/m_addonSel/MatCard");
			Assert.True(Until(() => C().Step == MenuController.STEP.SEL_MATS && PlayerStart.Shown("MenuPanel/m_selBaseCard")), "no material picker: " + C().Step);
			EngineHost.RunFrames(30);
			Click(frame(plain));
			Assert.True(Until(() => Window().GetActive()), "no refusal");
			Assert.Equal("This card has no add-on to move.", Window().GetBodyStr());
			Window().OnClickBtn1();
			EngineHost.RunFrames(30);
			Assert.False(EngineHost.QuitRequested);
			Assert.Equal(MenuController.STEP.SEL_MATS, C().Step);
			Click(frame(matId));
			Assert.True(Until(() => C().Step == MenuController.STEP.SEL_ADDON && PlayerStart.Shown("MenuPanel/m_addonSel/MenuBtnDecide")), "no decide: " + C().Step);
			EngineHost.RunFrames(30);
			Click("MenuPanel/m_addonSel/MenuBtnDecide");
			Assert.True(Until(() => C().Step == MenuController.STEP.ADDON_ANIME && PlayerStart.Shown("MenuPanel/m_addonMain")), "no add-on main: " + C().Step);
			Click("MenuPanel/m_addonMain/m_matFrame/Addon0/m_baseBtn");
			Click("MenuPanel/m_addonMain/m_baseFrame/Addon0/m_baseBtn");
			// decide is ignored while another request is out, so it is tapped again until the screen closes
			Assert.True(Until(() =>
			{
				if (Time.frameCount % 15 == 0 && PlayerStart.Shown("MenuPanel/m_addonMain")) Click("MenuPanel/m_addonMain/BtnDecide");
				return C().Step == MenuController.STEP.SEL_ADDON && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting();
			}), "not back: " + C().Step);
			Assert.Equal(1, (int)start.Account().Cards[baseId]["addons"][0]);
			Assert.False(start.Account().Cards.ContainsKey(matId));
			Assert.Equal(money - 30, start.Account().Money);
			Assert.Equal(CardData.ADDON.PhysicAtk, Us().cardStock.First(c => c.id == baseId).addon[0].type);
			Assert.DoesNotContain(Us().cardStock, c => c.id == matId);
			Assert.Equal(start.Account().Money, Us().playerState.money);
			// the return button leaves the add-on screen for the card picker
			EngineHost.RunFrames(30);
			Click("MenuPanel/MenuBg/BtnReturnFrame/ReturnBtn");
			Assert.True(Until(() => C().Step == MenuController.STEP.SEL_CARD), "not returned: " + C().Step);
		}

		// J9: the pharmacy from home: a potion is started from its materials and money, cancelled, started again, finished at
		// once with the fairy (for stones) and received into the inventory, on the server and in the client.
		[Fact]
		public void J09_PharmacyCraftCancelThenFinishAndReceive()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			lock (start.server.Endpoints) start.Account().Items[100002] = 5;
			Us().itemStock = null;
			Account acc = start.Account();
			int potions = acc.Items[200002], money = acc.Money, cp = acc.Cp;
			Click("MenuPanel/m_homeMain/Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.DRUG + "/Open/Btn");
			Func<bool> start1 = () =>
			{
				if (!Until(() => FactoryStep() == "ITEM_SEL" && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())) return false;
				EngineHost.RunFrames(30);
				Click(Factory + "m_itemList/ItemList/m_itemPrefab(Clone)");
				if (!Until(() => FactoryStep() == "ITEM_DETAIL")) return false;
				EngineHost.RunFrames(30);
				Assert.True(Until(() => Program.Screen().Contains("MenuMatTarget0")), "the recipe's material not shown");
				Click(Factory + "m_detail/MenuItemProducingFrame/ConfirmBtn");
				return Until(() => FactoryStep() == "ITEM_PRODUCTION");
			};
			Assert.True(Until(() => C().Step == MenuController.STEP.FACTORY) && start1(), "not started: " + C().Step + " " + FactoryStep());
			Assert.Equal(200002, (int)acc.Craft[0]["std_id"]);
			Assert.Equal(4, acc.Items[100002]);
			Assert.Equal(money - 5, acc.Money);
			// While it is being made, the production button reads and asks to cancel.
			Assert.Equal("Cancel", GameObject.Find(Factory + "m_create/m_btnDecide/BtnTitle").GetComponent<UILabel>().text);
			Assert.True(TapUntilWindow(Factory + "m_create/m_btnDecide"), "no cancel question");
			Window().OnClickBtn1();
			Assert.True(Until(() => FactoryStep() == "ITEM_SEL"), "not cancelled: " + FactoryStep());
			Assert.Equal(0, (int)acc.Craft[0]["create_num"]);
			Assert.True(start1(), "not started again: " + FactoryStep());
			// The fairy button offers to finish now for stones (no fairy item held); then the button receives it.
			Assert.True(TapUntilWindow(Factory + "m_btnFairy"), "no fairy question");
			Window().OnClickBtn1();
			Assert.True(Until(() => acc.Cp < cp && FactoryStep() == "ITEM_PRODUCTION"), "not finished: " + FactoryStep());
			Assert.True(TapUntilWindow(Factory + "m_create/m_btnDecide"), "no receive");
			Window().OnClickBtn1();
			Assert.True(Until(() => FactoryStep() == "ITEM_SEL"), "not received: " + FactoryStep());
			Assert.Equal(potions + 1, acc.Items[200002]);
			Assert.Equal(cp - 2, acc.Cp);
			Assert.Equal(3, acc.Items[100002]);
			Assert.Equal(potions + 1, Us().ItemNum(200002));
			Assert.Equal(0, (int)acc.Craft[0]["create_num"]);
		}

		// J9 rule: a recipe whose materials are short is refused by the detail page (an error window, no order sent); the page
		// counts the workshop's product (a magic stone, an item) among the items held.
		[Fact]
		public void J09_MagicWithShortMaterialsIsRefused()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			lock (start.server.Endpoints) { start.Account().Items.Remove(100001); start.Account().Items[201001] = 2; }
			Us().itemStock = null;
			int money = start.Account().Money;
			List<string> windows = StartJob.WatchWindows();
			Click("MenuPanel/m_homeMain/Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.MAGIC + "/Open/Btn");
			Assert.True(Until(() => C().Step == MenuController.STEP.FACTORY && FactoryStep() == "ITEM_SEL" && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()), "no magic list: " + C().Step);
			EngineHost.RunFrames(30);
			Click(Factory + "m_itemList/ItemList/m_itemPrefab(Clone)");
			Assert.True(Until(() => FactoryStep() == "ITEM_DETAIL"));
			EngineHost.RunFrames(30);
			Assert.Equal("2", GameObject.Find(Factory + "m_detail/MenuItemProducingFrame/ItemHolding/Value").GetComponent<UILabel>().text);
			Click(Factory + "m_detail/MenuItemProducingFrame/ConfirmBtn");
			Assert.True(Until(() => Window().GetActive()), "no refusal");
			Assert.Equal("CmnErrShortMat", windows.Last());
			EngineHost.RunFrames(30);
			Assert.Equal("ITEM_DETAIL", FactoryStep());
			Assert.False(start.Account().Craft.ContainsKey(1) && (int)(start.Account().Craft[1]["create_num"] ?? 0) > 0);
			Assert.Equal(money, start.Account().Money);
			Window().OnClickBtn1();
		}
	}
}
