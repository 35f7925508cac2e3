/*
 * A singleton MonoBehaviour that loads asset bundles over HTTP and reports progress. Its public
 * Load only logs an error and hands the file and callback to AssetbundleLoader2. The load
 * coroutine downloads a bundle by file name with up to five tries. It calls each callback
 * registered for that file, then either keeps the bundle in prefabs or unloads it. Update keeps
 * loadingMax as the peak count of in-flight downloads. ComplateRate and LoadingRemain turn that
 * state into progress numbers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AssetbundleLoader : MonoBehaviour
{
    /// <summary>
    /// Format template where {0} is the file name and {1} is the platform folder in target. It ends
    /// in a t= query holding the file time from when Awake ran.
    /// </summary>
    string base_url;
    public delegate void CallBack(UnityEngine.Object obj);

    public static bool isExist()
    {
        return instance != null;
    }

    private static AssetbundleLoader instance;

    private static string debug_log = string.Empty;
    private string target = "Android";
    private int version = 1;
    /// <summary>
    /// Highest number of entries in wwwDict since it was last empty; Update raises it and resets it
    /// to 0.
    /// </summary>
    private int loadingMax;
    /// <summary>
    /// Callbacks waiting for each file name; load invokes and removes the list for its file.
    /// </summary>
    private Dictionary<string, List<CallBack>> loading;
    /// <summary>
    /// In-flight downloads keyed by file name, read by LoadingRemain and Update.
    /// </summary>
    private Dictionary<string, WWW> wwwDict;
    /// <summary>
    /// Bundles kept after loading because cache was true; clear unloads them.
    /// </summary>
    private Dictionary<string, AssetBundle> prefabs;
    private bool clean;

    /// <summary>
    /// AddComponent runs Awake at once, which assigns instance, so the returned value is the new
    /// component.
    /// </summary>
    public static AssetbundleLoader getInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("AssetbundleLoader");
            go.AddComponent<AssetbundleLoader>();
            Dorbetor.Scene.DontDestroyOnLoad(go);
        }

        return instance;
    }

    /// <summary>
    /// Static wrapper that does nothing, and creates no loader, when no instance exists.
    /// </summary>
    public static void Clear()
    {
        if (instance != null)
        {
            instance.clear();
        }
    }

    /// <summary>
    /// With loadingMax at 0 nothing is tracked and the rate is reported as complete.
    /// </summary>
    public float ComplateRate()
    {
        if (loadingMax == 0)
        {
            return 1.0f;
        }
        // With loadingMax 4 and one file still in loading, this gives 1 - 1/4 = 0.75.
        float loadingRate = (1.0f - (float)loading.Count / loadingMax);
        return loadingRate;
    }

    //何個未ロードのアセットが存在したか
    public int LoadingMax()
    {
        return this.loadingMax;
    }

    //ロードが終了するまでにあと何％ロードしなければいけないのか
    public float LoadingRemain()
    {
        // Sums what is left of each active download, so two downloads at progress 0.25 and 0.5
        // give 0.75 + 0.5 = 1.25. The unit is whole downloads, not percent.
        float rataMax = 0;
        foreach (WWW w in wwwDict.Values)
        {
            rataMax += (1.0f - w.progress);
        }

        return rataMax;
    }

    void Awake()
    {
        // Only the first instance survives; a later copy destroys its GameObject and returns
        // before touching any fields.
        if (instance == null)
        {
            instance = this;
            Dorbetor.Scene.DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        GameData.Info info = Singleton<UserStatus>.GetInstance().gameInfo;
        if (info != null && !String.IsNullOrEmpty(info.assetbundleServer))
        {
            // Server and version come from the user's game info when present, otherwise from
            // Boot.ip_addr and version 1.
            base_url = "http://" + info.assetbundleServer + "/AssetBundle/{1}/{0}.unity3d?t=" + DateTime.Now.ToFileTime();
        }
        else
        {
            base_url = "http://" + Boot.ip_addr + "/AssetBundle/{1}/{0}.unity3d?t=" + DateTime.Now.ToFileTime();
        }

        if (info != null && info.assetbundleVersion > 0)
        {
            version = info.assetbundleVersion;
        }
        else
        {
            version = 1;
        }

        Dorbetor.Log.d("BaseURL:" + base_url);

        instance = this;
        // The dictionaries are created here, so Update and the progress methods must not run
        // before Awake.
        this.loading = new Dictionary<string, List<CallBack>>();
        this.wwwDict = new Dictionary<string, WWW>();
        this.prefabs = new Dictionary<string, AssetBundle>();
    }

    /// <summary>
    /// The cache flag is not passed on; only file and callback reach AssetbundleLoader2.
    /// </summary>
    public void Load(string file, CallBack callback = null, bool cache = false)
    {
        Dorbetor.Log.e("!!!! OLD ASSETBUNDLE !!!! " + file);
        AssetbundleLoader2.getInstance().Load(file, callback);
    }

    private IEnumerator load(string file, CallBack callback, bool cache)
    {
        if (string.IsNullOrEmpty(file))
        {
            this.LogError(string.Format("0. [{0}] is empty", file));
            yield break;
        }

        this.LogDebug(string.Format("AssetBundle Load Start. [{0}]", file));

        // Fills the base_url template with the file name for {0} and the platform for {1}.
        string url = string.Format(base_url
            , file
            , target);
        int cnt = 0;
        bool loaded = false;
        AssetBundle bundle = null;

        // Tries at most five times; a download error or an exception in the try block moves on to
        // the next try.
        while (++cnt <= 5)
        {
            LogDebug(string.Format("Trial {0}", cnt));

            // The using block disposes the WWW at the end of each try, including when continue or
            // break leaves it.
            using (WWW w = WWW.LoadFromCacheOrDownload(url, version))
            {
                //URLが特殊なのでURLの部分がキーにならない
                if (!this.wwwDict.ContainsKey(file))
                {
                    this.wwwDict.Add(file, w);
                }

                yield return w;
                if (w.error != null)
                {
                    this.LogError(string.Format("1. {0} [{1}]", w.error, file));
                    continue;
                }

                bundle = w.assetBundle;

                // Any exception here, such as a duplicate key in prefabs.Add or a missing entry in
                // loading, is logged as "3." and the loop tries again.
                try
                {
                    if (cache)
                    {
                        this.prefabs.Add(file, bundle);
                    }

	                this.LogDebug(string.Format("AssetBundle Load Success. [{0}]", file));

	                UnityEngine.Object obj = bundle.mainAsset != null ? bundle.mainAsset : bundle.Load(file);
	                List<CallBack> cb = this.loading[file];

	                foreach (CallBack cf in cb)
	                {
	                    if (cf != null)
	                    {
		                    // Each callback has its own try, so one failing callback does not stop
		                    // the others or the clean-up after them.
		                    try
		                    {
			                    cf(obj);
		                    }
		                    catch (Exception e)
		                    {
                                this.LogError(string.Format("2. Error in callback function! {0} [{1}]", e.Message, file));
		                    }
	                    }   
	                }

	                this.loading.Remove(file);
	                this.wwwDict.Remove(file);
	                loaded = true;

	                break;
                }
                catch (Exception e)
                {
	                this.LogError(string.Format("3. {0} [{1}]", e.Message, file));
                }
            }
        }

        // Unload(false) frees the bundle but keeps objects already taken from it, which the
        // callbacks may still hold.
        if (bundle != null && cache == false)
        {
            bundle.Unload(false);
        }

        // ロードできなかった場合
        if (loaded == false)
        {
	        // On total failure the file's entries are dropped without calling its callbacks.
	        loading.Remove(file);
	        wwwDict.Remove(file);

            this.LogDebug(string.Format("AssetBundle Load Error. [{0}]", file));
        }
    }

    void Start()
    {
    }

    void Update()
    {
	    if( wwwDict == null )
	    {
		    Awake();
	    }

        // Resets the peak when nothing is in flight, then raises it to the current count, so
        // progress is measured per batch of downloads.
        if( wwwDict.Count == 0 )
        {
            loadingMax = 0;
        }
        if( loadingMax < wwwDict.Count )
        {
            loadingMax = wwwDict.Count;
        }
    }

    void LogDebug(string str)
    {
        Dorbetor.Log.d(str);
    }

    /// <summary>
    /// Errors go both to the error log and, through Debug, to the debug log.
    /// </summary>
    void LogError(string str)
    {
        Dorbetor.Log.e(str);
        this.Debug(str);
    }

    public void Debug(string str)
    {
        Dorbetor.Log.d(str);
    }

    /// <summary>
    /// flg is passed to Unload; with the default false, objects already loaded from cached bundles
    /// stay alive.
    /// </summary>
    void clear(bool flg = false)
    {
	    if (prefabs != null)
	    {
		    foreach (KeyValuePair<string, AssetBundle> pair in prefabs)
		    {
			    pair.Value.Unload(flg);
		    }
		    this.prefabs.Clear();
	    }
    }

    /// <summary>
    /// Cached bundles are released when the loader object goes away.
    /// </summary>
    void OnDestroy()
    {
        this.clear();
        this.LogDebug("AssetBundleLoader Destroy");
    }
}
