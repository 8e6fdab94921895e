
/*
 * Holds a company's job code in Co and JobCode, names the JobCode column in DBFieldName, and
 * returns the class name, via nameof, as the entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A job code of a company.
    /// </summary>
    public class CJob : RPEntityBase
    {
        public enum DBFieldName
        {
            JobCode
        }

        #region Properties

        public string Co { get; set; }
        public string JobCode { get; set; }

        #endregion Properties

        public static string GetEntityName()
        {
            return nameof(CJob);
        }
    }
}
