using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One tax of a company over a date range (StartDate to EndDate, kept as date strings), with
    /// its rate when it overrides the state table's.
    /// </summary>
    public class CTax : RPEntityBase
    {
        #region Properties

        public enum DBFieldName
        {
            EndDate,
            Filing,
            StartDate
        }

        public string Co { get; set; }

        /// <summary>
        /// The tax code (column Filing).
        /// </summary>
        [NotMapped]
        public string Tcode
        {
            get => GetPropertySafe(DBFieldName.Filing.ToString());
            set => SetProperty(DBFieldName.Filing.ToString(), value);
        }

        public string Guidfield { get; set; }

        /// <summary>
        /// The company's account number with the taxing authority.
        /// </summary>
        public string Ein { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        /// <summary>
        /// The company's own rate; 0 or empty means the STaxTable rate applies.
        /// </summary>
        public string OverrideTaxRate { get; set; }
        public string BlockTax { get; set; }
        public string DepositWith { get; set; }
        public string TaxType { get; set; }
        public string Description { get; set; }
        public string EeTax { get; set; }
        public string Priority { get; set; }

        #endregion Properties

        #region Methods

        public static string GetEntityName()
        {
            return nameof(CTax);
        }

        /// <summary>
        /// The company's first row of the tax code, or a new entity when it has none.
        /// </summary>
        public static CTax GetByPrimaryKey(string co, string filing)
        {
            return GetList<CTax>("Co = @co COLLATE NOCASE AND Filing = @filing COLLATE NOCASE", new Hashtable { { "co", co }, { "filing", filing } }).FirstOrDefault() ?? new CTax();
        }

        public static CTax CreateEntity(bool isNew)
        {
            return new CTax();
        }

        /// <summary>
        /// The company's taxes; with includeHistory also those that ended or start later, else
        /// only those in effect today.
        /// </summary>
        public static List<CTax> GetListByCompany(string co, bool includeHistory)
        {
            var list = GetList<CTax>("Co = @co COLLATE NOCASE", new Hashtable { { "co", co } });
            return includeHistory ? list : list.Where(t => t.IsInEffect(DateTime.Today)).ToList();
        }

        /// <summary>
        /// The taxes of every company with this tax code that are in effect on the date.
        /// </summary>
        public static List<CTax> GetListByTCode(string tcode, DateTime effectiveDate)
        {
            return GetList<CTax>("Filing = @tcode COLLATE NOCASE", new Hashtable { { "tcode", tcode } }).Where(t => t.IsInEffect(effectiveDate)).ToList();
        }

        /// <summary>
        /// The taxes with this tax code and account number that are in effect on the date.
        /// </summary>
        public static List<CTax> GetByEIN(string ein, DateTime effectiveDate, string tcode)
        {
            return GetListByTCode(tcode, effectiveDate).Where(t => t.Ein == ein).ToList();
        }

        /// <summary>
        /// The state table row of this tax code and filing status in effect on the date; null when
        /// there is none.
        /// </summary>
        public STaxTable GetSTaxTable(DateTime effectiveDate, string filingStatus)
        {
            return GetList<STaxTable>("Tcode = @tcode COLLATE NOCASE AND FilingStatus = @filingStatus COLLATE NOCASE", new Hashtable { { "tcode", Tcode }, { "filingStatus", filingStatus } })
                .FirstOrDefault(t => t.StartDate.ToDate() <= effectiveDate && t.EndDate.ToDate() >= effectiveDate);
        }

        /// <summary>
        /// The company's taxes in effect on the date (a blank EndDate is open).
        /// </summary>
        public static List<CTax> GetCompanyTaxCodes(string co, string date)
        {
            return GetList<CTax>("Co = @co", new Hashtable { { "co", co } })
                .Where(t => t.StartDate.ToDate() <= date.ToDate() && (string.IsNullOrEmpty(t.EndDate) || t.EndDate.ToDate() >= date.ToDate())).ToList();
        }

        /// <summary>
        /// The company's tax of the code in effect on the date; a new entity when none is.
        /// </summary>
        public static CTax GetByTCode(string co, string tcode, DateTime date)
        {
            return GetCompanyTaxCodes(co, date.ToShortDateString()).FirstOrDefault(t => t.Tcode.EqualsIgnoreCase(tcode)) ?? new CTax();
        }

        /// <summary>
        /// The filing statuses that the tax code takes today.
        /// </summary>
        public List<string> ValidFilingStatuses()
        {
            return STaxCodeDetails.GetByTCode(Tcode, DateTime.Today.ToShortDateString()).ValidFilingStatuses();
        }

        private bool IsInEffect(DateTime date)
        {
            return StartDate.ToDate() <= date && EndDate.ToDate() >= date;
        }

        #endregion Methods
    }
}
