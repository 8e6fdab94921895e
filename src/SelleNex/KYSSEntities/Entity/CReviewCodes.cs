using System.ComponentModel.DataAnnotations.Schema;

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

        /// <summary>
        /// The review code (column Code).
        /// </summary>
        [NotMapped]
        public string ReviewCode
        {
            get => GetPropertySafe(DBFieldName.Code.ToString());
            set => SetProperty(DBFieldName.Code.ToString(), value);
        }

        #endregion Properties

        public static string GetEntityName()
        {
            return nameof(CReviewCodes);
        }
    }
}
