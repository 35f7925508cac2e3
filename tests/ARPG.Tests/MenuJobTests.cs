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

		internal static MenuController Controller() { return UnityEngine.Object.FindObjectOfType<MenuController>(); }

		// Runs frames until the home screen is up (the controller idle in HOME_MAIN).
		internal static bool AtHome()
		{
			// A panel an earlier test left open is left with "back", as the player's back key does.
			bool ok = PlayerStart.RunUntil(() =>
			{
				if (Controller() == null || MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()) return false;
				if (Controller().Step == MenuController.STEP.HOME_MAIN) return true;
				Controller().SetReturn();
				return false;
			});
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

	// J16 on a Menu of its own (its mission panel stays open: "back" from it waits for the navi character's texture,
	// which the asset list does not carry yet).
	public class MenuMissionJobTests : IClassFixture<MenuStart>
	{
		readonly MenuStart start;
		public MenuMissionJobTests(MenuStart start) { this.start = start; }

		static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
		}

		// J16: the mission list shows MissionList's missions with their states; a cleared mission's info, "complete"
		// tapped twice (stamp, then OK), is claimed on the server.
		[Fact]
		public void J16_MissionListShowsStatesAndClaimsClearedMission()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			Account acc = start.Account();
			MenuJobTests.Controller().m_homeMain.PressOpenMission();
			MenuMission mission = MenuJobTests.Controller().m_menuMission;
			Func<List<MenuMissionCursor>> rows = () => Field<List<MenuMissionCursor>>(mission.m_list, "m_cursorList");
			// The mission tutorial's pages are tapped away, as the player does.
			PlayerStart.RunUntil(() =>
			{
				if (Field<object>(mission, "m_step").ToString() != "TUTORIAL") return MenuJobTests.Controller().Step == MenuController.STEP.MISSION;
				if (PlayerStart.Shown("MenuPanel/m_tutorial/TutorialWindow/Bg/BtnFrame") && !mission.m_tutorial.m_anim.isPlaying) UICamera.Click(GameObject.Find("MenuPanel/m_tutorial/TutorialWindow/Bg/BtnFrame"));
				return false;
			});
			Assert.True(PlayerStart.RunUntil(() => MenuJobTests.Controller().Step == MenuController.STEP.MISSION && Field<object>(mission, "m_step").ToString() == "LIST" && rows() != null && rows().Count > 0), "no mission list: " + MenuJobTests.Controller().Step + " " + Field<object>(mission, "m_step"));
			List<PlayerData.Mission> shown = Field<List<PlayerData.Mission>>(mission, "mMissions");
			Assert.Equal(start.Call("MissionList")["list"].AsArray().Select(m => (int)m["id"]).OrderBy(i => i), shown.Select(m => m.id).OrderBy(i => i));
			// First sight: every mission is new to the client, the cleared one among them (server is_clear).
			Assert.All(shown, m => Assert.Equal(GameData.MISSION_STAT.NEW_ANIM, m.stat));
			int uniq = acc.ClearedMissions.First(id => !acc.ReceivedMissions.Contains(id));
			Assert.Equal(shown.First(m => m.uniq == uniq).achieveMax, shown.First(m => m.uniq == uniq).achieveNum);
			// Tapped: accepted and its info shown (state CLEAR); "complete" stamps it, OK claims it.
			List<GameData.MISSION_STAT> seen = new List<GameData.MISSION_STAT>();
			bool claimed = PlayerStart.RunUntil(() =>
			{
				string step = Field<object>(mission, "m_step").ToString();
				if (acc.ReceivedMissions.Contains(uniq)) return step == "LIST";
				if (Time.frameCount % 15 != 0 || MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() || mission.m_tutorial.isOpen) return false;
				List<PlayerData.Mission> ms = Field<List<PlayerData.Mission>>(mission, "mMissions");
				if (step == "LIST") rows()[ms.FindIndex(m => m.uniq == uniq)].OnClick();
				else if (step == "INFO" && mission.m_info.gameObject.activeSelf) { seen.Add(mission.m_info.currMission != null ? mission.m_info.currMission.stat : GameData.MISSION_STAT.NO); mission.m_info.BtnClose(); }
				return false;
			});
			Assert.True(claimed, "not claimed: " + Field<object>(mission, "m_step") + " " + string.Join(",", seen));
			Assert.Contains(GameData.MISSION_STAT.CLEAR, seen);
		}

	}
}
