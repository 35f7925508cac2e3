/*
 * Runs the game's base classes on the engine host, with a new temporary data folder for each test.
 * The constructor points EngineHost.DataPath at that folder and clears the engine and the
 * LocalSaveData singleton. Dispose restores the old path and deletes every folder that was made.
 * The small components at the top only record the calls the base classes make into them, by
 * message name or by override. Time moves only through EngineHost.RunFrame and RunFrames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	/// <summary>
	/// PostAwake is private and nothing here calls it, so a count above zero shows that the
	/// singleton base invokes it by name.
	/// </summary>
	public class PostAwakeSingleton : MonoBehaviourSingleton<PostAwakeSingleton>
	{
		public int postAwakes;
		void PostAwake() { postAwakes++; }
	}

	public class IdReceiver : MonoBehaviour
	{
		public List<int> ids = new List<int>();
		void OnClickID(int id) { ids.Add(id); }
	}

	/// <summary>
	/// Each hook appends its own name, so the list shows which set-up and tear-down steps ran, and
	/// in what order.
	/// </summary>
	public class ScreenEx : MonoBhvEx
	{
		public List<string> calls = new List<string>();
		protected override void OnInit() { calls.Add("OnInit"); }
		protected override void LateInit() { calls.Add("LateInit"); }
		protected override void UnLateInit() { calls.Add("UnLateInit"); }
		protected override void UnOnInit() { calls.Add("UnOnInit"); }
	}

	// The engine rules (coroutines, messages and Invoke by name, PlayerPrefs) and the game's own base classes
	// (MonoSingleton, MonoBhvEx, CustomEase, SoundManager with LocalSaveData), run through the game's classes.
	public class BaseClassTests : IDisposable
	{
		readonly string savedDataPath = EngineHost.DataPath;
		readonly List<string> dirs = new List<string>();

		public BaseClassTests()
		{
			EngineHost.DataPath = NewDir();
			EngineHost.Reset();
			Singleton<LocalSaveData>.Reset();
		}

		public void Dispose()
		{
			EngineHost.Reset();
			EngineHost.DataPath = savedDataPath;
			// Directory.Delete throws an IOException for a folder that is locked or already gone.
			// It is swallowed so that one failure neither breaks teardown nor leaves the remaining
			// folders behind.
			foreach (string d in dirs) try { Directory.Delete(d, true); } catch (IOException) { }
		}

		string NewDir()
		{
			string d = Path.Combine(Path.GetTempPath(), "arpg-tbase-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(d);
			dirs.Add(d);
			return d;
		}

		// A restart: the saved files are what is left; everything held in memory is gone.
		void Restart()
		{
			string next = NewDir();
			foreach (string f in Directory.GetFiles(EngineHost.DataPath)) File.Copy(f, Path.Combine(next, Path.GetFileName(f)));
			EngineHost.DataPath = next;
			EngineHost.Reset();
			Singleton<LocalSaveData>.Reset();
		}

		/// <summary>
		/// show(305, ...) fills digits from the lowest: nums[0] shows 5, nums[2] shows 3, and
		/// nums[3] onward stay hidden. The waits pin the frame length: the first routine outlives
		/// 15 frames but not 35, and the second outlives 20 but not 35. So a frame must last
		/// between 1/35 and 1/20 of a second.
		/// </summary>
		[Fact]
		public void DamageNumberHidesAfterItsTimeUnlessShownAgain()
		{
			GameObject go = new GameObject("Damage");
			go.SetActive(false);
			Action2DDamage dmg = go.AddComponent<Action2DDamage>();
			dmg.offset = new GameObject("Offset").transform;
			dmg.anim = go.AddComponent<Animation>();
			dmg.nums = new GameObject[8];
			for (int i = 0; i < 8; i++) { dmg.nums[i] = new GameObject("n" + i); dmg.nums[i].AddComponent<UISprite>(); }

			dmg.show(305, (int)Action2DDamage.Type.Normal, false, Vector3.zero, 1f, false);
			Assert.True(go.activeSelf);
			Assert.Equal("NumberIcon_5", dmg.nums[0].GetComponent<UISprite>().spriteName);
			Assert.Equal("NumberIcon_3", dmg.nums[2].GetComponent<UISprite>().spriteName);
			Assert.False(dmg.nums[3].activeSelf);
			EngineHost.RunFrames(15);
			Assert.True(go.activeSelf);                 // WaitForSeconds(1) still running
			dmg.show(7, (int)Action2DDamage.Type.Normal, false, Vector3.zero, 1f, false);
			EngineHost.RunFrames(20);                   // the first routine's second is over, but a newer show owns the number
			Assert.True(go.activeSelf);
			EngineHost.RunFrames(15);
			Assert.False(go.activeSelf);
		}

		/// <summary>
		/// The first OnClick, sent before OnClickNotify is set, must neither throw nor deliver
		/// anything, so the receiver ends with the single id 4.
		/// </summary>
		[Fact]
		public void ButtonClickSendsItsIdByNameToTheReceiver()
		{
			GameObject receiver = new GameObject("Receiver");
			IdReceiver r = receiver.AddComponent<IdReceiver>();
			GameObject btn = new GameObject("Btn");
			BtnMessageOnClickID click = btn.AddComponent<BtnMessageOnClickID>();
			click.ID = 4;
			btn.SendMessage("OnClick");                 // no receiver set: nothing happens
			click.OnClickNotify = receiver;
			btn.SendMessage("OnClick");
			Assert.Equal(new List<int> { 4 }, r.ids);
		}

		/// <summary>
		/// GetInstance must not run PostAwake at once; after two frames it has run exactly once.
		/// One frame after Destroy, the old object is gone and GetInstance builds a new one whose
		/// count starts again.
		/// </summary>
		[Fact]
		public void SingletonPostAwakeRunsOnceByInvokeAfterAwakeAndAgainForANewInstance()
		{
			PostAwakeSingleton first = PostAwakeSingleton.GetInstance();
			Assert.Equal(0, first.postAwakes);
			EngineHost.RunFrame();
			EngineHost.RunFrame();
			Assert.Equal(1, first.postAwakes);
			UnityEngine.Object.Destroy(first.gameObject);
			EngineHost.RunFrame();
			PostAwakeSingleton second = PostAwakeSingleton.GetInstance();
			Assert.NotSame(first, second);
			EngineHost.RunFrame();
			Assert.Equal(1, second.postAwakes);
		}

		[Fact]
		public void InstallUuidSurvivesARestartAndIsNewOnAnotherInstall()
		{
			string uuid = BundleVersion.GetUUID();
			Assert.True(Guid.TryParse(uuid, out _));
			Restart();
			Assert.Equal(uuid, BundleVersion.GetUUID());
			EngineHost.DataPath = NewDir();
			EngineHost.Reset();
			Assert.NotEqual(uuid, BundleVersion.GetUUID());
		}

		[Fact]
		public void MonoSingletonAdoptsTheSceneCopyThenMakesItsOwnThatOutlivesSceneLoads()
		{
			// GetInstance must adopt the SoundManager on the first scene's SoundRoot. Loading the
			// other scene destroys that copy, so the == null checks rely on destroyed-object
			// equality. GetInstance then makes its own copy, which later loads leave in place
			// until SoundManager.Destroy.
			EngineHost.RegisterScene("BaseTestScene", "SoundRoot", typeof(SoundManager));
			EngineHost.RegisterScene("BaseTestScene2", "Other");
			Application.LoadLevel("BaseTestScene");
			EngineHost.RunFrame();
			SoundManager inScene = SoundManager.GetInstance();
			Assert.Same(GameObject.Find("SoundRoot"), inScene.gameObject);

			Application.LoadLevel("BaseTestScene2");
			EngineHost.RunFrame();
			Assert.True(inScene == null);
			SoundManager own = SoundManager.GetInstance();
			Assert.NotNull(own);
			Assert.True(SoundManager.Exists());
			Application.LoadLevel("BaseTestScene2");
			EngineHost.RunFrame();
			Assert.Same(own, SoundManager.GetInstance());

			SoundManager.Destroy();
			EngineHost.RunFrame();
			Assert.True(own == null);
			Assert.False(SoundManager.Exists());
			Assert.NotSame(own, SoundManager.GetInstance());
		}

		[Fact]
		public void MonoBhvExSetsUpOnceShowsHidesAndTearsDownInReverse()
		{
			// A second Init does nothing, and LateInit waits for the first Activate. Uninit undoes
			// both hooks in reverse order and goes back to Initializing. A later Activate then
			// runs OnInit and LateInit again by itself.
			ScreenEx s = new GameObject("Screen").AddComponent<ScreenEx>();
			Assert.Equal(MonoBhvEx.MachineState.Initializing, s.machineState);
			s.Init();
			s.Init();
			Assert.Equal(MonoBhvEx.MachineState.Inited, s.machineState);
			Assert.Equal(new List<string> { "OnInit" }, s.calls);

			s.Activate();
			s.Deactivate();
			Assert.Equal(MonoBhvEx.MachineState.Deactivated, s.machineState);
			Assert.False(s.gameObject.activeSelf);
			Assert.False(s.isVisible);
			s.Activate();
			Assert.Equal(MonoBhvEx.MachineState.Activated, s.machineState);
			Assert.True(s.gameObject.activeSelf);
			Assert.True(s.isVisible);
			Assert.Equal(new List<string> { "OnInit", "LateInit" }, s.calls);

			s.Uninit();
			Assert.Equal(MonoBhvEx.MachineState.Initializing, s.machineState);
			Assert.Equal(new List<string> { "OnInit", "LateInit", "UnLateInit", "UnOnInit" }, s.calls);
			s.Activate();
			Assert.Equal(new List<string> { "OnInit", "LateInit", "UnLateInit", "UnOnInit", "OnInit", "LateInit" }, s.calls);
		}

		[Fact]
		public void EveryEaseStartsAtZeroAndEndsExactlyAtOne()
		{
			foreach (CustomEase.EaseType type in Enum.GetValues(typeof(CustomEase.EaseType)))
			{
				CustomEase.EaseVal.EaseEq eq = CustomEase.EaseFunc.GetEq(type);
				// Only the first argument differs between the two calls. The ends need only be
				// within 1e-4 here, unlike the exact check on the stepped run below.
				Assert.True(Math.Abs(eq(0f, 0f, 1f, 1f)) < 1e-4f, type + " at t=0: " + eq(0f, 0f, 1f, 1f));
				Assert.True(Math.Abs(eq(1f, 0f, 1f, 1f) - 1f) < 1e-4f, type + " at t=1: " + eq(1f, 0f, 1f, 1f));
				// The game compares the arrived value with == (ProceduralTweenAlpha: now == 1.0f), so a run must end exactly.
				CustomEase.EaseVal ev = new CustomEase.EaseVal(0f);
				ev.To(1f, 0.3f, eq);
				int frames = 0;
				// A 0.3-second run that takes 100 frames or more counts as never arriving, so a
				// run that stops short fails instead of hanging.
				while (ev.Step()) { EngineHost.RunFrame(); frames++; Assert.True(frames < 100, type + " never arrives"); }
				Assert.True(ev.Get() == 1f, type + " ended at " + ev.Get());
			}
		}

		[Fact]
		public void SavedVolumesReachTheSoundManagersSourcesAfterARestart()
		{
			// Worked values: the music is saved at 0.4, so after the restart a source played at
			// 0.5 keeps 0.5 until Load, then drops to 0.5 × 0.4 = 0.2. The effect volume 0.755
			// comes back as 0.75, and a sound effect played with no volume argument gets exactly
			// that 0.75.
			LocalSaveData save = Singleton<LocalSaveData>.GetInstance();
			SoundManager.GetInstance();
			save.Load();                                  // no file yet: defaults, written at once
			save.m_soundVolBgm = 0.4f;
			save.m_soundVolSe = 0.755f;
			save.Save();

			Restart();
			SoundManager sm = SoundManager.GetInstance();
			AudioSource bgm = sm.Play(SoundManager.KEY_BGM, SoundManager.VOL_BGM, new AudioClip { name = "bgm" }, 0.5f);
			Assert.Equal(0.5f, bgm.volume, 3);             // nothing loaded yet: full volume
			Singleton<LocalSaveData>.GetInstance().Load();
			Assert.Equal(0.2f, bgm.volume, 3);
			Assert.Equal(0.75f, Singleton<LocalSaveData>.GetInstance().m_soundVolSe, 3);   // kept as whole percent
			AudioSource se = sm.Play(SoundManager.KEY_SE, SoundManager.VOL_SE, new AudioClip { name = "se" });
			Assert.Equal(0.75f, se.volume, 3);
		}
	}
}
