using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// When a report runs: its next and last run and how often (Frequency D daily, W weekly,
    /// M monthly, Q quarterly, Y yearly), and whether its companies share one collated run.
    /// </summary>
    public class SReportSchedule : RPEntityBase
    {
        #region Properties

        public string Schedule { get; set; }
        public string ReportID { get; set; }
        public string LastRun { get; set; }
        public string NextRun { get; set; }
        public string Frequency { get; set; }
        public string Collate { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The active schedules whose next run is due at the given time.
        /// </summary>
        public static List<SReportSchedule> GetSchedules(DateTime now)
        {
            return GetList<SReportSchedule>("Active = 1 AND datetime(NextRun) <= datetime(@now)", new Hashtable { { "now", now } }, "datetime(NextRun)");
        }

        public List<SReportScheduleCompanyList> GetCompanyList()
        {
            return GetList<SReportScheduleCompanyList>("Schedule = @schedule COLLATE NOCASE", new Hashtable { { "schedule", Schedule } });
        }

        /// <summary>
        /// Sets LastRun to now and steps NextRun on by the frequency until it lies ahead, then
        /// saves. False, with nothing changed, when the frequency or NextRun is not known.
        /// </summary>
        public bool IncrementDates()
        {
            var now = DateTime.Now;
            var next = NextRun.ToDate();
            next = next == DateTime.MinValue ? next : DateUtility.StepPast(next, Frequency, now);
            if (next == DateTime.MinValue)
            {
                return false;
            }
            LastRun = now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            NextRun = next.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return Save();
        }

        #endregion Methods
    }
}
