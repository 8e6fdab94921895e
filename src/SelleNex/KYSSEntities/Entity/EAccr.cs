namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's accrual.
    /// </summary>
    public class EAccr : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(EAccr);
        }
    }
}
