using System.Collections.Generic;

/// <summary>
/// A record built from spreadsheet rows: the row and column range to read, the columns naming an
/// enum entry and its number, and the conversion of one row (false ends the read).
/// </summary>
public interface ExcelToBinaryInterface {
    int getReadStartRowIndex();
    int getReadEndRowIndex();
    int getReadStartColumnIndex();
    int getReadEndColumnIndex();
    int getEnumNameColumnIndex();
    int getEnumNumberColumnIndex();
    bool ConvertExcelToData(int row, List<string> colums);
}
