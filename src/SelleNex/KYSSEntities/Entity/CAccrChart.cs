namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's accrual chart.
    /// </summary>
    public class CAccrChart : RPEntityBase
    {
        public enum DBFieldName
        {
            Factor,
            NumberOfMonths
        }

        public static string GetEntityName()
        {
            return nameof(CAccrChart);
        }
    }
}
