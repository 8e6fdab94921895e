
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A review code of a company.
    /// </summary>
    public class CReviewCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            Code
        }

        #region Properties

        public string Co { get; set; }
        public string ReviewCode { get; set; }

        #endregion Properties

        public static string GetEntityName()
        {
            return nameof(CReviewCodes);
        }
    }
}
