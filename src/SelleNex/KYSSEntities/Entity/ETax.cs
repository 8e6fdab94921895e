namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's tax.
    /// </summary>
    public class ETax : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(ETax);
        }
    }
}
