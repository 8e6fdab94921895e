/*
 * Describes a package offered to one employee, found by Co and Id, and links to its item statuses
 * through PackageGuid. Details queries EBenefitPackageStatusDetail by that guid on first read and
 * keeps the list afterwards.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A benefit package offered to an employee, with the status of each of its items.
    /// </summary>
    public class EBenefitPackageStatus : RPEntityBase
    {
        /// <summary>
        /// Cache behind Details; null means the items have not been loaded yet.
        /// </summary>
        private List<EBenefitPackageStatusDetail> _details;

        public string Co { get; set; }
        public string Id { get; set; }
        public string BenefitPackage { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string DateOffered { get; set; }
        public string PackageGuid { get; set; }

        /// <summary>
        /// Loaded when first read.
        /// </summary>
        public List<EBenefitPackageStatusDetail> Details
        {
            // Queries only while the cache is null; changing PackageGuid afterwards does not
            // reload the list, but assigning null to Details makes the next read query again.
            get => _details ?? (_details = EBenefitPackageStatusDetail.GetList(PackageGuid));
            set => _details = value;
        }

        public static EBenefitPackageStatus CreateEntity(bool setDefaults)
        {
            return CreateEntity<EBenefitPackageStatus>(setDefaults);
        }

        /// <summary>
        /// Matches both Co and Id with COLLATE NOCASE, so letter case in either value does not
        /// matter.
        /// </summary>
        public static List<EBenefitPackageStatus> GetAllBenefitPackageStatuses(string co, string id)
        {
            return GetList<EBenefitPackageStatus>("Co = @co COLLATE NOCASE AND Id = @id COLLATE NOCASE", new Hashtable { { "co", co }, { "id", id } });
        }
    }
}
