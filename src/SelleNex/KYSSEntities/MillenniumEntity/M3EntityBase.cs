using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSSQL;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// Base of the M3 entities: a row of the table of the other payroll system's database (the
    /// connection string M3) that bears the class's name less "M3_", converted into ReadyPay's
    /// entity TRP. A converted row has each column of TRP's table, taken from the M3 column of
    /// the same name or of the name ReadyPayTableMapping gives (none when it gives an empty one);
    /// its tax codes (TaxCode, Tcode, Filing) become the RPCode that ReadyPayConversionMapping gives,
    /// and a code mapped to an empty RPCode has no ReadyPay equivalent, so its row is skipped.
    /// </summary>
    public abstract class M3EntityBase<TSelf, TRP> : RPEntityBase
        where TSelf : M3EntityBase<TSelf, TRP>, new()
        where TRP : RPEntityBase, new()
    {
        public const string ConnectionName = "M3";
        public const string RemoteSystem = "M3";

        private static readonly string[] CodeColumns = { "TaxCode", "Tcode", "Filing" };
        private static readonly TSelf Definition = new TSelf();

        #region Properties

        public string Co { get; set; }
        public string Guidfield { get; set; }

        /// <summary>
        /// The table in M3.
        /// </summary>
        public static string M3TableName => typeof(TSelf).Name.Substring(3);

        /// <summary>
        /// Selects the company's rows, the company (its code or Guidfield) being @co.
        /// </summary>
        protected virtual string CompanyFilter => "Co = @co COLLATE NOCASE";

        #endregion Properties

        #region Methods

        public static TSelf GetByPrimaryKey(string key)
        {
            return Query<TSelf>($"SELECT rowid AS __rowid, * FROM {M3TableName} WHERE {Definition.KeyColumn} = @key COLLATE NOCASE", new Hashtable { { "key", key } }, ConnectionName).FirstOrDefault() ?? new TSelf();
        }

        /// <summary>
        /// The column GetByPrimaryKey looks in.
        /// </summary>
        protected virtual string KeyColumn => "Co";

        /// <summary>
        /// The company's rows as ReadyPay entities, still under the M3 company code.
        /// </summary>
        public static List<RPEntityBase> ConvertTable(string remoteCo)
        {
            return ToEntities(ConvertRows(ReadRows(remoteCo), remoteCo, remoteCo));
        }

        /// <summary>
        /// The rows of the company whose Guidfield is the given company's, as ReadyPay entities.
        /// </summary>
        public static List<RPEntityBase> ConvertTable(CInfo company)
        {
            return ToEntities(ConvertRows(ReadRows(company.Guidfield), company.Co, company.Co));
        }

        /// <summary>
        /// The company's rows with the columns of the ReadyPay table, under the new company code;
        /// skipped rows are left out.
        /// </summary>
        public static DataTable ConvertDataTable(string remoteCo, string co)
        {
            var table = ConvertRows(ReadRows(remoteCo), remoteCo, co);
            foreach (var row in table.Rows.Cast<DataRow>().Where(r => r.RowError != "").ToList())
            {
                table.Rows.Remove(row);
            }
            return table;
        }

        /// <summary>
        /// What a bulk copy of the company's rows into the ReadyPay table needs.
        /// </summary>
        public static BulkConversionHelperItem GetBulkCopyHelper(string remoteCo, string co)
        {
            var parameters = new Hashtable { { "co", remoteCo } };
            return new BulkConversionHelperItem
            {
                TableName = typeof(TRP).Name,
                FromConnectionName = ConnectionName,
                CountQuery = new BulkConversionQuery($"SELECT count(*) AS ItemCount FROM {M3TableName} WHERE {Definition.CompanyFilter}", parameters),
                ReadRows = () => ConvertDataTable(remoteCo, co)
            };
        }

        /// <summary>
        /// This M3 row as a ReadyPay entity.
        /// </summary>
        public TRP ConvertEntity()
        {
            return (TRP)ToEntities(ConvertRows(ToTable(this), Co, Co)).First();
        }

        private static DataTable ReadRows(string company)
        {
            return CommonDataProvider.Instance.GetDataTable($"SELECT * FROM {M3TableName} WHERE {Definition.CompanyFilter}", new Hashtable { { "co", company } }, false, ConnectionName);
        }

        private static DataTable ToTable(RPEntityBase entity)
        {
            var table = new DataTable();
            var names = CommonDataProvider.Instance.GetDataTable($"SELECT name FROM pragma_table_info('{M3TableName}')", new Hashtable(), false, ConnectionName).Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
            names.ForEach(n => table.Columns.Add(n, typeof(object)));
            table.Rows.Add(names.Select(n => (object)entity.GetPropertySafe(n)).ToArray());
            return table;
        }

        /// <summary>
        /// The M3 rows with the columns of the ReadyPay table; the company code is replaced, and
        /// a skipped row carries its reason as RowError.
        /// </summary>
        public static DataTable ConvertRows(DataTable m3Rows, string remoteCo, string co)
        {
            var columns = RPColumns();
            var sources = TableMapping();
            var codes = CodeMapping();
            var table = new DataTable(typeof(TRP).Name);
            columns.ForEach(c => table.Columns.Add(c, typeof(object)));
            foreach (DataRow m3 in m3Rows.Rows)
            {
                var row = table.NewRow();
                foreach (var column in columns)
                {
                    var source = sources.ContainsKey(column) ? sources[column] : column;
                    var value = source != "" && m3Rows.Columns.Contains(source) ? m3[source] : DBNull.Value;
                    if (column.Equals("Co", StringComparison.OrdinalIgnoreCase) && string.Equals(value.ToString(), remoteCo, StringComparison.OrdinalIgnoreCase))
                    {
                        value = co;
                    }
                    else if (CodeColumns.Contains(column, StringComparer.OrdinalIgnoreCase) && codes.ContainsKey(value.ToString()))
                    {
                        if (codes[value.ToString()] == "")
                        {
                            row.RowError = $"{RemoteSystem} tax code {value} has no ReadyPay code; not imported.";
                        }
                        else
                        {
                            value = codes[value.ToString()];
                        }
                    }
                    row[column] = value;
                }
                table.Rows.Add(row);
            }
            return table;
        }

        private static List<RPEntityBase> ToEntities(DataTable table)
        {
            var list = new List<RPEntityBase>();
            foreach (DataRow row in table.Rows)
            {
                var entity = new TRP();
                foreach (DataColumn column in table.Columns)
                {
                    entity.SetProperty(column.ColumnName, row[column] is DBNull ? null : row[column].ToString());
                }
                if (row.RowError != "")
                {
                    entity.CurrentEntityState = EntityState.Skip;
                    entity.Messages.Add(row.RowError);
                }
                list.Add(entity);
            }
            return list;
        }

        /// <summary>
        /// The columns of the ReadyPay table.
        /// </summary>
        private static List<string> RPColumns()
        {
            return CommonDataProvider.Instance.GetDataTable($"SELECT name FROM pragma_table_info('{typeof(TRP).Name}')", new Hashtable(), false, CommonDataProvider.DefaultConnectionName)
                .Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
        }

        /// <summary>
        /// The M3 column of each ReadyPay column that ReadyPayTableMapping names for this table.
        /// </summary>
        private static Dictionary<string, string> TableMapping()
        {
            var rows = CommonDataProvider.Instance.GetDataTable("SELECT RP_FieldName, M3_FieldName FROM ReadyPayTableMapping WHERE TableName = @table COLLATE NOCASE AND IFNULL(RP_FieldName, '') <> ''",
                new Hashtable { { "table", typeof(TRP).Name } }, false, CommonDataProvider.DefaultConnectionName);
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in rows.Rows)
            {
                map[row[0].ToString()] = row[1].ToString();
            }
            return map;
        }

        /// <summary>
        /// The ReadyPay code of each M3 tax code.
        /// </summary>
        private static Dictionary<string, string> CodeMapping()
        {
            var rows = CommonDataProvider.Instance.GetDataTable("SELECT TheirCode, RPCode FROM ReadyPayConversionMapping WHERE ItemType = 'TaxCode' AND RemoteSystem = @system",
                new Hashtable { { "system", RemoteSystem } }, false, CommonDataProvider.DefaultConnectionName);
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in rows.Rows)
            {
                map[row[0].ToString()] = row[1].ToString();
            }
            return map;
        }

        #endregion Methods
    }
}
