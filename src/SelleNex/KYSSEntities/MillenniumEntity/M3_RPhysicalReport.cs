/*
 * Types M3EntityBase over RPhysicalReport and limits the rows to one company through a nested
 * subquery.
 */
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's RPhysicalReport rows.
    /// </summary>
    public class M3_RPhysicalReport : M3EntityBase<M3_RPhysicalReport, RPhysicalReport>
    {
        public enum DBFieldName
        {
            PhysicalReportId,
            Report
        }

        protected override string CompanyFilter => "PhysicalReportID IN (SELECT PhysicalReportID FROM RReport WHERE ReportID IN (SELECT NodeID FROM TNode WHERE ContextID = @co COLLATE NOCASE))";
    }
}
