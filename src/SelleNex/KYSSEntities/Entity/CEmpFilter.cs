/*
 * Gives the company filter entity a fixed entity name and names its Filter column through
 * DBFieldName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's filter.
    /// </summary>
    public class CEmpFilter : RPEntityBase
    {
        public enum DBFieldName
        {
            Filter
        }

        public static string GetEntityName()
        {
            return nameof(CEmpFilter);
        }
    }
}
