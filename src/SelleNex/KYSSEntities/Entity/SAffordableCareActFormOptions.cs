using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company ACA form (FormCode, with the employees' form EmployeeFormCode) and the full-time
    /// employee counts and dates it is for.
    /// </summary>
    public class SAffordableCareActFormOptions : RPEntityBase
    {
        public string FormCode { get; set; }
        public string EmployeeFormCode { get; set; }
        public string MinFTE { get; set; }
        public string MaxFTE { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        /// <summary>
        /// The forms for a company with the count of full-time employees on the date (an empty
        /// bound or date is open).
        /// </summary>
        public static List<SAffordableCareActFormOptions> GetForms(DateTime date, int fteCount)
        {
            return GetList<SAffordableCareActFormOptions>("", new Hashtable())
                .Where(o => o.MinFTE.ToInt() <= fteCount && (string.IsNullOrEmpty(o.MaxFTE) || o.MaxFTE.ToInt() >= fteCount)
                    && o.StartDate.ToDate() <= date && (string.IsNullOrEmpty(o.EndDate) || o.EndDate.ToDate() >= date))
                .ToList();
        }
    }
}
