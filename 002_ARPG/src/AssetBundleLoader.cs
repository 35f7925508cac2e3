/*
 * Loads one asset, either from Resources or from an asset bundle fetched with WWW, and hands out
 * copies of it. setSetting fills in the source and sets INIT. LoadStart resolves the final URL and
 * sets WAIT. The Loading coroutine, which the manager starts, downloads the bundle, takes the
 * named asset or the main asset, and records LOADED, or ERROR with one retry used. IsDone and
 * IsError tell the manager when to drop the loader.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class AssetBundleLoader : ScriptableObject {

    /// <summary>
    /// The order matters: LoadStart compares status with WAIT, so only INVALID and INIT lead to a
    /// new load.
    /// </summary>
    public enum Status {
        INVALID,
        INIT,
        WAIT,
        ERROR,
        LOADED,
        DONE
    }
    
    public AssetBundleManager.DataType  type = AssetBundleManager.DataType.GENUIN;
    public Status status;
    public int retry;

    public string url;
    public string assetName;
    public int version;

    public WWW request;
    public bool startCoroutine = false;

    private UnityEngine.Object obj = null;

    public UnityEngine.Object Original { get { return this.obj; } }

    public void setSetting( AssetBundleManager.DataType t, string _url, string _assetName , int _version ,AssetBundleData setting) {
        this.type = t;
        this.retry = setting.retry;
        this.url = _url;
        this.assetName = _assetName;
        this.version = _version;
        this.status = Status.INIT;
    }

    public T LoadStart<T>() where T : UnityEngine.Object {
        if (this.status >= Status.WAIT) {
            return Instantiate<T>();
        }

        if (this.request != null) { 
            this.request.Dispose();
        }
        this.request = null;
        url = url.Replace(System.IO.Path.AltDirectorySeparatorChar, System.IO.Path.DirectorySeparatorChar);

        this.obj = null;

        if (this.type == AssetBundleManager.DataType.RESOURCE ) {
            string name = Path.GetFileNameWithoutExtension(assetName);
            this.obj = Resources.Load(name);
            if ( this.obj == null ) {
                this.status = Status.ERROR;
                DebugLogError("Not Find Resources :" + name);
            }
            this.status = Status.LOADED;

            return this.obj as T;
        }
        else if (this.type == AssetBundleManager.DataType.LOCAL) {
            // LOCAL bundles are read with a file URL from the streaming assets folder; any other
            // type is joined to the manager's base URL.
            url = "file://" + Path.Combine(Application.streamingAssetsPath,url);
        }
        else {
            url = Path.Combine(AssetBundleManager.GetBaseUrl(), url);
        }

        this.status = Status.WAIT;

        Loading<T>();
        return Instantiate<T>();
    }


	public IEnumerator Loading<T>() where T : UnityEngine.Object {
        startCoroutine = true;

        if ( this.request == null ) {
            if (Caching.enabled) {
                // Yields once if the cache is not ready. The version passed to
                // LoadFromCacheOrDownload decides whether a cached copy is reused.
                if (!Caching.ready) { yield return null; }
                this.request = WWW.LoadFromCacheOrDownload(url, version);
            } else {
                this.request = new WWW(url);
            }
        }
        else {
            if (!this.request.isDone) {
                yield return null;
            }
        }
        if (this.request.error != null) {
            status = Status.ERROR;

            // Retry drops after every failure. With retry 1, the first failure logs a warning and
            // leaves 0; the second logs an error and leaves -1.
            if ( this.retry <= 0 ) {
                DebugLogError("Not Find :" + url + ":" + this.request.error);
            }
            else {
                DebugLogWarning("Not Find Retry :" + url + ":" + this.request.error + ":" + retry);
            }
            this.retry--;
            
            //free
            this.request.Dispose();
            this.request = null;
            startCoroutine = false;

            yield break;
        }

        AssetBundle ab = this.request.assetBundle;
		if (ab == null) {
            //ここには来ないはず
            startCoroutine = false;

            yield break;
		}

		if (this.assetName == null || this.assetName == string.Empty) {
			this.obj = ab.mainAsset;
		} else {
			this.obj = ab.Load(this.assetName,typeof(T));
		}
		// Unloading with false frees the bundle but keeps the object already loaded from it
		// usable.
		ab.Unload(false);

		this.request.Dispose();
		this.request = null;

		this.status = Status.LOADED;

        
		if (this.obj == null) {
			this.status = Status.ERROR;
            DebugLogError("Not Find Object");
            retry --;
		}
        
        yield break;
	}

    public T Instantiate<T>() where T : UnityEngine.Object  {
        // Each call makes a new copy of the held object; before a successful load it returns null.
        if (this.obj != null) {
            this.startCoroutine = false;
			return UnityEngine.Object.Instantiate(this.obj) as T;
		}
		return null;
	}

    public bool IsDone {
        get {
            // ok
            if ( this.status == Status.DONE ) { return true; }

            // error
            if (this.status == Status.ERROR && retry <= 0) { return true; }

            return false;
        }
    }

    public bool IsError {
        get {
            if (this.retry < 0 && this.status == Status.ERROR) { return true; }

            return false;
        }
    }

    private void DebugLogError( object mess ) {
    }

    private void DebugLogWarning( object mess ) {
    }
}
