using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A dependent on an employee's yearly ACA coverage record (CoverageGuid) and the months
    /// (Month1…12) it was covered.
    /// </summary>
    public class EmployeeACACoverageDependents : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string CoverageGuid { get; set; }
        public string DependentID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string BirthDate { get; set; }
        public string Ssn { get; set; }
        public string Month1 { get; set; }
        public string Month2 { get; set; }
        public string Month3 { get; set; }
        public string Month4 { get; set; }
        public string Month5 { get; set; }
        public string Month6 { get; set; }
        public string Month7 { get; set; }
        public string Month8 { get; set; }
        public string Month9 { get; set; }
        public string Month10 { get; set; }
        public string Month11 { get; set; }
        public string Month12 { get; set; }

        #endregion Properties

        #region Methods

        public static EmployeeACACoverageDependents CreateEntity(bool setDefaults)
        {
            return CreateEntity<EmployeeACACoverageDependents>(setDefaults);
        }

        public static List<EmployeeACACoverageDependents> GetList(string coverageGuid)
        {
            return GetList<EmployeeACACoverageDependents>("CoverageGuid = @guid", new Hashtable { { "guid", coverageGuid } });
        }

        #endregion Methods
    }
}
