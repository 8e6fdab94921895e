using System.Collections.Generic;
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.JobProcessors.JobHelpers
{
    /// <summary>
    /// A form's wage listing: the employees' values (TaxTable), one line per employee
    /// (WageListData) and the sum of each numeric field over all lines (Totals).
    /// </summary>
    public class TaxFormWageList
    {
        public List<CompanyTaxFormData> TaxTable { get; set; } = new List<CompanyTaxFormData>();
        public List<TaxFormWageListData> WageListData { get; set; } = new List<TaxFormWageListData>();
        public Dictionary<string, decimal> Totals { get; set; } = new Dictionary<string, decimal>();
    }
}
