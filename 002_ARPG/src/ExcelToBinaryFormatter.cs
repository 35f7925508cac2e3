/*
 * Adds to the binary base the hooks a spreadsheet converter needs: which rows and columns to read,
 * and a conversion for each row that subclasses must override.
 */
using System;
using System.Collections.Generic;

//---------
//--Binary読み込み、書き込み処理
public class ExcelToBinaryFormatter : BinaryFormatter, ExcelToBinaryInterface, OutputBinaryInterface {
    public virtual int getReadStartRowIndex() { return 0; }
    public virtual int getReadEndRowIndex() { return 0; }
    public virtual int getReadStartColumnIndex() { return 0; }
    public virtual int getReadEndColumnIndex() { return 0; }
    public virtual int getEnumNameColumnIndex() { return 0; }
    public virtual int getEnumNumberColumnIndex() { return 0; }
    public virtual bool ConvertExcelToData(int row, List<string> colums) { throw new Exception("not find excel converter!!"); }
}
