using UnityEngine;

namespace Dorbetor {
	/// <summary>
	/// Scene switching over UnityEngine.Application. The flag of LoadLevel / LoadLevelAdditive asks for
	/// a faded switch; no fade object exists in the game, so every load happens at once. Init names the
	/// small placeholder scene the app keeps ("Mini" at boot).
	/// </summary>
	public static class Scene {
		private static string mMiniScene;

		public static void Init(string miniScene) {
			mMiniScene = miniScene;
		}

		public static void LoadLevel(string name, bool fade = false) {
			Log.d("Scene.LoadLevel " + name + (fade ? " (fade)" : ""));
			Application.LoadLevel(name);
		}

		public static void LoadLevelAdditive(string name, bool fade = false) {
			Log.d("Scene.LoadLevelAdditive " + name + (fade ? " (fade)" : ""));
			Application.LoadLevelAdditive(name);
		}

		public static void DontDestroyOnLoad(Object target) {
			Object.DontDestroyOnLoad(target);
		}
	}
}
