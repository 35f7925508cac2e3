using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace EzfulAssetBundle
{
/// <summary>
/// A loader component of its own for a few entries. Entries stay in it until they load, so a Run
/// after an error tries the failed ones again with the callback they were added with.
/// </summary>
public class SimplexLoader : MonoBehaviour
{
    protected class Item
    {
        public Data             data;
        public Action<Data>     onLoaded;
    }

    protected List<Item> items = new List<Item>();
    protected bool running;
    protected Action<SimplexLoader> onFinished;
    protected Action<string, System.Exception> onError;
    protected Action<string, System.Exception> onWarning;


    //! 追加: 既にある場合はコールバックだけ差し替える (null なら元のまま).
    public void Add(Data data, Action<Data> onLoaded)
    {
        foreach (Item item in items)
        {
            if (item.data == data)
            {
                if (onLoaded != null) { item.onLoaded = onLoaded; }
                return;
            }
        }
        items.Add(new Item { data = data, onLoaded = onLoaded });
    }

    //! 実行.
    public void Run(Action<SimplexLoader> onFinished = null, Action<string, System.Exception> onError = null, Action<string, System.Exception> onWarning = null)
    {
        this.onFinished = onFinished;
        this.onError = onError;
        this.onWarning = onWarning;
        if (!running) { StartCoroutine(Process()); }
    }

    protected IEnumerator Process()
    {
        running = true;
        List<Item> failed = new List<Item>();
        while (true)
        {
            Item item = items.Find(i => !failed.Contains(i));
            if (item == null) { break; }

            Loader.Result result = new Loader.Result();
            yield return Loader.Fetch(item.data, false, true, onError, onWarning, result);
            if (result.ok)
            {
                items.Remove(item);
                if (item.onLoaded != null) { item.onLoaded(item.data); }
            }
            else
            {
                failed.Add(item);
            }
        }
        running = false;
        if (onFinished != null) { onFinished(this); }
    }
}

}   // namespace EzfulAssetBundle
