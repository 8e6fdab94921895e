/*
 * Names the EmployeeGuid column in DBFieldName and returns the class name, taken by nameof, as the
 * entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's check attribute.
    /// </summary>
    public class ECheckAttribute : RPEntityBase
    {
        public enum DBFieldName
        {
            EmployeeGuid
        }

        public static string GetEntityName()
        {
            return nameof(ECheckAttribute);
        }
    }
}
