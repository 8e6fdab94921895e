using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One page form (FormCode, a tax form definition) of an ACA form (BaseFormCode, such as
    /// 1094-C) in the years from BeginDate to EndDate: a company page, or an employee page
    /// (IsEmployeeForm) of the matching 1095. The DbUpdates add each year's rows.
    /// </summary>
    public class SAffordableCareActFormOptionDetails : RPEntityBase
    {
        public string BaseFormCode { get; set; }
        public string FormCode { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string IsEmployeeForm { get; set; }

        /// <summary>
        /// The company (or employee) pages of the ACA form for the date, by their form code.
        /// </summary>
        public static List<SAffordableCareActFormOptionDetails> GetDetails(string baseFormCode, DateTime date, bool isEmployeeForm)
        {
            return GetList<SAffordableCareActFormOptionDetails>("BaseFormCode = @code COLLATE NOCASE", new Hashtable { { "code", baseFormCode } }, "FormCode")
                .Where(d => d.BeginDate.ToDate() <= date && date <= d.EndDate.ToDate() && d.IsEmployeeForm.ToBool() == isEmployeeForm)
                .ToList();
        }
    }
}
