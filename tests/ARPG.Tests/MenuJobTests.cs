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
		public readonly bool reachedMenu, bonusShown, bonusPresent, noticeShown, home, noticeDueAgain, bannerShown;
		public readonly int loginDaysAtBonus;
		public readonly string headerName, headerMoney, moneyAtHome, presentBadge, presentsAtHome, weaponSpirit;
		public readonly bool missionBadge;

		public MenuStart()
		{
			GameProcess.Restart(dataDir);
			server = GameProcess.StartServer();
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
			bannerShown = PlayerStart.RunUntil(() => PlayerStart.Shown("MenuPanel/m_homeMain/m_MenuInfo/Info"));
			// the home's badges: the present box's count, the missions' mark
			if (PlayerStart.RunUntil(() => PlayerStart.Shown("MenuPanel/m_homeMain/RightAnchor/BoxBtnBase/BtnPresent/Badge")))
				presentBadge = GameObject.Find("MenuPanel/m_homeMain/RightAnchor/BoxBtnBase/BtnPresent/Badge/Num").GetComponent<UILabel>().text;
			presentsAtHome = Account().Presents.Count.ToString();
			// the equipped weapon's spirit with its name plate
			if (PlayerStart.RunUntil(() => PlayerStart.Shown("MenuPanel/m_homeMain/WeaponSpiritBase/NameBase/NameText")))
				weaponSpirit = GameObject.Find("MenuPanel/m_homeMain/WeaponSpiritBase/NameBase/NameText").GetComponent<UILabel>().text;
			missionBadge = PlayerStart.Shown("MenuPanel/m_homeMain/Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.BAR + "/Open/Btn/Badge");
			headerName = GameObject.Find("MenuPanel/MenuBg/Head/Name").GetComponent<UILabel>().text;
			headerMoney = GameObject.Find("MenuPanel/MenuBg/Head/Money").GetComponent<UILabel>().text;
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
			ok = ok && PlayerStart.RunUntil(() => !ArpgExtensions.isSetReturnDisabled);
			Assert.True(ok, "not home: " + Application.loadedLevelName + " " + (Controller() == null ? "" : Controller().Step + " window " + MonoSingleton<CommonWindow>.GetInstance().GetActive() + " req " + MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() + " bg " + Controller().m_menuBg.GetIsReceivedAssets() + " text " + Singleton<TextResourceManager>.GetInstance().isReady + " cw " + MonoSingleton<CommonWindow>.GetInstance().isReady));
			return ok;
		}


		// Answers the open common window with its first button.
		static bool ConfirmWindow()
		{
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			if (!PlayerStart.RunUntil(() => w.GetActive())) return false;
			w.OnClickBtn1();
			return true;
		}

		static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
		}

		// J7: the first entry of the day (driven by the fixture): the login bonus calendar with the day's bonus sent to the present box,
		// tapped away; the day's notice, closed; then home with the header filled, the first banner up, the badges of the present box
		// (its count) and of the missions, and the notice not due again today.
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
			Assert.True(start.bannerShown, "no banner");
			Assert.Equal(start.presentsAtHome, start.presentBadge);
			Assert.True(start.missionBadge, "no mission badge");
			Assert.Equal("Bronze Sword", start.weaponSpirit);
			Assert.False(start.noticeDueAgain);
		}

		// J7 banners: the home's banner carousel shows the Home answer's banners (their pictures); a tap on the shop banner opens the
		// item shop, on the mission banner the missions (their first-time tutorial tapped away). With every banner past its end
		// time, the carousel (filled again when it is shown again) shows none, and nothing throws.
		[Fact]
		public void J07_BannerTapsOpenTheirScreens()
		{
			const string Tut = "MenuPanel/m_tutorial/TutorialWindow/Bg/BtnFrame";
			foreach (string[] b in new[] { new[] { "banner_shop", "ITEM_SHOP" }, new[] { "banner_mission", "MISSION" } })
			{
				Assert.True(AtHome(), "not home");
				MenuHomeBannerCursor cell = null;
				Assert.True(PlayerStart.RunUntil(() => (cell = GameObject.Find(Home + "m_btnBannerAnim/MenuHomeBanner/ScrollView").GetComponentsInChildren<MenuHomeBannerCursor>()
					.FirstOrDefault(c => c.m_tex.gameObject.activeSelf && c.m_tex.mainTexture.name == b[0])) != null), "no banner " + b[0]);
				UICamera.Click(cell.gameObject);
				Assert.True(PlayerStart.RunUntil(() => Controller().Step.ToString() == b[1]), b[0] + " opened " + Controller().Step);
				PlayerStart.RunUntil(() => { if (PlayerStart.Shown(Tut) && !Controller().m_tutorial.m_anim.isPlaying) UICamera.Click(GameObject.Find(Tut)); return !Controller().m_tutorial.isOpen && Idle(); });
			}
			Assert.True(AtHome(), "not home after the banners");
			List<string> thrown = new List<string>();
			Application.RegisterLogCallback((c, st, t) => { if (t == LogType.Exception) thrown.Add(c + st); });
			GameObject carousel = GameObject.Find(Home + "m_btnBannerAnim/MenuHomeBanner");
			List<GameData.HomeBanner> banners = Singleton<UserStatus>.GetInstance().playerHomePub.banner;
			long[] ends = banners.Select(x => x.to).ToArray();
			banners.ForEach(x => x.to = x.from);
			carousel.SetActive(false);
			carousel.SetActive(true);
			EngineHost.RunFrames(300);
			Application.RegisterLogCallback(null);
			Assert.Empty(thrown);
			Assert.DoesNotContain(carousel.GetComponentsInChildren<MenuHomeBannerCursor>(), c => c.gameObject.activeInHierarchy);
			for (int i = 0; i < ends.Length; i++) banners[i].to = ends[i];
			carousel.SetActive(false);
			carousel.SetActive(true);
		}

		// J7: the menu list's login bonus button shows the calendar again (LoginBonusView), tapped away back to the home.
		[Fact]
		public void J07_MenuListShowsTheLoginBonusAgain()
		{
			Assert.True(AtHome(), "not home");
			StartJob.Click("MenuPanel/m_homeMain/RightAnchor/FunctionBtnBase/BtnMenu");
			StartJob.Click("MenuPanel/m_homeMain/SubMenuListBase/BtnLoginBonus");
			Assert.True(PlayerStart.RunUntil(() => Controller().Step == MenuController.STEP.LOGIN_BONUS && PlayerStart.Shown("MenuPanel/m_menuLoginBonus/Frame")), "no calendar");
			// only the day received (the first) gets its stamps, the days to come none
			Func<string> stamped = () => string.Join(" ", Controller().m_menuLoginBonus.m_iconList.Where(d => d.m_animList[0].gameObject.activeInHierarchy).Select(d => d.name));
			Assert.True(PlayerStart.RunUntil(() => stamped() == "Icon1"), "stamped: " + stamped());
			EngineHost.RunFrames(60);
			UICamera.Click(GameObject.Find("MenuPanel/m_menuLoginBonus/Frame"));
			Assert.True(PlayerStart.RunUntil(() => Controller().Step == MenuController.STEP.HOME_MAIN && !PlayerStart.Shown("MenuPanel/m_menuLoginBonus")), "not home again");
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
			UICamera.Click(GameObject.Find("MenuPanel/m_homeMain/RightAnchor/BoxBtnBase/BtnPresent"));
			Assert.True(PlayerStart.RunUntil(() => Controller().Step == MenuController.STEP.PRESENT_BOX && Singleton<UserStatus>.GetInstance().mPresentDatas != null && PlayerStart.Shown("MenuPanel/m_menuPresentBox/AcceptAllBtn")), "present box not shown: " + Controller().Step + " " + Controller().Mode + " " + Controller().m_homeMain.GetSelectedMode());
			Assert.Equal(acc.Presents.Count, Singleton<UserStatus>.GetInstance().mPresentDatas.Count);
			PlayerStart.RunUntil(() => !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting());
			EngineHost.RunFrames(40);
			// each row's time since it was sent (the list's times in ms): minutes
			List<string> added = GameObject.Find("MenuPanel/m_menuPresentBox").GetComponentsInChildren<UILabel>().Where(l => l.name == "TimeAdded" && l.gameObject.activeInHierarchy).Select(l => l.text).ToList();
			Assert.NotEmpty(added);
			Assert.All(added, t => Assert.EndsWith(" minutes ago", t));
			UICamera.Click(GameObject.Find("MenuPanel/m_menuPresentBox/AcceptAllBtn"));
			Assert.True(ConfirmWindow(), "no confirmation");
			Assert.True(PlayerStart.RunUntil(() => !PlayerStart.Shown("MenuPanel/m_menuPresentBox/AcceptAllBtn")));
			Assert.Empty(acc.Presents);
			Assert.Equal(expect, acc.Items);
			Assert.Empty(Singleton<UserStatus>.GetInstance().mPresentDatas);
		}

		// J16: the mission list shows MissionList's missions with their states and the daily one's time left; a cleared mission's
		// info, its "Complete" button tapped twice (stamp, then OK), is claimed on the server and leaves the list.
		[Fact]
		public void J16_MissionListShowsStatesAndClaimsClearedMission()
		{
			Assert.True(AtHome(), "not home");
			Account acc = start.Account();
			UICamera.Click(GameObject.Find("MenuPanel/m_homeMain/Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.BAR + "/Open/Btn"));
			MenuMission mission = Controller().m_menuMission;
			Func<List<MenuMissionCursor>> rows = () => Field<List<MenuMissionCursor>>(mission.m_list, "m_cursorList");
			// The mission tutorial's pages are tapped away, as the player does.
			PlayerStart.RunUntil(() =>
			{
				if (Field<object>(mission, "m_step").ToString() != "TUTORIAL") return Controller().Step == MenuController.STEP.MISSION;
				if (PlayerStart.Shown("MenuPanel/m_tutorial/TutorialWindow/Bg/BtnFrame") && !mission.m_tutorial.m_anim.isPlaying) UICamera.Click(GameObject.Find("MenuPanel/m_tutorial/TutorialWindow/Bg/BtnFrame"));
				return false;
			});
			Assert.True(PlayerStart.RunUntil(() => Controller().Step == MenuController.STEP.MISSION && Field<object>(mission, "m_step").ToString() == "LIST" && rows() != null && rows().Count > 0), "no mission list: " + Controller().Step + " " + Field<object>(mission, "m_step"));
			List<PlayerData.Mission> shown = Field<List<PlayerData.Mission>>(mission, "mMissions");
			Assert.Equal(start.Call("MissionList")["list"].AsArray().Select(m => (int)m["id"]).OrderBy(i => i), shown.Select(m => m.id).OrderBy(i => i));
			// First sight: every mission is new to the client, the cleared one among them (server is_clear).
			Assert.All(shown, m => Assert.Equal(GameData.MISSION_STAT.NEW_ANIM, m.stat));
			// The daily mission's row counts down to the end of the server's day (UTC).
			double left = (DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds;
			Assert.InRange(TimeSpan.Parse(rows()[shown.FindIndex(m => m.isDaily)].m_time.text).TotalSeconds, left - 5, left + 5);
			int uniq = acc.ClearedMissions.First(id => !acc.ReceivedMissions.Contains(id));
			Assert.Equal(shown.First(m => m.uniq == uniq).achieveMax, shown.First(m => m.uniq == uniq).achieveNum);
			// Tapped: accepted and its info shown (state CLEAR); "complete" stamps it, OK claims it.
			List<GameData.MISSION_STAT> seen = new List<GameData.MISSION_STAT>();
			List<string> labels = new List<string>();
			bool claimed = PlayerStart.RunUntil(() =>
			{
				string step = Field<object>(mission, "m_step").ToString();
				if (acc.ReceivedMissions.Contains(uniq)) return step == "LIST";
				if (Time.frameCount % 15 != 0 || MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() || mission.m_tutorial.isOpen) return false;
				List<PlayerData.Mission> ms = Field<List<PlayerData.Mission>>(mission, "mMissions");
				if (step == "LIST") UICamera.Click(rows()[ms.FindIndex(m => m.uniq == uniq)].gameObject);
				else if (step == "INFO" && mission.m_info.gameObject.activeSelf) { seen.Add(mission.m_info.currMission != null ? mission.m_info.currMission.stat : GameData.MISSION_STAT.NO); labels.Add(mission.m_info.mBtnLbl.text); UICamera.Click(mission.m_info.m_goBtn); }
				return false;
			});
			Assert.True(claimed, "not claimed: " + Field<object>(mission, "m_step") + " " + string.Join(",", seen));
			Assert.Contains(GameData.MISSION_STAT.CLEAR, seen);
			Assert.Equal("Complete", labels[seen.IndexOf(GameData.MISSION_STAT.CLEAR)]);   // the cleared mission's button reads as the data says
			// the claimed mission leaves the list (the claim's reply replaces the player's missions)
			Assert.DoesNotContain(Field<List<PlayerData.Mission>>(mission, "mMissions"), m => m.uniq == uniq);
			// The mission navigator slid in with its line; "back" returns home (it waits for the navigator's picture).
			Assert.Equal("Here are your missions.", mission.m_chara.m_voiceText.text);
			Assert.True(AtHome(), "not home after the missions");
		}

		const string Home = "MenuPanel/m_homeMain/";

		// Opens an entry of the home's menu list (or of its invitation sub menu), as the player taps them: the menu button once it
		// takes taps again (the home's buttons are off for a moment after a panel closes).
		static void OpenFromMenuList(params string[] buttons)
		{
			UIButton menu = GameObject.Find(Home + "RightAnchor/FunctionBtnBase/BtnMenu").GetComponent<UIButton>();
			PlayerStart.RunUntil(() => menu.isEnabled);
			UICamera.Click(menu.gameObject);
			EngineHost.RunFrames(10);
			foreach (string b in buttons) { UICamera.Click(GameObject.Find(Home + b)); EngineHost.RunFrames(10); }
		}

		internal static string Label(string path) { GameObject go = GameObject.Find(path); return go == null ? null : go.GetComponent<UILabel>().text; }

		static bool Idle() { return PlayerStart.RunUntil(() => !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()); }

		// A drag on an object (press, one move of dy, release), as NGUI delivers it.
		internal static void Drag(GameObject go, float dy)
		{
			UICamera.currentTouch = new UICamera.MouseOrTouch { delta = new Vector2(0f, dy), pressed = go, current = go };
			UICamera.Notify(go, "OnPress", true);
			UICamera.Notify(go, "OnDrag", new Vector2(0f, dy));
			EngineHost.RunFrame();
			UICamera.Notify(go, "OnPress", false);
			UICamera.currentTouch = null;
			EngineHost.RunFrames(5);
		}

		// J19: user info's licence pages turn by a tap until the last goes back to the top; the contact page's web button opens the
		// support page; the age wheels turned by a drag (a year and two months on from the default) give that birth date; the stone
		// history page shows the balances CpInfo answers for the account; "back" leaves the page, then the screen. The credits go home by a tap.
		[Fact]
		public void J19_UserInfoLicenceContactAgeAndHistory()
		{
			const string Info = "MenuPanel/m_menuUserInfo/";
			Assert.True(AtHome(), "not home");
			OpenFromMenuList("SubMenuListBase/BtnUserInfo");
			Assert.True(PlayerStart.RunUntil(() => Controller().Step == MenuController.STEP.USER_INFO && PlayerStart.Shown(Info + "Top")), "no user info: " + Controller().Step);
			Assert.Equal("User info", Label(Info + "Title/Lbl1"));
			EngineHost.RunFrames(20);
			UICamera.Click(GameObject.Find(Info + "Top/BtnLicense"));
			Assert.True(PlayerStart.RunUntil(() => Label(Info + "Copyright/PageNo") == "頁面1/2"), "no licence page");
			Assert.StartsWith("Licences\n", Label(Info + "Copyright/Content"));
			EngineHost.RunFrames(20);
			UICamera.Click(GameObject.Find(Info + "Copyright/Content"));
			Assert.Equal("頁面2/2", Label(Info + "Copyright/PageNo"));
			UICamera.Click(GameObject.Find(Info + "Copyright/Content"));
			Assert.True(PlayerStart.RunUntil(() => !PlayerStart.Shown(Info + "Copyright") && PlayerStart.Shown(Info + "Top/BtnContact")), "not back from the licences");
			EngineHost.RunFrames(20);
			UICamera.Click(GameObject.Find(Info + "Top/BtnContact"));
			UICamera.Click(GameObject.Find(Info + "mContactUsObj/BtnWeb"));
			Assert.Contains("https://support.example/fortisiasupport", EngineHost.OpenedUrls);
			Assert.True(PlayerStart.Shown(Info + "Top/BtnAge") && !PlayerStart.Shown(Info + "mContactUsObj"));
			EngineHost.RunFrames(20);
			UICamera.Click(GameObject.Find(Info + "Top/BtnAge"));
			EngineHost.RunFrames(20);
			UICamera.Click(GameObject.Find(Info + "m_trAgeVerification/InfoView/UpdateBtn"));
			string wheels = Info + "m_trAgeVerification/UpdateView/";
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown(wheels + "m_trYearBgObj/UserInfoYearNum(Clone)")), "no year wheel");
			EngineHost.RunFrames(20);
			Drag(GameObject.Find(wheels + "m_trYearBgObj/UserInfoYearNum(Clone)"), 60f);
			Drag(GameObject.Find(wheels + "m_trMonthBg/UserInfoMonthNum(Clone)"), 120f);
			UICamera.Click(GameObject.Find(wheels + "OkBtn"));
			Assert.Equal(new[] { DateTime.Now.Year - 21, 3 }, (int[])typeof(Purchase).GetMethod("Birth", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null));
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			if (w.GetActive()) w.OnClickBtn1();
			Assert.True(PlayerStart.RunUntil(() => { if (Time.frameCount % 15 == 0) UICamera.Click(GameObject.Find("MenuPanel/MenuBg/BtnReturnFrame/ReturnBtn")); return PlayerStart.Shown(Info + "Top/BtnHistory"); }), "not back from the age page");
			EngineHost.RunFrames(20);
			UICamera.Click(GameObject.Find(Info + "Top/BtnHistory"));
			string expect = "Bought stones: 0\nFree stones: " + start.Account().Cp;
			Assert.True(PlayerStart.RunUntil(() => Label(Info + "TransactionHistory/Info") == expect), Label(Info + "TransactionHistory/Info"));
			Assert.True(AtHome(), "not home after user info");
			// the credits (a scene of their own): a tap on them goes back home
			OpenFromMenuList("SubMenuListBase/BtnCredit");
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Credit" && GameObject.Find("UI Root (2D)/Camera/TapArea") != null), "no credits");
			UICamera.Click(GameObject.Find("UI Root (2D)/Camera/TapArea"));
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Menu"), "not back from the credits");
			Assert.True(AtHome(), "not home after the credits");
		}

		// J20: the sound slider touched at 60 % sets the BGM volume of SoundManager; a push type is turned off (the screen shows it off)
		// and the flick control picked; all three are in the save file when it is read again. Going to the background schedules the
		// "stamina full" notification for the time the missing stamina takes to come back; coming back clears it.
		[Fact]
		public void J20_SettingsAreSavedAndStaminaFullIsNotified()
		{
			Assert.True(AtHome(), "not home");
			OpenFromMenuList("SubMenuListBase/BtnSoundSetting");
			GameObject slider = GameObject.Find(Home + "SubMenuSoundSettingBase/SliderBGM");
			Assert.True(slider != null && slider.activeInHierarchy, "no sound setting");
			Assert.Equal("100", Label(Home + "SubMenuSoundSettingBase/SliderSE/Value"));   // the saved volume, shown on opening
			UIWidget fg = slider.GetComponent<UISlider>().foregroundWidget;
			Vector3[] c = fg.localCorners;
			Func<float, Vector3> at = f => UICamera.mainCamera.WorldToScreenPoint(fg.transform.TransformPoint(Vector3.Lerp(c[0], c[2], f)));
			// the finger pressed on the slider at 20 % and dragged to 60 %
			Program.Run(FormattableString.Invariant($"drag {at(0.2f).x} {at(0.2f).y} {at(0.6f).x} {at(0.6f).y} 10 {Home}SubMenuSoundSettingBase/SliderBGM"));
			EngineHost.RunFrames(30);
			Assert.InRange(SoundManager.GetInstance().GetVolume(SoundManager.VOL_BGM), 0.59f, 0.61f);
			Assert.InRange(int.Parse(slider.GetComponent<SliderIntValue>().label.text), 59, 60);
			// SE dragged down to 0: on the sound settings of a Menu loaded again, its saved 0 shows as the BGM's number does
			Program.Run(FormattableString.Invariant($"drag {at(0.2f).x} {at(0.2f).y} {at(-0.5f).x} {at(-0.5f).y} 10 {Home}SubMenuSoundSettingBase/SliderSE"));
			EngineHost.RunFrames(30);
			UICamera.Click(GameObject.Find(Home + "SubMenuSoundSettingBase/BtnClose"));
			Application.LoadLevel("Menu");
			Assert.True(AtHome(), "not home again");
			OpenFromMenuList("SubMenuListBase/BtnSoundSetting");
			Assert.Equal(new[] { "0", "60" }, new[] { Label(Home + "SubMenuSoundSettingBase/SliderSE/Value"), Label(Home + "SubMenuSoundSettingBase/SliderBGM/Value") });
			UICamera.Click(GameObject.Find(Home + "SubMenuSoundSettingBase/BtnClose"));
			OpenFromMenuList("SubMenuListBase/BtnPushSetting");
			UICamera.Click(GameObject.Find(Home + "SubMenuPushSettingBase/BtnCompFactory/Toggle"));
			EngineHost.RunFrames(15);
			// the screen shows the switch turned off without its faded-out "ON" part, the others still on without the "OFF" part that
			// their "ON" part covers
			string push = Program.Screen();
			push = push.Substring(push.IndexOf("BtnCompFactory"));
			string off = push.Substring(0, push.IndexOf("BtnStaminaFull")), on = push.Substring(push.IndexOf("BtnStaminaFull"));
			Assert.DoesNotContain("\"ON\"", off);
			Assert.Contains("\"OFF\"", off);
			on = on.Substring(0, on.IndexOf("Seeker"));   // the still-on switch's own parts
			Assert.Contains("\"ON\"", on);
			Assert.DoesNotContain("\"OFF\"", on);
			UICamera.Click(GameObject.Find(Home + "SubMenuPushSettingBase/BtnClose"));
			OpenFromMenuList("SubMenuListBase/BtnControlSetting");
			UICamera.Click(GameObject.Find(Home + "SubMenuControlSettingBase/Swipe"));
			Assert.True(PlayerStart.Shown(Home + "SubMenuControlSettingBase/Swipe/Check") && !PlayerStart.Shown(Home + "SubMenuControlSettingBase/VirtualKeyAuto/Check"));
			UICamera.Click(GameObject.Find(Home + "SubMenuControlSettingBase/BtnClose"));
			LocalSaveData saved = new LocalSaveData();
			saved.Load();
			Assert.InRange(saved.m_soundVolBgm, 0.59f, 0.61f);
			Assert.False(saved.pushList[(int)LocalSaveData.PUSH_TYPE.COMP_FACTORY]);
			Assert.True(saved.pushList[(int)LocalSaveData.PUSH_TYPE.STAMINA_FULL]);
			Assert.Equal(1, saved.m_controlType);
			// Stamina spent on the server (10 of 30 left), the state read again, then the app goes to the background.
			lock (start.server.Endpoints) { start.Account().Stp = 10; start.Account().StpTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
			MonoSingleton<RequestManager>.GetInstance().RequestPlayerState(true);
			Assert.True(Idle());
			Assert.Equal(10, Singleton<UserStatus>.GetInstance().playerState.stpNow);
			EngineHost.SetAppForeground(false);
			object[] n = RalnezoLocalNotification.pending.Single(x => (int)x[0] == CommonLocalNotification.StpNotyId);
			Assert.Equal(new object[] { "Stamina full", "Your stamina is full again." }, new[] { n[1], n[2] });
			EngineHost.SetAppForeground(true);
			Assert.Empty(RalnezoLocalNotification.pending);
			Assert.True(AtHome(), "not home after the settings");
		}

		// J21: the pre-download window checks the stand-in's bundle list, "start" fetches every bundle with the progress shown,
		// and all of them are in the cache afterwards.
		[Fact]
		public void J21_BundleDownloadFetchesEveryListedBundle()
		{
			Assert.True(AtHome(), "not home");
			OpenFromMenuList("SubMenuListBase/BtnBundleDownload");
			string btn = Home + "m_bundleDownload/StartBtn", progress = Home + "m_bundleDownload/gauge/progressLabel";
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown(btn)), "no download window");
			int total = start.server.Endpoints.AssetBundleList().Count;
			List<string> seen = new List<string>();
			UICamera.Click(GameObject.Find(btn));
			string done = "100% (" + total + "/" + total + ")";
			Assert.True(PlayerStart.RunUntil(() => { seen.Add(Label(progress)); return GameObject.Find(btn).GetComponent<UIButton>().normalSprite == "Btn_NoDL"; }), Label(progress));
			Assert.Equal(done, Label(progress));
			Assert.Contains(seen, t => t != done && t.EndsWith("/" + total + ")"));
			Assert.All(AssetbundleLoader2.getInstance().getAllData(), d => Assert.True(AssetbundleLoader2.getInstance().isDownloaded(d)));
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			if (PlayerStart.RunUntil(() => w.GetActive())) w.OnClickBtn1();
			UICamera.Click(GameObject.Find(Home + "m_bundleDownload/CloseBtn"));
			Assert.True(AtHome(), "not home after the download");
		}

		// J22: the LINE invitation page shows the server's reward ladder and the number invited (an invitation of the same LINE
		// user twice counts once); the serial-code entry opens its web page.
		[Fact]
		public void J22_LineInvitationShowsLadderAndCountSerialCodeOpensItsPage()
		{
			Assert.True(AtHome(), "not home");
			Assert.Equal(1, (int)start.Call("LineInvite", "target_user_id", "U1")["is_reward"]);
			Assert.Equal(1, (int)start.Call("LineInvite", "target_user_id", "U1")["is_already"]);
			OpenFromMenuList("SubMenuListBase/BtnInviRequest", "SubMenuInviRequestBase/BtnLineInvitation");
			Assert.True(PlayerStart.RunUntil(() => Controller().Step == MenuController.STEP.LINE_INVITATION && Idle() && Label("MenuPanel/m_menuLineInvitation/RewardBase/RewardList/InvitedLabel") == "Invited 1 of 5"),
				Controller().Step + " " + Label("MenuPanel/m_menuLineInvitation/RewardBase/RewardList/InvitedLabel"));
			Assert.Equal("Invite friends on LINE to get Potion.", Label("MenuPanel/m_menuLineInvitation/mCaption"));
			// no LINE friends: the page shows no row of its list (the row template stays unseen)
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown("MenuPanel/m_menuLineInvitation/RewardBase")), "no invitation page");
			Assert.DoesNotContain("LineFriendListFrame", Program.Screen());
			Assert.True(AtHome(), "not home after the invitations");
			OpenFromMenuList("SubMenuListBase/BtnInviRequest", "SubMenuInviRequestBase/BtnSerialCode");
			Assert.True(PlayerStart.RunUntil(() => Controller().Step == MenuController.STEP.TOTAL_INFO && PlayerStart.Shown("MenuPanel/m_menuTotalInfo")), "no serial code page: " + Controller().Step);
			// the page at the server's own address (UrlSerialCode is a whole URL there), loaded: the status label is gone
			Assert.Equal(start.server.BaseUrl + "serial/", WebGUI.url);
			UILabel status = UnityEngine.Object.FindObjectOfType<MenuTotalInfo>().mStatusLabel;
			Assert.True(PlayerStart.RunUntil(() => !status.gameObject.activeSelf), status.text);
			UICamera.Click(GameObject.Find("MenuPanel/m_menuTotalInfo/Header/BtnClose"));
			Assert.True(AtHome(), "not home after the serial code page");
		}

		// J23: the own profile shows UserDetail's name, search id, level and the equipment's status (the login time read as ms) with the
		// total the home counts; its character shown and turned and its comment edited; closed.
		[Fact]
		public void J23_OwnProfileShowsServerDetail()
		{
			Assert.True(AtHome(), "not home");
			OpenFromMenuList("SubMenuListBase/BtnUserStatus");
			string root = "UI Root (2D)/Camera/SystemPanel/MenuCommonUserStatus/Wrapper/";
			Assert.True(PlayerStart.RunUntil(() => MonoSingleton<CommonUserStatus>.GetInstance().isActive && Idle()), "no profile");
			System.Text.Json.Nodes.JsonObject d = start.Call("UserDetail");
			Assert.Equal("Tester", Label(root + "PlayerStatus/PlayerNameField/Text"));
			Assert.Equal(((int)d["searchId"]).ToString(), Label(root + "PlayerStatus/IdField/Text"));
			Assert.Equal("1", Label(root + "PlayerStatus/PlayerLvField/Text"));
			Assert.Equal(((int)d["actorPhysicAtk"]).ToString(), Label(root + "CharacterStatus/AtkField/Text"));
			Assert.NotEqual("0", Label(root + "CharacterStatus/AtkField/Text"));
			Assert.Equal(Singleton<UserStatus>.GetInstance().GetEquipActorParam().actorScore.ToString(), Label(root + "CharacterStatus/TotalField/Text"));   // as the home counts it
			Assert.True(PlayerStart.RunUntil(() => GameObject.Find(root + "CharacterStatus/ActorBase/Target/Root").transform.childCount > 0), "no character shown");
			Assert.InRange(Singleton<UserStatus>.GetInstance().playerDetail.lastLoginTime, TimeManager.now() - 60, TimeManager.now() + 1);
			EngineHost.RunFrames(20);   // opened (its grow animation over)
			GameObject actor = GameObject.Find(root + "CharacterStatus/ActorBase");   // a sideways drag turns the character
			UICamera.Notify(actor, "OnDrag", new Vector2(30f, 0f));
			Assert.NotEqual(Quaternion.identity, actor.transform.Find("Target").localRotation);
			// The comment: its edit button selects it, typed keys go into it and Return ends the edit; closing sends it (UserRename).
			UICamera.Click(GameObject.Find(root + "FriendActions/EditCommentBtn"));
			foreach (KeyCode k in new[] { KeyCode.H, KeyCode.I, KeyCode.Return }) { EngineHost.PressKey(k); EngineHost.RunFrame(); }
			Assert.Equal("hi", Label(root + "PlayerStatus/UserComment/Text"));
			UICamera.Click(GameObject.Find(root + "CloseBtn"));
			Assert.True(PlayerStart.RunUntil(() => !MonoSingleton<CommonUserStatus>.GetInstance().isActive), "profile still open");
			Assert.True(Idle());
			Assert.Equal("hi", start.Account().Comment);
			OpenFromMenuList("SubMenuListBase/BtnUserStatus");   // opened again, it shows the comment
			Assert.True(PlayerStart.RunUntil(() => MonoSingleton<CommonUserStatus>.GetInstance().isActive && Label(root + "PlayerStatus/UserComment/Text") == "hi"), "comment not shown again");
			EngineHost.RunFrames(20);
			UICamera.Click(GameObject.Find(root + "CloseBtn"));
			Assert.True(AtHome(), "not home after the profile");
		}

		// J14: the home's CP button opens the CP page, whose navigator says its line in its balloon; the return button closes it.
		[Fact]
		public void J14_CpPageFromHomeShowsItsNavigatorsLine()
		{
			const string Page = "UI Root (2D)/Camera/SystemPanel/CpPurchase";
			Assert.True(AtHome(), "not home");
			OpenFromMenuList("SubMenuListBase/Btn3_cp");
			Assert.True(PlayerStart.RunUntil(() => Label(Page + "/MenuFairy/MenuCharaBalloon/Label") == "Stones are sold here." && Idle()), "no navigator line");
			EngineHost.RunFrames(20);
			UICamera.Click(GameObject.Find(Page + "/BtnReturnFrame"));
			Assert.True(PlayerStart.RunUntil(() => !PlayerStart.Shown(Page)), "CP page not closed");
			Assert.True(AtHome(), "not home after the CP page");
		}

		// Stamina and the server clock: the client's clock follows the server's (ms); stamina spent comes back one point per
		// stp_heal_sec on both sides; the refill is charged the CP price the client shows (cp_immediate_list) and adds the rank's stamina.
		[Fact]
		public void StaminaComesBackOverTimeAndRefillCostsTheShownCp()
		{
			Assert.True(AtHome(), "not home");
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			lock (start.server.Endpoints) { start.Account().Stp = 10; start.Account().StpTime = now - 2 * 300 - 5; }
			RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
			UserStatus us = Singleton<UserStatus>.GetInstance();
			rm.RequestPlayerState(true);
			Assert.True(Idle());
			Assert.InRange(TimeManager.now(), now - 2, now + 5);
			Assert.Equal(12, us.playerState.stpNow);
			Assert.Equal(12, start.Account().Stp);
			Assert.Equal(5, us.playerHomePub.cureStpCp);
			int cp = start.Account().Cp;
			rm.RequestOrderCureStp(true);
			Assert.True(Idle());
			Assert.Equal(cp - 5, start.Account().Cp);
			Assert.Equal(42, start.Account().Stp);
			Assert.Equal(42, us.playerState.stpNow);
		}
	}

	// J17 on a Menu of its own: the inbox's calls are the old-spec ones this build no longer sends (RequestManager.connectStd only
	// shows the "old spec" notice and never answers), so the panel is left waiting.
	public class MenuMessageJobTests : IClassFixture<MenuStart>
	{
		readonly MenuStart start;
		public MenuMessageJobTests(MenuStart start) { this.start = start; }

		// J17: the message button asks for the inbox's message heads the old way: the notice names the call, no heads arrive.
		[Fact]
		public void J17_InboxAsksTheOldSpecMessageHeads()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			UICamera.Click(GameObject.Find("MenuPanel/m_homeMain/RightAnchor/FunctionBtnBase/BtnMessage"));
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			Assert.True(PlayerStart.RunUntil(() => w.GetActive()), "no inbox: " + MenuJobTests.Controller().Step);
			Assert.Equal("method_name:stdconnect/read/message_heads", w.GetBodyStr());
			Assert.Null(Singleton<UserStatus>.GetInstance().messageHeads);
		}
	}
}
