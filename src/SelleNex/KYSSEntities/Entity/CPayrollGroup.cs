/*
 * Names the Guid column in DBFieldName and returns the class name, from nameof, as the entity
 * name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's payroll group.
    /// </summary>
    public class CPayrollGroup : RPEntityBase
    {
        public enum DBFieldName
        {
            Guid
        }

        public static string GetEntityName()
        {
            return nameof(CPayrollGroup);
        }
    }
}
