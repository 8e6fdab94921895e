namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's check attribute.
    /// </summary>
    public class CCheckAttribute : RPEntityBase
    {
        public enum DBFieldName
        {
            CompanyLevel
        }

        public static string GetEntityName()
        {
            return nameof(CCheckAttribute);
        }
    }
}
