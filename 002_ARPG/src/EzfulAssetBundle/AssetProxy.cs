/*
 * A MonoBehaviour that ties a game object to one path's shared Info in AssetManager. All proxies
 * for a path form a doubly linked list whose head is Info.proxy. Insert pushes a proxy at the head
 * and Remove unlinks it, and OnDestroy calls Remove so a destroyed object drops out of the chain.
 * Complete invokes onLoaded and then forwards the object to the next proxy.
 */
using System;
using UnityEngine;


namespace EzfulAssetBundle
{
public class AssetProxy : MonoBehaviour
{
    //! Infoクラス.
    public class Info
    {
        //! Stateの定義
        public enum State
        {
            None,       //!< なし
            Running,    //!< 実行中
        }

        /// <summary>
        /// obj is the cached object, proxy the head of the chain, and state whether a load is in
        /// flight.
        /// </summary>
        public UnityEngine.Object   obj;
        public AssetProxy           proxy;
        public State                state;
    }


    protected Info          _info;
    protected AssetProxy    prev;
    protected AssetProxy    next;


    //! info
    public Info info
    {
        get { return _info; }
        protected set { _info = value; }
    }

    //! onLoaded
    public System.Action<UnityEngine.Object, AssetProxy> onLoaded { get; set; }


    //! 破棄.
    protected void OnDestroy()
    {
        Remove();
    }


    //! ロードが完了した際の処理.
    public void Complete(UnityEngine.Object obj)
    {
        if (obj != null)
        {
            if (onLoaded != null)
            {
                onLoaded.Invoke(obj, this);
            }
        }

        if (next != null)
        {
            // Recursion depth equals the number of proxies after this one.
            next.Complete(obj);
        }
    }

    //! Infoに挿入する.
    public void Insert(Info root)
    {
        // Detaching first keeps a proxy from sitting in two chains or twice in one.
        Remove();

        if (root.proxy != null)
        {
            next = root.proxy;
            if (next != null) { next.prev = this; }
        }

        root.proxy = this;
        info = root;
    }


    //! Infoから切り離す.
    protected void Remove()
    {
        // Only the head has no prev; removing the head moves Info's head pointer to next. A proxy
        // removed from the middle keeps its info reference.
        if (prev != null)
        {
            prev.next = next;

        } else if (info != null) {

            info.proxy = next;
            info = null;
        }

        if (next != null)
        {
            next.prev = prev;
        }

        prev = null;
        next = null;
    }
}

}   // namespace EzfulAssetBundle
