/*
 * Names the entity's CalendarScheduleMoveGuid column through an enum and returns its class name as
 * a string.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's calendar schedule moves.
    /// </summary>
    public class CCalendarScheduleMove : RPEntityBase
    {
        public enum DBFieldName
        {
            CalendarScheduleMoveGuid
        }

        public static string GetEntityName()
        {
            // nameof yields the bare class name, without its namespace.
            return nameof(CCalendarScheduleMove);
        }
    }
}
