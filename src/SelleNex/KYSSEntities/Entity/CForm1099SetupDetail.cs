/*
 * Gives the company 1099 setup detail entity a fixed entity name and names its BoxNumberType and
 * Id columns through DBFieldName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's 1099 setup detail.
    /// </summary>
    public class CForm1099SetupDetail : RPEntityBase
    {
        public enum DBFieldName
        {
            BoxNumberType,
            Id
        }

        public static string GetEntityName()
        {
            return nameof(CForm1099SetupDetail);
        }
    }
}
