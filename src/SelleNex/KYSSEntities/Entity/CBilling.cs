/*
 * Gives the company billing entity a fixed entity name and names its Contact column through
 * DBFieldName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's billing information.
    /// </summary>
    public class CBilling : RPEntityBase
    {
        public enum DBFieldName
        {
            Contact
        }

        public static string GetEntityName()
        {
            return nameof(CBilling);
        }
    }
}
