using System.IO;

/// <summary>
/// A record that writes itself to a binary stream in the order its ReadBin reads it, and can copy
/// itself.
/// </summary>
public interface OutputBinaryInterface {
    void WriteBin(BinaryWriter writer);
    object Clone();
}
