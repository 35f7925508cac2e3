using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// J12-J14 from the home screen (MenuStart): the Gacha scene, the exchange shops and the CP purchase page.
	public class ShopJobTests : IClassFixture<MenuStart>
	{
		const string Gacha = "UI Root (2D)/Camera/MenuPanel/MenuGachaMain/";
		readonly MenuStart start;
		public ShopJobTests(MenuStart start) { this.start = start; }

		static MenuGachaMain GachaMain() { return UnityEngine.Object.FindObjectOfType<MenuGachaMain>(); }

		// Opens the Gacha scene from home and waits for its banner list.
		static bool OpenGacha()
		{
			if (Application.loadedLevelName != "Gacha")
			{
				if (!MenuJobTests.AtHome() || !HomeReady()) return false;
				MenuJobTests.Controller().m_homeMain.SetSelGacha(0);
			}
			return PlayerStart.RunUntil(() => Application.loadedLevelName == "Gacha" && GachaMain() != null && GachaMain().step == MenuGachaMain.Step.BannerList
				&& GachaMain().machineState == MonoBhvEx.MachineState.Activated && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting());
		}

		// The home takes a choice once its opening is over; a tutorial window shown first is tapped away.
		internal static bool HomeReady()
		{
			MenuHomeMain home = MenuJobTests.Controller().m_homeMain;
			System.Reflection.FieldInfo ready = typeof(MenuHomeMain).GetField("m_isReadyHome", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			return PlayerStart.RunUntil(() =>
			{
				if (home.m_tutorial.isOpen) UICamera.Click(home.m_tutorial.transform.Find("TutorialWindow/Bg/BtnFrame").gameObject);
				return (bool)ready.GetValue(home);
			});
		}

		// Taps a tab. Its switch holds the screen's buttons off for half a second (MenuGachaMain.TabClickedCb), so the next tap waits
		// until the tab takes taps again, as a player's tap on the draw button before then reaches nothing.
		static void Tab(int i)
		{
			GameObject tab = GameObject.Find(Gacha + "GachaTop_New/CmnBase/TabList").transform.GetChild(i + 1).gameObject;
			UICamera.Click(tab); EngineHost.RunFrames(3);
			Assert.True(PlayerStart.RunUntil(() => tab.collider.enabled), "tabs still off");
		}

		// Taps the shown banner's draw button, confirms, and waits until the result window is up; taps it away.
		static void Draw()
		{
			UICamera.Click(GachaMain().transform.Find("GachaTop_New/BannerWrapper").GetComponentsInChildren<Transform>().First(t => t.name == "SubmitBtn" && t.gameObject.activeInHierarchy).gameObject);
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			Assert.True(PlayerStart.RunUntil(() => w.GetActive()), "no confirmation");
			Assert.True(w.is2BtnMode, "no No button");
			w.OnClickBtn1();
			Assert.True(PlayerStart.RunUntil(() => GachaMain().step == MenuGachaMain.Step.GachaAnim), "no result: " + GachaMain().step);
			// the show is skipped and its result window closed, as a player taps through it
			const string Result = "UI Root (2D)/Camera/MenuPanel/GachaResult/";
			Assert.True(PlayerStart.RunUntil(() =>
			{
				foreach (string b in new[] { Result + "SkipButton", Result + "04_ResultWindow/WindowBg/NextButton" })
					if (PlayerStart.Shown(b)) { UICamera.Click(GameObject.Find(b)); EngineHost.RunFrames(5); }
				return GachaMain().step == MenuGachaMain.Step.BannerList;
			}), "not back: " + GachaMain().step);
		}

		// J12: the line-up lists the banner's cards; a single and a ten-card draw each pay the banner's price and bring
		// their cards into the card list.
		[Fact]
		public void J12_GachaLineUpSingleAndMultiDraw()
		{
			Assert.True(OpenGacha(), "no banner list: " + Application.loadedLevelName + " " + (GachaMain() == null ? "" : GachaMain().step.ToString()));
			Account acc = start.Account();
			UserStatus us = Singleton<UserStatus>.GetInstance();
			acc.GachaPoint = us.playerState.gachaPoint = 100;   // the shop test may have spent some
			UICamera.Click(GameObject.Find(Gacha + "GachaTop_New/gachalineup"));
			Assert.True(PlayerStart.RunUntil(() => GachaMain().step == MenuGachaMain.Step.GachaLineUp));
			Assert.Equal(new[] { 300001, 320001, 370002, 360001 }, us.gachaLineUps.Select(c => c.stdId).ToArray());
			// the connection guard, up while the line-up was asked for, is down over the line-up
			Assert.False(GachaMain().m_goConnectGuard.activeSelf, "connection guard still up");
			// its sort bar opens the list's sort window, whose close button shuts it (the list is sorted and filtered again)
			const string Sort = Gacha + "MenuSelBaseCard/MenuSortCondition";
			EngineHost.RunFrames(10);
			UICamera.Click(GameObject.Find(Gacha + "MenuSelBaseCard/CardSortFrame"));
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown(Sort + "/m_trEquipRoot")), "no sort window");
			UICamera.Click(GameObject.Find(Sort + "/m_trEquipRoot/CloseBtn"));
			Assert.True(PlayerStart.RunUntil(() => !PlayerStart.Shown(Sort)), "sort window not closed");
			GachaMain().CloseLineUp();
			int cards = acc.Cards.Count, points = acc.GachaPoint;
			Draw();
			Assert.Equal(cards + 1, acc.Cards.Count);
			Assert.Equal(points - 10, acc.GachaPoint);
			Tab(1);
			Draw();
			Assert.Equal(cards + 11, acc.Cards.Count);
			Assert.Equal(points - 100, acc.GachaPoint);
			Assert.Equal(acc.Cards.Count, us.cardStock.Count);
		}

		// J12/J14: a banner dearer than the player's stones is refused with the shortfall window (no draw is sent), whose OK
		// opens the CP page with the server's pack; its buy button first asks for the age (the purchase plug-in's check before
		// a purchase: the date input, its year wheel turned 7 years on from its default of 20 years ago and its month wheel one
		// on, whose OK stores that date and tells its success). The dearest pack is over a 13-year-old's monthly limit: the
		// plug-in refuses it and the page says why. The first pack, within it, then brings no stones (the purchase is not completed).
		[Fact]
		public void J14_TooFewStonesOfferTheCpPageWhosePurchaseGrantsNothing()
		{
			Assert.True(OpenGacha(), "no banner list");
			Account acc = start.Account();
			acc.Cp = 3; Singleton<UserStatus>.GetInstance().playerState.cp = 3;
			int cards = acc.Cards.Count;
			List<string> windows = StartJob.WatchWindows();
			Tab(2);
			UICamera.Click(GachaMain().transform.Find("GachaTop_New/BannerWrapper").GetComponentsInChildren<Transform>().First(t => t.name == "SubmitBtn" && t.gameObject.activeInHierarchy).gameObject);
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			Assert.True(PlayerStart.RunUntil(() => w.GetActive()));
			Assert.Equal("GachaErrShortCp", windows.Last());
			w.OnClickBtn1();
			const string Page = "UI Root (2D)/Camera/SystemPanel/CpPurchase";
			EventListener buy = null;
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown(Page) && (buy = GameObject.Find(Page).GetComponentsInChildren<EventListener>().FirstOrDefault(l => l.name == "BuyBtn")) != null
				&& !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()), "no CP page with a pack");
			Assert.Equal("3", GameObject.Find(Page + "/CurrCp/Lbl").GetComponent<UILabel>().text);
			buy.SendMessage("OnClick");
			GameObject ok = GameObject.Find(Page).GetComponent<CpPurchaseMain>().m_menuUserInfo.m_trAgeVerification.Find("UpdateView/OkBtn").gameObject;
			Assert.True(PlayerStart.RunUntil(() => ok.activeInHierarchy && Program.Screen().Contains("OkBtn")), "no date input");
			MenuJobTests.Drag(ok.transform.parent.Find("m_trYearBgObj/UserInfoYearNum(Clone)").gameObject, -7 * 60f);
			MenuJobTests.Drag(ok.transform.parent.Find("m_trMonthBg/UserInfoMonthNum(Clone)").gameObject, 60f);
			UICamera.Click(ok);
			Assert.True(PlayerStart.RunUntil(() => w.GetActive()));
			Assert.Equal("UserInfoAgeUpdateSuccess", windows.Last());
			Assert.Equal(new[] { DateTime.Now.Year - 13, 2 }, (int[])typeof(Purchase).GetMethod("Birth", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null));
			w.OnClickBtn1();
			EngineHost.RunFrames(15);
			GameObject.Find(Page).GetComponentsInChildren<EventListener>().Last(l => l.name == "BuyBtn").SendMessage("OnClick");
			Assert.True(PlayerStart.RunUntil(() => w.GetActive()), "no refusal of the dearest pack");
			Assert.Equal("CpPurchasePurchaseFailed", windows.Last());
			Assert.Equal("This purchase is over the monthly limit for your age.", w.GetBodyStr());
			w.OnClickBtn1();
			EngineHost.RunFrames(15);
			buy.SendMessage("OnClick");
			Assert.True(PlayerStart.RunUntil(() => w.GetActive() && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()), "no answer to the purchase");
			Assert.Equal(cards, acc.Cards.Count);
			Assert.Equal(3, acc.Cp);
			Assert.Equal(3, Singleton<UserStatus>.GetInstance().playerState.cp);
			w.OnClickBtn1();
			UICamera.Click(GameObject.Find(Page + "/BtnReturnFrame"));
			Assert.True(PlayerStart.RunUntil(() => !PlayerStart.Shown(Page)), "CP page not closed");
		}

		static MenuShop Shop() { return MenuJobTests.Controller().m_menuShop; }

		// Taps the good titled so in the open shop and buys it; the confirmation (or the shortfall window, whose body is
		// given) is tapped away.
		static void Buy(string title, string shortfall = null)
		{
			Assert.True(PlayerStart.RunUntil(() => Shop().m_list.isVisible && Shop().m_list.machineState == MonoBhvEx.MachineState.Activated), "no list: " + MenuJobTests.Controller().Mode + " " + Shop().m_list.machineState);
			MenuShopCursor row = Shop().m_list.m_trRoot.GetComponentsInChildren<MenuShopCursor>().First(c => c.m_labelTitle.text == title);
			UICamera.Click(row.gameObject);
			Assert.True(PlayerStart.RunUntil(() => Shop().m_info.machineState == MonoBhvEx.MachineState.Activated), "no info");
			Assert.True(PlayerStart.RunUntil(() => Program.Screen().Contains("MenuShopConfIcon(Clone)")), "no icon of the goods");
			Assert.StartsWith("Get " + title + " for ", Shop().m_info.m_info.text);
			UICamera.Click(GameObject.Find("MenuPanel/m_menuShop/m_info/MenuShopInfoFrame/BtnOk"));
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			Assert.True(PlayerStart.RunUntil(() => w.GetActive()), "no confirmation");
			if (shortfall != null) Assert.Equal(shortfall, w.GetBodyStr());
			w.OnClickBtn1();
			EngineHost.RunFrames(10);
			Assert.False(EngineHost.QuitRequested);
		}

		// The home's shop button and an entry of its sub menu (the shop types' names, the event entries by the player's flags).
		static void OpenShop(string entry)
		{
			UICamera.Click(GameObject.Find("MenuPanel/m_homeMain/RightAnchor/FunctionBtnBase/BtnShop"));
			EngineHost.RunFrames(10);
			Assert.Equal(new[] { "Shop", "Exchange", "Event exchange", "Event reward" }, GameObject.Find("MenuPanel/m_homeMain/SubMenuExchangeBase").GetComponentsInChildren<UILabel>().Where(l => l.name == "Lbl1").Select(l => l.text));
			UICamera.Click(GameObject.Find("MenuPanel/m_homeMain/SubMenuExchangeBase/" + entry));
		}

		// J13: the item shop sells for flora and for CP, the exchange for gacha points as often as the good allows (then it
		// leaves the list); each buy pays its price and brings the goods, a card (the add-on blade) into the card list. The
		// exchange shows its own title and currency; a good dearer than the points left is refused with the good's own message.
		[Fact]
		public void J13_ShopsSellForEachCurrencyWithinTheirCounts()
		{
			if (Application.loadedLevelName == "Gacha") UnityEngine.Object.FindObjectOfType<GachaController>().SetReturn();   // back home, as the back button does
			Assert.True(MenuJobTests.AtHome() && HomeReady(), "not home");
			Account acc = start.Account();
			acc.GachaPoint = Singleton<UserStatus>.GetInstance().playerState.gachaPoint = 100;   // the gacha test may have spent them
			int money = acc.Money, cp = acc.Cp, points = acc.GachaPoint, potions = acc.Items[200002];
			OpenShop("BtnShop");
			Buy("Potion x3");
			Buy("Hi-Potion");
			Assert.Equal(money - 25, acc.Money);
			Assert.Equal(cp - 5, acc.Cp);
			Assert.Equal(potions + 3, acc.Items[200002]);
			Assert.Equal(money - 25, Singleton<UserStatus>.GetInstance().playerState.money);
			Assert.True(MenuJobTests.AtHome() && HomeReady(), "not home again");
			OpenShop("BtnEx0");
			Buy("Iron Ore x5");
			Buy("Iron Ore x5");
			Buy("Jeweled Blade");
			Buy("Jeweled Blade");
			Buy("Jeweled Blade", "You need 30 Gacha Points for this but have 0.");
			UICamera.Click(GameObject.Find("MenuPanel/m_menuShop/m_info/MenuShopInfoFrame/BtnNg"));   // the good's info stays until closed
			Assert.Equal(points - 100, acc.GachaPoint);
			Assert.True(PlayerStart.RunUntil(() => Shop().m_list.isVisible));
			Assert.DoesNotContain(Shop().m_list.m_trRoot.GetComponentsInChildren<MenuShopCursor>(), c => c.m_labelTitle.text == "Iron Ore x5");
			Assert.Equal("Exchange", Shop().m_title.text);
			Assert.True(PlayerStart.RunUntil(() => Shop().m_remainStock.text == acc.GachaPoint.ToString()), "stock shown: " + Shop().m_remainStock.text);
			Assert.Contains(acc.Cards.Values, c => (int)c["std_id"] == 300102);
			Assert.Contains(Singleton<UserStatus>.GetInstance().cardStock, c => c.stdId == 300102);
		}

		// J14 from home: the home's CP button opens the page with the server's pack and the player's stones; its back button
		// closes it and returns to home.
		[Fact]
		public void J14_HomeCpButtonOpensThePageAndBackCloses()
		{
			if (Application.loadedLevelName == "Gacha") UnityEngine.Object.FindObjectOfType<GachaController>().SetReturn();
			Assert.True(MenuJobTests.AtHome() && HomeReady(), "not home");
			const string Page = "UI Root (2D)/Camera/SystemPanel/CpPurchase";
			UICamera.Click(GameObject.Find("MenuPanel/m_homeMain/RightAnchor/FunctionBtnBase/BtnMenu"));
			UICamera.Click(GameObject.Find("MenuPanel/m_homeMain/SubMenuListBase/Btn3_cp"));
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown(Page) && GameObject.Find(Page).GetComponentsInChildren<EventListener>().Any(l => l.name == "BuyBtn")
				&& !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()), "no CP page with a pack");
			Assert.Equal(start.Account().Cp.ToString(), GameObject.Find(Page + "/CurrCp/Lbl").GetComponent<UILabel>().text);
			UICamera.Click(GameObject.Find(Page + "/BtnReturnFrame"));
			Assert.True(PlayerStart.RunUntil(() => !PlayerStart.Shown(Page)), "CP page not closed");
			Assert.Equal(MenuController.STEP.HOME_MAIN, MenuJobTests.Controller().Step);
		}
	}
}