using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One check paid to an employee: its check date and gross.
    /// </summary>
    public class EPayHist : RPEntityBase
    {
        public string Co { get; set; }
        public string Id { get; set; }
        public string CheckDate { get; set; }
        public string Gross { get; set; }

        public static string GetEntityName()
        {
            return nameof(EPayHist);
        }

        /// <summary>
        /// Per employee and month, the checks dated from the first date to the second and their
        /// gross.
        /// </summary>
        public static List<EmployeeCheckCount> GetCheckCounts(string co, DateTime from, DateTime to)
        {
            var parameters = new Hashtable { { "co", co }, { "from", from.Date }, { "to", to.Date } };
            return GetList<EPayHist>("Co = @co COLLATE NOCASE AND date(CheckDate) BETWEEN date(@from) AND date(@to)", parameters)
                .GroupBy(p => new { p.Id, p.CheckDate.ToDate().Year, p.CheckDate.ToDate().Month })
                .Select(g => new EmployeeCheckCount { Id = g.Key.Id, Year = g.Key.Year, Month = g.Key.Month, PayPeriods = g.Count(), Gross = g.Sum(p => p.Gross.ToDouble()) })
                .ToList();
        }
    }
}
