using System;
using System.Collections;
using System.IO;
using UnityEngine;


namespace EzfulAssetBundle
{
/// <summary>
/// Loads the bundle list for Manager.hostUrl / dataVersion / language. The list is kept on disk
/// per data version and downloaded again only when missing or when forced.
/// </summary>
public class Initializer
{
    public System.Action onCompleted;
    public System.Action<string, System.Exception> onError;


    //! ロード開始.
    public void Load(bool forceDownload)
    {
        Loader.runner.StartCoroutine(LoadList(forceDownload));
    }

    protected IEnumerator LoadList(bool forceDownload)
    {
        string url = Manager.listUrl;
        string cachePath = Manager.listCachePath;
        string text;

        if (!forceDownload && File.Exists(cachePath))
        {
            Verbose.Log("list from cache " + cachePath);
            text = File.ReadAllText(cachePath);
        }
        else
        {
            Verbose.Log("list download " + url);
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Fail(url, new Exception(url + " " + www.error, Exception.Code.FileIO));
                yield break;
            }
            text = www.text;
            Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
            File.WriteAllText(cachePath, text);
        }

        try
        {
            Manager.SetList(text);
        }
        catch (System.Exception e)
        {
            // A broken cached list is dropped so the next Load downloads it again.
            if (File.Exists(cachePath)) { File.Delete(cachePath); }
            Fail(url, new Exception(e.Message, Exception.Code.Parse));
            yield break;
        }

        if (onCompleted != null) { onCompleted(); }
    }

    protected void Fail(string path, System.Exception e)
    {
        if (onError != null) { onError(path, e); }
        Manager.ReportError(path, e);
    }
}

}   // namespace EzfulAssetBundle
