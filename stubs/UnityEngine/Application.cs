// Stand-in for UnityEngine.Application (Unity engine, not available here): scene loading from EngineHost's scene table, paths, Quit/OpenURL recorded for the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		internal static string loadedLevelNameValue = "";
		internal static int loadedLevelValue;

		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// These are fixed answers: never the editor, never mobile and always LinuxPlayer, whatever
		/// the machine, whereas Unity reports the platform it actually runs on.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.DataPath); return EngineHost.DataPath; } }
		public static string temporaryCachePath { get { string p = Path.Combine(EngineHost.DataPath, "cache"); Directory.CreateDirectory(p); return p; } }
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		/// <summary>
		/// A fixed string here, unlike Unity, which returns the version set in the player settings.
		/// </summary>
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "4.6.0f3"; } }
		public static string loadedLevelName { get { return loadedLevelNameValue; } }
		public static int loadedLevel { get { return loadedLevelValue; } }
		public static int levelCount { get { return EngineHost.sceneOrder.Count; } }
		public static bool isLoadingLevel { get { return EngineHost.pendingLevel != null; } }

		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

		/// <summary>
		/// Nothing closes here. The call is logged and EngineHost.QuitRequested is set for the host
		/// to act on, whereas Unity shuts the player down.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.QuitRequested = true;
		}
		/// <summary>
		/// The URL is only logged and added to EngineHost.OpenedUrls, whereas Unity hands it to the
		/// system to open.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
			EngineHost.OpenedUrls.Add(url);
		}

		public static void LoadLevel(string name) { RequestLoad(name, false); }
		public static void LoadLevel(int index) { RequestLoad(SceneName(index), false); }
		public static void LoadLevelAdditive(string name) { RequestLoad(name, true); }
		public static void LoadLevelAdditive(int index) { RequestLoad(SceneName(index), true); }
		static string SceneName(int index) { return index >= 0 && index < EngineHost.sceneOrder.Count ? EngineHost.sceneOrder[index] : "#" + index; }

		// As in Unity 4, a load asked for by a script happens at the end of the current frame; one asked for outside a frame happens now.
		static void RequestLoad(string name, bool additive)
		{
			if (!EngineHost.scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (EngineHost.inFrame) { EngineHost.pendingLevel = name; EngineHost.pendingAdditive = additive; }
			else DoLoad(name, additive);
		}

		internal static void DoLoad(string name, bool additive)
		{
			bool wasInFrame = EngineHost.inFrame;
			EngineHost.inFrame = true;   // a load asked for while this one runs waits for the frame end
			try { Build(name, additive); }
			finally { EngineHost.inFrame = wasInFrame; }
		}
		static void Build(string name, bool additive)
		{
			List<MonoBehaviour> survivors = null;
			if (!additive)
			{
				foreach (GameObject go in GameObject.all.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad && !go.isAsset) go.DestroyNow();
				survivors = EngineHost.LiveBehaviours();
				loadedLevelNameValue = name;
				loadedLevelValue = EngineHost.sceneOrder.IndexOf(name);
				Time.levelLoadTime = Time.gameTime;
			}
			List<GameObject> made = new List<GameObject>();
			foreach (EngineHost.SceneRoot root in EngineHost.scenes[name])
			{
				GameObject go = new GameObject(root.name);
				go.placeholder = true;
				go.activeSelfFlag = false;
				foreach (Type t in root.components) go.AddComponent(t);
				made.Add(go);
			}
			Action<GameObject[]> setup;
			if (EngineHost.sceneSetups.TryGetValue(name, out setup)) setup(made.ToArray());
			// As in a loaded scene, every root is active before the first Awake (so Awake can find the other roots).
			foreach (GameObject go in made) if (!go.destroyed) go.activeSelfFlag = true;
			foreach (GameObject go in made) EngineHost.Activate(go);
			if (survivors != null)
				foreach (MonoBehaviour mb in survivors)
				{
					object result;
					if (!mb.destroyed && mb.gameObject.activeInHierarchy) EngineHost.CallMethod(mb, "OnLevelWasLoaded", loadedLevelValue, true, out result);
				}
		}
	}
}
