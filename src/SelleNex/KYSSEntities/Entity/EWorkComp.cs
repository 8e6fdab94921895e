namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's workers comp history line.
    /// </summary>
    public class EWorkComp : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(EWorkComp);
        }
    }
}
