/*
 * Names the EmployeeGuid and Guid columns in DBFieldName and returns the class name, via nameof,
 * as the entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's auto pay.
    /// </summary>
    public class EAutoPay : RPEntityBase
    {
        public enum DBFieldName
        {
            EmployeeGuid,
            Guid
        }

        public static string GetEntityName()
        {
            return nameof(EAutoPay);
        }
    }
}
