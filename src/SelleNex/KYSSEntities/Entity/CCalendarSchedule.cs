/*
 * Gives the company calendar schedule entity a fixed entity name and names its
 * CalendarScheduleGuid column through DBFieldName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's calendar schedule.
    /// </summary>
    public class CCalendarSchedule : RPEntityBase
    {
        public enum DBFieldName
        {
            CalendarScheduleGuid
        }

        public static string GetEntityName()
        {
            return nameof(CCalendarSchedule);
        }
    }
}
