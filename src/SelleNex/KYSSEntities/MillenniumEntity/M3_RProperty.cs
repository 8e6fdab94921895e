/*
 * Types M3EntityBase over RProperty and supplies its company filter and its key column.
 */
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's RProperty rows.
    /// </summary>
    public class M3_RProperty : M3EntityBase<M3_RProperty, RProperty>
    {
        public enum DBFieldName
        {
            Tag,
            Value
        }

        protected override string CompanyFilter => "NodeID IN (SELECT NodeID FROM TNode WHERE ContextID = @co COLLATE NOCASE)";

        protected override string KeyColumn => "NodeID";
    }
}
