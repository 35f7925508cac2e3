/*
 * Moves bundle-list entries from Manager onto the device and into memory. The static queue and the
 * runner are process-wide, so anything added goes out with the next Run, and each Run starts its
 * own coroutine that may overlap others. Fetch is the one place that sets an entry's state,
 * refcount, asset and bytes while fetching. It gets URLs and cache versions from Manager and
 * records downloads through Manager.MarkCached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace EzfulAssetBundle
{
/// <summary>
/// Shared download queue. Add queues entries, Run hands the queued entries to one batch that
/// fetches them one after another; onLoaded is called for each entry that succeeds, onFinished
/// once the batch is done. The component also runs the coroutines of Initializer.
/// </summary>
public class Loader : MonoBehaviour
{
    //! 失敗時の試行回数 (retry指定時).
    public const int RETRY_MAX = 3;

    //! 1件の結果.
    public class Result
    {
        /// <summary>
        /// Fetch is an iterator and cannot take an out parameter, so the caller passes this holder;
        /// ok stays false on every failure path.
        /// </summary>
        public bool ok;
    }

    protected class Request
    {
        public Data             data;
        public Action<Data>     onLoaded;
        public bool             isDownloadOnly;
    }

    /// <summary>
    /// Static, so it outlives runners and scenes; entries added while a batch runs wait for the
    /// next Run.
    /// </summary>
    protected static List<Request> queue = new List<Request>();
    protected static Loader instance;


    //! コルーチン実行用のインスタンス: 無ければ作る.
    public static Loader runner
    {
        get
        {
            // AddComponent runs Awake at once, which stores the new component in instance before
            // the return.
            if (instance == null)
            {
                GameObject go = new GameObject("EzfulAssetBundle.Loader");
                DontDestroyOnLoad(go);
                go.AddComponent<Loader>();
            }
            return instance;
        }
    }

    protected void Awake()
    {
        if (instance == null) { instance = this; }
    }

    protected void OnDestroy()
    {
        if (instance == this) { instance = null; }
    }


    //! 追加. isDownloadOnly はキャッシュに入れるだけでロードしない.
    public static void Add(Data data, Action<Data> onLoaded = null, bool isDownloadOnly = false)
    {
        // The same Data may be queued twice; the second Fetch then only adds a reference or waits,
        // and does not download again.
        queue.Add(new Request { data = data, onLoaded = onLoaded, isDownloadOnly = isDownloadOnly });
    }

    public static void Add(List<Data> list, Action<Data> onLoaded = null, bool isDownloadOnly = false)
    {
        foreach (Data data in list) { Add(data, onLoaded, isDownloadOnly); }
    }

    //! 実行.
    public static void Run(Action onFinished = null, Action<string, System.Exception> onError = null, Action<string, System.Exception> onWarning = null, bool retry = true)
    {
        // Copy then clear, so an Add during the batch cannot change the list being walked.
        List<Request> batch = new List<Request>(queue);
        queue.Clear();
        runner.StartCoroutine(RunBatch(batch, onFinished, onError, onWarning, retry));
    }

    protected static IEnumerator RunBatch(List<Request> batch, Action onFinished, Action<string, System.Exception> onError, Action<string, System.Exception> onWarning, bool retry)
    {
        foreach (Request request in batch)
        {
            Result result = new Result();
            yield return Fetch(request.data, request.isDownloadOnly, retry, onError, onWarning, result);
            if (result.ok && request.onLoaded != null) { request.onLoaded(request.data); }
        }
        // Called even when entries failed; those were already reported through onError.
        if (onFinished != null) { onFinished(); }
    }


    /// <summary>
    /// Downloads (or takes from the cache) and loads one entry. A pack downloads its members. An
    /// entry another run is fetching is waited for; an entry already loaded gains a reference.
    /// Errors go to onError and Manager.onError, failed tries before the last to onWarning.
    /// </summary>
    public static IEnumerator Fetch(Data data, bool isDownloadOnly, bool retry, Action<string, System.Exception> onError, Action<string, System.Exception> onWarning, Result result)
    {
        if (data == null)
        {
            Report(onError, string.Empty, new Exception("data not in list", Exception.Code.Unknown));
            yield break;
        }

        if (data.type == Define.EntryType.Pack)
        {
            // Members are always fetched download-only, so a pack never loads anything into
            // memory.
            foreach (Data member in Manager.GetPackMembers(data))
            {
                Result r = new Result();
                yield return Fetch(member, true, retry, onError, onWarning, r);
                // The first failing member ends the pack; later members are skipped and the pack
                // state is left unchanged.
                if (!r.ok) { yield break; }
            }
            data.state = Data.State.Exists;
            result.ok = true;
            yield break;
        }

        // Polls once per frame while another Fetch owns the entry, then acts on the state that
        // fetch left.
        while (data.IsDownloading || data.IsLoading) { yield return null; }

        if (data.IsLoaded)
        {
            // Each load of a loaded entry adds a reference, and Manager.Unload frees the bundle
            // only when refcount drops to zero; download-only requests take no reference.
            if (!isDownloadOnly) { data.refcount++; }
            result.ok = true;
            yield break;
        }
        if (isDownloadOnly && data.IsExists)
        {
            result.ok = true;
            yield break;
        }

        string url = Manager.GetUrl(data);
        Data.State before = data.IsExists ? Data.State.Exists : Data.State.NotExists;

        // With retry on, RETRY_MAX 3 sends failed tries 1 and 2 to onWarning and try 3 to Report;
        // with retry off, the first failure is reported.
        for (int tryCount = 1; ; tryCount++)
        {
            data.state = (before == Data.State.Exists) ? Data.State.Loading : Data.State.Downloading;
            Verbose.Log((before == Data.State.Exists ? "load " : "download ") + url);

            // Bundles go through Unity's cache keyed by GetVersion, so an entry with a new md5
            // gets a new version and is fetched again; raw files always use a plain request and
            // are checked by md5 instead.
            WWW www = data.IsAsset ? WWW.LoadFromCacheOrDownload(url, Manager.GetVersion(data)) : new WWW(url);
            yield return www;

            System.Exception e = null;
            // Only the first failure is kept: a transport error, then a missing bundle, then, for
            // raw files that list an md5, a digest mismatch compared in lowercase.
            if (!string.IsNullOrEmpty(www.error))
            {
                e = new Exception(url + " " + www.error, Exception.Code.FileIO);
            }
            else if (data.IsAsset && www.assetBundle == null)
            {
                e = new Exception(url + " is not an asset bundle", Exception.Code.FileIO);
            }
            else if (!data.IsAsset && !string.IsNullOrEmpty(data.md5) && Md5(www.bytes) != data.md5.ToLowerInvariant())
            {
                e = new Exception(url + " md5 mismatch", Exception.Code.Md5Hash);
            }

            if (e == null)
            {
                // Recorded in both modes, so the next SetList starts the entry as Exists.
                Manager.MarkCached(data);
                if (isDownloadOnly)
                {
                    // Unload(false) frees the bundle in memory but leaves the downloaded file in
                    // the cache.
                    if (data.IsAsset) { www.assetBundle.Unload(false); }
                    data.state = Data.State.Exists;
                }
                else
                {
                    if (data.IsAsset) { data.asset = www.assetBundle; }
                    else { data.bytes = www.bytes; }
                    data.refcount = 1;
                    data.state = Data.State.Loaded;
                }
                www.Dispose();
                Verbose.Log("done " + data.fullPath + " (" + data.state + ")");
                result.ok = true;
                if (data.onCompleted != null) { data.onCompleted(data); }
                yield break;
            }

            // State is restored on each failure; after the final one, a waiting Fetch stops
            // waiting and makes its own tries.
            data.state = before;
            www.Dispose();
            if (retry && tryCount < RETRY_MAX)
            {
                if (onWarning != null) { onWarning(data.fullPath, e); }
                continue;
            }
            Report(onError, data.fullPath, e);
            yield break;
        }
    }

    protected static void Report(Action<string, System.Exception> onError, string path, System.Exception e)
    {
        if (onError != null) { onError(path, e); }
        Manager.ReportError(path, e);
    }

    protected static string Md5(byte[] bytes)
    {
        // Digest as hex without dashes, in lowercase: bytes 0xAB 0x01 print as "AB-01" and become
        // "ab01".
        return BitConverter.ToString(System.Security.Cryptography.MD5.HashData(bytes)).Replace("-", "").ToLowerInvariant();
    }
}

}   // namespace EzfulAssetBundle
