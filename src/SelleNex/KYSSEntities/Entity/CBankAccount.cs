/*
 * Gives the company bank account entity a fixed entity name and names its Acct and Description
 * columns through DBFieldName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's bank account.
    /// </summary>
    public class CBankAccount : RPEntityBase
    {
        public enum DBFieldName
        {
            Acct,
            Description
        }

        public static string GetEntityName()
        {
            return nameof(CBankAccount);
        }
    }
}
