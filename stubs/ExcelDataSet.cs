// Stand-in for ExcelDataReader.DataSet (the AsDataSet extension of ExcelDataReader), which the
// package registry here does not serve. It reads each sheet of an IExcelDataReader
// (ExcelDataReader 3.6.0) into one DataTable of the DataSet; with UseHeaderRow the sheet's first
// row gives the column names, and a blank name takes EmptyColumnNamePrefix and its column number.
using System;
using System.Data;

namespace ExcelDataReader
{
    public class ExcelDataSetConfiguration
    {
        public Func<IExcelDataReader, ExcelDataTableConfiguration> ConfigureDataTable { get; set; }
    }

    public class ExcelDataTableConfiguration
    {
        public string EmptyColumnNamePrefix { get; set; } = "Column";
        public bool UseHeaderRow { get; set; }
    }

    public static class ExcelDataReaderExtensions
    {
        public static DataSet AsDataSet(this IExcelDataReader reader, ExcelDataSetConfiguration configuration)
        {
            var dataSet = new DataSet();
            reader.Reset();
            do
            {
                var tableConfiguration = configuration?.ConfigureDataTable?.Invoke(reader) ?? new ExcelDataTableConfiguration();
                var table = new DataTable(reader.Name);
                var first = true;
                while (reader.Read())
                {
                    var values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = reader.GetValue(i);
                    }
                    if (first)
                    {
                        first = false;
                        for (int i = 0; i < values.Length; i++)
                        {
                            var name = tableConfiguration.UseHeaderRow ? Convert.ToString(values[i]) : "";
                            if (string.IsNullOrEmpty(name) || table.Columns.Contains(name))
                            {
                                name = tableConfiguration.EmptyColumnNamePrefix + i;
                            }
                            // Every column is typed object in this stub. The library's
                            // UseColumnDataType, which is on by default, instead gives each column
                            // the type of its first data row's value, so callers here always get
                            // objects.
                            table.Columns.Add(name, typeof(object));
                        }
                        if (tableConfiguration.UseHeaderRow)
                        {
                            continue;
                        }
                    }
                    var row = table.NewRow();
                    for (int i = 0; i < values.Length && i < table.Columns.Count; i++)
                    {
                        row[i] = values[i] ?? DBNull.Value;
                    }
                    table.Rows.Add(row);
                }
                dataSet.Tables.Add(table);
            }
            while (reader.NextResult());
            return dataSet;
        }
    }
}
