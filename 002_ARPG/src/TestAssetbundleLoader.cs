/*
 * Singleton loader that fetches asset bundles from a local AssetBundles folder and caches them by
 * file name. Load answers from the cache, queues the callback on a load already in progress, or
 * starts the load coroutine. The coroutine notifies every queued callback and then caches the
 * bundle. OnGUI shows the in-flight and loaded names plus an error log when the LOG dev mode is
 * on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestAssetbundleLoader : MonoBehaviour {
	public delegate void CallBack(Object obj);

	/// <summary>
	/// Set in Awake, so getInstance can return it right after AddComponent, which runs Awake
	/// immediately.
	/// </summary>
	private static TestAssetbundleLoader instance = null;
	private string base_url;
	/// <summary>
	/// Files being downloaded, each with the callbacks waiting on it. The entry exists from the
	/// start of load until all callbacks have run.
	/// </summary>
	private Dictionary<string, List<CallBack>> loading;
	private Dictionary<string, AssetBundle> prefabs;
	private string target = "TestStageAndroid2";
	private string debug_log = string.Empty;
	private bool clean;

	public static TestAssetbundleLoader getInstance() {
		if (instance == null) {
			GameObject obj = new GameObject("TestAssetbundleLoader");
			obj.AddComponent<TestAssetbundleLoader> ();
			Dorbetor.Scene.DontDestroyOnLoad (obj);
		}
		return instance;
	}

	/// <summary>
	/// Unload(false) frees the bundle data but leaves objects already taken from it alive. The
	/// in-flight table is not touched.
	/// </summary>
	public static void Clear() {
		if (instance != null) {
			foreach (AssetBundle bundle in instance.prefabs.Values) {
				if (bundle != null) {
					bundle.Unload(false);
				}
			}
			instance.prefabs.Clear();
		}
	}

	void Awake () {
		// Turns ".../Assets" into a format string: with target "TestStageAndroid2" and file
		// "Stage1", this gives ".../AssetBundles/TestStageAndroid2/Stage1.unity3d".
		base_url = "file:" + Application.dataPath.Replace ("Assets", "AssetBundles/{1}/{0}.unity3d");

		instance = this;
		loading = new Dictionary<string, List<CallBack>> ();
		prefabs = new Dictionary<string, AssetBundle> ();
	}

	public bool isLoaded(string file) {
		return prefabs.ContainsKey (file);
	}

	public void Load(string file, CallBack callback = null) {
		if (prefabs.ContainsKey(file)) {
			if (callback != null) {
				callback(prefabs[file].mainAsset);
			}
			return;
		}
		if (loading.ContainsKey(file)) {
			if (callback != null) {
				var cbs = loading[file];
				cbs.Add(callback);
			}
			return;
		}
		StartCoroutine(this.load(file, callback));
	}

	private IEnumerator load(string file, CallBack callback) {
		LogDebug(string.Format("AssetBundle Load Start. [{0}]", file));
		var lis = new List<CallBack>();
		// Registered before the first yield, so a Load for the same file during the download only
		// adds its callback to this list.
		loading.Add (file, lis);
		if (callback != null) {
			lis.Add (callback);
		}
		
		string url = string.Format (base_url, file, target);

		// Up to five attempts, with cnt running from 1 to 5. A download error moves on to the next
		// attempt.
		for (int cnt = 0; ++cnt <= 5;) {
			LogDebug(string.Format("Trial {0}", cnt));

			WWW w = WWW.LoadFromCacheOrDownload(url, 1);
			yield return w;
			
			if (w.error != null) {
				LogError(string.Format("{0} [{1}]", w.error, file));
				continue;
			}
			
			bool loaded = false;
			try {
				// リスナー通知
				List<CallBack> cb = loading[file];
				
				foreach (CallBack cf in cb) {
					if (cf == null) continue;

					try {
						if (w.assetBundle.mainAsset != null) {
							cf (w.assetBundle.mainAsset);
						} else {
							Dorbetor.Log.i("load png. : " + file);
							cf (w.assetBundle.Load(file + ".png"));
						}
					} catch (System.Exception e) {
						LogError(string.Format("{0} [{1}]", e.Message, file));
					}
					
				}
				loading.Remove(file);
				loaded = true;
			} catch (System.Exception e) {
				LogError(string.Format("{0} [{1}]", e.Message, file));
			}

			if (loaded) {
				// キャッシュに登録
				prefabs.Add(file, w.assetBundle);
				
				LogDebug(string.Format("AssetBundle Load End. [{0}]", file));
				
				yield break;
			}
		}
	}

	void Start() {
	}

	void Update() {
	}

	private void LogDebug(string str) {
		Dorbetor.Log.d (str);
	}

	private void LogError(string str) {
		Dorbetor.Log.e (str);
		Debug (str);
	}

	public void Debug(string str) {
		// Prepends the new line, so the newest message appears at the top of the on-screen log.
		this.debug_log = string.Format("{0}\n{1}", str, this.debug_log);
	}

	void OnGUI() {
		if (!DevMemory.isMode (DevMemory.Mode.LOG)) {
			return;
		}
		int x = 650;
		int y = 100;
		int w = 300;
		int h = 20;

		GUI.TextField (new Rect (x, y, w, h), "loading...");
		y += h;
		foreach (KeyValuePair<string, List<CallBack>> pair in loading) {
			GUI.TextField (new Rect (x, y, w, h), string.Format ("{0}", pair.Key));
			y += h;
		}
		y += h;
		GUI.TextField (new Rect (x, y, w, h), "loaded");
		y += h;
		foreach (KeyValuePair<string, AssetBundle> pair in prefabs) {
			GUI.TextField (new Rect (x, y, w, h), string.Format ("{0}", pair.Key));
			y += h;
		}

		x = 10;
		y = 10;
		w = 600;
		h = 600;

		GUI.TextArea (new Rect (x, y, w, h), debug_log);

		x = 650;
		y = 10;
		w = 60;
		h = 60;
		// Clears Unity's download cache; the label switches to "Done" after the first press.
		if (GUI.Button (new Rect (x, y, w, h), clean ? "Done" : "Clean") ) {
			Caching.CleanCache();
			clean = true;
		}
	}

	void OnDestroy() {
		LogDebug("AssetBundleLoader Destroy");
	}
}
