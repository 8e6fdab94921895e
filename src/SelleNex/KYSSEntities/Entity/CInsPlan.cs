using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An insurance plan of a company for a period.
    /// </summary>
    public class CInsPlan : RPEntityBase
    {
        public enum DBFieldName
        {
            CompanyCoveragePeriodMonthDay
        }

        #region Properties

        public string Co { get; set; }
        public string Icode { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Allow125 { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The company's plans in effect on the date.
        /// </summary>
        public static List<CInsPlan> GetInsurancePlans(string co, string date)
        {
            return GetList<CInsPlan>("Co = @co", new Hashtable { { "co", co } })
                .Where(p => p.StartDate.ToDate() <= date.ToDate() && (string.IsNullOrEmpty(p.EndDate) || p.EndDate.ToDate() >= date.ToDate())).ToList();
        }

        public static string GetEntityName()
        {
            return nameof(CInsPlan);
        }

        #endregion Methods
    }
}
