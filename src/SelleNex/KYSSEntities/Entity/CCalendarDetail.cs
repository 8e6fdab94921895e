/*
 * Maps one payroll batch row of a calendar entry onto the shared entity base. It can list every
 * batch that belongs to a calendar id.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One payroll batch of a calendar entry.
    /// </summary>
    public class CCalendarDetail : RPEntityBase
    {
        /// <summary>
        /// Names the two payroll states, Open and Closed.
        /// </summary>
        public enum PayrollStatus
        {
            Open,
            Closed
        }

        public enum DBFieldName
        {
            CalendarGuid,
            DayBits
        }

        public string CalendarId { get; set; }
        public string Status { get; set; }

        public static string GetEntityName()
        {
            return nameof(CCalendarDetail);
        }

        public static List<CCalendarDetail> GetPayrollBatchesList(string calendarId)
        {
            // COLLATE NOCASE lets calendarId match regardless of letter case, so "ab12" also finds
            // "AB12".
            return GetList<CCalendarDetail>("CalendarId = @calendarId COLLATE NOCASE", new Hashtable { { "calendarId", calendarId } });
        }
    }
}
