namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's deduction.
    /// </summary>
    public class EDed : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(EDed);
        }
    }
}
