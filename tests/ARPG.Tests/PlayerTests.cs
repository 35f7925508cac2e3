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
		public readonly GameServerHost server;
		readonly string dataDir = Path.Combine(Path.GetTempPath(), "arpg-player-" + Guid.NewGuid().ToString("N"));
		public readonly bool reachedTitle, bootFinished, titleController, touchScreenShown;
		public readonly string levelAtTitle, accountAtTitle;
		public readonly int serverAccountsAtTitle;

		public PlayerStart()
		{
			GameProcess.Restart(dataDir);
			server = GameProcess.StartServer();
			SceneTable.Register();
			Application.LoadLevel("Boot");
			reachedTitle = RunUntil(() => Application.loadedLevelName == "Title" && Shown(StartButton));
			levelAtTitle = Application.loadedLevelName;
			bootFinished = Boot.isFinishedBoot();
			titleController = UnityEngine.Object.FindObjectOfType<TitleController>() != null;
			touchScreenShown = Shown("Root/TitleAct/Touch Screen");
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

	public class PlayerTests : IClassFixture<PlayerStart>
	{
		readonly PlayerStart start;

		public PlayerTests(PlayerStart start) { this.start = start; }

		[Fact]
		public void BootHandshakeLoadsTitle()
		{
			Assert.True(start.reachedTitle, "Title's start button did not show; level " + start.levelAtTitle);
			Assert.True(start.bootFinished);
			Assert.True(start.titleController);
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
