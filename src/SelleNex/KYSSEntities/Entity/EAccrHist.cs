namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's accrual history line.
    /// </summary>
    public class EAccrHist : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(EAccrHist);
        }
    }
}
