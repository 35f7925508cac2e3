using UnityEngine;


namespace EzfulAssetBundle
{
/// <summary>
/// Switch for the step-by-step log of list loading, downloads and loads.
/// </summary>
public class Verbose
{
    //! IsEnabled: ログ出力するか.
    public static bool IsEnabled = false;

    //! ログ出力.
    public static void Log(string msg)
    {
        if (IsEnabled) { Debug.Log("[EzfulAssetBundle] " + msg); }
    }
}

}   // namespace EzfulAssetBundle
