using System.Collections;
using System.Data;
using SelleNex.KYSSSQL;

namespace SelleNex.KYSSEntities.Entity.Data
{
    /// <summary>
    /// Runs the SQL of verification tests.
    /// </summary>
    public class CCalendarVerifyDataProvider
    {
        /// <summary>
        /// The rows that a test's SQL, its parameters filled in, returns.
        /// </summary>
        public DataTable ExecuteSQLTest(string sql)
        {
            return CommonDataProvider.Instance.GetDataTable(sql, new Hashtable(), false, CommonDataProvider.DefaultConnectionName);
        }
    }
}
