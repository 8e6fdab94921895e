namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's insurance plan.
    /// </summary>
    public class CInsPlan : RPEntityBase
    {
        public enum DBFieldName
        {
            CompanyCoveragePeriodMonthDay
        }

        public static string GetEntityName()
        {
            return nameof(CInsPlan);
        }
    }
}
