using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A tax of an employee for a period, with its withholding settings.
    /// </summary>
    public class ETax : RPEntityBase
    {
        #region Properties

        public enum DBFieldName
        {
            Filing
        }

        public string Co { get; set; }
        public string Id { get; set; }

        /// <summary>
        /// The tax code (column Filing).
        /// </summary>
        [NotMapped]
        public string Tcode
        {
            get => GetPropertySafe(DBFieldName.Filing.ToString());
            set => SetProperty(DBFieldName.Filing.ToString(), value);
        }

        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string AdditionalAmount { get; set; }
        public string AdditionalPercentage { get; set; }
        public string AddlDeductions { get; set; }
        public string AddlIncome { get; set; }
        public string Exemptions { get; set; }
        public string Exemptions2 { get; set; }
        public string Exemptions3 { get; set; }
        public string FilingStatus { get; set; }
        public string OverrideTaxCalc { get; set; }
        public string RelatedEETax { get; set; }
        public string RelatedERTax { get; set; }
        public string TaxCredits { get; set; }

        #endregion Properties

        #region Methods

        public static ETax CreateEntity(bool isNew = true)
        {
            return new ETax();
        }

        /// <summary>
        /// The employee's taxes in effect on the date.
        /// </summary>
        public static List<ETax> GetAllTaxes(string co, string id, DateTime date)
        {
            return GetList<ETax>("Co = @co AND Id = @id", new Hashtable { { "co", co }, { "id", id } })
                .Where(t => t.StartDate.ToShortDate() <= date.Date && (string.IsNullOrEmpty(t.EndDate) || t.EndDate.ToShortDate() >= date.Date)).ToList();
        }

        /// <summary>
        /// The employee's tax of the code in effect on the date; a new entity when none is.
        /// </summary>
        public static ETax GetTax(string co, string id, string tcode, DateTime date)
        {
            return GetAllTaxes(co, id, date).FirstOrDefault(t => t.Tcode.EqualsIgnoreCase(tcode)) ?? new ETax();
        }

        /// <summary>
        /// Whether the tax code takes the filing status as of the tax's start.
        /// </summary>
        public bool IsValidFilingStatus()
        {
            return STaxCodeDetails.GetByTCode(Tcode, StartDate).TakesFilingStatus(FilingStatus);
        }

        public static string GetEntityName()
        {
            return nameof(ETax);
        }

        #endregion Methods
    }
}
