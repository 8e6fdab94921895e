
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An earning code of a company.
    /// </summary>
    public class CEarn : RPEntityBase
    {
        public enum DBFieldName
        {
            EarnCode
        }

        #region Properties

        public string Co { get; set; }
        public string Ecode { get; set; }

        #endregion Properties

        public static string GetEntityName()
        {
            return nameof(CEarn);
        }
    }
}
