namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's insurance covered dependent.
    /// </summary>
    public class EInsCoveredDep : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(EInsCoveredDep);
        }
    }
}
