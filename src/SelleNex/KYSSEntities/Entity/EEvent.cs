/*
 * Names the EventDate and EventGuid columns in DBFieldName and returns the class name, via nameof,
 * as the entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's event.
    /// </summary>
    public class EEvent : RPEntityBase
    {
        public enum DBFieldName
        {
            EventDate,
            EventGuid
        }

        public static string GetEntityName()
        {
            return nameof(EEvent);
        }
    }
}
