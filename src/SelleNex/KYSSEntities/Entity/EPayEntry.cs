namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's payroll entry.
    /// </summary>
    public class EPayEntry : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(EPayEntry);
        }
    }
}
