namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's pay history check.
    /// </summary>
    public class EPayHist : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(EPayHist);
        }
    }
}
