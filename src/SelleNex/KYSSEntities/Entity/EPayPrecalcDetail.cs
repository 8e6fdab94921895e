namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's precalculated check line.
    /// </summary>
    public class EPayPrecalcDetail : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(EPayPrecalcDetail);
        }
    }
}
