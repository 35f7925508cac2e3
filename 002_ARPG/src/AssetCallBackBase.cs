/*
 * Base for asset callbacks: holds the asset name and a readiness flag for subclasses to set.
 */
using UnityEngine;

public class AssetCallBackBase
{
    protected bool m_isReady;
    protected string m_assetName;

    public bool IsReady { get { return m_isReady; } }
    public string AssetName { get { return m_assetName; } }
}
