/*
 * Names the ReferenceType column in DBFieldName and returns the class name, taken by nameof, as
 * the entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's ref type.
    /// </summary>
    public class CRefTypes : RPEntityBase
    {
        public enum DBFieldName
        {
            ReferenceType
        }

        public static string GetEntityName()
        {
            return nameof(CRefTypes);
        }
    }
}
