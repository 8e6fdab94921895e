/*
 * Names the code group's Guid column through an enum and returns its class name as a string.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's code group.
    /// </summary>
    public class CCodeGroup : RPEntityBase
    {
        public enum DBFieldName
        {
            Guid
        }

        public static string GetEntityName()
        {
            return nameof(CCodeGroup);
        }
    }
}
