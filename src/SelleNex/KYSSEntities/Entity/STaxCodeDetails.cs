using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The settings of a tax code for a period: the filing statuses it takes (the first is the default) and the exemptions it uses.
    /// </summary>
    public class STaxCodeDetails : RPEntityBase
    {
        #region Properties

        public string Tcode { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string FilingStatuses { get; set; }
        public string UseExemptions1 { get; set; }
        public string UseExemptions2 { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The settings of the code in effect on the date; a new entity when none are.
        /// </summary>
        public static STaxCodeDetails GetByTCode(string tcode, string date)
        {
            return GetList<STaxCodeDetails>("Tcode = @tcode", new Hashtable { { "tcode", tcode } })
                .FirstOrDefault(d => d.StartDate.ToDate() <= date.ToDate() && (string.IsNullOrEmpty(d.EndDate) || d.EndDate.ToDate() >= date.ToDate())) ?? new STaxCodeDetails();
        }

        public List<string> ValidFilingStatuses()
        {
            return (FilingStatuses ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
        }

        /// <summary>
        /// Whether the code takes the filing status, ignoring case.
        /// </summary>
        public bool TakesFilingStatus(string status)
        {
            return ValidFilingStatuses().Contains(status ?? "", StringComparer.OrdinalIgnoreCase);
        }

        public string DefaultFilingStatus()
        {
            return ValidFilingStatuses().FirstOrDefault() ?? "";
        }

        #endregion Methods
    }
}
