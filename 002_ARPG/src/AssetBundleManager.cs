/*
 * Keeps one loader per url and asset name pair and runs them through a small state machine. At
 * start-up it loads a binary settings asset (SETTING_WAIT). While retries remain it falls back to
 * the streaming assets copy (SETTING_CHECK), then reads the settings and enters EXECUTE. Each
 * EXECUTE pass starts at most readMax pending loads and removes loaders that are finished or
 * released. Callers go through the static wrappers: LoadStart registers a load, GetObject returns
 * a copy once loaded, IsLoaded checks, and Release marks a loader for removal.
 */
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleManager : MonoBehaviourSingleton<AssetBundleManager> {
    public enum STATE {
		CHECK_SYSTEM,
		SETTING_WAIT,
		SETTING_CHECK,
		EXECUTE,
	}

    /// <summary>
    /// RESOURCE reads from Resources, LOCAL from the streaming assets folder with a file URL, and
    /// GENUIN from the base URL; see AssetBundleLoader.LoadStart.
    /// </summary>
    public enum DataType {
        RESOURCE,
        LOCAL,
        GENUIN,
    }

    public class AssetBundleLoading {
        public string           url;
        public string           assetName;
        public DataType         type = DataType.GENUIN;

        public AssetBundleLoading() { }
        /// <summary>
        /// getObject, release and isLoaded use this constructor. The type is not part of the key,
        /// so leaving it GENUIN still finds a loader that was made as LOCAL.
        /// </summary>
        public AssetBundleLoading(string _url, string _name) { this.url = _url; this.assetName = _name; }
        public AssetBundleLoading(string _url, string _name, DataType t) { this.url = _url; this.assetName = _name; this.type = t; }
        /// <summary>
        /// The key comes from url and name, so any instance with the same url and name reaches
        /// the same loader.
        /// </summary>
        public string GetKey() { return url + "|" + assetName; }
    }

	/// <summary>
	/// Every bundle path is rewritten to this extension when a name with an extension goes through
	/// GetNameToAssetBundleLoading.
	/// </summary>
	public const string AssetBundleExtension = ".unity3d";

    //--------------
    // privates
    private Util.Mode<AssetBundleManager, STATE> mMode;

    private STATE state = STATE.SETTING_WAIT;

    // シーンで使うもの
    private Dictionary<string, AssetBundleLoader> loaderList = new Dictionary<string, AssetBundleLoader>();
    /// <summary>
    /// Keys are collected during an EXECUTE pass and removed after it, since the dictionary cannot
    /// change while it is being enumerated.
    /// </summary>
    private List<string> removeKeyList = new List<string>();

    // 基本設定
    private AssetBundleLoader settingLoader;
    
    //-------------
    // asset base url
    private string baseUrl;

    // binary setting
	private AssetBundleData setting = new AssetBundleData();
    /// <summary>
    /// Given to every loader as the cache version for LoadFromCacheOrDownload.
    /// </summary>
    private int version = 1;

    //---------
    // publics
    public static bool Ready() { return AssetBundleManager.GetInstance().IsReady; }
    public static string GetBaseUrl() { return AssetBundleManager.GetInstance().BaseUrl; }
    /// <summary>
    /// Only the first non-null value is kept; later calls are ignored (see BaseUrl).
    /// </summary>
    public static void SetBaseUrl(string url) {  AssetBundleManager.GetInstance().BaseUrl = url; }

    //--------------
    // ResourcesLoadとLoadStartは同じことをやる、新しい方が 用法が最新に則している
	public static UnityEngine.Object ResourcesLoad(string name) { return AssetBundleManager.GetInstance().Load<UnityEngine.Object>(name); }
    /// <summary>
    /// Skips the manager entirely, unlike ResourcesLoad, which also accepts bundle paths.
    /// </summary>
    public static UnityEngine.Object DirectResourcesLoad(string name) { return UnityEngine.Resources.Load(name); }

    public static T LoadStart<T>(string url, string name) where T : UnityEngine.Object { return AssetBundleManager.GetInstance().loadStart<T>(url, name); }
    public static T GetObject<T>(string url, string name) where T : UnityEngine.Object { return AssetBundleManager.GetInstance().getObject<T>(url, name); }
    public static void Release(string url, string name) { AssetBundleManager.GetInstance().release(url, name); }
    public static bool IsLoaded(string url, string name) { return AssetBundleManager.GetInstance().isLoaded(url, name); }
    public static T LoadStart<T>(AssetBundleLoading abls) where T : UnityEngine.Object { return AssetBundleManager.GetInstance().loadStart<T>(abls); }
    public static T GetObject<T>(AssetBundleLoading abls) where T : UnityEngine.Object { return AssetBundleManager.GetInstance().getObject<T>(abls); }
    public static void Release(AssetBundleLoading abls) { AssetBundleManager.GetInstance().release(abls); }
    public static bool IsLoaded(AssetBundleLoading abls) { return AssetBundleManager.GetInstance().isLoaded(abls); }

	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}

    //================================
    // CHECK_SYSTEM
    private void CHECK_SYSTEM_Init() {
        // CHECK_SYSTEM moves straight on to loading the settings.
        this.mMode.Set(STATE.SETTING_WAIT);
    }

    private void CHECK_SYSTEM_Proc() {
    }

    private void CHECK_SYSTEM_Term() {

    }

    //================================
    // SETTING_WAIT
    private void SETTING_WAIT_Init() {
        // Resolves the settings URL and sets the loader to WAIT; the download itself is started in
        // the Proc step.
        settingLoader.LoadStart<TextAsset>();
    }

    private void SETTING_WAIT_Proc() {
        // Starts the download only once: startCoroutine stays true while it runs, and a held
        // object means it has already finished.
        if ( !settingLoader.startCoroutine && settingLoader.Original == null) {
            StartCoroutine(settingLoader.Loading<TextAsset>());
        }
        if (settingLoader.status == AssetBundleLoader.Status.LOADED) {
            mMode.Set(STATE.EXECUTE);
        } else if (settingLoader.status == AssetBundleLoader.Status.ERROR) {
            mMode.Set(STATE.SETTING_CHECK);
        }
    }

    private void SETTING_WAIT_Term() {

    }


    //================================
    // SETTING_CHECK
    private void SETTING_CHECK_Init() {
        // リトライできるなら
        if (settingLoader.retry >= 0) {
            settingLoader.type = DataType.LOCAL;
            settingLoader.status = AssetBundleLoader.Status.INIT;
            mMode.Set(STATE.SETTING_WAIT);
        } else {
            mMode.Set(STATE.EXECUTE);
        }
    }

    private void SETTING_CHECK_Proc() {

    }

    private void SETTING_CHECK_Term() {

    }


    //================================
    // EXECUTE
    private void EXECUTE_Init() {
        // The settings are read before the settings loader is destroyed, since LoadSetting takes
        // its copy from that loader.
        LoadSetting();
        GameObject.Destroy(settingLoader);
    }

    private void EXECUTE_Proc() {
        // Every loader still waiting or running counts; one that has loaded its asset does not. Only
        // the first readMax in dictionary order get started. For example, with readMax 3 and five
        // waiting, three start now and the rest wait for later passes.
        int count = 0;

        removeKeyList.Clear();
        if (loaderList.Count > 0) {
            foreach (string key in loaderList.Keys) {
                AssetBundleLoader loader = loaderList[key];
                // Loaders that are finished or released (DONE, or ERROR with no retries left) are
                // queued for removal without taking a slot.
                if (loader.IsDone) {
                    removeKeyList.Add(key);
                    continue;
                } else if (loader.IsError) {
                    removeKeyList.Add(key);
                } else if (loader.Original != null) {
                    continue;
                }

                // Excuteの数を超える場合は実行しない
                if ( ++count > setting.readMax ) {
                    continue;
                }

                // 一回だけのため強制startの場合はやらない
                if ( !loader.startCoroutine && loader.Original == null) {
                    StartCoroutine(loader.Loading<UnityEngine.Object>());
                }
            }
        }

        if (removeKeyList.Count > 0) {
            foreach (string removeKey in removeKeyList) {
                // Destroying removes only the loader; the copies handed out earlier came from
                // Instantiate and are separate objects.
                AssetBundleLoader loader = loaderList[removeKey];
                loaderList.Remove(removeKey);
                GameObject.Destroy(loader);
            }
        }
    }

    private void EXECUTE_Term() {

    }

    private void LoadSetting() {
		if ( settingLoader.Original != null  ) {
            TextAsset asset = settingLoader.Instantiate<TextAsset>();
            if (asset != null) {
                // バイナリ読み込み
                try {
                    MemoryStream ms = new MemoryStream(asset.bytes);
                    BinaryReader reader = new BinaryReader(ms);
                    // A four-byte header comes before the fields that AssetBundleData.ReadBin
                    // reads.
                    uint headers = reader.ReadUInt32();

                    if (headers >= 0) {
                        this.setting.ReadBin(reader);
                    }

                    // With readMax 0, every ++count in EXECUTE would exceed it and no load would
                    // start, so it is raised to 1.
                    if (this.setting.readMax <= 0) {
                        this.setting.readMax = 1;
                    }

                    DebugLog("LoadSettings");
					
					this.mMode.Set( STATE.EXECUTE );
					
                } catch (Exception e) {
                    DebugLogError(e.ToString());
                } finally {
                    // This asset is the copy made by Instantiate above, so destroying it leaves
                    // the loader's own object untouched.
                    GameObject.Destroy(asset);
                }
            }
        }
    }

    //-----------------------------
    // ファイルキャッシュを削除する
    public Coroutine CleanCaches() {
        return StartCoroutine(cleanCachesYield());
    }
    private IEnumerator cleanCachesYield() {
        if (Caching.enabled) {
            // Caching.CleanCache is called only once the cache system reports ready.
            while (!Caching.ready) { yield return null; }
            yield return Caching.CleanCache();
        }
    }




    //-----------------------
    // その場限りの読み込みへ
    private UnityEngine.Object Load<T>(string name) where T : UnityEngine.Object {
        // Names without an extension become Resources loads; names with one become bundle paths
        // (see GetNameToAssetBundleLoading).
        AssetBundleLoading abls = GetNameToAssetBundleLoading(name);
        if (abls.type == DataType.RESOURCE) {
            return UnityEngine.Resources.Load(name);
        }

        // Bundle loads return null until the settings have been read and EXECUTE has been reached.
        if (!this.IsReady) { return null; }

        UnityEngine.Object obj = null;
        AssetBundleLoader loader = null;

        // キー値で存在チェック
        if (loaderList.ContainsKey(abls.GetKey())) {
            loader = loaderList[abls.GetKey()];
            obj = loader.Instantiate<T>();
        } else {
            obj = RegistLoader<T>(abls);
            loader = loaderList[abls.GetKey()];
        }
        // A copy obtained here is a one-off load, so the loader is marked DONE and the next
        // EXECUTE pass drops it.
        if (obj != null) {
            loader.status = AssetBundleLoader.Status.DONE;
        }
        return obj;
    }


    private AssetBundleLoading GetNameToAssetBundleLoading(string name) {
        AssetBundleLoading abls = new AssetBundleLoading();

        abls.url = name;
        abls.assetName = name;

        // wwwのバージョンを使う場合は拡張子はunity3dに設定する必要がある
        if ( Path.HasExtension(name) ) {
            abls.type = DataType.GENUIN;
            string ext = Path.GetExtension(name);

            abls.url = abls.url.Replace(ext,AssetBundleExtension);
            abls.assetName = Path.GetFileName(name);

            if (baseUrl == null) {
                abls.type = DataType.LOCAL;
            }
        }
        else {
            abls.type = DataType.RESOURCE;
        }
        return abls;
    }
    //-- このクラスの処理
    private T loadStart<T>(string url, string name) where T : UnityEngine.Object {
        DataType type = DataType.GENUIN;

        // Without a base URL, the bundle is read from streaming assets instead.
        if (baseUrl == null) {
            type = DataType.LOCAL;
        }

        AssetBundleLoading abls = new AssetBundleLoading( url , name ,type);
        return loadStart<T>(abls);
    }

    private T getObject<T>(string url, string name) where T : UnityEngine.Object {
        AssetBundleLoading abls = new AssetBundleLoading(url, name);
        return getObject<T>(abls);
    }

    private void release(string url, string name) {
        AssetBundleLoading abls = new AssetBundleLoading(url, name);
        release(abls);
    }

    private bool isLoaded(string url, string name) {
        AssetBundleLoading abls = new AssetBundleLoading(url, name);
        return isLoaded(abls);
    }

    // --
    // こっち処理
    private T loadStart<T>(AssetBundleLoading abls ) where T : UnityEngine.Object  {
        if (abls.type == DataType.RESOURCE) {
            return UnityEngine.Resources.Load(abls.assetName) as T;
        }

        //--- 以下は アセットバンドルから
        if (!loaderList.ContainsKey(abls.GetKey())) {
            T obj= RegistLoader<T>(abls);
            if ( obj != null) { return obj;}
        }
        return getObject<T>(abls);
    }

    private T getObject<T>(AssetBundleLoading abls) where T : UnityEngine.Object {
        if (abls.type == DataType.RESOURCE) {
            return UnityEngine.Resources.Load(abls.assetName) as T;
        }

        //--- 以下は アセットバンドルから
        if (loaderList.ContainsKey(abls.GetKey())) {
            // Returns null until the loader's object has loaded, because Instantiate checks for
            // it.
            return loaderList[abls.GetKey()].Instantiate<T>();
        }
        return null;
    }

    //------------
    // リリースを呼び出さないと、一向にメモリーリークを起こす可能性がある
    // resourcesただけのものは、Scriptableオブジェクトのみしか残らないので問題はないはず
    private void release(AssetBundleLoading abls) {
        if ( loaderList.ContainsKey(abls.GetKey())) {
            // Release frees nothing itself. Marking the loader DONE makes IsDone true, so the next
            // EXECUTE pass removes and destroys it.
            loaderList[abls.GetKey()].status = AssetBundleLoader.Status.DONE;
        }
    }

    private bool isLoaded(AssetBundleLoading abls) {
        if (loaderList.ContainsKey(abls.GetKey()) && loaderList[abls.GetKey()].Original != null ) {
            return true;
        }
        return false;
    }

    private T RegistLoader<T>(AssetBundleLoading abls) where T : UnityEngine.Object {
        AssetBundleLoader loader = ScriptableObject.CreateInstance<AssetBundleLoader>();
        // Dictionary.Add throws for a key that already exists, so callers check ContainsKey first.
        loaderList.Add(abls.GetKey(), loader);
        
        loader.setSetting(abls.type,abls.url, abls.assetName ,version, this.setting );
        T obj = loader.LoadStart<T>();

        return obj;
    }

    /// <summary>
    /// False until mMode exists and is in EXECUTE.
    /// </summary>
    private bool IsReady { get { if (mMode == null) { return false; } return this.mMode.Get() == (int)STATE.EXECUTE; } }
    private string BaseUrl {
        get {
            // With no base URL set, reads come from the streaming assets folder as a file URL.
            if (baseUrl == null) { return "file://" + Application.streamingAssetsPath; }
            return baseUrl;
        }
        set {
            if (baseUrl == null) { baseUrl = value; }
        }
    }

    private void DebugLog(System.Object mess) {
    }

    private void DebugLogError(System.Object mess) {
    }
}
