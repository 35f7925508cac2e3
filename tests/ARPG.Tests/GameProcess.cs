using System;
using System.Collections;
using System.Net;
using System.Reflection;
using UnityEngine;

namespace ARPG.Tests
{
	// A fresh start of the game inside the one test process: the engine, and the game's once-per-process
	// statics that a real restart would clear (the server layer's per-server registries, which keep a destroyed
	// control's key; Boot's init and debug-boot flags; the common window's texts; the back-key locks; the battle's loaded prefabs; the textures loaded or waited for; the session cookies and key; the saved-data singletons; the last run's battle settings).
	public static class GameProcess
	{
		const BindingFlags Statics = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static;

		// A loopback port that no one listens on now.
		public static int FreePort()
		{
			System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		// Another player on the server stand-in: an account with a character of that name. Returns the account id.
		public static string OtherPlayer(GameServer.GameServerHost server, string uuid, string name)
		{
			lock (server.Endpoints)
			{
				string id = (string)server.Endpoints.Handle("RegistAccount", new System.Collections.Generic.Dictionary<string, string> { ["uuid"] = uuid }, null)["account_id"];
				server.Endpoints.Handle("RegistActor", new System.Collections.Generic.Dictionary<string, string> { ["name"] = name, ["gender"] = "1" }, id);
				return id;
			}
		}

		// The server stand-in on a loopback port (a free one by default), the game pointed at it, and the sign-in stand-in installed, as the Player does.
		public static GameServer.GameServerHost StartServer(int port = 0)
		{
			GameServer.GameServerHost server = GameServer.GameServerHost.Start(port != 0 ? port : FreePort());
			Boot.ip_addr = server.BaseUrl + "socialsv/";
			EngineHost.PlainHttpServers.Add(new Uri(server.BaseUrl).Authority);
			PlatformLogin.Install();
			return server;
		}

		public static void Restart(string dataDir)
		{
			ARPG.Action.ResourceManager.Destroy();
			// A texture load still pending when the engine goes keeps its name in the waiting list, and a new load of it would wait forever.
			TextureAssetCallBack.ClearCache();
			((IDictionary)typeof(TextureAssetCallBack).GetField("mWait", Statics).GetValue(null)).Clear();
			EngineHost.Reset();
			if (dataDir != null) EngineHost.DataPath = dataDir;
			foreach (Type t in new[] { typeof(ServerWebAccessControl), typeof(ServerWebAccessManager) })
				((IDictionary)t.GetField("instanceDic", Statics).GetValue(null)).Clear();
			foreach (string f in new[] { "call_init", "done_create_init_obj", "instance", "mMode", "is_debugboot" })
			{
				FieldInfo field = typeof(Boot).GetField(f, Statics);
				field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			}
			typeof(CommonWindow).GetField("m_dataDict", Statics).SetValue(null, null);
			// The back-key lock is timed by Time.time, which the engine reset sets back to 0.
			ArpgExtensions.disableSetReturn = false;
			ArpgExtensions.pauseSetReturnFor = 0f;
			// So are the gamepad helper's pause (a tutorial window's close holds every back key till Time.time + 1) and its timers.
			typeof(KeyboardGamepad).GetField("mPause", Statics).SetValue(null, 0f);
			typeof(KeyboardGamepad).GetField("mRecoveryTimer", Statics).SetValue(null, float.MaxValue);
			typeof(KeyboardGamepad).GetField("mRefreshBoundTime", Statics).SetValue(null, 0f);
			HTTP.Request.cookies = new CookieContainer();
			ServerParamsUtil.EncryptKey = string.Empty;
			Singleton<UserStatus>.Reset();
			Singleton<LocalSaveData>.Reset();
			// the last run's battle settings: a new process has no dungeon set, and an earlier test's CPU players would join the next run
			typeof(ActionSettings).GetField("dungeon", Statics).SetValue(null, null);
			ActionSettings.clearCpuDatas();
			ActionSettings.clearInviteDatas();
		}
	}
}
