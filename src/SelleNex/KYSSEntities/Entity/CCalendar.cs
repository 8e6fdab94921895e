namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One payroll calendar entry of a company: its check date, process and status.
    /// </summary>
    public class CCalendar : RPEntityBase
    {
        public enum DBFieldName
        {
            CalendarGuid,
            LastChange
        }

        public string CalendarId { get; set; }
        public string CheckDate { get; set; }
        public string Process { get; set; }
        public string Status { get; set; }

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
    }
}
