/*
 * Gives the company 401k fund entity a fixed entity name and names its PlanName column through
 * DBFieldName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's 401k fund.
    /// </summary>
    public class C401kFund : RPEntityBase
    {
        public enum DBFieldName
        {
            PlanName
        }

        public static string GetEntityName()
        {
            return nameof(C401kFund);
        }
    }
}
