using System;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Utility
{
    /// <summary>
    /// Date helpers shared by the jobs.
    /// </summary>
    public static class DateUtility
    {
        public static DateTime LastDayOfMonth(DateTime date)
        {
            return new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
        }

        /// <summary>
        /// Steps the date on by the frequency (D daily, W weekly, M monthly, Q quarterly, Y yearly)
        /// until it lies after the given time; DateTime.MinValue when the frequency is not known.
        /// </summary>
        public static DateTime StepPast(DateTime date, string frequency, DateTime after)
        {
            Func<DateTime, DateTime> step;
            switch (frequency.TrimSafe().ToUpperInvariant())
            {
                case "D":
                    step = d => d.AddDays(1);
                    break;
                case "W":
                    step = d => d.AddDays(7);
                    break;
                case "M":
                    step = d => d.AddMonths(1);
                    break;
                case "Q":
                    step = d => d.AddMonths(3);
                    break;
                case "Y":
                    step = d => d.AddYears(1);
                    break;
                default:
                    return DateTime.MinValue;
            }
            while (date <= after)
            {
                date = step(date);
            }
            return date;
        }

        /// <summary>
        /// The first day of the month after the date's month.
        /// </summary>
        public static DateTime FirstOfNextMonth(DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1).AddMonths(1);
        }
    }
}
