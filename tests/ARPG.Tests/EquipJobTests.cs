using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// J10 (equipment) and J11 (warehouse) from the home screen's house button, on the Menu of MenuStart.
	public class EquipJobTests : IClassFixture<MenuStart>
	{
		readonly MenuStart start;
		public EquipJobTests(MenuStart start) { this.start = start; }

		const string Back = "MenuPanel/MenuBg/BtnReturnFrame/ReturnBtn";
		static void Click(string path) { GameObject go = GameObject.Find(path); Assert.True(go != null, "no " + path); UICamera.Click(go); EngineHost.RunFrame(); }
		static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o); }
		static bool Idle() { return !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting(); }
		// Runs until done, answering each common window that opens with its OK (as the player taps through them).
		static bool Answering(Func<bool> done)
		{
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			return PlayerStart.RunUntil(() => { if (w.GetActive() && Time.frameCount % 10 == 0) w.OnClickBtn1(); return done(); });
		}

		// A new card of master std_id in the account's box (as a draw or a present would give it; the client then reads its box anew).
		long GiveCard(int std)
		{
			long id;
			lock (start.server.Endpoints) id = (long)((JsonObject)typeof(Endpoints).GetMethod("AddCard", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(start.server.Endpoints, new object[] { start.Account(), std }))["id"];
			Reload();
			return id;
		}

		static void Reload()
		{
			Assert.True(PlayerStart.RunUntil(Idle));
			MonoSingleton<RequestManager>.GetInstance().RequestCardStock(true);
			Assert.True(PlayerStart.RunUntil(() => Idle() && Singleton<UserStatus>.GetInstance().cardStock != null));
		}

		// Home -> house button -> one of its sub menu buttons; runs until the controller shows that step, idle.
		internal static void OpenHouse(string button, MenuController.STEP step, System.Action atHome = null)
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			if (atHome != null) atHome();
			Click("MenuPanel/m_homeMain/Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.EQUIP + "/Open/Btn");
			EngineHost.RunFrames(15);
			Click("MenuPanel/m_homeMain/SubMenuHouseBase/" + button);
			Assert.True(PlayerStart.RunUntil(() => MenuJobTests.Controller().Step == step && Idle()), "not at " + step + ": " + MenuJobTests.Controller().Step);
			EngineHost.RunFrames(30);
		}

		List<long> SheetCards(int index) { lock (start.server.Endpoints) return start.Account().EquipSets[0]["sheet"][index]["eq"].AsArray().Select(x => (long)x).ToList(); }

		// J10: the weapon slot lists the weapons (the starting sword among them); its "remove" row takes the weapon off, and then
		// "back" keeps the screen (a weapon, an armour and a helmet are needed); a new sword picked and confirmed in the change
		// window fills the slot. The recommendation's window (the return button put away) closes on an element: wind's, with no
		// weapon, keeps the sword, water's wears the staff. Leaving the screen saves the set (DeckEdit): the server's sheet holds
		// the staff, not the old sword.
		[Fact]
		public void J10_EquipNewWeaponSavesTheSet()
		{
			long sword = 0, staff = 0, old = SheetCards(0).First();
			OpenHouse("BtnEquip", MenuController.STEP.EQUIP, () => { sword = GiveCard(300002); staff = GiveCard(320001); });
			MenuEquipMain equip = MenuJobTests.Controller().m_equipMain;
			Click("MenuPanel/m_equipMain/Slots/Weapon");
			EngineHost.RunFrames(30);
			// The back button stays up over the open picker and closes it.
			Click(Back);
			Assert.True(PlayerStart.RunUntil(() => !equip.m_selArms.gameObject.activeSelf), "picker still open");
			Click("MenuPanel/m_equipMain/Slots/Weapon");
			EngineHost.RunFrames(30);
			List<CardDetail> shown = Field<List<CardDetail>>(equip.m_selArms, "mFilteredDObjs");
			UICamera.Click(Field<CardObjHolder[]>(equip.m_selArms, "mVObjs")[shown.FindIndex(d => d.mId == CardObjHolder.RemoveEqedCardId)].mGo);
			Assert.True(PlayerStart.RunUntil(() => !equip.m_selArms.gameObject.activeSelf), "picker still open");
			Assert.DoesNotContain(old, Singleton<UserStatus>.GetInstance().equipCardIds);
			Click(Back);
			EngineHost.RunFrames(30);
			Assert.Equal(MenuController.STEP.EQUIP, MenuJobTests.Controller().Step);
			Click("MenuPanel/m_equipMain/Slots/Weapon");
			EngineHost.RunFrames(30);
			int row = shown.FindIndex(d => d.mCardData != null && d.mCardData.id == sword);
			Assert.True(row >= 0, "sword not listed: " + string.Join(",", shown.Select(d => d.mId)));
			Assert.Contains(shown, d => d.mCardData != null && d.mCardData.id == old);
			UICamera.Click(Field<CardObjHolder[]>(equip.m_selArms, "mVObjs")[row].mGo);
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown("MenuPanel/m_equipMain/m_equipChange/EquipChangeFrame/OkBtn")), "no change window");
			Click("MenuPanel/m_equipMain/m_equipChange/EquipChangeFrame/OkBtn");
			Assert.True(PlayerStart.RunUntil(() => !equip.m_selArms.gameObject.activeSelf), "picker still open");
			Assert.Equal(Singleton<UserStatus>.GetInstance().GetCard(sword).name, GameObject.Find("MenuPanel/m_equipMain/Slots/Weapon/Name").GetComponent<UILabel>().text);
			foreach (long pick in new[] { sword, staff })
			{
				Click("MenuPanel/m_equipMain/BtnRecommend");
				Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown("MenuPanel/m_equipMain/m_recommend/CloseBtn") && !PlayerStart.Shown(Back)), "no recommendation");
				Click("MenuPanel/m_equipMain/m_recommend/" + (pick == sword ? "WindBtn" : "WaterBtn"));
				Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown(Back) && !PlayerStart.Shown("MenuPanel/m_equipMain/m_recommend")), "recommendation not closed");
				Assert.Equal(Singleton<UserStatus>.GetInstance().GetCard(pick).name, GameObject.Find("MenuPanel/m_equipMain/Slots/Weapon/Name").GetComponent<UILabel>().text);
			}
			Click(Back);
			Assert.True(PlayerStart.RunUntil(() => MenuJobTests.Controller().Step == MenuController.STEP.HOME_MAIN && Idle()), "not back home: " + MenuJobTests.Controller().Step);
			Assert.Contains(staff, SheetCards(0));
			Assert.DoesNotContain(sword, SheetCards(0));
			Assert.DoesNotContain(old, SheetCards(0));
		}

		// J10 gender: a sword whose equip_limit (CardData.EQUIP_LIMIT) is 2, female only, is marked so in the male Tester's weapon
		// picker and refused there; one whose equip_limit is 1, male only, is not marked and opens the change window.
		[Fact]
		public void J10_WeaponPickerRefusesTheOtherGendersWeapon()
		{
			long given = 0;
			OpenHouse("BtnEquip", MenuController.STEP.EQUIP, () => given = GiveCard(300002));
			MenuEquipMain equip = MenuJobTests.Controller().m_equipMain;
			Func<IEnumerable<CardObjHolder>> rows = () => Field<CardObjHolder[]>(equip.m_selArms, "mVObjs").Where(v => v.mGo.activeInHierarchy && v.mEvntListener.mObj is CardDetail d && d.mCardData != null);
			Func<CardObjHolder, long> id = v => ((CardDetail)v.mEvntListener.mObj).mCardData.id;
			Click("MenuPanel/m_equipMain/Slots/Weapon");
			EngineHost.RunFrames(30);
			long[] picked = rows().Select(id).Where(c => !Singleton<UserStatus>.GetInstance().equipCardIds.Contains(c)).Take(2).ToArray();
			System.Action<int, int> limit = (male, female) => { lock (start.server.Endpoints) { start.Account().Cards[picked[0]]["equip_limit"] = male; start.Account().Cards[picked[1]]["equip_limit"] = female; } };
			// (the stock read anew, the menu has its lists built again, as after a draw)
			System.Action reload = () => { Reload(); equip.InitAndResetSelection(); };
			System.Action closePicker = () => { Click(Back); Assert.True(PlayerStart.RunUntil(() => !equip.m_selArms.gameObject.activeSelf), "picker still open"); };
			closePicker();
			limit(1, 2);
			reload();
			Click("MenuPanel/m_equipMain/Slots/Weapon");
			EngineHost.RunFrames(30);
			Func<long, CardObjHolder> row = c => rows().Single(v => id(v) == c);
			Assert.True(row(picked[1]).mIndicateFemaleOnly.activeSelf);
			Assert.False(row(picked[0]).mIndicateMaleOnly.activeSelf);
			UICamera.Click(row(picked[1]).mGo);
			EngineHost.RunFrames(30);
			Assert.False(PlayerStart.Shown("MenuPanel/m_equipMain/m_equipChange/EquipChangeFrame/OkBtn"), "female-only sword taken");
			UICamera.Click(row(picked[0]).mGo);
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown("MenuPanel/m_equipMain/m_equipChange/EquipChangeFrame/CancelBtn")), "male-only sword refused");
			Click("MenuPanel/m_equipMain/m_equipChange/EquipChangeFrame/CancelBtn");
			EngineHost.RunFrames(30);
			closePicker();
			limit(0, 0);
			// (the box as it was for the other tests, whose rows are found by their place in the list)
			lock (start.server.Endpoints) start.Account().Cards.Remove(given);
			reload();
			Click(Back);
			Assert.True(PlayerStart.RunUntil(() => MenuJobTests.Controller().Step == MenuController.STEP.HOME_MAIN && Idle()), "not back home: " + MenuJobTests.Controller().Step);
		}

		// J11: the warehouse lists the whole box (the starting gear too); two cards tapped, "sell" and the double confirmation
		// sell them (CardSell: gone from the box, their prices added); "expand" with its confirmation raises the box size by
		// sv_def's step.
		[Fact]
		public void J11_WarehouseSellsCardsAndExpands()
		{
			long a = 0, b = 0;
			OpenHouse("BtnWarehouse", MenuController.STEP.WAREHOUSE, () => { a = GiveCard(300002); b = GiveCard(370001); });
			EquipmentOverall overall = UnityEngine.Object.FindObjectOfType<EquipmentOverall>();
			object view = typeof(EquipmentOverall).GetField("mItemSelectView", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Account acc = start.Account();
			int money = acc.Money, size = acc.WareHouseSize;
			Assert.Equal(acc.Cards.Keys.OrderBy(x => x), Field<List<CardDetail>>(view, "mFilteredDObjs").Where(d => d.mCardData != null).Select(d => d.mCardData.id).OrderBy(x => x));
			// its sort bar opens the shared sort window; attack order picked there and the window closed, the list is sorted anew
			Func<List<long>> order = () => Field<List<CardDetail>>(view, "mFilteredDObjs").Where(d => d.mCardData != null).Select(d => d.mCardData.id).ToList();
			List<long> before = order();
			const string Sort = "MenuPanel/MenuSortCondition/m_trEquipRoot/";
			Click("MenuPanel/m_warehouseMain/m_EquipmentOverall/SelectItem/CardSortFrame");
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown(Sort + "CloseBtn")), "no sort window");
			Click(Sort + "SortMethod/AtkBtn");
			Click(Sort + "CloseBtn");
			Assert.True(PlayerStart.RunUntil(() => !PlayerStart.Shown("MenuPanel/MenuSortCondition")), "sort window not closed");
			Assert.NotEqual(before, order());
			foreach (long id in new[] { a, b })
			{
				int row = Field<List<CardDetail>>(view, "mFilteredDObjs").FindIndex(d => d.mCardData != null && d.mCardData.id == id);
				Assert.True(row >= 0, "card not listed: " + string.Join(",", Field<List<CardDetail>>(view, "mFilteredDObjs").Select(d => d.mCardData == null ? 0 : d.mCardData.stdId)) + " " + Field<List<CardDetail>>(view, "mDObjs").Count + " " + Singleton<UserStatus>.GetInstance().cardStock.Count + " " + overall.gameObject.activeInHierarchy);
				UICamera.Click(Field<CardObjHolder[]>(view, "mVObjs")[row].mGo);
				EngineHost.RunFrame();
			}
			UICamera.Click(overall.transform.Find("SelectItem/ConfirmBtn").gameObject);
			EngineHost.RunFrames(20);
			UICamera.Click(overall.transform.Find("DoubleConfirm/WindowWrapper/DoubleConfirmBtn").gameObject);
			Assert.True(PlayerStart.RunUntil(() => !acc.Cards.ContainsKey(a) && Idle()), "not sold");
			Assert.False(acc.Cards.ContainsKey(b));
			Assert.Equal(money + 80 + 70, acc.Money);
			Assert.Equal(acc.Money, Singleton<UserStatus>.GetInstance().playerState.money);
			Assert.True(Answering(() => !MonoSingleton<CommonWindow>.GetInstance().GetActive()), "the report stays up");
			EngineHost.RunFrames(30);
			UICamera.Click(overall.transform.Find("SelectItem/ExpandingBtn").gameObject);
			Assert.True(Answering(() => acc.WareHouseSize == size + 10 && Idle()), "not expanded");
			Assert.Equal(size + 10, Singleton<UserStatus>.GetInstance().playerState.wareHouseSize);
		}

		// J11: the item list (the house's "sell"); an item of the data (the potion) tapped opens the sell window (count 1 by its seek
		// bar), its OK and the common window's OK sell it (ItemSell): one fewer on the server and in the client's stock (its own count,
		// which takes only std ids in StdId's item range), its price added, the report showing the money; the back key leaves the list.
		[Fact]
		public void J11_ItemSellSellsTheChosenItem()
		{
			Account acc = start.Account();
			OpenHouse("BtnSell", MenuController.STEP.ITEM, () =>
			{
				lock (start.server.Endpoints) acc.Items[200002] = 5;
				MonoSingleton<RequestManager>.GetInstance().RequestItemStock(true);
				Assert.True(PlayerStart.RunUntil(() => Idle() && Singleton<UserStatus>.GetInstance().itemStock != null));
			});
			int money = acc.Money, idx = Singleton<UserStatus>.GetInstance().itemStock.Keys.ToList().IndexOf(200002);
			SelBaseCardTarget row = UnityEngine.Object.FindObjectsOfType<SelBaseCardTarget>().FirstOrDefault(t => t.gameObject.activeInHierarchy && Field<int>(t, "m_id") == idx);
			Assert.True(row != null, "item not listed");
			Assert.True(PlayerStart.RunUntil(() => row.transform.Find("ItemIconM").gameObject.activeInHierarchy), "no item icon");
			UICamera.Click(row.gameObject);
			ItemOverall overall = UnityEngine.Object.FindObjectOfType<ItemOverall>();
			Assert.True(PlayerStart.RunUntil(() => overall.transform.Find("DoubleConfirm").gameObject.activeInHierarchy), "no sell window");
			EngineHost.RunFrames(30);
			List<string> windows = StartJob.WatchWindows();
			UICamera.Click(overall.transform.Find("DoubleConfirm/ConfirmBtn").gameObject);
			// the question answered, then the report (its rare-stone part cut out) with the money after the sale
			Assert.True(Answering(() => windows.LastOrDefault() == "WarehouseCnfSell" && acc.Items[200002] == 4 && Idle()), "not sold: " + string.Join(",", windows));
			Assert.Contains((money + 10).ToString(), MonoSingleton<CommonWindow>.GetInstance().GetBodyStr());
			Assert.Equal(money + 10, acc.Money);
			Assert.Equal(4, Singleton<UserStatus>.GetInstance().itemStock[200002].num);
			Assert.Equal(acc.Money, Singleton<UserStatus>.GetInstance().playerState.money);
			// the report closed, one press of the back key leaves the list for home
			Assert.True(Answering(() => !MonoSingleton<CommonWindow>.GetInstance().GetActive()), "the report stays up");
			EngineHost.RunFrames(30);
			EngineHost.PressKey(KeyCode.Escape);
			Assert.True(PlayerStart.RunUntil(() => MenuJobTests.Controller().Step == MenuController.STEP.HOME_MAIN), "still at " + MenuJobTests.Controller().Step);
		}

		// J10: a card held down in the warehouse shows its detail; its lock button locks it (CardLock) and, tapped again, unlocks it.
		// An equipped card is not picked for sale in the warehouse (the client's check); the server refuses to sell a locked card.
		[Fact]
		public void J10_LockUnlockCardAndNeitherLockedNorEquippedCardsAreSold()
		{
			long card = 0, equipped = 0;
			OpenHouse("BtnWarehouse", MenuController.STEP.WAREHOUSE, () =>
			{
				card = GiveCard(390001); equipped = GiveCard(370001);
				start.Call("DeckEdit", "sid", "0", "ids", string.Join(",", Enumerable.Range(0, 3).Select(n => n + "," + string.Join(",", SheetCards(n).Select((x, i) => n == 0 && i == 1 ? equipped : x)))));
				Reload();
			});
			Account acc = start.Account();
			object view = typeof(EquipmentOverall).GetField("mItemSelectView", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Func<long, GameObject> row = id => Field<CardObjHolder[]>(view, "mVObjs")[Field<List<CardDetail>>(view, "mFilteredDObjs").FindIndex(d => d.mCardData != null && d.mCardData.id == id)].mGo;
			Func<bool> locked = () => { lock (start.server.Endpoints) return (int)acc.Cards[card]["is_lock"] != 0; };
			GameObject lockBtn = null;
			foreach (bool want in new[] { true, false })
			{
				row(card).SendMessage("OnPress", true);
				EngineHost.RunFrames(40);
				row(card).SendMessage("OnPress", false);
				Assert.True(PlayerStart.RunUntil(() => (lockBtn = GameObject.Find("LockBtn")) != null && lockBtn.activeInHierarchy), "no lock button");
				EngineHost.RunFrames(20);
				UICamera.Click(lockBtn);
				Assert.True(PlayerStart.RunUntil(() => locked() == want && Idle()), "lock not " + want);
				Assert.Equal(want, Singleton<UserStatus>.GetInstance().GetCard(card).isLock);
				UICamera.Click(lockBtn.transform.parent.Find("CloseBtn").gameObject);
				Assert.True(PlayerStart.RunUntil(() => !lockBtn.activeInHierarchy), "detail not closed");
				if (!want) break;
				EngineHost.RunFrames(10);
				// The equipped card is not picked for sale (a locked one only after the list refreshes its rows: see the report).
				UICamera.Click(row(equipped)); EngineHost.RunFrames(5);
				Assert.Empty(Field<List<CardData>>(view, "mBaseCardsData"));
				Assert.True(Answering(() => !MonoSingleton<CommonWindow>.GetInstance().GetActive()), "the reason stays up");
				Assert.Equal(502, Assert.Throws<GameError>(() => start.Call("CardSell", "card_ids", card.ToString())).Code);
				Assert.True(acc.Cards.ContainsKey(card));
			}
		}

		// J10 set switch: the actor's three sets; the set switch's arrow (UserStatus.SwitchToNextEqSet, as EqSetSwitch does) and its
		// order (RequestOrderEquip without sheets, a lone -1) change only the set in use, which the equipment screen then edits: a
		// weapon picked there goes to the second set alone (the screen's order of every sheet in a row), and the battle takes it.
		[Fact]
		public void J10_EquipSetSwitchChangesOnlyTheSetInUse()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			UserStatus us = Singleton<UserStatus>.GetInstance();
			Assert.Equal(3, us.actorEquiped.sheet.Count);
			us.SwitchToNextEqSet();
			MonoSingleton<RequestManager>.GetInstance().RequestOrderEquip(us.actorEquiped.now, null, us.GetEquipActorParam().actorScore, true);
			Assert.True(PlayerStart.RunUntil(Idle));
			Account acc = start.Account();
			Assert.Equal(1, (int)acc.EquipSets[0]["now"]);
			Reload();   // read back from the server (as at the next start), the set in use is still the second
			Assert.Equal(1, us.actorEquiped.sid);
			// a new sword, which the picker lists once told of new cards (as the Menu tells it when cards come: UpdateCardListBroadcasting)
			List<long> first = SheetCards(0).Where(x => x != 0).ToList(), third = SheetCards(2).Where(x => x != 0).ToList();
			OpenHouse("BtnEquip", MenuController.STEP.EQUIP, () => { GiveCard(300002); MenuJobTests.Controller().m_equipMain.InitAndResetSelection(); });
			MenuEquipMain equip = MenuJobTests.Controller().m_equipMain;
			Click("MenuPanel/m_equipMain/Slots/Weapon");
			List<CardDetail> shown = Field<List<CardDetail>>(equip.m_selArms, "mFilteredDObjs");
			int row = -1;
			Assert.True(PlayerStart.RunUntil(() => (row = shown.FindIndex(d => d.mCardData != null && d.mCardData.stdId == 300002 && !us.allActorsCardIds.Contains(d.mCardData.id))) >= 0), "no new sword listed");
			CardData sword = shown[row].mCardData;
			UICamera.Click(Field<CardObjHolder[]>(equip.m_selArms, "mVObjs")[row].mGo);
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown("MenuPanel/m_equipMain/m_equipChange/EquipChangeFrame/OkBtn")), "no change window");
			Click("MenuPanel/m_equipMain/m_equipChange/EquipChangeFrame/OkBtn");
			Assert.True(PlayerStart.RunUntil(() => !equip.m_selArms.gameObject.activeSelf), "picker still open");
			Click(Back);
			Assert.True(PlayerStart.RunUntil(() => MenuJobTests.Controller().Step == MenuController.STEP.HOME_MAIN && Idle()), "not back home: " + MenuJobTests.Controller().Step);
			Assert.Contains(sword.id, SheetCards(1));
			Assert.Equal(first, SheetCards(0).Where(x => x != 0));
			Assert.Equal(third, SheetCards(2).Where(x => x != 0));
			Assert.Equal(sword.stdId, (int)start.Call("UserEquipList", "user_ids", acc.UserId.ToString())["equip_param"][0]["w_std_id"]);
			// back to the first set
			us.SwitchToPrevEqSet();
			MonoSingleton<RequestManager>.GetInstance().RequestOrderEquip(us.actorEquiped.now, null, us.GetEquipActorParam().actorScore, true);
			Assert.True(PlayerStart.RunUntil(Idle));
			Assert.Equal(0, (int)acc.EquipSets[0]["now"]);
		}
	}
}
