/*
 * Gives the company 401k status entity a fixed entity name and names its StatusName column through
 * DBFieldName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's 401k status.
    /// </summary>
    public class C401kStatus : RPEntityBase
    {
        public enum DBFieldName
        {
            StatusName
        }

        public static string GetEntityName()
        {
            return nameof(C401kStatus);
        }
    }
}
