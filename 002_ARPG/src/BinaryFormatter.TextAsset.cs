using System.Collections.Generic;
using System.IO;

//---------
//--Binary読み込み処理 (TextAsset)
public partial class BinaryFormatter {

    /// <summary>
    /// The asset's bytes are the records written one after another by WriteBin; records are read
    /// until the end of the data.
    /// </summary>
    public static T[] ReadBins<T>(UnityEngine.TextAsset asset) where T : ReadBinayInterface, new() {
        List<T> list = new List<T>();
        using (MemoryStream stream = new MemoryStream(asset.bytes))
        using (BinaryReader reader = new BinaryReader(stream)) {
            while (stream.Position < stream.Length) {
                T item = new T();
                item.ReadBin(reader);
                list.Add(item);
            }
        }
        return list.ToArray();
    }
}
