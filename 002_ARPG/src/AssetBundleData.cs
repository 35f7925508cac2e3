/*
 * Holds three loading settings: how many loads may run at once, a retry count and a URL. They
 * round-trip through a binary reader and writer in a fixed order, and can also be filled from a
 * spreadsheet row, where an empty value in the first used column ends the reading.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleData : ExcelToBinaryFormatter {

    public byte readMax = 3;
    public byte retry = 1;
    public string readUrl = string.Empty;

    // -------------------------
    // binary処理関連
    public override void ReadBin(System.IO.BinaryReader reader) {
        // The read order must match the write order in WriteBin: byte, byte, then string.
        readMax = reader.ReadByte();
        retry = reader.ReadByte();
        readUrl = checkString(reader.ReadString());
    }

    public override void WriteBin(System.IO.BinaryWriter writer) {
        writer.Write(readMax);
        writer.Write(retry);
        writer.Write(readUrl);
    }

    public override object Clone() { return new AssetBundleData() { readMax = this.readMax, retry = this.retry, readUrl = this.readUrl}; }


    // ------------------
    // excelからのデータ変換
    public override int getReadStartColumnIndex() { return 1; }
    public override int getReadEndColumnIndex() { return 4; }
    public override int getReadStartRowIndex() { return 2; }
    public override int getReadEndRowIndex() { return 3; }

    public override bool ConvertExcelToData(int row, List<string> colums) {
        // ない場合は終わり
        if (checkString(colums[1]) == string.Empty) { return false; }
        
        this.readMax =  getByte(colums[1]);
        this.retry = getByte(colums[2]);
        this.readUrl = getString(colums[3]);

        return true;
    }

}
