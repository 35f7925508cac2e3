using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// Jobs 1-6 from the Player's start (PlayerStart: server stand-in, Boot, Title), each class with its own start.
	static class StartJob
	{
		public const string TitleAct = "Root/TitleAct/";

		// The server stand-in's account (its state is in-process).
		public static Account ServerAccount(GameServerHost server, string id)
		{
			object all = typeof(Endpoints).GetField("accounts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server.Endpoints);
			return ((Dictionary<string, Account>)all)[id];
		}

		// A text field tapped, what it held deleted and TEXT typed, as the player does: the text shows in the field's label.
		public static void Retype(UIInput field, string text)
		{
			UICamera.Click(field.gameObject);
			while (field.value.Length > 0) { EngineHost.PressKey(KeyCode.Backspace); EngineHost.RunFrame(); }
			EngineHost.TypeText(text);
			EngineHost.RunFrame();
			Assert.Equal(text, field.label.text);
		}

		public static void Click(string path)
		{
			GameObject go = GameObject.Find(path);
			Assert.True(go != null && go.activeInHierarchy, path + " not shown");
			UICamera.Click(go);
			EngineHost.RunFrames(15);
		}

		// The names of the common windows opened from now on (CommonWindow logs each Open); a named one that the server's data
		// has no template for is marked so (CommonWindow logs that next; the code's unnamed windows set their own texts).
		public static List<string> WatchWindows()
		{
			List<string> opened = new List<string>();
			Application.RegisterLogCallback((c, s, t) =>
			{
				if (c.Contains("CommonWindow.Open ")) opened.Add(c.Substring(c.IndexOf("CommonWindow.Open ") + 18).Trim());
				else if (c.Contains("Can't find common window type") && opened.Count > 0 && opened[opened.Count - 1] != "") opened[opened.Count - 1] += " (no template)";
			});
			return opened;
		}

		// The button that a player taps on the open common window.
		public static void ConfirmWindow()
		{
			Assert.True(MonoSingleton<CommonWindow>.GetInstance().GetActive(), "no window open");
			MonoSingleton<CommonWindow>.GetInstance().OnClickBtn1();
			EngineHost.RunFrames(5);
		}

		public static void TapStart() { UICamera.Click(GameObject.Find(PlayerStart.StartButton)); }

		// The line that the Adventure scene's message window shows (null while it is hidden).
		public static string Line() { return PlayerStart.Shown("AdvController/MesWindow/Message") ? GameObject.Find("AdvController/MesWindow/Message").GetComponent<UILabel>().text : null; }
	}

	// A start of its own per test class (GameProcess.Restart clears what earlier classes left).
	public sealed class FreshStart : IDisposable
	{
		public readonly PlayerStart start = new PlayerStart();

		public void Dispose() { start.Dispose(); }
	}

	// J5: a new player goes from the intro story to the character creation and makes the character.
	public class CharaCreationJobTests : IClassFixture<FreshStart>
	{
		const string Pages = "UI Root (2D)/Camera/MenuPanel/CharaCreationMain/";
		readonly PlayerStart start;

		public CharaCreationJobTests(FreshStart fresh) { start = fresh.start; }

		[Fact]
		public void IntroGenderFaceHairNameCreateTheActor()
		{
			Assert.True(start.reachedTitle, "no Title: level " + start.levelAtTitle);
			List<string> windows = StartJob.WatchWindows();
			string name = CreateCharacter(windows);
			// The second introduction story follows; the server holds the actor and tutorial step 2.
			Assert.Equal("Adventure", Application.loadedLevelName);
			Assert.Equal(AdvData.TYPE.INTRO2, AdvController.m_advType);
			Account a = StartJob.ServerAccount(start.server, Boot.GetAccountID(false));
			Assert.True(PlayerStart.RunUntil(() => a.TutorialStep == 2), "tutorial step " + a.TutorialStep);
			System.Text.Json.Nodes.JsonObject actor = Assert.Single(a.Actors);
			Assert.Equal(name, (string)actor["name"]);
			Assert.Equal(1, (int)actor["gender"]);
			Assert.Equal((long)actor["id"], a.CurrentActor);
		}

		// From the Title's start button through the intro story and the five pages (female, face 3, hair 4, a suggested
		// name) until the scene is left; the name. Checks on the way that an empty name is refused.
		public static string CreateCharacter(List<string> windows = null)
		{
			if (windows == null) windows = StartJob.WatchWindows();
			StartJob.TapStart();
			// The first introduction's lines, each tapped on, then the creation.
			Assert.True(PlayerStart.RunUntil(() => StartJob.Line() == "At last, someone has answered the call."), "no intro line: " + Application.loadedLevelName);
			Assert.True(PlayerStart.RunUntil(() => { if (Time.frameCount % 10 == 0 && StartJob.Line() != null) UICamera.Click(GameObject.Find("AdvController/TapArea")); return Application.loadedLevelName == "CharaCreation"; }), "level " + Application.loadedLevelName);
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown(Pages + "01Intro/ConfirmBtn")), "intro page not shown");
			StartJob.Click(Pages + "01Intro/ConfirmBtn");
			StartJob.Click(Pages + "02Gender/Wrapper/Gender/Op1");
			StartJob.Click(Pages + "02Gender/ConfirmBtn");
			StartJob.Click(Pages + "03Face/Wrapper/FaceType/Op2");
			StartJob.Click(Pages + "03Face/ConfirmBtn");
			StartJob.Click(Pages + "04HairStyle/Wrapper/HairStyle/Op3");
			StartJob.Click(Pages + "04HairStyle/ConfirmBtn");
			// The model (its weapon in the hand) stands in the view, the loading mark gone.
			Assert.True(PlayerStart.RunUntil(() => GameObject.Find(Pages + "CommonStuff/CharaView/Camera3D/CharaModelHub/CharaModelBase/Actor") != null
				&& !PlayerStart.Shown("UI Root (2D)/Camera/SystemPanel/Indicator/IndConnect")), "no model shown");
			// An empty name is refused with the code's window and the final button stays hidden.
			StartJob.Click(Pages + "05Name/ConfirmBtn");
			Assert.Equal("CharaCreationNameEmpty", windows.Last());
			Assert.False(PlayerStart.Shown(Pages + "05Name/FinalConfirmBtn"));
			StartJob.ConfirmWindow();
			Assert.False(EngineHost.QuitRequested);
			// A suggested name for the gender, confirmed twice.
			StartJob.Click(Pages + "05Name/Wrapper/BtnRefresh");
			string name = GameObject.Find(Pages + "05Name/Wrapper/Name/InputWrapper").GetComponent<UIInputLostFocusSubmit>().value;
			Assert.Contains(name, new[] { "Ayla", "Cora" });
			StartJob.Click(Pages + "05Name/ConfirmBtn");
			StartJob.Click(Pages + "05Name/FinalConfirmBtn");
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName != "CharaCreation"), "still on CharaCreation");
			return name;
		}
	}

	// J2/J5 tutorial: a new player goes on from the character creation through the second story to the tutorial gacha,
	// whose scripted draw shows the new actor's equipped weapon; tapped through, it writes step 3 and opens the first
	// dungeon's story, then its tutorial battle, whose tips window opens; the clear writes step 4 and opens the result;
	// back home, the home tutorial's first window starts the training ground, whose clear writes step 5.
	public class TutorialJobTests : IClassFixture<FreshStart>
	{
		static string BattleState()
		{
			ActionMain m = ActionMain.getInstance();
			if (m == null) return "no ActionMain, level " + Application.loadedLevelName;
			Func<string, object> f = n => typeof(ActionMain).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
			System.Collections.IList players = (System.Collections.IList)f("players");
			return "started " + ActionMain.hasStarted() + " ready " + f("ready") + " status " + f("status") + " stageLoading " + f("mStageLoading") + " player " + (f("player_scr") != null)
				+ " players " + (players == null ? "-" : players.Count + " loading " + string.Join(",", players.Cast<ActionPlayer>().Select(p => p == null ? "null" : p.isLoading().ToString())))
				+ " boss " + f("loading_boss_appear") + " requesting " + RequestManager.GetInstance().GetIsRequesting() + " tut " + (Action2D.get() == null ? "-" : Action2D.get().tutorial.isOpen.ToString())
				+ " photon " + PhotonNetwork.connectionStateDetailed + " offline " + PhotonNetwork.offlineMode + " room " + (PhotonNetwork.room == null ? "-" : PhotonNetwork.room.name);
		}

		readonly PlayerStart start;

		public TutorialJobTests(FreshStart fresh) { start = fresh.start; }

		[Fact]
		public void CreationStoryTutorialGachaToTheFirstBattlesClear()
		{
			Assert.True(start.reachedTitle, "no Title: level " + start.levelAtTitle);
			CharaCreationJobTests.CreateCharacter();
			// The second introduction shows its first line; its skip button ends it.
			Assert.True(PlayerStart.RunUntil(() => StartJob.Line() == "Welcome. You look ready for the road."), "no story line: " + Application.loadedLevelName);
			StartJob.Click("AdvController/SkipBtn");
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Gacha"), "level " + Application.loadedLevelName);
			// The tutorial windows and the show are tapped through, as a player does: skipped once the drawn weapon's model (the show's
			// swd001_a00) is loaded and shown.
			const string Tut = "UI Root (2D)/Camera/Action2DTutorial", Result = "UI Root (2D)/Camera/MenuPanel/GachaResult/";
			List<string> tips = new List<string>();
			bool card = false;
			Assert.True(PlayerStart.RunUntil(() =>
			{
				if (PlayerStart.Shown(Tut)) { tips.Add(GameObject.Find(Tut + "/Title").GetComponent<UILabel>().text); StartJob.Click(Tut); }
				card |= PlayerStart.Shown(Result + "03_WeaponNew/WeaponObj/Weapon/Rotate/Sword/swd001_a00(Clone)");
				foreach (string b in new[] { Result + "SkipButton", Result + "04_ResultWindow/WindowBg/NextButton" })
					if (PlayerStart.Shown(b) && (card || !b.EndsWith("SkipButton"))) StartJob.Click(b);
				return Application.loadedLevelName != "Gacha";
			}), "still on Gacha, card shown: " + card);
			// The server's tips 10 and 11: one window before the draw, one after the result.
			Assert.Equal(new[] { "Your first summon", "Your weapon" }, tips.ToArray());
			UserStatus us = Singleton<UserStatus>.GetInstance();
			CardData drawn = Assert.Single(Assert.Single(us.gachaResult.getBox).card);
			Assert.Equal(CardData.TYPE.WEAPON, drawn.type);
			Assert.Contains(drawn.id, us.actorEquiped.sheet[us.actorEquiped.sid].eq);
			Assert.Equal("Adventure", Application.loadedLevelName);
			Assert.Equal(AdvData.TYPE.BEFORE_DUNGEON, AdvController.m_advType);
			Assert.Equal(10101, AdvController.m_dungeonId);
			Account a = StartJob.ServerAccount(start.server, Boot.GetAccountID(false));
			Assert.True(PlayerStart.RunUntil(() => a.TutorialStep == 3), "tutorial step " + a.TutorialStep);
			Assert.True(PlayerStart.RunUntil(() => StartJob.Line() == "Slimes have crept onto the meadow path."), "no dungeon story");
			StartJob.Click("AdvController/SkipBtn");
			// The dungeon's story skipped, its solo run is set up and matched, and the battle loads.
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "ActionMain"), "level " + Application.loadedLevelName + ", matching " + MenuMatching.GetState());
			Assert.Equal(10101, ActionSettings.getDungeon().stdId);
			// The stage's tutorial gimmick opens the attack tips (server tips 4), tapped away; the HUD's attack button, as they say, kills
			// the slime (left alone it stays), the run clears and writes step 4.
			Assert.True(PlayerStart.RunUntil(() => ActionMain.hasStarted() && Action2D.get().tutorial.isOpen), "no battle tutorial: " + BattleState());
			Assert.True(ActionMain.getInstance().isTutorial());
			GameObject tut = Action2D.get().tutorial.gameObject;
			Assert.Equal("Attack", tut.transform.Find("Title").GetComponent<UILabel>().text);
			UICamera.Click(tut);
			Assert.False(Action2D.get().tutorial.isOpen);
			ActionEnemy slime = ActionMain.getInstance().getEnemies().Single();
			EngineHost.RunFrames(240);
			Assert.Contains(slime, ActionMain.getInstance().getEnemies());
			GameObject attack = tut.transform.parent.Find("Panel/Buttons/Attack").gameObject;
			int frame = 0;
			Assert.True(PlayerStart.RunUntil(() => { if (frame++ % 30 == 0 && DungeonJobTests.Field<int>(slime, "m_HP") > 0) UICamera.Click(attack); return Application.loadedLevelName == "Result"; }), "still in " + Application.loadedLevelName);
			Assert.Equal(0, DungeonJobTests.Field<int>(slime, "m_HP"));
			Assert.True(PlayerStart.RunUntil(() => a.TutorialStep == 4), "tutorial step " + a.TutorialStep);
			// Tapped through the result and the meeting room to the home, whose tutorial window (GetBaseData seq_tutorial_list) sends the
			// player to the training ground: a tutorial run whose slime, killed with the attack button, clears it and writes step 5.
			const string Ok = "MenuPanel/m_tutorial/TutorialWindow/Bg/BtnFrame";
			string[] taps = { "ResultPanel/ResultStatusMain/ResultFrame/NextButton", "ResultPanel/ResultRewardMain/GetLockedGo/OpenWzForceButton", "ResultPanel/ResultRewardMain/GetLockedGo/OkButton",
				"ResultPanel/ResultRewardMain/GetItemGo/Button", "ResultPanel/ResultRewardMain/OpenButton", "ActionMain/root/UI Root (2D)/Camera/Meeting_Image/TopRight/Exit", "AdvController/SkipBtn" };
			Func<Func<bool>, bool> tapping = done => PlayerStart.RunUntil(() => { if (Time.frameCount % 30 == 0) foreach (string t in taps) if (PlayerStart.Shown(t)) UICamera.Click(GameObject.Find(t)); return done(); });
			Func<string> title = () => PlayerStart.Shown(Ok) ? GameObject.Find("MenuPanel/m_tutorial/m_titleLabel").GetComponent<UILabel>().text : "";
			// (a tap on it while it opens, at scale zero and its pages not yet filled, reaches nothing; once open, a tap goes on)
			Assert.True(tapping(() => PlayerStart.Shown(Ok)), "no home tutorial: " + Application.loadedLevelName);
			List<string> thrown = new List<string>();
			Application.RegisterLogCallback((c, st, t) => { if (t == LogType.Exception) thrown.Add(c); });
			UICamera.Click(GameObject.Find(Ok));
			Assert.True(tapping(() => title() != "" && !GameObject.Find("MenuPanel/m_tutorial").GetComponent<MenuCommonTutorial>().m_anim.isPlaying), "no open home tutorial");
			Assert.Empty(thrown);
			Assert.Equal("Sword practice", title());
			UICamera.Click(GameObject.Find(Ok));
			Assert.True(tapping(() => ActionMain.hasStarted() && Action2D.get().tutorial.isOpen), "no training run: " + BattleState());
			Assert.Equal(900101, ActionSettings.getDungeon().stdId);
			UICamera.Click(Action2D.get().tutorial.gameObject);
			attack = Action2D.get().tutorial.transform.parent.Find("Panel/Buttons/Attack").gameObject;
			Assert.True(PlayerStart.RunUntil(() => { if (frame++ % 30 == 0 && ActionMain.hasStarted()) UICamera.Click(attack); return a.TutorialStep == 5; }), "tutorial step " + a.TutorialStep);
		}
	}

	// J1: a server in maintenance (HTTP 503 to the first call, CommonGetUrl) sends the boot to the Title's maintenance
	// screen; its page button opens the maintenance page in the web view (J3).
	public class MaintenanceJobTests : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly string dataDir = Path.Combine(Path.GetTempPath(), "arpg-maint-" + Guid.NewGuid().ToString("N"));

		public MaintenanceJobTests()
		{
			// Restart also clears the common-window texts: without them yet, the boot's maintenance answer reboots straight into the Title.
			GameProcess.Restart(dataDir);
			int port = GameProcess.FreePort();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(() =>
			{
				try { while (true) { HttpListenerContext c = listener.GetContext(); c.Response.StatusCode = 503; c.Response.Close(); } }
				catch (Exception) { }
			}) { IsBackground = true }.Start();
			Boot.ip_addr = "http://127.0.0.1:" + port + "/socialsv/";
			EngineHost.PlainHttpServers.Add("127.0.0.1:" + port);
			PlatformLogin.Install();
			SceneTable.Register();
		}

		public void Dispose()
		{
			listener.Stop();
			EngineHost.Reset();
			try { Directory.Delete(dataDir, true); } catch (IOException) { }
		}

		[Fact]
		public void MaintenanceAnswerShowsTitleMaintenanceAndItsPage()
		{
			Application.LoadLevel("Boot");
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Title" && PlayerStart.Shown(StartJob.TitleAct + "Maintenance")), "level " + Application.loadedLevelName);
			Assert.True(Singleton<UserStatus>.GetInstance().isMaintenance);
			Assert.False(PlayerStart.Shown(PlayerStart.StartButton));
			StartJob.Click(StartJob.TitleAct + "Maintenance/BtnDetail");
			Assert.True(PlayerStart.Shown("Root/TitleWeb/WebFrame"), "web view not shown");
			Assert.Equal(Singleton<UserStatus>.GetInstance().titleWebUrl, WebGUI.url);
			Assert.False(string.IsNullOrEmpty(WebGUI.url));
		}
	}

	// J3: on the Title, the cache is wiped after two confirmations, the terms open in the browser, and the back key's
	// question keeps the game on No and quits on Yes.
	public class TitleUtilityJobTests : IClassFixture<FreshStart>
	{
		readonly PlayerStart start;

		public TitleUtilityJobTests(FreshStart fresh) { start = fresh.start; }

		[Fact]
		public void ClearCacheTermsAndQuit()
		{
			Assert.True(start.reachedTitle, "no Title: level " + start.levelAtTitle);
			List<string> windows = StartJob.WatchWindows();
			string cached = Path.Combine(Application.persistentDataPath, "EzfulAssetBundle", "bundle.unity3d");
			Directory.CreateDirectory(Path.GetDirectoryName(cached));
			File.WriteAllText(cached, "x");
			StartJob.Click(StartJob.TitleAct + "Title/BottomLeft/BtnClearCache");
			Assert.Equal("ClearCacheSelRequest", windows.Last());
			Assert.True(File.Exists(cached));
			StartJob.ConfirmWindow();
			Assert.Equal("ClearCacheCnfRequest", windows.Last());
			Assert.False(File.Exists(cached));
			StartJob.ConfirmWindow();

			StartJob.Click(StartJob.TitleAct + "Title/BottomRight/BtnAgreement");
			Assert.Contains(EngineHost.OpenedUrls, u => u.Contains("/terms/"));

			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.RunFrames(3);
			Assert.Equal("ExitApp", windows.Last());
			StartJob.Click("UI Root (2D)/Camera/SystemPanel/MenuCommonWindow/BtnLeft");
			Assert.False(EngineHost.QuitRequested);
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.RunFrames(3);
			StartJob.ConfirmWindow();
			Assert.True(EngineHost.QuitRequested);
		}
	}

	// J2: a second start with the saved account logs that account in (no new registration) and goes on by its step.
	public class SecondStartJobTests : IClassFixture<FreshStart>
	{
		readonly PlayerStart start;

		public SecondStartJobTests(FreshStart fresh) { start = fresh.start; }

		[Fact]
		public void SavedAccountLogsIn()
		{
			Assert.True(start.reachedTitle, "no Title: level " + start.levelAtTitle);
			StartJob.TapStart();
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Adventure"), "level " + Application.loadedLevelName);
			string id = Boot.GetAccountID(false);

			GameProcess.Restart(EngineHost.DataPath);
			Application.LoadLevel("Boot");
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Title" && PlayerStart.Shown(StartJob.TitleAct + "Touch Screen")), "no touch screen");
			Assert.False(PlayerStart.Shown(PlayerStart.StartButton));
			Assert.Equal(id, Boot.GetAccountID(false));
			Assert.True(PlayerStart.RunUntil(() =>
			{
				if (PlayerStart.Shown(StartJob.TitleAct + "Touch Screen")) UICamera.Click(GameObject.Find(StartJob.TitleAct + "Touch Screen"));
				return Application.loadedLevelName != "Title";
			}), "still on Title");
			Assert.Equal("Adventure", Application.loadedLevelName);
			Assert.Equal(new[] { id }, start.server.Endpoints.AccountIds().ToArray());
			Assert.Equal(id, Boot.GetAccountID(false));
		}
	}

	// J4: on the Menu, home's menu button and the sub-menu's pass button open the transfer screen (MenuModelTransfer2):
	// it shows the transfer ID; mismatching or too short passwords are refused with the code's windows, matching ones
	// are set. On another device (a new data folder) the Title's take-over view redeems them: a wrong password gets the
	// server's refusal, the right one takes the account over and reboots into it.
	public class AccountTransferJobTests : IClassFixture<MenuStart>
	{
		const string Screen = "MenuPanel/m_menuModelTransfer/Transfer/";
		readonly MenuStart start;

		public AccountTransferJobTests(MenuStart start) { this.start = start; }

		static string SetPassword(List<string> windows, string pass, string repass)
		{
			StartJob.Retype(GameObject.Find(Screen + "PaaaSetting/bar_Pass").GetComponent<UIInput>(), pass);
			StartJob.Retype(GameObject.Find(Screen + "PaaaSetting/bar_Repass").GetComponent<UIInput>(), repass);
			int opened = windows.Count;
			StartJob.Click(Screen + "SetBtn");
			Assert.True(PlayerStart.RunUntil(() => windows.Count > opened), "no window");
			string w = windows.Last();
			StartJob.ConfirmWindow();
			return w;
		}

		[Fact]
		public void IssueOnMenuAndRedeemOnTitle()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			List<string> windows = StartJob.WatchWindows();
			Account account = start.Account();
			StartJob.Click("MenuPanel/m_homeMain/RightAnchor/FunctionBtnBase/BtnMenu");
			StartJob.Click("MenuPanel/m_homeMain/SubMenuListBase/Btn12_pass");
			Assert.True(PlayerStart.RunUntil(() => MenuJobTests.Controller().Step == MenuController.STEP.MODEL_TRANSFER && PlayerStart.Shown(Screen + "AcountID/IDLbl")
				&& GameObject.Find(Screen + "AcountID/IDLbl").GetComponent<UILabel>().text != ""), "no transfer screen: " + MenuJobTests.Controller().Step);
			string transferId = GameObject.Find(Screen + "AcountID/IDLbl").GetComponent<UILabel>().text;
			Assert.Equal(account.TransferId, transferId);
			StartJob.Click(Screen + "CopyBtn");
			Assert.Equal("CopyTakeOver", windows.Last());
			StartJob.ConfirmWindow();
			Assert.False(PlayerStart.Shown(Screen + "Configured"));
			Assert.Equal("TransferPasswordDiffer", SetPassword(windows, "secret12", "secret13"));
			Assert.Equal("TransferPasswordLengthError", SetPassword(windows, "abc12", "abc12"));
			Assert.Equal("TransferPasswordLengthError", SetPassword(windows, "abcdefghijklm", "abcdefghijklm"));
			Assert.Null(account.TransferPassword);
			Assert.Equal("TransferPasswordSuccess", SetPassword(windows, "secret12", "secret12"));
			Assert.True(PlayerStart.Shown(Screen + "Configured"));
			Assert.Equal(Utility.makeMD5("secret12"), account.TransferPassword);

			// Redeem on a new device: no account there yet.
			string otherDevice = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "arpg-device2-" + Guid.NewGuid().ToString("N"));
			GameProcess.Restart(otherDevice);
			Application.LoadLevel("Boot");
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Title" && PlayerStart.Shown(PlayerStart.StartButton)), "no Title");
			Assert.True(string.IsNullOrEmpty(Boot.GetAccountID(false)));
			// The take-over button's target (TitleAct hides that button on this platform's title).
			UnityEngine.Object.FindObjectOfType<TitleController>().ShowAccTransferView();
			EngineHost.RunFrame();
			GameObject.Find("Root/AccountTransfer2/Transfer/AcountID/bar_ID").GetComponent<UIInput>().value = transferId;
			UIInput redeemPass = GameObject.Find("Root/AccountTransfer2/Transfer/PaaaSetting/bar_Pass").GetComponent<UIInput>();
			redeemPass.value = "secret99";
			int opened = windows.Count;
			StartJob.Click("Root/AccountTransfer2/Transfer/DecideBtn");
			Assert.True(PlayerStart.RunUntil(() => MonoSingleton<CommonWindow>.GetInstance().GetActive()), "no error window");
			Assert.Equal(new[] { "NetErr" }, windows.Skip(opened).ToArray());
			Assert.Contains("password is wrong", MonoSingleton<CommonWindow>.GetInstance().GetBodyStr());
			StartJob.ConfirmWindow();
			Assert.True(string.IsNullOrEmpty(Boot.GetAccountID(false)));

			redeemPass.value = "secret12";
			StartJob.Click("Root/AccountTransfer2/Transfer/DecideBtn");
			Assert.True(PlayerStart.RunUntil(() => windows.Last() == "TakeoverSuccess"), "last window " + windows.Last());
			StartJob.ConfirmWindow();
			Assert.Equal(start.account, Boot.GetAccountID(false));
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Title" && PlayerStart.Shown(StartJob.TitleAct + "Touch Screen")), "no Title after the reboot");
			Assert.Equal(new[] { start.account }, start.server.Endpoints.AccountIds().ToArray());
			try { System.IO.Directory.Delete(otherDevice, true); } catch (System.IO.IOException) { }
		}
	}

	// J5 edit: the house's character-edit button first refuses while an equip set holds gender-limited gear, naming the
	// set. With unrestricted gear it asks with the money shown and opens CharaCreation in edit mode with the actor's look
	// and name; the final confirmation pays chara_edit_flora on the server and returns to the Menu. A second edit with too
	// little money left is refused, and the return button then leaves the edit.
	public class CharaEditJobTests : IClassFixture<MenuStart>
	{
		const string Pages = "UI Root (2D)/Camera/MenuPanel/CharaCreationMain/";
		readonly MenuStart start;

		public CharaEditJobTests(MenuStart start) { this.start = start; }

		static string TapEdit(List<string> windows)
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			StartJob.Click("MenuPanel/m_homeMain/FacilityBtnBase/BtnHouse/HouseIcon");
			StartJob.Click("MenuPanel/m_homeMain/SubMenuHouseBase/BtnCharaEdit");
			return windows.Last();
		}

		static void OpenEdit(List<string> windows)
		{
			Assert.Equal("CharaCreationRetryConfirm", TapEdit(windows));
			StartJob.ConfirmWindow();
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "CharaCreation" && PlayerStart.Shown(Pages + "01Intro/ConfirmBtn")), "no edit: " + Application.loadedLevelName);
			Assert.True(CharaCreationMain.isEditMode);
			StartJob.Click(Pages + "01Intro/ConfirmBtn");
			StartJob.Click(Pages + "02Gender/ConfirmBtn");
			StartJob.Click(Pages + "03Face/ConfirmBtn");
			StartJob.Click(Pages + "04HairStyle/Wrapper/HairStyle/Op1");
			StartJob.Click(Pages + "04HairStyle/ConfirmBtn");
		}

		// The account's cards on the server, as equip_limit says (CardData.EQUIP_LIMIT: 0 none, 1 male only), loaded again
		// by the client once the home is up (the home's set-up reads the equipped weapon).
		void GenderLimit(int equipLimit)
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			lock (start.server.Endpoints) foreach (System.Text.Json.Nodes.JsonObject c in start.Account().Cards.Values) c["equip_limit"] = equipLimit;
			MonoSingleton<RequestManager>.GetInstance().RequestCardStock(true);
			Assert.True(PlayerStart.RunUntil(() => !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()));
		}

		[Fact]
		public void GearAndShortMoneyRefusedPaidEditSaved()
		{
			List<string> windows = StartJob.WatchWindows();
			Account acc = start.Account();
			GenderLimit(1);
			Assert.Equal("CharaCreationRetryConfFailed", TapEdit(windows));
			Assert.Contains("1", MonoSingleton<CommonWindow>.GetInstance().GetBodyStr());
			StartJob.ConfirmWindow();
			Assert.Equal("Menu", Application.loadedLevelName);

			GenderLimit(0);
			acc.Money = 600;
			int hair = (int)acc.Actors[0]["hair_style"];
			OpenEdit(windows);
			UIInputLostFocusSubmit input = GameObject.Find(Pages + "05Name/Wrapper/Name/InputWrapper").GetComponent<UIInputLostFocusSubmit>();
			Assert.Equal("Tester", input.value);
			input.value = "Renamed";
			StartJob.Click(Pages + "05Name/ConfirmBtn");
			StartJob.Click(Pages + "05Name/FinalConfirmBtn");
			Assert.Equal("CharaCreationRetryFinishConf", windows.Last());
			StartJob.ConfirmWindow();
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Menu"), "level " + Application.loadedLevelName);
			Assert.Equal(100, acc.Money);
			Assert.Equal("Renamed", (string)Assert.Single(acc.Actors)["name"]);
			Assert.NotEqual(hair, (int)acc.Actors[0]["hair_style"]);

			// 100 left: the edit screen opens, but its final step refuses for the money, before any call.
			OpenEdit(windows);
			Assert.Equal(100, Singleton<UserStatus>.GetInstance().playerState.money);
			StartJob.Click(Pages + "05Name/ConfirmBtn");
			StartJob.Click(Pages + "05Name/FinalConfirmBtn");
			Assert.Equal("CmnErrShortMoney", windows.Last());
			StartJob.ConfirmWindow();
			Assert.Equal(100, acc.Money);
			Assert.Equal("CharaCreation", Application.loadedLevelName);
			// The return button leaves the edit unpaid.
			StartJob.Click("UI Root (2D)/Camera/MenuPanel/MenuBg/BtnReturnFrame/ReturnBtn");
			Assert.True(PlayerStart.RunUntil(() => MenuJobTests.AtHome()), "level " + Application.loadedLevelName);
			Assert.Equal(100, acc.Money);
		}
	}

	// J6: from the Menu's sub-menu (character select), the character list shows the player's actor and an open create
	// slot; picking the actor goes through the old-spec call (set_current_actor), which this build only answers with the
	// old-spec dialog; return goes back to the Menu.
	public class CharaSelectionJobTests : IClassFixture<MenuStart>
	{
		const string List = "UI Root (2D)/Camera/MenuPanel/CharaSelectionMain/";
		readonly MenuStart start;

		public CharaSelectionJobTests(MenuStart start) { this.start = start; }

		[Fact]
		public void ListShowsTheActorAndPickingItUsesTheOldSpecCall()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			List<string> windows = StartJob.WatchWindows();
			StartJob.Click("MenuPanel/m_homeMain/RightAnchor/FunctionBtnBase/BtnMenu");
			StartJob.Click("MenuPanel/m_homeMain/SubMenuListBase/Btn1_charaSel");
			Assert.True(PlayerStart.RunUntil(() => PlayerStart.Shown(List + "CharaSlot0/CharaWrapper/NameWrapper/Lbl")
				&& GameObject.Find(List + "CharaSlot0/CharaWrapper/NameWrapper/Lbl").GetComponent<UILabel>().text == "Tester"), "no actor slot: " + Application.loadedLevelName);
			Assert.True(PlayerStart.Shown(List + "CharaSlot1/CreateNew"));
			StartJob.Click(List + "CharaSlot0");
			Assert.Equal("Tester", GameObject.Find(List + "ActorDetail/Wrapper/CharacterStatus/NameField/Text").GetComponent<UILabel>().text);
			StartJob.Click(List + "ActorDetail/Wrapper/ConfirmBtn");
			Assert.Equal("", windows.Last());
			Assert.EndsWith("/set_current_actor", MonoSingleton<CommonWindow>.GetInstance().GetBodyStr());
			StartJob.ConfirmWindow();
			Assert.Equal("CharaSelection", Application.loadedLevelName);
			StartJob.Click(List + "ActorDetail/Wrapper/CloseBtn");
			StartJob.Click("UI Root (2D)/Camera/MenuPanel/MenuBg/BtnReturnFrame/ReturnBtn");
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Menu"), "level " + Application.loadedLevelName);
		}
	}

	// J7 in the tutorial (step 6, the house just open): the menu list opens from the home once its tutorial window is tapped away,
	// without the login bonus calendar, which waits for the daily bonus (step 15; before it there is no day to show); the house
	// shows its warehouse closed until step 17, and a tap on it tells so.
	public class HomeInTutorialJobTests : IClassFixture<FreshStart>
	{
		readonly PlayerStart start;

		public HomeInTutorialJobTests(FreshStart fresh) { start = fresh.start; }

		[Fact]
		public void MenuListHasNoLoginBonusBeforeTheDailyBonus()
		{
			const string Ok = "MenuPanel/m_tutorial/TutorialWindow/Bg/BtnFrame", Home = "MenuPanel/m_homeMain/";
			Assert.True(start.reachedTitle, "no Title: level " + start.levelAtTitle);
			StartJob.TapStart();
			Assert.True(PlayerStart.RunUntil(() => start.server.Endpoints.AccountIds().Any()));
			// While Title signs in, the account gets its actor and tutorial step 6 (past the first dungeon) on the server stand-in.
			string id = start.server.Endpoints.AccountIds().First();
			lock (start.server.Endpoints)
			{
				start.server.Endpoints.Handle("RegistActor", new Dictionary<string, string> { { "name", "Tester" } }, id);
				start.server.Endpoints.Handle("TutorialStep", new Dictionary<string, string> { { "step", "6" } }, id);
			}
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Menu" && PlayerStart.Shown(Ok)), "no home tutorial");
			// The window tapped away (each time it shows), then a home button tapped until what it opens shows (the home takes it once
			// its opening is over).
			Func<string, string, bool> tapUntil = (button, shown) => PlayerStart.RunUntil(() =>
			{
				string tap = PlayerStart.Shown(Ok) ? Ok : Home + button;
				if (Time.frameCount % 30 == 0 && PlayerStart.Shown(tap)) UICamera.Click(GameObject.Find(tap));
				return PlayerStart.Shown(Home + shown);
			});
			Assert.True(tapUntil("RightAnchor/FunctionBtnBase/BtnMenu", "SubMenuListBase/Btn9_info"), "no menu list");
			Assert.False(PlayerStart.Shown(Home + "SubMenuListBase/BtnLoginBonus"));
			StartJob.Click(Home + "SubMenuListBase/BtnClose");
			List<string> windows = StartJob.WatchWindows();
			Assert.True(tapUntil("FacilityBtnBase/BtnHouse/HouseIcon", "SubMenuHouseBase/BtnEquip"), "no house menu");
			Assert.False(PlayerStart.Shown(Home + "SubMenuHouseBase/BtnWarehouse"));
			StartJob.Click(Home + "SubMenuHouseBase/BtnWarehouseClosed");
			Assert.Equal("MenuHomeSubHmWarehouseClosed", windows.Last());
			StartJob.ConfirmWindow();
		}
	}
}
