using System;
using System.Data;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// What a bulk copy of one company's M3 rows into a ReadyPay table needs: the table, the
    /// connection the rows come from, the query that counts them and the reader of the converted
    /// rows.
    /// </summary>
    public class BulkConversionHelperItem
    {
        public string TableName { get; set; }
        public string FromConnectionName { get; set; }
        public BulkConversionQuery CountQuery { get; set; }
        public Func<DataTable> ReadRows { get; set; }
    }
}
