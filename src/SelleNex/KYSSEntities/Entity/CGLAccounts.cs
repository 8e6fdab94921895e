/*
 * Gives the company GL account entity a fixed entity name and names its Account column through
 * DBFieldName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's GL accounts.
    /// </summary>
    public class CGLAccounts : RPEntityBase
    {
        public enum DBFieldName
        {
            Account
        }

        public static string GetEntityName()
        {
            return nameof(CGLAccounts);
        }
    }
}
