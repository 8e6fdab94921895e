namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's manual check.
    /// </summary>
    public class EPayManual : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(EPayManual);
        }
    }
}
