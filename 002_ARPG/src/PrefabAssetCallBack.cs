using UnityEngine;

/// <summary>
/// Loads a prefab through AssetbundleLoader2 and puts one instance of it under the given parent
/// ("&lt;prefab name&gt;(Clone)", local position zero, no rotation, scale one, the parent's layer).
/// IsReady turns true once the load has finished, also when nothing came.
/// </summary>
public class PrefabAssetCallBack : AssetCallBackBase
{
    private GameObject m_parent;
    private CallBack m_extCallBack;

    /// <param name="_parent">親になるGameObject</param>
    /// <param name="_name">アセット名 (AssetName)</param>
    /// <param name="fullpath">AssetbundleLoader2 に渡すパス</param>
    /// <param name="_extCb">生成したインスタンスを受け取るコールバック</param>
    public PrefabAssetCallBack(ref GameObject _parent, string _name, string fullpath, CallBack _extCb = null)
    {
        if (_parent == null)
            Dorbetor.Log.e("PrefabAssetCallBack parent is null. " + fullpath);

        m_parent = _parent;
        m_assetName = _name;
        m_extCallBack = _extCb;

        AssetbundleLoader2.getInstance().Load(fullpath, BaseCallBack);
    }

    public void BaseCallBack(UnityEngine.Object _obj)
    {
        GameObject go = null;
        if (_obj == null)
        {
            Dorbetor.Log.e("Prefab call back : null. " + m_assetName);
        }
        else if (m_parent != null)
        {
            go = (GameObject)Object.Instantiate(_obj);
            Transform t = go.transform;
            t.parent = m_parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = m_parent.layer;
        }

        m_isReady = true;

        if (m_extCallBack != null) m_extCallBack(go);
        m_parent = null;
        m_extCallBack = null;
    }

    /// <summary>
    /// Receives the new instance (null when the load brought nothing or the parent was gone).
    /// </summary>
    public delegate void CallBack(GameObject go);
}
