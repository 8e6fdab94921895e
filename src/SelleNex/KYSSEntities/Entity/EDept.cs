/*
 * Names the DeptCode and Guid columns in DBFieldName and returns the class name, via nameof, as
 * the entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's cost center.
    /// </summary>
    public class EDept : RPEntityBase
    {
        public enum DBFieldName
        {
            DeptCode,
            Guid
        }

        public static string GetEntityName()
        {
            return nameof(EDept);
        }
    }
}
