namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's rate.
    /// </summary>
    public class ERate : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(ERate);
        }
    }
}
