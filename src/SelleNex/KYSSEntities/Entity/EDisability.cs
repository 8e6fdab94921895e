/*
 * Holds one employee's disability code, disclosure date and notes, and reads that record by
 * company and employee.
 */
using System.Collections;
using System.Linq;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The disability status of an employee.
    /// </summary>
    public class EDisability : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string ID { get; set; }
        public string DisabilityCode { get; set; }
        public string DisclosureDate { get; set; }
        public string Notes { get; set; }
        public string Guidfield { get; set; }

        #endregion Properties

        #region Methods

        public static EDisability CreateEntity(bool isNew = true)
        {
            return new EDisability();
        }

        /// <summary>
        /// Returns the first row matching Co and ID, or a new blank EDisability when there is none,
        /// so callers never get null and can only tell a missing record by its empty fields.
        /// </summary>
        public static EDisability GetByPrimaryKey(string co, string id)
        {
            return GetList<EDisability>("Co = @co AND ID = @id", new Hashtable { { "co", co }, { "id", id } }).FirstOrDefault() ?? new EDisability();
        }

        #endregion Methods
    }
}
