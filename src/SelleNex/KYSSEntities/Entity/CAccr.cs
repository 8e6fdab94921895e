namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's accrual.
    /// </summary>
    public class CAccr : RPEntityBase
    {
        public enum DBFieldName
        {
            Type
        }

        public static string GetEntityName()
        {
            return nameof(CAccr);
        }
    }
}
