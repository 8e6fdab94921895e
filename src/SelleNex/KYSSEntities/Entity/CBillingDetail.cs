/*
 * Gives the company billing detail entity a fixed entity name and names its OrdProductId column
 * through DBFieldName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's billing product.
    /// </summary>
    public class CBillingDetail : RPEntityBase
    {
        public enum DBFieldName
        {
            OrdProductId
        }

        public static string GetEntityName()
        {
            return nameof(CBillingDetail);
        }
    }
}
