/*
 * Types M3EntityBase over RRWField and limits the rows to one company.
 */
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's RRWField rows.
    /// </summary>
    public class M3_RRWField : M3EntityBase<M3_RRWField, RRWField>
    {
        public enum DBFieldName
        {
            ReportFieldId,
            ReportId
        }

        protected override string CompanyFilter => "ReportWriterID IN (SELECT NodeID FROM TNode WHERE ContextID = @co COLLATE NOCASE)";
    }
}
