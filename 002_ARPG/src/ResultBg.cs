/*
 * Controls the result screen's background texture, which lives on the child "Bg". SetData and
 * SetAreaBg start a new asset load only when the wanted texture isn't already shown. Each load
 * sets stop on the earlier callback and keeps the new one, so GetIsReceivedAssets can report
 * whether the latest load has finished.
 */
using UnityEngine;

public class ResultBg : MenuBase
{
    ///====================================================================================================================
    private UITexture m_bg;
    // アセット管理用コールバック.
    private TextureAssetCallBack m_bgTex = null;
    ///--------------------------------------------------------------------------------------------------------------------
    void Awake()
    {
        GameObject goRoot = null;

        goRoot = transform.Find("Bg").gameObject;
        m_bg = goRoot.GetSafeComponent<UITexture>();
    }
    ///--------------------------------------------------------------------------------------------------------------------
    void Update()
    {
    }
    ///--------------------------------------------------------------------------------------------------------------------
    private static string[] assetBgTbl = new string[]
    {
        "CommonPlaneGray",
        "result_bg_common",
    };
    ///--------------------------------------------------------------------------------------------------------------------
    public void SetData()
    {
        // Returns early when the shown texture already has the name of the table's second entry,
        // so repeated calls don't restart the load.
        if (m_bg.mainTexture != null && m_bg.mainTexture.name.CompareTo(assetBgTbl[1]) == 0)
        { // 呼び出し先と一緒なので何もしない.
            return;
        }

        if (m_bgTex != null) m_bgTex.stop = true;
        // The table name is passed with an empty path; keeping the callback lets
        // GetIsReceivedAssets track this load.
        m_bgTex = new TextureAssetCallBack(ref m_bg, assetBgTbl[1], string.Empty, null, true);
    }
    ///--------------------------------------------------------------------------------------------------------------------
    public void SetAreaBg(string _bgName)
    {
        // Nothing is loaded while no texture is assigned. For example, with mainTexture null the
        // call returns without starting a load, so an area background only replaces an existing
        // one.
        if (m_bg.mainTexture != null)
        {
            if (m_bg.mainTexture.name == _bgName) return; // 呼び出し先と一緒なので何もしない.
            
            if (m_bg.mainTexture.name.CompareTo(_bgName) != 0)
            {
                if (m_bgTex != null) m_bgTex.stop = true;
                // This loads from the path "Map/<name>.jpg" with an empty table name, the reverse
                // of SetData's arguments.
                m_bgTex = new TextureAssetCallBack(ref m_bg, string.Empty, "Map/" + _bgName + ".jpg", null, true);
            }
        }
    }
    ///--------------------------------------------------------------------------------------------------------------------
    public bool GetIsReceivedAssets()
    {
        // True when no load has been started or the latest one reports ready.
        if (m_bgTex != null && m_bgTex.IsReady == false) return false;
        return true;
    }
}
