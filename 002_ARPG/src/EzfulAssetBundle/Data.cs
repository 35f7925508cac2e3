/*
 * Describes one entry of the bundle list: where its file lives (path, file, ext), what kind of
 * entry it is, its md5, tags and size. It also holds runtime fields for the loaded AssetBundle or
 * raw bytes, a pack it belongs to, a reference count and a State. Each Is* property tests for
 * exactly one State value. All members are virtual so subclasses can change them.
 */
using System;
using UnityEngine;


namespace EzfulAssetBundle
{
public class Data
{
    //! Stateの定義
    public enum State
    {
        /// <summary>
        /// Unknown is the initial value until some code decides whether the file exists.
        /// </summary>
        Unknown     = -1,   //!< 不明
        NotExists   =  0,   //!< 存在していない
        Downloading =  1,   //!< DL中
        Exists      =  2,   //!< 存在している
        Loading     =  3,   //!< ロード中
        Loaded      =  4,   //!< ロード済み
    }

    /// <summary>
    /// onCompleted receives the Data itself when called.
    /// </summary>
    public System.Action<Data>  onCompleted;

    public Define.EntryType     type;
    public string               file;
    public string               ext;
    public string               path;
    public string               category;
    public string               md5;
    public string[]             tags;

    public AssetBundle          asset;
    public byte[]               bytes;
    public Data                 pack;
    public int                  refcount;
    /// <summary>
    /// -1 is the initial index value.
    /// </summary>
    public int                  index = -1;
    public int                  size;
    public bool                 isDownloadOnly;
    public State                state = State.Unknown;


    //! fullPath: フルパス.
    public virtual string fullPath
    {
        // Plain concatenation with no separator added, so path must end with '/': path
        // "Assets/Tex/", file "a", ext "png" gives "Assets/Tex/a.png".
        get { return path + file + "." + ext; }
    }
    //! fileName: ファイル名.
    public virtual string fileName
    {
        get { return file + "." + ext; }
    }
    
    // State --------------------------------------

    //! IsUnknown: 不明.
    public virtual bool IsUnknown
    {
        get { return state == State.Unknown; }
    }
    //! IsNeedDownload: ダウンロード必要.
    public virtual bool IsNeedDownload
    {
        get { return state == State.NotExists; }
    }
    //! IsDownloading: ダウンロード中.
    public virtual bool IsDownloading
    {
        get { return state == State.Downloading; }
    }
    //! IsExists: 存在.
    public virtual bool IsExists
    {
        get { return state == State.Exists; }
    }
    //! IsLoading: ロード中.
    public virtual bool IsLoading
    {
        get { return state == State.Loading; }
    }
    //! IsLoaded: ロード完了.
    public virtual bool IsLoaded
    {
        get { return state == State.Loaded; }
    }

    //! IsAsset: アセットか？.
    public virtual bool IsAsset
    {
        // True only for Asset and Scene; Raw, the directory types, Push, Pop, Pack and PackEnd are
        // not assets.
        get { return type == Define.EntryType.Asset || type == Define.EntryType.Scene; }
    }


    //! タイプ設定.
    public virtual void SetType(string str)
    {
        // Enum.Parse matches member names case-sensitively and throws ArgumentException for
        // unknown text; "Scene" gives EntryType.Scene (2).
        this.type = (Define.EntryType)Enum.Parse(typeof(Define.EntryType), str);
    }
}

}   // namespace EzfulAssetBundle
