using ExcelDataReader;
using System.Data;
using System.IO;

/// <summary>
/// Reads a workbook into a DataSet, one DataTable per sheet, using ExcelDataReader's format
/// auto-detection.
/// </summary>
public class ExcelHelper
{
    #region Methods

    /// <summary>
    /// Gets the data from excel.
    /// </summary>
    /// <param name="SourceFile">The source file.</param>
    /// <param name="GetColumnNamesFromHeader">if set to <c>true</c> [get column names from header].</param>
    /// <returns></returns>
    public static DataSet GetDataFromExcel(string SourceFile, bool GetColumnNamesFromHeader)
    {
        DataSet ds = null;

        using (FileStream stream = File.Open(SourceFile, FileMode.Open, FileAccess.Read))
        {
            // Auto-detect format, supports:
            //  - Binary Excel files (2.0-2003 format; *.xls)
            //  - OpenXml Excel files (2007 format; *.xlsx)
            using (IExcelDataReader excelReader = ExcelReaderFactory.CreateReader(stream))
            {
                // With UseHeaderRow false, or for blank header cells, columns are named from the
                // "Column" prefix. The file must exist; File.Open throws otherwise.
                ds = excelReader.AsDataSet(new ExcelDataSetConfiguration()
                {
                    ConfigureDataTable = (_) => new ExcelDataTableConfiguration()
                    {
                        EmptyColumnNamePrefix = "Column",
                        UseHeaderRow = GetColumnNamesFromHeader
                    }
                });
            }
        }

        return ds;
    }

    #endregion Methods
}
