using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A frequency of a company: its BaseFrequency (A annual, SA semi-annual, Q quarterly, M
    /// monthly, SM semi-monthly; any other: each calendar entry) makes the periods of an event.
    /// </summary>
    public class CFreq : RPEntityBase
    {
        public enum DBFieldName
        {
            FreqCode
        }

        #region Properties

        public string Co { get; set; }

        /// <summary>
        /// The frequency code (column FreqCode).
        /// </summary>
        [NotMapped]
        public string Frequency
        {
            get => GetPropertySafe(DBFieldName.FreqCode.ToString());
            set => SetProperty(DBFieldName.FreqCode.ToString(), value);
        }

        public string BaseFrequency { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The company's frequency of the code; null when it has none.
        /// </summary>
        public static CFreq GetByPrimaryKey(string co, string frequency)
        {
            return GetList<CFreq>("Co = @co COLLATE NOCASE AND FreqCode = @frequency COLLATE NOCASE", new Hashtable { { "co", co }, { "frequency", frequency } }).FirstOrDefault();
        }

        public static List<CFreq> GetList(string co)
        {
            return GetList<CFreq>("Co = @co", new Hashtable { { "co", co } });
        }

        /// <summary>
        /// Whether the event last held on lastEvent is due again at the calendar entry: with
        /// firstInPeriod when the entry is in a later period than lastEvent, else when it is
        /// also the last entry of its period (the next entry, if any, is in a later one).
        /// </summary>
        public bool IsTimeForEvent(DateTime lastEvent, CCalendar calendar, CCalendar nextCalendar, bool firstInPeriod)
        {
            var period = GetPeriodStart(calendar.CheckDate.ToDate());
            if (period <= GetPeriodStart(lastEvent))
            {
                return false;
            }
            return firstInPeriod || nextCalendar == null || nextCalendar.IsNewEntity || GetPeriodStart(nextCalendar.CheckDate.ToDate()) > period;
        }

        /// <summary>
        /// The first day of the period that holds the date.
        /// </summary>
        public DateTime GetPeriodStart(DateTime date)
        {
            var baseFrequency = (BaseFrequency ?? "").ToUpper();
            if (baseFrequency.StartsWith("SA"))
            {
                return new DateTime(date.Year, date.Month <= 6 ? 1 : 7, 1);
            }
            if (baseFrequency.StartsWith("A"))
            {
                return new DateTime(date.Year, 1, 1);
            }
            if (baseFrequency.StartsWith("Q"))
            {
                return new DateTime(date.Year, (date.Month - 1) / 3 * 3 + 1, 1);
            }
            if (baseFrequency.StartsWith("SM"))
            {
                return new DateTime(date.Year, date.Month, date.Day <= 15 ? 1 : 16);
            }
            if (baseFrequency.StartsWith("M"))
            {
                return new DateTime(date.Year, date.Month, 1);
            }
            return date.Date;
        }

        public static string GetEntityName()
        {
            return nameof(CFreq);
        }

        #endregion Methods
    }
}
