using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One item of a benefit package: ItemDet I (insurance), D (deduction) or E (fringe earning)
    /// and its code, and whether it needs 401K or health insurance eligibility.
    /// </summary>
    public class CBenefitPackageDetail : RPEntityBase
    {
        public string Co { get; set; }
        public string PackageName { get; set; }
        public string ItemDet { get; set; }
        public string ItemCode { get; set; }
        public string Require401kEligibility { get; set; }
        public string RequireHealthInsuranceEligibility { get; set; }

        public static List<CBenefitPackageDetail> GetList(string co, string packageName)
        {
            return GetList<CBenefitPackageDetail>("Co = @co COLLATE NOCASE AND PackageName = @package COLLATE NOCASE", new Hashtable { { "co", co }, { "package", packageName } });
        }
    }
}
