using System.Collections;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// A query with the parameters of its where clause; ToString gives the SQL.
    /// </summary>
    public class BulkConversionQuery
    {
        private readonly string _sql;

        public BulkConversionQuery(string sql, Hashtable whereClauseParameters)
        {
            _sql = sql;
            WhereClauseParameters = whereClauseParameters;
        }

        public Hashtable WhereClauseParameters { get; }

        public override string ToString()
        {
            return _sql;
        }
    }
}
