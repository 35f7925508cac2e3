/*
 * Caches loaded objects per asset path in a static bank of AssetProxy.Info entries, so many
 * AssetProxy components can share one load. Load puts the caller's proxy at the head of the path's
 * proxy chain and starts an asynchronous load through Loader only when the entry is idle. It then
 * either reports an already cached object at once or returns the proxy to wait. On success,
 * LoadComplete takes the object from Manager, stores it, passes it down the proxy chain and
 * unloads Manager's copy. On failure the entry goes back to None so a later Load retries. Purge
 * destroys cached objects that no proxy holds, or all of them when forced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace EzfulAssetBundle
{

public class AssetManager
{
    /// <summary>
    /// onFinished, onError and onWarning are passed to every Loader.Run that LoadAsync starts;
    /// purgePolicy is asked after each Load that found nothing cached, and returning true purges
    /// unreferenced entries.
    /// </summary>
    public static System.Action onFinished;
    public static System.Action<string, System.Exception> onError;
    public static System.Action<string, System.Exception> onWarning;
    public static System.Func<bool> purgePolicy;


    //! Banks
    protected static Dictionary<string, AssetProxy.Info> bank = new Dictionary<string, AssetProxy.Info>();


    //! ロード.
    public static AssetProxy Load(string path, AssetProxy proxy, bool retry = true)
    {
        AssetProxy.Info info = null;
        // The first Load for a path creates its entry, which then stays in the bank for good;
        // Purge only empties it.
        if (!bank.TryGetValue(path, out info))
        {
            info = new AssetProxy.Info();
            bank.Add(path, info);
        }

        // Insert makes this proxy the head of the entry's chain, so info.proxy below is the proxy
        // just passed in.
        proxy.Insert(info);

        // Read before LoadAsync so that an object delivered during LoadAsync, through Complete on
        // the chain, is not reported a second time here.
        bool loaded = info.obj != null;
        LoadAsync(info, path, retry);

        if (loaded)
        {
            // Only the new head is notified; older proxies in the chain already received the
            // object when it loaded.
            if (info.proxy.onLoaded != null)
            {
                info.proxy.onLoaded.Invoke(info.obj, info.proxy);
            }
            // A null return tells the caller the object was already delivered through onLoaded.
            return null;
        }
        else
        {
            // A purge is only considered when this call actually has to wait for a load.
            if (purgePolicy != null && purgePolicy.Invoke())
            {
                Purge(false);
            }
        }

        return proxy;
    }


    //! パージ.
    public static void Purge(bool force = false)
    {
        foreach (var kv in bank)
        {
            // Each call changes only fields of the Info value, not the dictionary, so enumerating
            // the bank here is allowed.
            Purge(kv, force);
        }
    }

    //! ロードが終了した際の処理.
    protected static void LoadComplete(string path)
    {
        // Loadする.
        UnityEngine.Object obj = Manager.Load(path);

        // When Manager returns null, nothing is stored and no proxy is notified.
        if (obj != null)
        {
            AssetProxy.Info info = null;
            if (bank.TryGetValue(path, out info))
            {
                info.obj = obj;

                if (info.proxy != null)
                {
                    // Complete starts at the head and walks the whole chain, so every waiting
                    // proxy gets the object.
                    info.proxy.Complete(obj);
                }
            }

            // Manager's copy is released once the bank holds the object.
            Manager.Unload(path, false);
        }
    }

    //! ロード失敗のやった場合.
    protected static void LoadError(string path)
    {
        AssetProxy.Info info = null;
        if (bank.TryGetValue(path, out info))
        {
            // Resetting to None lets the next Load for this path start a new attempt.
            info.state = AssetProxy.Info.State.None;
        }
    }

    //! ロードを開始する.
    protected static void LoadAsync(AssetProxy.Info info, string path, bool retry)
    {
        // Only an idle entry starts a load, so each path has at most one load in flight; after a
        // success the state stays Running until Purge resets it.
        if (info.state != AssetProxy.Info.State.None) { return; }

        var onLoaded = new System.Action<Data>(
            (Data _data) => {

                if (_data.IsLoaded)
                {
                    LoadComplete(path);
                }
                else
                {
                    LoadError(path);
                }
            }
        );

        // Set before Run; a callback that fires inside Run sees Running, and on error the state is
        // reset to None.
        info.state = AssetProxy.Info.State.Running;
        Loader.Add(Manager.GetData(path), onLoaded);
        Loader.Run(onFinished, onError, onWarning, retry);
    }

    //! Purgeの内部処理.
    protected static void Purge(KeyValuePair<string, AssetProxy.Info> kv, bool force = false)
    {
        if (kv.Value.obj != null)
        {
            if (force || kv.Value.proxy == null)
            {
                // Only objects no proxy references are destroyed unless force is set; the state
                // goes back to None so the next Load fetches the asset again.
                UnityEngine.Object.Destroy(kv.Value.obj);
                kv.Value.obj   = null;
                kv.Value.state = AssetProxy.Info.State.None;

                Manager.Unload(kv.Key, false);
            }
        }
    }
}

}   // namespace EzfulAssetBundle
