using System;
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One payroll calendar entry of a company: its check date, process and status (Scheduled,
    /// Open, Closed).
    /// </summary>
    public class CCalendar : RPEntityBase
    {
        public enum DBFieldName
        {
            CalendarGuid,
            LastChange,
            CheckDate
        }

        public string CalendarId { get; set; }
        public string CheckDate { get; set; }
        public string Process { get; set; }
        public string Status { get; set; }
        public string BlockAccruals { get; set; }
        public string FullyBlockAccruals { get; set; }

        public static CCalendar GetByPrimaryKey(string calendarId)
        {
            return GetByColumn<CCalendar>(nameof(CalendarId), calendarId);
        }

        public static string GetEntityName()
        {
            return nameof(CCalendar);
        }

        public static CCalendar GetByIdentityField(string calendarId)
        {
            return GetByColumn<CCalendar>(nameof(CalendarId), calendarId);
        }

        /// <summary>
        /// The company's entries with check dates from the first date to the second, in check
        /// date order; closed entries only with includeClosed.
        /// </summary>
        public static List<CCalendar> GetCalendarEntries(string co, bool includeClosed, DateTime from, DateTime to)
        {
            var parameters = new Hashtable { { "co", co }, { "from", from.Date }, { "to", to.Date }, { "closed", includeClosed ? 1 : 0 } };
            return GetList<CCalendar>("Co = @co COLLATE NOCASE AND date(CheckDate) BETWEEN date(@from) AND date(@to) AND (@closed = 1 OR IFNULL(Status, '') <> 'Closed' COLLATE NOCASE)", parameters, "date(CheckDate)");
        }
    }
}
