namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's fringe earning.
    /// </summary>
    public class EFringe : RPEntityBase
    {
        public enum DBFieldName
        {
            ChkDescription,
            FringeCode
        }

        public static string GetEntityName()
        {
            return nameof(EFringe);
        }
    }
}
