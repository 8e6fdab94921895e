/*
 * Types M3EntityBase over RRWFilter and limits the rows to one company.
 */
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's RRWFilter rows.
    /// </summary>
    public class M3_RRWFilter : M3EntityBase<M3_RRWFilter, RRWFilter>
    {
        public enum DBFieldName
        {
            Expression,
            FilterId
        }

        protected override string CompanyFilter => "ReportWriterID IN (SELECT NodeID FROM TNode WHERE ContextID = @co COLLATE NOCASE)";
    }
}
