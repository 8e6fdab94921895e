/*
 * Holds the periods in which a dependent is covered under an employee's insurance plan, and lists
 * those rows for one employee and plan.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A dependent covered by an employee's insurance plan for a period.
    /// </summary>
    public class EInsCoveredDep : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string EinsID { get; set; }
        public string DependentID { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        #endregion Properties

        #region Methods

        public static EInsCoveredDep CreateEntity(bool isNew = true)
        {
            return new EInsCoveredDep();
        }

        /// <summary>
        /// Filters on Co, Id and EinsID together, none with COLLATE NOCASE, and returns every
        /// covered dependent row of that plan, whatever its StartDate or EndDate.
        /// </summary>
        public static List<EInsCoveredDep> GetDependentList(string co, string id, string einsId)
        {
            return GetList<EInsCoveredDep>("Co = @co AND Id = @id AND EinsID = @eins", new Hashtable { { "co", co }, { "id", id }, { "eins", einsId } });
        }

        public static string GetEntityName()
        {
            return nameof(EInsCoveredDep);
        }

        #endregion Methods
    }
}
