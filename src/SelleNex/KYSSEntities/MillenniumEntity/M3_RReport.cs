/*
 * Types M3EntityBase over RReport, taken from the KYSSSQL.Reports namespace, with a company filter
 * and ReportID as the key column.
 */
using SelleNex.KYSSSQL.Reports;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's RReport rows.
    /// </summary>
    public class M3_RReport : M3EntityBase<M3_RReport, RReport>
    {
        public enum DBFieldName
        {
            ReportId,
            ReportName
        }

        protected override string CompanyFilter => "ReportID IN (SELECT NodeID FROM TNode WHERE ContextID = @co COLLATE NOCASE)";

        protected override string KeyColumn => "ReportID";
    }
}
