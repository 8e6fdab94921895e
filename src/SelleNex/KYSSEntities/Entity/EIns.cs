namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's insurance.
    /// </summary>
    public class EIns : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(EIns);
        }
    }
}
