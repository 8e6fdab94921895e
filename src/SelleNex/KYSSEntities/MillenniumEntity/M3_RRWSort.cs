/*
 * Types M3EntityBase over RRWSort and limits the rows to one company.
 */
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's RRWSort rows.
    /// </summary>
    public class M3_RRWSort : M3EntityBase<M3_RRWSort, RRWSort>
    {
        public enum DBFieldName
        {
            ReportId,
            SortId
        }

        protected override string CompanyFilter => "ReportWriterID IN (SELECT NodeID FROM TNode WHERE ContextID = @co COLLATE NOCASE)";
    }
}
