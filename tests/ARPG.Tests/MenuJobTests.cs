using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServer;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// The Player's start up to the home screen: Boot, Title's tap registers a new account; while Title signs in, the
	// account is given an actor and a tutorial step past the tutorial on the server stand-in, so Title picks the Menu scene.
	public sealed class MenuStart : IDisposable
	{
		public readonly GameServerHost server;
		readonly string dataDir = Path.Combine(Path.GetTempPath(), "arpg-menu-" + Guid.NewGuid().ToString("N"));
		public readonly string account;
		public readonly bool reachedMenu, bonusShown, bonusPresent, noticeShown, home, noticeDueAgain;
		public readonly int loginDaysAtBonus;
		public readonly string headerName, headerMoney, moneyAtHome;

		public MenuStart()
		{
			GameProcess.Restart(dataDir);
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			server = GameServerHost.Start(port);
			Boot.ip_addr = server.BaseUrl + "socialsv/";
			EngineHost.PlainHttpServers.Add(new Uri(server.BaseUrl).Authority);
			PlatformLogin.Install();
			SceneTable.Register();
			Application.LoadLevel("Boot");
			if (!PlayerStart.RunUntil(() => Application.loadedLevelName == "Title" && PlayerStart.Shown(PlayerStart.StartButton))) return;
			UICamera.Click(GameObject.Find(PlayerStart.StartButton));
			if (!PlayerStart.RunUntil(() => server.Endpoints.AccountIds().Any())) return;
			account = server.Endpoints.AccountIds().First();
			Call("RegistActor", "name", "Tester");
			Call("TutorialStep", "step", "30");
			reachedMenu = PlayerStart.RunUntil(() => Application.loadedLevelName == "Menu");
			// The daily entry flow (J7), as a player taps through it.
			Func<MenuController> c = () => UnityEngine.Object.FindObjectOfType<MenuController>();
			bonusShown = PlayerStart.RunUntil(() => c() != null && c().Step == MenuController.STEP.LOGIN_BONUS && PlayerStart.Shown("MenuPanel/m_menuLoginBonus/Frame"));
			loginDaysAtBonus = Account().LoginDays;
			bonusPresent = Account().Presents.Any(p => (string)p["description"] == "Login bonus day 1");
			EngineHost.RunFrames(60);
			UICamera.Click(GameObject.Find("MenuPanel/m_menuLoginBonus/Frame"));
			noticeShown = PlayerStart.RunUntil(() => c().Step == MenuController.STEP.TOTAL_INFO && PlayerStart.Shown("MenuPanel/m_menuTotalInfo"));
			UICamera.Click(GameObject.Find("MenuPanel/m_menuTotalInfo/Header/BtnClose"));
			home = PlayerStart.RunUntil(() => c().Step == MenuController.STEP.HOME_MAIN && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()) && !PlayerStart.Shown("MenuPanel/m_menuTotalInfo");
			headerName = GameObject.Find("MenuPanel/m_menuBg/Head/Name").GetComponent<UILabel>().text;
			headerMoney = GameObject.Find("MenuPanel/m_menuBg/Head/Money").GetComponent<UILabel>().text;
			moneyAtHome = Account().Money.ToString();
			noticeDueAgain = Utility.GetIsNextDay(Singleton<UserStatus>.GetInstance().totalInfoDate);
		}

		// The account's state on the server stand-in (read in-process).
		public Account Account()
		{
			System.Reflection.FieldInfo f = typeof(Endpoints).GetField("accounts", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			lock (server.Endpoints) return ((Dictionary<string, Account>)f.GetValue(server.Endpoints))[account];
		}

		public System.Text.Json.Nodes.JsonObject Call(string name, params string[] kv)
		{
			Dictionary<string, string> f = new Dictionary<string, string>();
			for (int i = 0; i + 1 < kv.Length; i += 2) f[kv[i]] = kv[i + 1];
			lock (server.Endpoints) return server.Endpoints.Handle(name, f, account);
		}

		public void Dispose()
		{
			server.Stop();
			EngineHost.Reset();
			try { Directory.Delete(dataDir, true); } catch (IOException) { }
		}
	}

	public class MenuJobTests : IClassFixture<MenuStart>
	{
		readonly MenuStart start;
		public MenuJobTests(MenuStart start) { this.start = start; }

		static MenuController Controller() { return UnityEngine.Object.FindObjectOfType<MenuController>(); }

		// Runs frames until the home screen is up (the controller idle in HOME_MAIN).
		static bool AtHome()
		{
			bool ok = PlayerStart.RunUntil(() => Controller() != null && Controller().Step == MenuController.STEP.HOME_MAIN && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting());
			EngineHost.RunFrames(30);
			return ok && PlayerStart.RunUntil(() => !ArpgExtensions.isSetReturnDisabled);
		}


		// Answers the open common window with its first button.
		static bool ConfirmWindow()
		{
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			if (!PlayerStart.RunUntil(() => w.GetActive())) return false;
			w.OnClickBtn1();
			return true;
		}

		// J7: the first entry of the day (driven by the fixture): the login bonus calendar with the day's bonus sent to the present box,
		// tapped away; the day's notice, closed; then home with the header filled, and the notice not due again today.
		[Fact]
		public void J07_DailyEntryFlowGrantsBonusShowsNoticeOnceThenHome()
		{
			Assert.True(start.reachedMenu, "not in Menu: " + Application.loadedLevelName);
			Assert.True(start.bonusShown, "no login bonus");
			Assert.Equal(1, start.loginDaysAtBonus);
			Assert.True(start.bonusPresent);
			Assert.True(start.noticeShown, "no notice");
			Assert.True(start.home, "not home after the notice");
			Assert.Equal("Tester", start.headerName);
			Assert.Equal(start.moneyAtHome, start.headerMoney);
			Assert.False(start.noticeDueAgain);
		}

		// J15: the present box lists the account's presents; "receive all" moves them into the inventory.
		[Fact]
		public void J15_PresentBoxReceiveAllMovesPresentsToItems()
		{
			Assert.True(AtHome(), "not home");
			Account acc = start.Account();
			Assert.NotEmpty(acc.Presents);
			Dictionary<int, int> expect = new Dictionary<int, int>(acc.Items);
			foreach (var p in acc.Presents) { int n; expect.TryGetValue((int)p["item_stdid"], out n); expect[(int)p["item_stdid"]] = n + (int)p["item_num"]; }
			Controller().m_homeMain.PressOpenPresentBox();
			Assert.True(PlayerStart.RunUntil(() => Controller().Step == MenuController.STEP.PRESENT_BOX && Singleton<UserStatus>.GetInstance().mPresentDatas != null && PlayerStart.Shown("MenuPanel/m_menuPresentBox/AcceptAllBtn")), "present box not shown: " + Controller().Step + " " + Controller().Mode + " " + Controller().m_homeMain.GetSelectedMode());
			Assert.Equal(acc.Presents.Count, Singleton<UserStatus>.GetInstance().mPresentDatas.Count);
			PlayerStart.RunUntil(() => !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting());
			EngineHost.RunFrames(40);
			UICamera.Click(GameObject.Find("MenuPanel/m_menuPresentBox/AcceptAllBtn"));
			Assert.True(ConfirmWindow(), "no confirmation");
			Assert.True(PlayerStart.RunUntil(() => !PlayerStart.Shown("MenuPanel/m_menuPresentBox/AcceptAllBtn")));
			Assert.Empty(acc.Presents);
			Assert.Equal(expect, acc.Items);
			Assert.Empty(Singleton<UserStatus>.GetInstance().mPresentDatas);
		}

	}
}
