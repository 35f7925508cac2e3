using System.IO;

/// <summary>
/// A record that can fill itself from a binary stream; BinaryFormatter.ReadBins creates each T
/// with new() and calls ReadBin on it.
/// </summary>
public interface ReadBinayInterface {
    void ReadBin(BinaryReader reader);
}
