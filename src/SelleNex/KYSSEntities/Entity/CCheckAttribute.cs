
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A check attribute (pay type) of a company.
    /// </summary>
    public class CCheckAttribute : RPEntityBase
    {
        public enum DBFieldName
        {
            CompanyLevel
        }

        #region Properties

        public string PayType { get; set; }

        #endregion Properties

        public static string GetEntityName()
        {
            return nameof(CCheckAttribute);
        }
    }
}
