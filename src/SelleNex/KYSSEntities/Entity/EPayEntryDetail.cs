namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's payroll entry line.
    /// </summary>
    public class EPayEntryDetail : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(EPayEntryDetail);
        }
    }
}
