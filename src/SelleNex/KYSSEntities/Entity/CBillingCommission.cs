/*
 * Gives the company billing commission entity a fixed entity name and names its OrdFulFillBy
 * column through DBFieldName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's billing commision.
    /// </summary>
    public class CBillingCommission : RPEntityBase
    {
        public enum DBFieldName
        {
            OrdFulFillBy
        }

        public static string GetEntityName()
        {
            return nameof(CBillingCommission);
        }
    }
}
