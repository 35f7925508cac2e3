using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// The start as the Player does it, in-process: the game server stand-in on a free loopback port, the scene table,
	// Boot loaded and frames run (short real-time waits while the server answers). The game keeps once-per-process
	// state (Boot's init flags, the server layer's singletons), so the app is started once, here, up to the Title
	// screen; what the boot left is noted for the J1 test and the J2 test goes on from that Title screen.
	public sealed class PlayerStart : IDisposable
	{
		public const string StartButton = "Root/TitleAct/Title/TitlePanel/Btn_FirstStart";
		public const string RetryButton = "UI Root (2D)/Camera/SystemPanel/MenuCommonWindow/BtnCenter";
		public readonly GameServerHost server;
		readonly string dataDir = Path.Combine(Path.GetTempPath(), "arpg-player-" + Guid.NewGuid().ToString("N"));
		public readonly bool reachedTitle, bootFinished, titleController, touchScreenShown, retryShown;
		public readonly string levelAtTitle, accountAtTitle, versionAtTitle;
		public readonly int serverAccountsAtTitle;

		public PlayerStart() : this(false) { }

		// serverLate: Boot first finds no server; its retry window is answered once the server is up (J1).
		internal PlayerStart(bool serverLate)
		{
			GameProcess.Restart(dataDir);
			int port = GameProcess.FreePort();
			SceneTable.Register();
			if (serverLate)
			{
				Boot.ip_addr = "http://127.0.0.1:" + port + "/socialsv/";
				Application.LoadLevel("Boot");
				retryShown = RunUntil(() => MonoSingleton<CommonWindow>.GetInstance().GetActive());
			}
			server = GameProcess.StartServer(port);
			if (serverLate) UICamera.Click(GameObject.Find(RetryButton));
			else Application.LoadLevel("Boot");
			reachedTitle = RunUntil(() => Application.loadedLevelName == "Title" && Shown(StartButton));
			levelAtTitle = Application.loadedLevelName;
			bootFinished = Boot.isFinishedBoot();
			titleController = UnityEngine.Object.FindObjectOfType<TitleController>() != null;
			touchScreenShown = Shown("Root/TitleAct/Touch Screen");
			versionAtTitle = reachedTitle ? GameObject.Find("Root/TitleAct/Title/TopLeft/Revision").GetComponent<UILabel>().text : null;
			accountAtTitle = Boot.GetAccountID(false);
			serverAccountsAtTitle = server.Endpoints.AccountIds().Count();
		}

		public void Dispose()
		{
			server.Stop();
			EngineHost.Reset();
			try { Directory.Delete(dataDir, true); } catch (IOException) { }
		}

		// Runs frames until done() holds; false after 4000 frames or 30 s.
		public static bool RunUntil(Func<bool> done)
		{
			Stopwatch clock = Stopwatch.StartNew();
			for (int i = 0; i < 20000 && clock.ElapsedMilliseconds < 30000; i++)
			{
				if (done()) return true;
				EngineHost.RunFrame();
				Thread.Sleep(1);
			}
			return done();
		}

		public static bool Shown(string path) { GameObject go = GameObject.Find(path); return go != null && go.activeInHierarchy; }
	}

	// J1's start: the server is down when Boot first calls it.
	public sealed class LateServerStart : IDisposable
	{
		public readonly PlayerStart start = new PlayerStart(true);

		public void Dispose() { start.Dispose(); }
	}

	public class PlayerTests : IClassFixture<LateServerStart>
	{
		readonly PlayerStart start;

		public PlayerTests(LateServerStart late) { start = late.start; }

		[Fact]
		public void BootHandshakeLoadsTitle()
		{
			Assert.True(start.retryShown, "no retry window while the server was down");
			Assert.True(start.reachedTitle, "Title's start button did not show; level " + start.levelAtTitle);
			Assert.True(start.bootFinished);
			Assert.True(start.titleController);
			// the version that Boot reads from its resource (server_version) and sends as its check code
			Assert.Equal("Ver.1.0.0", start.versionAtTitle);
			// No account yet: the first-start button, not the touch screen, and no account on the server.
			Assert.False(start.touchScreenShown);
			Assert.True(string.IsNullOrEmpty(start.accountAtTitle));
			Assert.Equal(0, start.serverAccountsAtTitle);
		}

		[Fact]
		public void TapSignsInRegistersAndLeavesTitle()
		{
			Assert.True(start.reachedTitle, "Title's start button did not show; level " + start.levelAtTitle);
			UICamera.Click(GameObject.Find(PlayerStart.StartButton));
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName != "Title"), "still on Title");
			// A new player (tutorial step 0) goes to the intro story.
			Assert.Equal("Adventure", Application.loadedLevelName);
			Assert.Equal(AdvData.TYPE.INTRO, AdvController.m_advType);
			string id = Boot.GetAccountID(false);
			Assert.False(string.IsNullOrEmpty(id));
			Assert.Equal(new[] { id }, start.server.Endpoints.AccountIds().ToArray());
		}
	}
}
