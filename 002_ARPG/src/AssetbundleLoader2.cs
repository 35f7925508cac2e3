/*
 * A singleton MonoBehaviour that resolves short asset names to paths and loads them through the
 * EzfulAssetBundle Manager. getList sets the host and version, then starts an Initializer. Its
 * success sets isEnable, and load coroutines wait for that. Load builds a full path. The load
 * coroutine applies fallbacks, joins any request already pending for the same file, and starts one
 * SimplexLoader per new file. OnLoaded moves a finished request from mLoadingList to mLoadedList.
 * Update then hands out one finished asset per frame to its callbacks and shows one queued error
 * dialog at a time, with retry on confirm.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using EzfulAssetBundle;

public class AssetbundleLoader2 : MonoBehaviour
{
	/// <summary>
	/// Set false while the asset list is being fetched and true when the Initializer completes;
	/// load coroutines wait on it.
	/// </summary>
	public static bool isEnable = false;
	/// <summary>
	/// When true, the next Load unloads everything and fetches the asset list again before loading.
	/// </summary>
	private static bool mDownloadList = false;
	private static AssetbundleLoader2 instance;
	/// <summary>
	/// Requests still downloading or loading, keyed by resolved asset path.
	/// </summary>
	private Dictionary<string, LoadingList> mLoadingList;
	/// <summary>
	/// Finished requests waiting for Update to call their callbacks, processed one per frame in
	/// order.
	/// </summary>
	private List<LoadedList> mLoadedList;
	private List<ErrorList> mErrorList;
	/// <summary>
	/// True while an error dialog from showError is open, so only one is shown at a time.
	/// </summary>
	private bool mDispErrorDialog = false;

	private readonly string AssetPath = "Assets/AssetBundles2/";

	private bool mBusy = false;
	private bool mDownloading = false;

	private int	test_cnt = 0;

	private static string mCoreURL = "127.0.0.1";
	private static string mVersion = "0";
	/// <summary>
	/// The URL and version are only read by getList, so they take effect when the list is next
	/// fetched.
	/// </summary>
	public static void setUrl( string url ) { Dorbetor.Log.d("AssetBundle2.setUrl " + url); mCoreURL = url; }
	public static void setVersion( string ver ) { Dorbetor.Log.d("AssetBundle2.setVersion " + ver); mVersion = ver; }
	public static string getVersion() { return mVersion; }

	public static void setDownloadList() { mDownloadList = true; }

	/// <summary>
	/// AddComponent runs Awake, which sets instance, so the new component is returned. The
	/// EzfulAssetBundle.Loader component is added to the same object first.
	/// </summary>
	public static AssetbundleLoader2 getInstance()
	{
		if( instance == null )
		{
			GameObject go = new GameObject("AssetbundleLoader2");
			go.AddComponent<EzfulAssetBundle.Loader>();
		    go.AddComponent<AssetbundleLoader2>();
		    Dorbetor.Scene.DontDestroyOnLoad(go);
		}
		return instance;
	}

	private string convertUrl( string url )
	{
		url = url.Trim();
		if( url.EndsWith("/AssetBundle/") == false ) {
			while(url.EndsWith("/")) {
				url = url.Remove(url.Length - 1);
			}
			url += "/AssetBundle/";
		}

		if( url.StartsWith("http://") == false &&
			url.StartsWith("https://") == false ) {
			while(url.StartsWith("/")) {
				url = url.Remove(0, 1);
			}
			url = "http://" + url;
		}

		return url;
	}

	void Awake()
	{
	    // instance is set first so getInstance can return it. getList only configures the Manager,
	    // so it can run before the lists exist.
	    instance = this;

		getList(true);

		mLoadingList = new Dictionary<string, LoadingList>();
		mLoadedList = new List<LoadedList>();
		mErrorList = new List<ErrorList>();
	}

	void Start()
	{
	}

	public void Load( string file, AssetbundleLoader.CallBack callback = null )
	{
		// A list refresh unloads all bundles first. getList then sets isEnable false, so the load
		// started below waits until the new list is ready.
		if( mDownloadList == true ) {
			Manager.UnloadAll(false);
			mDownloadList = false;
			getList(true);
		}

		Dorbetor.Log.d(string.Format("AssetBundleLoader2.Load [{0}]", file));

		string path = AssetPath;
		// Bare names get a folder from their prefix: "mon001" goes to "Enemy/", "eff_x" to
		// "Effect/", "bgm_x" to "Sound/". Other bare names stay directly under AssetPath.
		if( file.Contains("/") == false )
		{
			if( file.Contains("Demo_Cam_") ) {
				path += "Enemy/";
			} else if( file.IndexOf("mon") == 0 ) {
				path += "Enemy/";
			} else if( file.IndexOf("eff_") == 0 ) {
				path += "Effect/";
			} else if( file.IndexOf("bgm_") == 0 ) {
				path += "Sound/";
			} else if( file.IndexOf("treasurebox") == 0 ) {
				path += "Gimmick/";
			}
		}
		else {
			if( file.Contains("Menu/act_tutorial_") ) {
				file = file.Replace("Menu/", "Action2D/");
			} else if( file.Contains("Action2D/menu_") ) {
				file = file.Replace("Action2D/", "Menu/");
			}
		}

		path += file;
		// Order matters here: "bgm_stage_result01" is tested before "bgm_stage_". So
		// "Sound/bgm_stage_result01" gets ".aif" while "Sound/bgm_stage_01" gets ".prefab". Any
		// name matching no rule gets ".prefab".
		if( file.Contains(".") == false )
		{
			if( path.Contains("_jingle_") ) {
				path += ".aif";
			} else if( path.Contains("bgm_stage_result01") ) {
				path += ".aif";
			} else if( path.Contains("bgm_stage_") ) {
				path += ".prefab";
			} else if( path.Contains("bgm_") ) {
				path += ".aif";
			} else if( path.Contains("_se0") ) {
				path += ".aif";
			} else if(  path.Contains("bgm") ) {
				path += ".aif";
			}
			else if( path.Contains("voice")) {
				path += ".aif";
			}
			else if( path.Contains("eff_facility")) {
				path += ".aif";
			}
			else if( path.Contains("Sound/eff_")) {
				path += ".aif";
			} else {
				path += ".prefab";
			}
		} else if( path.Contains("card_ll_") && path.Contains(".png")) {
			path = path.Replace(".png", ".jpg");
		}

		StartCoroutine(load(path, callback));
	}

	private IEnumerator load( string file, AssetbundleLoader.CallBack callback )
	{
		// Checked once per frame until getList's Initializer has completed.
		while( isEnable == false ) {
			yield return 0;
		}

		// For ".tga" it tries the name as is, then ".TGA", then ".prefab", keeping the first one
		// the Manager knows. The last is used even if unknown.
		if( file.Contains(".tga") )
		{
			if (Manager.GetData(file) == null)
			{
				file = file.Replace(".tga", ".TGA");
				if (Manager.GetData(file) == null)
				{
					file = file.Replace(".TGA", ".prefab");
				}
			}
		}

		// When the name is still unknown, it moves certain assets to another folder: Map jpgs to
		// Menu, Effect eff_ files to Sound, and dungeonresult from Menu to Action2D.
		if (Manager.GetData(file) == null)
		{
			if (file.Contains("Map/") && file.Contains(".jpg"))
			{
				file = file.Replace("Map/", "Menu/");
			}
			else if (file.Contains("Effect/eff_"))
			{
				file = file.Replace("Effect/", "Sound/");
			}
			else if (file.Contains("dungeonresult"))
			{
				file = file.Replace("Menu/", "Action2D/");
			}
		}

		// A request already in flight only gains the new callback, so each file is loaded once.
		if(mLoadingList.ContainsKey(file) == true)
		{
			if(callback != null) {
				LoadingList item = mLoadingList[file];
				List<AssetbundleLoader.CallBack> cb = item.mCallbacks;
				cb.Add(callback);

				Dorbetor.Log.d("AssetbundleLoader2.load already loading " + file);
			}
			yield break;
		}

		// A finished request not yet dispatched also takes the callback. A stored key that
		// contains this file as a substring counts as a match.
		foreach(LoadedList ld in mLoadedList) {
			if(ld.mKey.Contains(file) == true) {
				if(callback != null) {
					List<AssetbundleLoader.CallBack> cb = ld.mLoading.mCallbacks;
					cb.Add(callback);

					Dorbetor.Log.d("AssetbundleLoader2.load already loading " + file);
				}
				yield break;
			}
		}

		LoadingList item2 = new LoadingList();
		item2.mKey = file;
		item2.mLoader = gameObject.AddComponent<EzfulAssetBundle.SimplexLoader>();
		item2.mCallbacks = new List<AssetbundleLoader.CallBack>();
		// The entry is registered before the data lookup. If the lookup fails it is removed again,
		// and the callback is never called.
		mLoadingList.Add(file, item2);

		if(callback != null) {
			item2.mCallbacks.Add(callback);
		}

		Dorbetor.Log.d(string.Format("AssetBundleLoader2.Load Start [{0}]", file));

		Data data = Manager.GetData(file);
		if(data == null)
		{
            Dorbetor.Log.e("AssetBundleLoader2.Load Error! " + file + " is not exist!");
			mLoadingList.Remove(file);
			yield break;
		}

		// Marks a download as in progress when the data is not yet in the local cache; Update
		// clears this once mLoadingList is empty.
		if(Manager.Exists(data) == false)
		{
			mDownloading = true;
		}

		item2.mLoader.Add(data, OnLoaded);
		item2.mLoader.Run(null, OnError);
	}

	/// <summary>
	/// Finds the pending entry by data.fullPath, so that must equal the key load registered;
	/// otherwise the indexer throws.
	/// </summary>
	private void OnLoaded( Data data )
	{
		Dorbetor.Log.d(string.Format("AssetBundleLoader2.Load Finished [{0}]", data.fullPath));

		LoadedList item = new LoadedList();
		item.mKey = data.fullPath;
		item.mLoading = mLoadingList[data.fullPath];
		item.mData = data;
		mLoadedList.Add(item);
		mLoadingList.Remove(data.fullPath);
	}

	void Update()
	{
		if( mLoadedList.Count > 0 )
		{
			LoadedList item = mLoadedList[0];

			UnityEngine.Object obj = null;
			// A missing asset is logged but the callbacks still run, with null.
			if(item.mData.asset == null) {
				Dorbetor.Log.e("AssetBundleLoader2.Loaded Asset ERROR! " + item.mKey);
			} else {
				obj = (item.mData.asset.mainAsset != null) ? item.mData.asset.mainAsset : item.mData.asset.Load(item.mData.file);
			}

			// The callbacks are called from a copy. A callback that loads the same file adds to
			// the original list, and doing that while the original is being enumerated would
			// throw.
			List<AssetbundleLoader.CallBack> cb = new List<AssetbundleLoader.CallBack>();
			foreach(AssetbundleLoader.CallBack cf in item.mLoading.mCallbacks) {
				cb.Add(cf);
			}

			foreach(AssetbundleLoader.CallBack cf in cb) {
				if(cf != null) {
					Dorbetor.Log.d(string.Format("AssetBundleLoader2.Loaded Callback " + cf.Method.Name + " [{0}]", item.mKey));

					try {
						cf(obj);
					} catch (System.Exception e) {
						Dorbetor.Log.e("AssetBundleLoader2.Loaded ERROR! " + item.mKey + " " + e.Message);
					}
				}
			}

			// After the callbacks, non-scene bundles are unloaded with false, which keeps the
			// objects already handed out. The per-request SimplexLoader is then destroyed.
			if(item.mData.type != EzfulAssetBundle.Define.EntryType.Scene)
			{
				Manager.Unload(item.mData, false);
			}

			Destroy(item.mLoading.mLoader);
			mLoadedList.RemoveAt(0);
		}

		if(mLoadingList.Count == 0) {
			mDownloading = false;
		}

		// Only the first queued error is shown; showError groups all queued errors under one
		// dialog.
		if (mErrorList.Count > 0 && mDispErrorDialog == false)
		{
			ErrorList el = mErrorList[0];
			showError(el);
		}
	}

	/// <summary>
	/// Errors are kept once per path; mDownload false marks them for retry through the request's
	/// own SimplexLoader.
	/// </summary>
	private void OnError( string path, System.Exception e )
	{
		Dorbetor.Log.e("AssetBundleLoader2.OnError " + path + " " + e);

		foreach(ErrorList el in mErrorList)
		{
			if(el.mKey == path)
			{
				return;
			}
		}

		ErrorList item = new ErrorList();
		item.mKey = path;
		item.mDownload = false;
		mErrorList.Add(item);
	}

	/// <summary>
	/// Same as OnError, but mDownload true sends the retry through the shared Loader with
	/// OnDownloaded.
	/// </summary>
	private void OnErrorDL( string path, System.Exception e )
	{
		Dorbetor.Log.e("AssetBundleLoader2.OnErrorDL " + path + " " + e);

		foreach(ErrorList el in mErrorList)
		{
			if(el.mKey == path)
			{
				return;
			}
		}

		ErrorList item = new ErrorList();
		item.mKey = path;
		item.mDownload = true;
		mErrorList.Add(item);
	}

	private void showError(ErrorList el)
	{
		CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();

		// If another window is open it returns without setting mDispErrorDialog, so Update tries
		// again next frame.
		if (cw.GetActive()) { return; }

		// Confirming the dialog retries every queued error by its route, then empties the queue so
		// new failures can show a fresh dialog.
		cw.Open("AssetBandleLoadErr", delegate() {
			foreach(ErrorList inner_el in mErrorList) {
				Dorbetor.Log.w(string.Format("AssetBundleLoader2.OnError Retry [{0}]", inner_el.mKey));

				if(inner_el.mDownload == false) {
					LoadingList item = mLoadingList[inner_el.mKey];
					if(item != null) {
						Data data = Manager.GetData(inner_el.mKey);
						item.mLoader.Add(data, null);
						item.mLoader.Run(null, OnError);
					}
				} else {
					Data data = Manager.GetData(inner_el.mKey);
					Loader.Add(data, OnDownloaded);
					Loader.Run(null, OnErrorDL);
				}	
			}
			mErrorList.Clear();
			mDispErrorDialog = false;
		});
		mDispErrorDialog = true;
	}

	/// <summary>
	/// Null data is reported as downloaded.
	/// </summary>
	public bool isDownloaded( Data data )
	{
		if(data != null) {
			return Manager.Exists(data);
		}
		return true;
	}

	public List<Data> getAllData()
	{
		return Manager.packData.dataList;
	}

	/// <summary>
	/// Downloads only, with no callbacks. mBusy and mDownloading stay set until OnDownloaded runs.
	/// </summary>
	public void Download( Data data )
	{
		Dorbetor.Log.d(string.Format("AssetBundleLoader2.Download Start [{0}]", data.fullPath));

		Loader.Add(data, OnDownloaded);
		Loader.Run(null, OnErrorDL);

		mBusy = true;
		mDownloading = true;
	}

	private void OnDownloaded( Data data )
	{
		Dorbetor.Log.d(string.Format("AssetBundleLoader2.Download Finished [{0}]", data.fullPath));

		// Unload(true) also destroys loaded objects, since this path only needs the data stored
		// locally.
		Manager.Unload(data, true);

		mBusy = false;
		mDownloading = false;
	}

	/// <summary>
	/// True while anything is pending: a download, a load, an undispatched result or an unhandled
	/// error.
	/// </summary>
	public bool isBusy()
	{
		return mBusy || mLoadingList.Count > 0 || mLoadedList.Count > 0 || mErrorList.Count > 0;
	}

	public bool isDownloading()
	{
		return mDownloading;
	}

	private IEnumerator _test()
	{
		for(int j = 0; j < 3; ++j) {
			int num = (int)(UnityEngine.Random.value * 10);
			num = 10;
			for(int i = 0; i < num; ++i) {
				Load("Card/card_c_300001.png", OnTestFinished);
				Load("Card/card_c_300002.png", OnTestFinished);
				Load("Card/card_c_300003.png", OnTestFinished);
				Load("Card/card_c_300004.png", OnTestFinished);
				Load("Card/card_c_300005.png", OnTestFinished);
				Load("Card/card_c_300006.png", OnTestFinished);
				Load("Card/card_c_300007.png", OnTestFinished);
				Load("Card/card_c_300008.png", OnTestFinished);
				Load("Card/card_c_300009.png", OnTestFinished);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Drops the local cache and the Manager state. The next Load then fetches the list again.
	/// </summary>
	public void clearCache()
	{
		Manager.RemoveCaches();
		Manager.Clear();

		mDownloadList = true;

		Dorbetor.Log.e("AssetBundleLoader2 Cache Clear!");
	}

	public void unload( string dir = null, bool del_obj = false )
	{
		if( dir == null) {
			if( isBusy() ) {
				return;
			}
		} else {
			// Unloads everything under AssetPath plus dir; del_obj is passed to the Manager.
			Manager.UnloadDirectory(AssetPath + dir + "/", del_obj);
		}
	}

	void OnDestroy()
	{
		Dorbetor.Log.d("AssetBundleLoader2 Destroy");
	}

	private void OnTestFinished( UnityEngine.Object obj )
	{
		Dorbetor.Log.w("OnTestFinished " + obj.name);
	}

	private void showDebugError(string file)
	{
		CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();

		cw.Open("AssetBundle2", delegate() {
			return;
		});
		cw.SetHeadStr("不該出現的error");
		cw.SetBtn1Str("忽略");
		cw.SetBodyStr("AssetBundle[br]" + file + "[br]不存在！[br]確認數據是否存在[br]再通知開發人員！");
	}

	/// <summary>
	/// Points the Manager at the converted URL and current version with Japanese language, then
	/// starts the Initializer. Loads stay blocked until onCompleted sets isEnable.
	/// </summary>
	public void getList(bool force_download = false)
	{
		EzfulAssetBundle.Manager.hostUrl = convertUrl(mCoreURL);
		EzfulAssetBundle.Manager.dataVersion = mVersion;
		EzfulAssetBundle.Manager.language = EzfulAssetBundle.Define.Language.jp;

		EzfulAssetBundle.Initializer initializer = new EzfulAssetBundle.Initializer();
		isEnable = false;
		initializer.onCompleted = delegate() {
		    isEnable = true;
	    };
	    initializer.onError = delegate( string path, System.Exception e  ) {
	        Dorbetor.Log.e("AssetBundleLoader2 ERROR! " + path + " " + e);

			CommonWindow cw = MonoSingleton<CommonWindow>.GetInstance();

			// If another window is open, it waits for that window to close and then runs this
			// handler again, so the failure dialog is not dropped.
			if (cw.GetActive()) {
				StartCoroutine(waitWindowClosed(cw, delegate() { initializer.onError(path, e); }));
				return;
			}

			// Confirming the failure dialog reboots to logout.
			cw.Open("AssetBandleLoadErr", delegate(){
				Boot.reboot(Boot.Reboot.Logout);
			});
			cw.SetBtn1Str("タイトルへ");
	    };

		Manager.Clear();
	    initializer.Load(force_download);
	}

	private IEnumerator waitWindowClosed( CommonWindow cw, System.Action action )
	{
		// Checks once per frame until the window closes, then runs the action.
		while( cw.GetActive() ) {
			yield return 0;
		}
		action();
	}

	/// <summary>
	/// A pending request: its SimplexLoader, its path key and every callback waiting on it.
	/// </summary>
	private class LoadingList
	{
		public SimplexLoader mLoader;
		public string mKey;
		public List<AssetbundleLoader.CallBack> mCallbacks; 
	}

	/// <summary>
	/// A finished request waiting for Update: it keeps the pending entry for its callbacks and
	/// loader, plus the loaded data.
	/// </summary>
	private class LoadedList
	{
		public string mKey;
		public LoadingList mLoading;
		public Data mData;
	}

	/// <summary>
	/// A failed path, and whether it came from Download (true) or from load (false).
	/// </summary>
	private class ErrorList
	{
		public string mKey;
		public bool mDownload;
	}
}
