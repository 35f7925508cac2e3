/*
 * Keeps the parsed bundle list and the on-device bookkeeping that Loader works against. SetList
 * fills entries, dataMap and packMembers and sets each entry's starting state from the download
 * record. Loader.Fetch then writes state, refcount, asset and bytes on those same Data objects,
 * and Load, Unload and Release read and reset them. The record is read from disk once, lazily, and
 * rewritten on each MarkCached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;


namespace EzfulAssetBundle
{
/// <summary>
/// Static registry of the bundle list: where the bundles are (hostUrl + dataVersion), the entries
/// by full path, which ones are in the download cache, and the loaded bundles.
/// The list is a JSON array of entries in order; Push/Pop entries open and close a path prefix,
/// Pack/PackEnd entries enclose the members of one download unit, entries whose "lang" is not
/// the chosen language are left out.
/// </summary>
public class Manager
{
    //! 接続先: 例 "http://host/AssetBundle/".
    public static string hostUrl = string.Empty;
    //! データバージョン: hostUrl の下のフォルダ名.
    public static string dataVersion = string.Empty;
    //! 言語.
    public static Define.Language language = Define.Language.jp;
    //! ロードエラーの通知 (パス, 例外).
    public static event System.Action<string, System.Exception> onError;

    //! ダウンロード単位のリスト.
    public static PackData packData = new PackData();

    /// <summary>
    /// A later entry with the same fullPath replaces the earlier one here, while entries keeps
    /// both.
    /// </summary>
    protected static Dictionary<string, Data> dataMap = new Dictionary<string, Data>();
    /// <summary>
    /// Only Asset, Raw and Scene entries, in list order; Data.index is the position here.
    /// </summary>
    protected static List<Data> entries = new List<Data>();
    /// <summary>
    /// Keyed by Pack entry; every pack read by SetList has a list here, possibly empty.
    /// </summary>
    protected static Dictionary<Data, List<Data>> packMembers = new Dictionary<Data, List<Data>>();
    //! ダウンロード済みの記録: fullPath -> md5.
    protected static Dictionary<string, string> cacheRecord;


    // Paths -------------------------------------

    //! リストのURL.
    public static string listUrl
    {
        // Plain concatenation, so hostUrl must already end with a separator and dataVersion is a
        // single folder level.
        get { return hostUrl + dataVersion + "/" + Define.ASSETBUNDLE_LIST_FILENAME; }
    }

    //! エントリのURL: 例 hostUrl + "2.2.7/Assets/Tex/a.png".
    public static string GetUrl(Data data)
    {
        return hostUrl + dataVersion + "/" + data.fullPath;
    }

    //! ローカル保存先.
    protected static string localDir
    {
        get { return Path.Combine(Application.persistentDataPath, "EzfulAssetBundle"); }
    }

    //! リストの保存先 (バージョン毎).
    public static string listCachePath
    {
        get { return Path.Combine(localDir, dataVersion, Define.ASSETBUNDLE_LIST_FILENAME); }
    }

    protected static string cacheRecordPath
    {
        // One record for all data versions, unlike the list cache, which is kept per version.
        get { return Path.Combine(localDir, "cached.txt"); }
    }

    //! キャッシュのバージョン番号: md5の先頭7桁.
    public static int GetVersion(Data data)
    {
        int version = 0;
        // Parses the first seven md5 characters as hex, e.g. "1a2b3c4..." gives 0x1A2B3C4 =
        // 27440068; seven hex digits stay below 2^28, so the result is never negative. A missing,
        // short or non-hex md5 gives 0.
        if (!string.IsNullOrEmpty(data.md5) && data.md5.Length >= 7)
        {
            int.TryParse(data.md5.Substring(0, 7), System.Globalization.NumberStyles.HexNumber, null, out version);
        }
        return version;
    }


    // List --------------------------------------

    //! リストを設定する (JSON). 失敗時は Newtonsoft の例外.
    public static void SetList(string json)
    {
        // Clear unloads everything from the previous list first, so Data objects handed out
        // earlier no longer hold bundles.
        Clear();
        JArray array = JArray.Parse(json);

        // The base empty prefix is never popped, so Peek always works; each Push stores the
        // already prefixed path, so nesting adds up, e.g. Push "Tex/" then Push "UI/" turns an
        // entry path "a" into "Tex/UI/a".
        Stack<string> prefix = new Stack<string>();
        prefix.Push(string.Empty);
        // The current pack: set by Pack, cleared by PackEnd, and replaced outright by a second
        // Pack.
        Data pack = null;

        foreach (JToken token in array)
        {
            JObject obj = (JObject)token;
            string lang = (string)obj["lang"];
            // An entry is kept when lang is missing, empty, "All" or equal to the language name;
            // with language jp, an entry marked "en" is skipped whatever its type.
            if (!string.IsNullOrEmpty(lang) && lang != "All" && lang != language.ToString()) { continue; }

            Data data = new Data();
            data.SetType((string)obj["type"]);
            data.file     = (string)obj["file"] ?? string.Empty;
            data.ext      = (string)obj["ext"] ?? string.Empty;
            data.path     = prefix.Peek() + ((string)obj["path"] ?? string.Empty);
            data.category = (string)obj["category"] ?? string.Empty;
            data.md5      = (string)obj["md5"] ?? string.Empty;
            data.size     = obj["size"] != null ? (int)obj["size"] : 0;
            data.tags     = obj["tags"] != null ? obj["tags"].ToObject<string[]>() : new string[0];

            switch (data.type)
            {
            case Define.EntryType.Push:
                prefix.Push(data.path);
                break;
            case Define.EntryType.Pop:
                if (prefix.Count > 1) { prefix.Pop(); }
                break;
            case Define.EntryType.Pack:
                pack = data;
                data.index = packData.dataList.Count;
                packData.dataList.Add(data);
                packMembers[data] = new List<Data>();
                break;
            case Define.EntryType.PackEnd:
                pack = null;
                break;
            case Define.EntryType.Asset:
            case Define.EntryType.Raw:
            case Define.EntryType.Scene:
                data.index = entries.Count;
                data.pack = pack;
                // The starting state comes from the record, so an entry whose md5 has changed
                // since it was downloaded starts as NotExists.
                data.state = IsCached(data) ? Data.State.Exists : Data.State.NotExists;
                entries.Add(data);
                dataMap[data.fullPath] = data;
                // Entries outside any pack are download units of their own in packData.dataList,
                // next to the packs.
                if (pack != null) { packMembers[pack].Add(data); }
                else { packData.dataList.Add(data); }
                break;
            default:
                // Directory entries only name a folder; GetDirectoryData finds its files by path.
                break;
            }
        }

        // Done after the loop because a pack's state depends on all its members, which come after
        // it in the list.
        foreach (Data p in packMembers.Keys)
        {
            p.state = Exists(p) ? Data.State.Exists : Data.State.NotExists;
        }
        Verbose.Log("list: " + entries.Count + " entries, " + packData.dataList.Count + " download units");
    }

    //! パックのメンバー.
    public static List<Data> GetPackMembers(Data pack)
    {
        List<Data> list;
        return packMembers.TryGetValue(pack, out list) ? list : new List<Data>();
    }

    //! データ取得: 無い場合は null.
    public static Data GetData(string path)
    {
        Data data;
        return (path != null && dataMap.TryGetValue(path, out data)) ? data : null;
    }

    //! ディレクトリ以下のデータ取得.
    public static List<Data> GetDirectoryData(string directory)
    {
        // A plain string prefix test on path, so "Tex" matches both "Tex/a" and "Texture/b".
        return entries.FindAll(d => d.path.StartsWith(directory));
    }

    //! ダウンロード済みか.
    public static bool Exists(Data data)
    {
        // A pack counts as downloaded when all its members do, so an empty pack counts as
        // downloaded.
        if (data.type == Define.EntryType.Pack)
        {
            foreach (Data member in GetPackMembers(data))
            {
                if (!Exists(member)) { return false; }
            }
            return true;
        }
        return data.state >= Data.State.Exists;
    }


    // Load / Unload -----------------------------

    //! ロード済みのアセット取得.
    public static UnityEngine.Object Load(string path)
    {
        return Load(GetData(path));
    }

    //! ロード済みのアセット取得: Assetはメインアセット, Sceneはバンドル, 未ロードとRawは null.
    public static UnityEngine.Object Load(Data data)
    {
        if (data == null || !data.IsLoaded || data.asset == null) { return null; }

        if (data.type == Define.EntryType.Scene) { return data.asset; }

        // Falls back to loading the object named by data.file when the bundle has no main asset.
        return (data.asset.mainAsset != null) ? data.asset.mainAsset : data.asset.Load(data.file);
    }

    //! アンロード: 参照数が0になった時にバンドルを解放する.
    public static void Unload(string path, bool unloadAllLoadedObjects)
    {
        Data data = GetData(path);
        if (data != null) { Unload(data, unloadAllLoadedObjects); }
    }

    public static void Unload(Data data, bool unloadAllLoadedObjects)
    {
        if (data.type == Define.EntryType.Pack)
        {
            foreach (Data member in GetPackMembers(data)) { Unload(member, unloadAllLoadedObjects); }
            return;
        }
        // refcount goes down once per Unload, and the bundle is freed only at zero or below; an
        // entry that was never loaded also goes through Release, which resets refcount to 0.
        if (--data.refcount > 0) { return; }
        Release(data, unloadAllLoadedObjects);
    }

    //! ディレクトリ以下をアンロード.
    public static void UnloadDirectory(string directory, bool unloadAllLoadedObjects)
    {
        foreach (Data data in GetDirectoryData(directory)) { Release(data, unloadAllLoadedObjects); }
    }

    //! 全てアンロード.
    public static void UnloadAll(bool unloadAllLoadedObjects)
    {
        foreach (Data data in entries) { Release(data, unloadAllLoadedObjects); }
    }

    //! リストを破棄する (ロード済みはアンロード).
    public static void Clear()
    {
        // Must come before the lists are cleared, since UnloadAll walks entries; false keeps
        // objects already taken from the bundles.
        UnloadAll(false);
        entries.Clear();
        dataMap.Clear();
        packMembers.Clear();
        packData = new PackData();
    }

    //! ダウンロードキャッシュを削除する.
    public static void RemoveCaches()
    {
        // Clears Unity's bundle cache, then the record in memory and on disk; deleting localDir
        // also removes the saved lists.
        Caching.CleanCache();
        LoadCacheRecord();
        cacheRecord.Clear();
        if (Directory.Exists(localDir)) { Directory.Delete(localDir, true); }

        foreach (Data data in entries)
        {
            // Loaded entries keep their state and bundles; only entries whose IsExists is true go
            // back to NotExists, while every pack does.
            if (data.IsExists) { data.state = Data.State.NotExists; }
        }
        foreach (Data pack in packMembers.Keys) { pack.state = Data.State.NotExists; }
        Verbose.Log("caches removed");
    }

    protected static void Release(Data data, bool unloadAllLoadedObjects)
    {
        data.refcount = 0;
        if (data.asset != null)
        {
            data.asset.Unload(unloadAllLoadedObjects);
            data.asset = null;
        }
        data.bytes = null;
        // Loaded falls back to Exists because the downloaded file is still cached; other states
        // stay as they are.
        if (data.IsLoaded) { data.state = Data.State.Exists; }
    }


    // Cache record ------------------------------

    //! ダウンロード済みとして記録されているか (md5 一致).
    public static bool IsCached(Data data)
    {
        LoadCacheRecord();
        string md5;
        // Both path and md5 must match; an entry with an empty md5 matches a record stored with an
        // empty md5.
        return cacheRecord.TryGetValue(data.fullPath, out md5) && md5 == data.md5;
    }

    //! ダウンロード済みとして記録する.
    public static void MarkCached(Data data)
    {
        LoadCacheRecord();
        cacheRecord[data.fullPath] = data.md5 ?? string.Empty;
        Directory.CreateDirectory(localDir);
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> kv in cacheRecord) { lines.Add(kv.Key + "\t" + kv.Value); }
        File.WriteAllLines(cacheRecordPath, lines);
    }

    protected static void LoadCacheRecord()
    {
        // Read from disk only once per process; after that the dictionary is the source, and
        // MarkCached keeps the file in step.
        if (cacheRecord != null) { return; }
        cacheRecord = new Dictionary<string, string>();
        if (!File.Exists(cacheRecordPath)) { return; }
        foreach (string line in File.ReadAllLines(cacheRecordPath))
        {
            int tab = line.IndexOf('\t');
            // Split at the first tab; lines with no tab, or with the tab first, are skipped, and a
            // repeated path keeps its last md5.
            if (tab > 0) { cacheRecord[line.Substring(0, tab)] = line.Substring(tab + 1); }
        }
    }

    //! エラー通知.
    public static void ReportError(string path, System.Exception e)
    {
        Verbose.Log("error: " + path + " " + e);
        if (onError != null) { onError(path, e); }
    }
}

}   // namespace EzfulAssetBundle
