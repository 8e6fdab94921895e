namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's review code.
    /// </summary>
    public class CReviewCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            Code
        }

        public static string GetEntityName()
        {
            return nameof(CReviewCodes);
        }
    }
}
