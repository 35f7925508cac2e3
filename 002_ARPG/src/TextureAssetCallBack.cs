/*
 * Loads a texture by asset path, shares it between UITexture widgets through a static
 * reference-counted cache, and frees it once its last widget is destroyed. Each constructor builds
 * the cache key from the names. It then does one of three things: uses a cached texture at once,
 * starts a single bundle load and becomes its owner, or joins the wait list of a load already
 * running. When the load finishes, BaseCallBack hands the texture to the owner and each waiter
 * through setTexture, which attaches a RefDeleter to the widget and counts the reference.
 * RefDeleter.OnDestroy decrements that count and releases the texture at zero.
 */
using UnityEngine;

/// <summary>
/// EzfulAssetBundleのAssetCallBackを継承しています
/// 外部から使うのは以下の２つのみです
/// キャッシュ管理する側ですので、外部でdestoryするのは絶対に避けてください
/// </summary>

public class TextureAssetCallBack : AssetCallBackBase
{
    private UITexture m_tex;
    /// <summary>
    /// Called once with the widget's GameObject after the texture is shown, then dropped.
    /// </summary>
    private CallBack m_extCallBack;

    /// <summary>
    /// レンダリング前に終了するケースで使います
    /// </summary>
    public bool mStop;

    /// <summary>
    /// Cache key, also stored as the path in RefCounter; it equals m_assetName once a constructor
    /// has run.
    /// </summary>
    private string mFullpath;

    #region public

    // コンストラクターは2個あります
    // マスターが保存しないタイプと、勝手にフルパステクスチャが割り当てられるタイプ
    // _texはReleaseでNullになりますので、コールバック関数でお使いください
    //
    // コールバック関数ですが推奨する書き方は専用クラスの作成に移管しています
    // 委譲として使えるので推奨はされていますが、Captureする変数には十分にご注意ください
    // またこれもリリース後はIsReadyで参照にアクセスする処理になるので、解放しておく処理を忘れずに
    //
    // クラス名.IsReadyのポーリングで外部アクセスすることも可能です

    /// <summary>
    /// 自動でマスターを判断してテクスチャを格納するコンストラクター
    /// 自動で判断できない場合にはfullpathで直接格納してください
    /// </summary>
    /// <param name="_tex">UITextureのインスタンス格納で、リリース時ヌルになります</param>
    /// <param name="_name">マスター名</param>
    /// <param name="_extCb">外部のコールバック関数、渡したUITextureのGameObjectが渡されます</param>
    public TextureAssetCallBack(ref UITexture _tex, string _name, CallBack _extCb = null)
    {
        if (_tex == null)
            Dorbetor.Log.e("UITexture is null.");

        m_tex = _tex;

        string name = _name;
        // Example: "card_010" becomes "Card/card_010.png"; a non-empty name without that prefix is
        // used unchanged as the key.
        if (_name.IndexOf("card_") == 0)
        {
            name = "Card/" + _name + ".png";
        }
        else if (name.IndexOf("card_") == 0)
        {
            name = "Card/" + name + ".png";
        }
        else if (name == string.Empty)
        {
            name = "Map/" + _name + ".png";
        }
        m_assetName = name;
        // レンダリングしないフラグを立てておきます
        m_tex.gameObject.SetActive(false);
        m_extCallBack = _extCb;

        // まず自分のメモリにロードして、ステート:０でも参照できるようにする
        lock (LockObj)
        {
            mFullpath = name;

            // Under LockObj, a cached texture is applied at once. If no load is running, this
            // instance becomes the owner whose BaseCallBack receives the result, and it is not put
            // in the list. Otherwise it waits in the list for the owner's load.
            if (mCache.ContainsKey(name))
            {
                if (mCache[name].tex == null)
                {
                    Dorbetor.Log.e("キャッシュエラー！！ テクスチャが空っぽ！！！！ " + name);
                }

                setTexture(mCache[name].tex, mFullpath);
            }
            else if (!mWait.ContainsKey(name))
            {
                mWait[name] = new System.Collections.Generic.List<TextureAssetCallBack>();
                AssetbundleLoader2.getInstance().Load(name, BaseCallBack);
            }
            else
            {
                // まだ待機状態
                mWait[name].Add(this);
            }
        }
    }

    /// <summary>
    /// 渡したfullpathを格納するコンストラクターで
    /// 管理者のテクスチャも置いておきますが、これもリリースしておいてくれます
    /// </summary>
    public TextureAssetCallBack(ref UITexture _tex, string _name, string fullpath, CallBack _extCb = null, bool activate = false)
    {
        if (_tex == null)
            Dorbetor.Log.e("UITexture is null.");

        m_tex = _tex;

        // A "card_" name wins over fullpath, e.g. "card_7" gives "Card/card_7.png"; a fullpath
        // containing "TBox" gives "Result/<fullpath>.png"; otherwise fullpath is used unchanged.
        if (_name.IndexOf("card_") == 0)
        {
            fullpath = "Card/" + _name + ".png";
        }
        else if (fullpath.IndexOf("card_") == 0)
        {
            fullpath = "Card/" + fullpath + ".png";
        }
        else if (fullpath.Contains("TBox"))
        {
            fullpath = "Result/" + fullpath + ".png";
        }
        else if (fullpath == string.Empty)
        {
            fullpath = "Map/" + _name + ".png";
        }

        m_assetName = fullpath;

        // Here the caller chooses visibility before the load; setTexture activates the object
        // either way.
        m_tex.gameObject.SetActive(activate);
        m_extCallBack = _extCb;

        // まず自分のメモリにロードして、ステート:０でも参照できるようにする
        lock (LockObj)
        {
            mFullpath = fullpath;

            if (mCache.ContainsKey(fullpath))
            {
                if (mCache[fullpath].tex == null)
                {
                    Dorbetor.Log.e("キャッシュエラー！！ テクスチャが空っぽ！！！！ " + fullpath);
                }

                setTexture(mCache[fullpath].tex, mFullpath);
            }
            else if (!mWait.ContainsKey(fullpath))
            {
                mWait[fullpath] = new System.Collections.Generic.List<TextureAssetCallBack>();
                AssetbundleLoader2.getInstance().Load(fullpath, BaseCallBack);
            }
            else
            {
                // まだ待機状態
                mWait[fullpath].Add(this);
            }
        }
    }
    #endregion

    #region privateObj
    /** フィールド */
    private static System.Object LockObj = new System.Object();
    /// <summary>
    /// Guards the reference counts; RefDeleter takes LockObj before LockRef, and the constructors
    /// reach setTexture holding LockObj, so both paths use the same lock order.
    /// </summary>
    private static System.Object LockRef = new System.Object();
    // キャッシュ
    private static System.Collections.Generic.Dictionary<string, RefCounter> mCache = new System.Collections.Generic.Dictionary<string, RefCounter>();
    // 待ち中
    private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<TextureAssetCallBack>> mWait = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<TextureAssetCallBack>>();

    /// <summary>
    /// Setting true marks the request ready without a texture, so IsReady polling ends; a later
    /// setTexture then drops the widget and callback without counting a reference.
    /// </summary>
    public bool stop
    {
        set
        {
            mStop = value;
            if (value)
            {
                m_isReady = true;
            }
        }
    }
    #endregion

    #region privateFunc
    /** メソッド */
    // 自分あて
    public void BaseCallBack(UnityEngine.Object _obj)
    {
        if (_obj == null)
        {
            Dorbetor.Log.e("ロードしたテクスチャが空っぽ！！！！ " + mFullpath);
        }

        // Example: two widgets request "card_001"; the first starts the load, the second waits.
        // Here the owner's setTexture creates the entry with num 1, and the waiter's call raises
        // it to 2.
        setTexture((Texture)_obj, mFullpath);

        foreach (TextureAssetCallBack call in mWait[m_assetName])
        {
            call.setTexture((Texture)_obj, mFullpath);
        }

        // Removing the entry lets a later request for a key that is no longer cached start a fresh
        // load.
        mWait.Remove(m_assetName);
    }

    private void setTexture(Texture tex, string fullpath)
    {

        // A stopped or already served request takes no reference and gets no RefDeleter, so
        // nothing is released for it later.
        if (mStop || m_tex == null)
        {
            m_extCallBack = null;
            m_tex = null;
            return;
        }

        // 解放用のコンポーネントを付与して、
        // そいつが解放したタイミングで参照数を減らします
        lock (LockRef)
        {
            // Kept disabled; its role is its OnDestroy, which gives this reference back.
            RefDeleter Del = m_tex.gameObject.AddComponent<RefDeleter>();
            Del.enabled = false;
            Del.m_assetname = m_assetName;

            if (mCache.ContainsKey(m_assetName))
            {
                mCache[m_assetName].num++;
            }
            else if (tex == null)
            {
                // No entry is created here, so the RefDeleter just added finds no key on destroy
                // and does nothing.
                Dorbetor.Log.e("キャッシュエラー！！ 登録時点でテクスチャが空っぽ！！！！ " + fullpath);
            }
            else
            {
                RefCounter cnt = new RefCounter();
                cnt.tex = tex;
                cnt.num = 1;
                cnt.fullpath = fullpath;
                mCache.Add(m_assetName, cnt);
            }
        }

        // レンダリングしてよし
        m_tex.gameObject.SetActive(true);
        m_tex.mainTexture = tex;
        m_isReady = true;

        // 唯一の外部コールバック
        if (m_extCallBack != null) m_extCallBack(m_tex.gameObject);
        // Clearing the widget marks this instance as served; any further call returns at the top.
        m_tex = null;
        m_extCallBack = null;
    }

    /// <summary>
    /// 一応標準で消しておいてくれるのですが、念のため全消し
    /// </summary>
    public static void ClearCache()
    {
        // Destroys every cached texture and empties the cache; RefDeleters still attached later
        // find no key and skip their release.
        Dorbetor.Log.w("TextureAssetCallback.ClearCache");

        foreach (RefCounter val in mCache.Values)
        {
            Object.DestroyImmediate(val.tex, true);
        }

        mCache.Clear();
    }
    #endregion

    #region privateClass
    /** 内部クラス */

    /// <summary>
    /// 参照側がDestroyされたとき参照数を減らし、
    /// 0になったらテクスチャを解放します
    /// </summary>
    private class RefDeleter : MonoBehaviour
    {

        public string m_assetname;

        void OnDestroy()
        {
            lock (LockObj)
            {
                lock (LockRef)
                {
                    if (mCache.ContainsKey(m_assetname))
                    {
                        // Example: with num 2, the first destroy leaves 1 and returns; the second
                        // reaches 0 and releases the texture.
                        mCache[m_assetname].num--;
                        if (mCache[m_assetname].num > 0)
                        {
                            return;
                        }

                        // An entry without a path has its texture destroyed directly; otherwise
                        // the asset manager unloads that path, passing false.
                        if (mCache[m_assetname].fullpath == null)
                        {
                            Object.DestroyImmediate(mCache[m_assetname].tex, true);
                        }
                        else
                        {
                            EzfulAssetBundle.Manager.Unload(mCache[m_assetname].fullpath, false);
                        }
                        mCache.Remove(m_assetname);
                    }
                }
            }
        }
    }

    /// <summary>
    /// キャッシュ中のテクスチャとその参照数
    /// </summary>
    private class RefCounter
    {
        /// <summary>
        /// Shared texture, the number of live widgets using it, and the path given to the unloader.
        /// </summary>
        public Texture tex;
        public int num;
        public string fullpath;
    }

    #endregion
    /// <summary>
    /// Receives the filled widget's GameObject.
    /// </summary>
    public delegate void CallBack(GameObject go);
}
