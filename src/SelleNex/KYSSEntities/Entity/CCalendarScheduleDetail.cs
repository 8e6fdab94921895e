/*
 * Names the entity's CalendarScheduleGuid column through an enum and returns its class name as a
 * string.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's calendar schedule detail.
    /// </summary>
    public class CCalendarScheduleDetail : RPEntityBase
    {
        public enum DBFieldName
        {
            CalendarScheduleGuid
        }

        public static string GetEntityName()
        {
            // nameof follows any rename of the class.
            return nameof(CCalendarScheduleDetail);
        }
    }
}
