using System.Collections.Generic;
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.JobProcessors.JobHelpers
{
    /// <summary>
    /// One employee's line of a form's wage listing: the employee's values.
    /// </summary>
    public class TaxFormWageListData
    {
        public string Employee { get; set; }
        public List<CompanyTaxFormData> Rows { get; set; } = new List<CompanyTaxFormData>();
    }
}
