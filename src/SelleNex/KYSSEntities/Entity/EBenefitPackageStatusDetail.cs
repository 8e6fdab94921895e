/*
 * Holds one item's status within an offered package, found by PackageGuid, the same value
 * EBenefitPackageStatus.Details passes in when it loads its items.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The status of one item of a package offered to an employee (CurrentStatus 1: enrolled,
    /// -1: not).
    /// </summary>
    public class EBenefitPackageStatusDetail : RPEntityBase
    {
        public string Co { get; set; }
        public string Id { get; set; }
        public string PackageGuid { get; set; }
        public string ItemDet { get; set; }
        public string ItemCode { get; set; }
        public string ItemSubCode { get; set; }
        public string CurrentStatus { get; set; }
        public string StatusDate { get; set; }
        public string EventType { get; set; }
        public string Guidfield { get; set; }

        /// <summary>
        /// Delegates to the base generic CreateEntity, passing setDefaults straight through.
        /// </summary>
        public static EBenefitPackageStatusDetail CreateEntity(bool setDefaults)
        {
            return CreateEntity<EBenefitPackageStatusDetail>(setDefaults);
        }

        /// <summary>
        /// Matches PackageGuid with COLLATE NOCASE, so a guid that differs only in letter case
        /// still finds the items.
        /// </summary>
        public static List<EBenefitPackageStatusDetail> GetList(string packageGuid)
        {
            return GetList<EBenefitPackageStatusDetail>("PackageGuid = @guid COLLATE NOCASE", new Hashtable { { "guid", packageGuid } });
        }
    }
}
