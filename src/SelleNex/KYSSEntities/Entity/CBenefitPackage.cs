using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company benefit package, offered to the employees of the eligibility rule named by
    /// EligibilityCode, with its details (insurances, deductions, fringes).
    /// </summary>
    public class CBenefitPackage : RPEntityBase
    {
        private List<CBenefitPackageDetail> _details;

        public string Co { get; set; }
        public string PackageName { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string EligibilityCode { get; set; }

        /// <summary>
        /// Loaded when first read.
        /// </summary>
        public List<CBenefitPackageDetail> Details => _details ?? (_details = CBenefitPackageDetail.GetList(Co, PackageName));

        /// <summary>
        /// The rule's packages that have started by the date.
        /// </summary>
        public static List<CBenefitPackage> GetPackagesByEligibilityCode(string co, string eligibilityCode, DateTime date)
        {
            return GetList<CBenefitPackage>("Co = @co COLLATE NOCASE AND EligibilityCode = @code COLLATE NOCASE", new Hashtable { { "co", co }, { "code", eligibilityCode } })
                .Where(p => p.StartDate.ToDate() <= date).ToList();
        }
    }
}
