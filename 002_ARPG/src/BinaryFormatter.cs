/*
 * Base for records that read and write themselves with BinaryReader and BinaryWriter; the virtual
 * methods throw until a subclass overrides them. It also holds helpers that turn cell strings,
 * which may be null, into plain values.
 */
using System;
using System.IO;
using UnityEngine;

//---------
//--Binary読み込み、書き込み処理
public partial class BinaryFormatter : OutputBinaryInterface , ReadBinayInterface {

    public virtual void ReadBin(System.IO.BinaryReader reader) { throw new Exception("not override readbin function"); }
    public virtual void WriteBin(System.IO.BinaryWriter writer) { throw new Exception("not override writebin function"); }
    public virtual System.Object Clone() { throw new Exception("not override clone function"); }

	protected void DebugLog(System.Object mess) {
        Debug.Log(mess.ToString());
    }

    /// <summary>
    /// Loads the text asset through AssetBundleManager.ResourcesLoad, so a path without an
    /// extension reads from Resources. Returns null if nothing loads.
    /// </summary>
    public static T[] ReadBins<T>(string textAssetPath) where T : ReadBinayInterface ,new() {
        UnityEngine.TextAsset asset = AssetBundleManager.ResourcesLoad(textAssetPath) as UnityEngine.TextAsset;
        if ( asset != null ) { return ReadBins<T>(asset); }

        return null;
    }

    public static void WriteBins(string path, BinaryFormatter[] array) {
    }


    protected static string getString(string range) { return range == null ? string.Empty: range; }
    protected static byte getByte(string range) {
        if (range == null) { return 0; }

        byte value = 0;

        // Empty, non-numeric or out-of-range text all give 0, for example "300" for a byte.
        if (byte.TryParse(range, out value)) {
            return value;
        }
        return 0;
    }
    protected static short getShort(string range) {
        if (range == null) { return 0; }

        short value = 0;

        if (short.TryParse(range, out value)) {
            return value;
        }
        return 0;
    }
    protected static string checkString(string str) {
        return str == null ? string.Empty : str;
    }
}
