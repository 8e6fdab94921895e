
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
        public string PayGrade { get; set; }

        #endregion Properties

        public static string GetEntityName()
        {
            return nameof(CPayGrades);
        }
    }
}
