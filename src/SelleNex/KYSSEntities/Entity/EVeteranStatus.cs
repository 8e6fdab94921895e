/*
 * Holds one employee's veteran status and service details, such as branch, category and discharge
 * date, and reads that record by company and employee.
 */
using System.Collections;
using System.Linq;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The veteran status of an employee.
    /// </summary>
    public class EVeteranStatus : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string VeteranCode { get; set; }
        public string ServiceBranch { get; set; }
        public string ServiceCategory { get; set; }
        public string ActiveDuty { get; set; }
        public string DischargeDate { get; set; }
        public string ServiceRelatedDisability { get; set; }
        public string Guidfield { get; set; }

        #endregion Properties

        #region Methods

        public static EVeteranStatus CreateEntity(bool isNew = true)
        {
            return new EVeteranStatus();
        }

        /// <summary>
        /// Returns the first row matching Co and Id, or a new blank EVeteranStatus when there is
        /// none, so callers never get null and a missing record shows only as empty fields.
        /// </summary>
        public static EVeteranStatus GetByPrimaryKey(string co, string id)
        {
            return GetList<EVeteranStatus>("Co = @co AND Id = @id", new Hashtable { { "co", co }, { "id", id } }).FirstOrDefault() ?? new EVeteranStatus();
        }

        #endregion Methods
    }
}
