using System.ComponentModel.DataAnnotations.Schema;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A pay grade of a company.
    /// </summary>
    public class CPayGrades : RPEntityBase
    {
        public enum DBFieldName
        {
            PayLevel
        }

        #region Properties

        public string Co { get; set; }

        /// <summary>
        /// The pay grade (column PayLevel).
        /// </summary>
        [NotMapped]
        public string PayGrade
        {
            get => GetPropertySafe(DBFieldName.PayLevel.ToString());
            set => SetProperty(DBFieldName.PayLevel.ToString(), value);
        }

        #endregion Properties

        public static string GetEntityName()
        {
            return nameof(CPayGrades);
        }
    }
}
