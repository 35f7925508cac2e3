/*
 * Checks that settings saved by the local save class survive a simulated restart through both save
 * paths, and that an RPC sent by name in an offline room reaches the game's RPC component. Each
 * test gets its own temporary data directory from the constructor. Restart moves the saved files
 * into another fresh directory and rebuilds the engine and the save singleton, so only what
 * reached disk can come back. Change and AssertChanged are a matched pair: each value one writes,
 * the other expects back after a reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// Photon (offline rooms, RPC by name) and the save plug-ins (ES2, PreviewLabs) through the game's classes.
	public class PluginTests : IDisposable
	{
		/// <summary>
		/// Kept so Dispose can put the shared data path back for the tests that run after this
		/// class.
		/// </summary>
		readonly string savedDataPath = EngineHost.DataPath;
		readonly List<string> dirs = new List<string>();

		public PluginTests()
		{
			EngineHost.DataPath = NewDir();
			EngineHost.Reset();
			Singleton<LocalSaveData>.Reset();
		}

		public void Dispose()
		{
			EngineHost.Reset();
			EngineHost.DataPath = savedDataPath;
			// A failure to delete a directory is swallowed here, so cleanup does not fail a test
			// that has already passed.
			foreach (string d in dirs) try { Directory.Delete(d, true); } catch (IOException) { }
		}

		string NewDir()
		{
			string d = Path.Combine(Path.GetTempPath(), "arpg-tbase-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(d);
			dirs.Add(d);
			return d;
		}

		// A restart: only the saved files are left.
		LocalSaveData Restart()
		{
			string next = NewDir();
			// Only top-level files are copied. Anything held in memory by the old engine or
			// singleton is dropped by the two resets that follow.
			foreach (string f in Directory.GetFiles(EngineHost.DataPath)) File.Copy(f, Path.Combine(next, Path.GetFileName(f)));
			EngineHost.DataPath = next;
			EngineHost.Reset();
			Singleton<LocalSaveData>.Reset();
			return Singleton<LocalSaveData>.GetInstance();
		}

		static void Change(LocalSaveData s)
		{
			s.m_controlType = 2;
			s.m_CamCtrlDir = LocalSaveData.CamCtrlDir.Reverse;
			s.m_CamCtrlSpd = 1.5f;
			s.m_soundVolBgm = 0.3f;
			// The key 9000000001 is above the int range, so this checks that long dictionary keys
			// survive the save format.
			s.m_missionSlotDict[9000000001L] = 3;
			s.m_missionNormDict[12] = true;
			s.pushList[(int)LocalSaveData.PUSH_TYPE.INVITATION] = false;
			s.action.beginTime = 1700000000L;
			s.action.stamina = 40;
			s.action.useItemList.Add(301);
		}

		static void AssertChanged(LocalSaveData s)
		{
			Assert.True(s.m_isLoaded);
			Assert.Equal(2, s.m_controlType);
			Assert.Equal(LocalSaveData.CamCtrlDir.Reverse, s.m_CamCtrlDir);
			Assert.Equal(1.5f, s.m_CamCtrlSpd);
			// 0.3f is compared to three decimal places, while 1.5f, which floats hold exactly, is
			// compared exactly.
			Assert.Equal(0.3f, s.m_soundVolBgm, 3);
			Assert.Equal(3, s.m_missionSlotDict[9000000001L]);
			Assert.True(s.m_missionNormDict[12]);
			Assert.False(s.pushList[(int)LocalSaveData.PUSH_TYPE.INVITATION]);
			// Change never touches ALL, so this checks that saving one push flag leaves its
			// neighbours at their default of true.
			Assert.True(s.pushList[(int)LocalSaveData.PUSH_TYPE.ALL]);
			Assert.Equal(1700000000L, s.action.beginTime);
			Assert.Equal(40, s.action.stamina);
			Assert.Equal(new List<int> { 301 }, s.action.useItemList);
		}

		[Fact]
		public void SettingsSavedWithES2ComeBackAfterARestart()
		{
			LocalSaveData s = Singleton<LocalSaveData>.GetInstance();
			s.Load();                                  // first run: no file, defaults written at once
			Assert.True(File.Exists(Path.Combine(EngineHost.DataPath, "fortisia.sav")));
			Change(s);
			s.m_sysLineId = "U1234";
			s.Save();

			LocalSaveData after = Restart();
			// Before Load the new instance still holds the default 0, so the values checked next
			// can only have come from the copied file.
			Assert.Equal(0, after.m_controlType);
			after.Load();
			AssertChanged(after);
			Assert.Equal("U1234", after.m_sysLineId);
		}

		[Fact]
		public void SettingsSavedWithPreviewLabsComeBackAfterARestart()
		{
			LocalSaveData s = Singleton<LocalSaveData>.GetInstance();
			s.LoadPlayerPrefs();                       // nothing saved yet: defaults
			Assert.Equal(1f, s.m_soundVolBgm);
			Change(s);
			s.SavePlayerPrefs();

			LocalSaveData after = Restart();
			after.LoadPlayerPrefs();
			AssertChanged(after);
		}

		[Fact]
		public void RpcInAnOfflineRoomReachesTheGamesRpcMethod()
		{
			// Disconnecting and turning offline mode off and on again gives this test a fresh
			// offline connection, whatever an earlier test left behind.
			PhotonNetwork.Disconnect();
			PhotonNetwork.offlineMode = false;
			PhotonNetwork.offlineMode = true;
			Assert.True(PhotonNetwork.CreateRoom("tbase-room", new RoomOptions { maxPlayers = 4 }, null));
			Assert.True(PhotonNetwork.isMasterClient);
			new GameObject("RootPhotonView");
			GameObject go = new GameObject("ActionRPC");
			go.AddComponent<PhotonView>();
			ActionRPC rpc = go.AddComponent<ActionRPC>();
			Assert.Same(rpc, ActionRPC.getInstance());
			Assert.True(rpc.isHost());

			rpc.photonView.RPC("setNextStageRPC", PhotonTargets.All, 3);
			Assert.Equal(3, rpc.NextStage);
			rpc.photonView.RPC("setNextStageRPC", PhotonTargets.AllBuffered, 2);   // an older stage never moves progress back
			Assert.Equal(3, rpc.NextStage);
			rpc.NextStage = 5;                         // local call plus OthersBuffered: nobody else in an offline room
			Assert.Equal(5, rpc.NextStage);
			// Offline mode is cycled again so the room made here does not carry over into later
			// tests.
			PhotonNetwork.offlineMode = false;
			PhotonNetwork.offlineMode = true;
		}
	}
}
