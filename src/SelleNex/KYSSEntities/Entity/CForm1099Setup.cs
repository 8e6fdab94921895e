/*
 * Gives the company 1099 setup entity a fixed entity name and names its Id column through
 * DBFieldName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's 1099 setup.
    /// </summary>
    public class CForm1099Setup : RPEntityBase
    {
        public enum DBFieldName
        {
            Id
        }

        public static string GetEntityName()
        {
            return nameof(CForm1099Setup);
        }
    }
}
