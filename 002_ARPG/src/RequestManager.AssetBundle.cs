using System.Collections;

/// <summary>
/// アセットバンドル一覧クエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
    /// <summary>
    /// アセットバンドル一覧: the list is the one AssetbundleLoader2 loads for its platform; the request
    /// stays pending until that list is in (AssetbundleLoader2.isEnable).
    /// </summary>
    public void RequestAssetBundleList(string _platform)
    {
        string key = "AssetBundleList";
        if (isCheck(key))
        {
            return;
        }
        addCheck(Checker.Read, key);

        Dorbetor.Log.i(name + ": asset bundle list " + _platform);
        AssetbundleLoader2.getInstance();
        StartCoroutine(WaitAssetBundleList(key));
    }

    IEnumerator WaitAssetBundleList(string key)
    {
        while (!AssetbundleLoader2.isEnable)
        {
            yield return null;
        }
        delCheck(key);
    }
}
