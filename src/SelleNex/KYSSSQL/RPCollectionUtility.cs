using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelleNex.KYSSEntities.MillenniumEntity;

namespace SelleNex.KYSSSQL
{
    /// <summary>
    /// Inserts many rows into a table at once.
    /// </summary>
    public static class RPCollectionUtility
    {
        /// <summary>
        /// Inserts each row into the table, its columns by name (an empty one takes the column's
        /// default), and returns one error text for each row that could not be inserted (none
        /// when all were).
        /// </summary>
        public static List<string> BulkInsertItems(string tableName, DataTable rows)
        {
            var errors = new List<string>();
            for (int r = 0; r < rows.Rows.Count; r++)
            {
                var columns = rows.Columns.Cast<DataColumn>().Where(c => !(rows.Rows[r][c] is DBNull)).ToList();
                var parameters = new Hashtable();
                columns.ForEach(c => parameters["p" + c.Ordinal] = rows.Rows[r][c]);
                var sql = $"INSERT INTO {tableName} ({string.Join(",", columns.Select(c => "\"" + c.ColumnName + "\""))}) VALUES ({string.Join(",", columns.Select(c => "@p" + c.Ordinal))})";
                try
                {
                    CommonDataProvider.Instance.ExecuteQuery(sql, parameters, false, CommonDataProvider.DefaultConnectionName);
                }
                catch (Exception ex)
                {
                    errors.Add($"Row {r + 1} of {tableName}: {ex.Message}");
                }
            }
            return errors;
        }

        /// <summary>
        /// Inserts the rows that the helper reads into its table.
        /// </summary>
        public static List<string> BulkInsertItems(string tableName, BulkConversionHelperItem helper)
        {
            return BulkInsertItems(tableName, helper.ReadRows());
        }
    }
}
