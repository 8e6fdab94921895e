using System;
using System.Collections;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's ACA form of one year (PeriodEnd): its form code, full-time employee count,
    /// name, address and EIN; AllowRecalc lets the coverage calculation rewrite it.
    /// </summary>
    public class CAffordableCareActForm : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string Guidfield { get; set; }
        public string PeriodEnd { get; set; }
        public string IsCorrection { get; set; }
        public string AllowRecalc { get; set; }
        public string FormCode { get; set; }
        public string FTECount { get; set; }
        public string AggregateGroup { get; set; }
        public string Name { get; set; }
        public string Ein { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string CalculationDate { get; set; }
        public string CorrectionSequence { get; set; }
        public string PrintDate { get; set; }
        public string PublishDate { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The company's form of that correction sequence, code, kind and period end, or null.
        /// </summary>
        public static CAffordableCareActForm GetByPrimaryKey(string co, string correctionSequence, string formCode, string isCorrection, string periodEnd)
        {
            return GetList<CAffordableCareActForm>("Co = @co COLLATE NOCASE AND FormCode = @code COLLATE NOCASE", new Hashtable { { "co", co }, { "code", formCode } })
                .FirstOrDefault(f => (f.CorrectionSequence ?? "") == (correctionSequence ?? "") && f.IsCorrection.ToBool() == isCorrection.ToBool() && f.PeriodEnd.ToDate().Date == periodEnd.ToDate().Date);
        }

        public static CAffordableCareActForm CreateEntity(bool setDefaults)
        {
            return CreateEntity<CAffordableCareActForm>(setDefaults);
        }

        /// <summary>
        /// The company's original or correction form for the period ending on the date, or a new
        /// entity when there is none.
        /// </summary>
        public static CAffordableCareActForm GetForm(string co, DateTime periodEnd, bool isCorrection)
        {
            return GetList<CAffordableCareActForm>("Co = @co COLLATE NOCASE", new Hashtable { { "co", co } })
                .FirstOrDefault(f => f.PeriodEnd.ToDate().Date == periodEnd.Date && f.IsCorrection.ToBool() == isCorrection) ?? new CAffordableCareActForm();
        }

        #endregion Methods
    }
}
