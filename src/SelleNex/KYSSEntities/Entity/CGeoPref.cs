/*
 * Declares GeoCode as this entity's column name in DBFieldName and returns the class name, taken
 * by nameof, as the entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's geographic preference.
    /// </summary>
    public class CGeoPref : RPEntityBase
    {
        public enum DBFieldName
        {
            GeoCode
        }

        public static string GetEntityName()
        {
            return nameof(CGeoPref);
        }
    }
}
