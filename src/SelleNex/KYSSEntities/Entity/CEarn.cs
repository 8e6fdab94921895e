namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's earning.
    /// </summary>
    public class CEarn : RPEntityBase
    {
        public enum DBFieldName
        {
            EarnCode
        }

        public static string GetEntityName()
        {
            return nameof(CEarn);
        }
    }
}
