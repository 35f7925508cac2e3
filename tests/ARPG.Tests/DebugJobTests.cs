using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using GameServer;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// J33–J35: the sound test, the viewers and the boot harness, each loaded as the Player loads it (the scene table,
	// `--scene CLASS` for the debug classes) and driven by frames, clicks and the mouse.
	public class DebugJobTests : IDisposable
	{
		readonly string dataDir = Path.Combine(Path.GetTempPath(), "arpg-debug-" + Guid.NewGuid().ToString("N"));
		GameServerHost server;

		public DebugJobTests()
		{
			GameProcess.Restart(dataDir);
			SceneTable.Register();
		}

		public void Dispose()
		{
			if (server != null) server.Stop();
			EngineHost.Reset();
			try { Directory.Delete(dataDir, true); } catch (IOException) { }
		}

		static AudioSource[] Sounds(string clip)
		{
			return SoundManager.GetInstance().GetComponentsInChildren<AudioSource>().Where(a => a.clip != null && a.clip.name == clip).ToArray();
		}

		// A left click at a GUI position (y from the top of the screen): pressed one frame, released the next.
		static void GuiClick(float x, float y)
		{
			Vector3 pos = new Vector3(x, Screen.height - y, 0f);
			EngineHost.SetMouse(pos, true);
			EngineHost.RunFrame();
			EngineHost.SetMouse(pos, false);
			EngineHost.RunFrame();
		}

		// The sound test as the Title's sound-test button opens it after the boot (the asset list from the server): a music
		// button plays its clip from the asset bundles on the BGM channel, an action-sound button its clip on the SE channel
		// (stopping the music), and Stop stops it.
		[Fact]
		public void SoundTestButtonsPlayMusicAndSoundsAndStopStopsThem()
		{
			server = GameProcess.StartServer();
			Application.LoadLevel("Boot");
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Title" && PlayerStart.Shown("Root/SoundDebug")), "no Title");
			Assert.True(PlayerStart.RunUntil(() => Sounds("bgm_title01").Any(a => a.isPlaying)), "no title music");
			UICamera.Click(GameObject.Find("Root/SoundDebug"));
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "SoundDebug" && GameObject.Find("DebugSoundPlayerController/Panel/SeActionRoot") != null
				&& GameObject.Find("DebugSoundPlayerController/Panel/SeActionRoot").transform.childCount > 0), "no sound test");
			// The rows share their prefab's name: the Player's click picks the n-th (bgm_adv_normal01 is the music list's 7th).
			Program.Run("click BgmRoot/PlayButton(Clone)#7");
			Assert.True(PlayerStart.RunUntil(() => Sounds("bgm_adv_normal01").Any(a => a.isPlaying)), "music not playing");
			AudioSource bgm = Sounds("bgm_adv_normal01").Single(a => a.isPlaying);
			Assert.Equal(SoundManager.KEY_BGM, bgm.gameObject.name);
			Assert.True(bgm.loop);

			Program.Run("click SeActionRoot/PlayButton(Clone)#1");
			AudioSource se = Assert.Single(Sounds("act_avoiding01"));
			Assert.True(se.isPlaying);
			Assert.Equal(SoundManager.KEY_SE, se.gameObject.name);
			Assert.False(bgm.isPlaying);

			Program.Run("click BgmRoot/PlayButton(Clone)#6");
			Assert.True(PlayerStart.RunUntil(() => Sounds("bgm_adv_battle01").Any(a => a.isPlaying)), "music not playing");
			// A mistyped path reaches nothing and makes nothing.
			Program.Run("click DebugSoundPlayerController/Panel/Stopp");
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "Stopp");
			Program.Run("click DebugSoundPlayerController/Panel/Stop");
			Assert.False(se.isPlaying);
			Assert.DoesNotContain(SoundManager.GetInstance().GetComponentsInChildren<AudioSource>(), a => a.isPlaying);

			// The music column scrolls by a drag on its lowest shown row, which brings the stage music below ("[EFF]" rows, hidden
			// at first) into view; its button loads the music's effect from its asset bundle.
			Func<GameObject> boss = () => GameObject.Find("DebugSoundPlayerController/Panel/BgmRoot").GetComponentsInChildren<UILabel>()
				.Where(l => l.text == "bgm_stage_boss01").Select(l => l.transform.parent.gameObject).FirstOrDefault();
			Assert.Null(boss());
			for (int i = 0; i < 2; i++) Program.Run("drag 200 100 200 600 20 BgmRoot/PlayButton(Clone)#13");
			Assert.NotNull(boss());
			UICamera.Click(boss());
			Assert.True(PlayerStart.RunUntil(() => GameObject.Find("bgm_stage_boss01(Clone)") != null), "no stage music effect");
		}

		[Fact]
		public void AnimationViewerSwitchesModelsAndCyclesTheirClips()
		{
			SceneTable.RegisterDebugScene("AnimationTest");
			Application.LoadLevel("AnimationTest");
			EngineHost.RunFrames(2);
			GameObject first = GameObject.Find("Model01(Clone)");
			Assert.Null(GameObject.Find("Model02(Clone)"));	// inactive

			GuiClick(850f, 20f);	// the model "+"
			GameObject second = GameObject.Find("Model02(Clone)");
			Assert.False(first.activeSelf);
			Assert.True(second.activeSelf);

			Animation anim = second.GetComponent<Animation>();
			GuiClick(230f, 20f);	// the clip "+": idle -> walk
			Assert.True(anim.IsPlaying("walk"));
			GuiClick(210f, 20f);	// "-" twice wraps from idle to the last clip
			GuiClick(210f, 20f);
			Assert.True(anim.IsPlaying("attack"));
			Assert.False(anim.IsPlaying("walk"));

			GuiClick(850f, 20f);	// past the last model back to the first
			Assert.True(first.activeSelf);
		}

		// J34: the effect file name typed into EffectViewer2's OnGUI field (a press on the field focuses it), shown on the screen, and
		// PLAY loads that effect from the Player's server.
		[Fact]
		public void EffectViewer2PlaysTheTypedFileName()
		{
			server = GameProcess.StartServer();
			ARPG.Action.ResourceManager.Destroy();
			SceneTable.RegisterDebugScene("EffectViewer2");
			Application.LoadLevel("EffectViewer2");
			EngineHost.RunFrames(2);
			GuiClick(980f, 40f);
			Program.Run("type eff_water01");
			Assert.Contains("text field \"eff_water01\"", Program.Screen());
			GuiClick(980f, 60f);	// PLAY
			Assert.True(PlayerStart.RunUntil(() => GameObject.Find("eff_water01") != null), "no effect");
			ARPG.Action.ResourceManager.Destroy();
		}

		// J34: the look-at effects turn toward their targets, and a line effect follows its points, every frame.
		[Fact]
		public void LookAtAndLineEffectsFollowTheirTargetsEveryFrame()
		{
			SceneTable.RegisterDebugScene("cameraToLookAtTR");
			Application.LoadLevel("cameraToLookAtTR");
			EngineHost.RunFrame();
			GameObject board = GameObject.Find("cameraToLookAtTR");
			Transform cam = GameObject.Find("Main Camera").transform;
			board.GetComponent<cameraToLookAtTR>().v = new Vector3(0f, 3f, 0f);
			cam.position = new Vector3(6f, 3f, 0f);
			EngineHost.RunFrame();
			// Toward the camera's position less v: straight along +x.
			Assert.True(Vector3.Dot(board.transform.forward, Vector3.right) > 0.999f, board.transform.forward.ToString());

			SceneTable.RegisterDebugScene("demo_camera_lookAt_tr");
			Application.LoadLevel("demo_camera_lookAt_tr");
			EngineHost.RunFrame();
			Transform eye = GameObject.Find("demo_camera_lookAt_tr").transform, target = GameObject.Find("Target").transform;
			for (int i = 0; i < 3; i++)
			{
				target.position = new Vector3(i * 4f - 4f, 0f, 2f);
				EngineHost.RunFrame();
				Vector3 toward = (target.position - eye.position).normalized;
				Assert.True(Vector3.Dot(eye.forward, toward) > 0.999f, eye.forward + " vs " + toward);
			}

			// a rope from its root to its point 4 units away tiles 4 times
			SceneTable.RegisterDebugScene("LinePositionIW");
			Application.LoadLevel("LinePositionIW");
			EngineHost.RunFrames(2);
			GameObject line = GameObject.Find("LinePositionIW");
			Assert.Equal(new Vector3(4f, 0f, 0f), line.GetComponent<LineRenderer>().GetPosition(1));
			Assert.Equal(4f, line.renderer.material.mainTextureScale.x, 4);
		}

		[Fact]
		public void BootDebugHarnessBootsLogsInAndLoadsTheActors()
		{
			server = GameProcess.StartServer();
			// An account made earlier on this device, with its character.
			string id = GameProcess.OtherPlayer(server, "debug-device", "Tester");
			PlayerPrefs.SetString("ARPG_ACCOUNT_ID", id);

			SceneTable.RegisterDebugScene("BootDebug");
			Application.LoadLevel("BootDebug");
			Assert.True(PlayerStart.RunUntil(() => Singleton<UserStatus>.GetInstance().playerActor != null), "no current actor loaded");
			Assert.True(Boot.isFinishedBoot());
			Assert.True(MonoSingleton<RequestManager>.GetInstance().GetIsEnableMasterData());
			Assert.Equal(new[] { "Tester" }, Singleton<UserStatus>.GetInstance().playerActorList.Select(a => a.name).ToArray());
			Assert.Equal("Tester", Singleton<UserStatus>.GetInstance().playerActor.name);   // what its FINISH step logs
		}

		// J34: the effect viewer, once the boot harness beside it has the master data, names the effect of its id and plays it: its "+"
		// steps through the ids 0 to EffectParam.size - 1 and back to 0.
		[Fact]
		public void EffectViewerStepsThroughEveryEffect()
		{
			server = GameProcess.StartServer();
			PlayerPrefs.SetString("ARPG_ACCOUNT_ID", GameProcess.OtherPlayer(server, "debug-device", "Tester"));
			SceneTable.RegisterDebugScene("EffectViewer");
			Application.LoadLevel("EffectViewer");
			EffectViewer viewer = null;
			Assert.True(PlayerStart.RunUntil(() => (viewer = UnityEngine.Object.FindObjectOfType<EffectViewer>()) != null && Field(viewer, "dm") != null && !Field(viewer, "loading")), "no effect table");
			int size = ARPG.Action.EffectParam.size;
			Assert.True(size > 1);
			for (int i = 1; i <= size; i++)
			{
				GuiClick(430f, 20f);	// "+"
				Assert.Equal(i % size, (int)Field(viewer, "id"));
			}
		}

		// J35: the asset-bundle sample reads the bundle list from the server, then its "Load" button fetches the sample folder's
		// bundles and takes its three textures from them, and "Release" unloads them.
		[Fact]
		public void AssetBundleSampleLoadsAFolderAndReleasesIt()
		{
			server = GameProcess.StartServer();
			SceneTable.RegisterDebugScene("Sample1");
			Application.LoadLevel("Sample1");
			Sample1 sample = null;
			Assert.True(PlayerStart.RunUntil(() => (sample = UnityEngine.Object.FindObjectOfType<Sample1>()) != null && Field(sample, "isEnable")), "no list");
			GuiClick(Screen.width - 128, 64);
			Assert.True(PlayerStart.RunUntil(() => Field(sample, "textureC") != null), "textures not loaded");
			Assert.NotNull(Field(sample, "textureA"));
			const string a = "Assets/EzfulAssetBundle/Samples/Textures/a.png";
			Assert.NotNull(EzfulAssetBundle.Manager.Load(a));
			GuiClick(Screen.width - 128, 192);
			Assert.Null(EzfulAssetBundle.Manager.Load(a));
		}

		// J35: the bundle tester, started without Boot, loads its model through the game's loader from the Player's server and
		// spawns it once; the stage harness loads its stage.
		[Fact]
		public void BundleTesterSpawnsItsModelAndStageHarnessLoadsItsStage()
		{
			server = GameProcess.StartServer();
			SceneTable.RegisterDebugScene("AssetBundleTester");
			Application.LoadLevel("AssetBundleTester");
			Assert.True(PlayerStart.RunUntil(() => GameObject.Find("CubeTest(Clone)") != null), "no model");
			EngineHost.RunFrames(10);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == "CubeTest(Clone)"));

			// the stage harness loads its stage's bundle (beside the player's data), then the stage scene
			SceneTable.RegisterDebugScene("TestStage");
			Application.LoadLevel("TestStage");
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "MeadowStage"), "no stage: " + Application.loadedLevelName);
		}

		static dynamic Field(object o, string name) { return o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o); }
	}
}
