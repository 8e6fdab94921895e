namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's manual check line.
    /// </summary>
    public class EPayManualDetail : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(EPayManualDetail);
        }
    }
}
