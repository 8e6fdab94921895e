using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A client company.
    /// </summary>
    public class CInfo : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string Name { get; set; }
        public string Guidfield { get; set; }
        public string SbGroupID { get; set; }
        public string DeliverySBGroupID { get; set; }
        public string Csr1 { get; set; }
        public string Csr2 { get; set; }
        public string Contact1Email { get; set; }
        public string Contact2Email { get; set; }
        public string Contact3Email { get; set; }

        /// <summary>
        /// Whether the company's payrolls are checked by the verification tests.
        /// </summary>
        public string VerifyPayroll { get; set; }

        /// <summary>
        /// The calendar entry that the company is processing.
        /// </summary>
        public string CalendarId { get; set; }

        /// <summary>
        /// The calendar entry after the one the company is processing (by process), or null.
        /// </summary>
        public CCalendar NextCalendarEntry => GetList<CCalendar>("Co = @co COLLATE NOCASE AND Process > (SELECT Process FROM CCalendar WHERE CalendarId = @calendarId)",
            new Hashtable { { "co", Co }, { "calendarId", CalendarId } }, "Process").FirstOrDefault();

        /// <summary>
        /// The federal EIN, as 12-3456789.
        /// </summary>
        public string Ein { get; set; }
        public string Dba { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// The company that this one belongs to; its own Co when it stands alone.
        /// </summary>
        public string ParentCompany { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string Contact1 { get; set; }

        /// <summary>
        /// The check date of the calendar entry that the company is processing.
        /// </summary>
        public DateTime CurrentCheckDate => CCalendar.GetByIdentityField(CalendarId).CheckDate.ToDate();
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        /// <summary>
        /// Where and when the payroll is delivered.
        /// </summary>
        public string DeliveryAddress1 { get; set; }
        public string DeliveryAddress2 { get; set; }
        public string DeliveryCity { get; set; }
        public string DeliveryState { get; set; }
        public string DeliveryZip { get; set; }
        public string DeliverAfter { get; set; }
        public string DeliverBy { get; set; }
        public string DeliveryMemo { get; set; }

        #endregion Properties

        public enum DBFieldName
        {
            Co,
            Ein,
            SBGroupId,
            ParentCompany
        }

        #region Methods

        public static CInfo GetByPrimaryKey(string co)
        {
            return GetByColumn<CInfo>(nameof(Co), co);
        }

        public static CInfo GetByIdentityField(string guid)
        {
            return GetByColumn<CInfo>(nameof(Guidfield), guid);
        }

        /// <summary>
        /// The companies whose processing of the input type is scheduled from the first time up
        /// to (not including) the second, each with the CalendarId of the scheduled calendar
        /// entry, in scheduled order.
        /// </summary>
        public static List<CInfo> GetCompaniesScheduledForProcessing(string inputType, DateTime from, DateTime to)
        {
            var parameters = new Hashtable { { "inputType", inputType }, { "from", from }, { "to", to } };
            return Query<CInfo>(@"SELECT c.rowid AS __rowid, c.Co, c.Name, c.Guidfield, s.CalendarId
                FROM CScheduledProcessing s JOIN CInfo c ON c.Co = s.Co COLLATE NOCASE
                WHERE s.InputType = @inputType COLLATE NOCASE
                AND datetime(s.ScheduledDate) >= datetime(@from) AND datetime(s.ScheduledDate) < datetime(@to)
                ORDER BY datetime(s.ScheduledDate), c.Co", parameters);
        }

        /// <summary>
        /// The companies whose columns (the filter's keys) hold the filter's values: equal to
        /// them when exactMatch, else LIKE them (with % and _ as wildcards).
        /// </summary>
        public static List<CInfo> SearchCompanies(Hashtable filter, bool exactMatch)
        {
            var parameters = new Hashtable();
            var where = new List<string>();
            foreach (DictionaryEntry item in filter)
            {
                parameters["p" + where.Count] = item.Value;
                where.Add($"\"{item.Key}\" {(exactMatch ? "=" : "LIKE")} @p{where.Count} COLLATE NOCASE");
            }
            return GetList<CInfo>(string.Join(" AND ", where), parameters, nameof(Co));
        }

        public static string GetEntityName()
        {
            return nameof(CInfo);
        }

        /// <summary>
        /// The companies that subscribe to the service on the date and match the search values
        /// (column name of DBFieldName, or CompanySet for the members of a company set): all of
        /// them, or with matchAny any one.
        /// </summary>
        public static List<CInfo> SearchCompaniesWithService(Hashtable searchParams, bool matchAny, string service, DateTime date)
        {
            var parameters = new Hashtable { { "service", service }, { "date", date.Date } };
            var filters = new List<string>();
            foreach (DictionaryEntry item in searchParams)
            {
                var name = item.Key.ToString();
                parameters[name] = item.Value;
                filters.Add(name == nameof(SCompanySet.DBFieldName.CompanySet)
                    ? "Co IN (SELECT Co FROM SCompanySet WHERE CompanySet = @CompanySet COLLATE NOCASE)"
                    : $"{(DBFieldName)Enum.Parse(typeof(DBFieldName), name)} = @{name} COLLATE NOCASE");
            }
            var where = @"EXISTS (SELECT 1 FROM CService s WHERE s.Co = CInfo.Co COLLATE NOCASE AND s.Service = @service COLLATE NOCASE
                AND date(s.StartDate) <= date(@date) AND (IFNULL(s.EndDate, '') = '' OR date(s.EndDate) >= date(@date)))";
            if (filters.Count > 0)
            {
                where += " AND (" + string.Join(matchAny ? " OR " : " AND ", filters) + ")";
            }
            return GetList<CInfo>(where, parameters, "Co");
        }

        #endregion Methods
    }
}
