namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's precalculated check.
    /// </summary>
    public class EPayPrecalc : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(EPayPrecalc);
        }
    }
}
