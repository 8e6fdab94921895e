/*
 * Types M3EntityBase over RRWReport and limits the rows to one company.
 */
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's RRWReport rows.
    /// </summary>
    public class M3_RRWReport : M3EntityBase<M3_RRWReport, RRWReport>
    {
        public enum DBFieldName
        {
            ReportId,
            ReportNumber
        }

        protected override string CompanyFilter => "ReportWriterID IN (SELECT NodeID FROM TNode WHERE ContextID = @co COLLATE NOCASE)";
    }
}
