/*
 * Lists the dependents on an employee's yearly ACA coverage, with one flag per month, and loads
 * them either by a single coverage record or by company and year through a join to
 * EmployeeACACoverage. CoveredAll12Months reads Month1 to Month12 by name through GetProperty and
 * stops at the first month that ToBool does not read as true; with Month1 to Month11 true and
 * Month12 false, it gives false.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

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

        /// <summary>
        /// Covered in every month of the year.
        /// </summary>
        public bool CoveredAll12Months => Enumerable.Range(1, 12).All(m => GetProperty("Month" + m).ToBool());

        #endregion Properties

        #region Methods

        /// <summary>
        /// The dependents on the company's coverage records of the year, of one employee or of
        /// all ("").
        /// </summary>
        public static List<EmployeeACACoverageDependents> GetCoveredDependentsByYear(string co, string id, int year)
        {
            // A null id becomes "", which makes the SQL test @id = '' true and drops the employee
            // filter, so every employee's dependents come back; the year goes in as its decimal
            // text.
            var parameters = new Hashtable { { "co", co }, { "id", id ?? "" }, { "year", year.ToString() } };
            // Selects d.rowid as __rowid next to the columns and orders by it, so rows come back
            // in rowid order; Co is matched with COLLATE NOCASE, while Id and Year use the
            // columns' own collation.
            return Query<EmployeeACACoverageDependents>(@"SELECT d.rowid AS __rowid, d.* FROM EmployeeACACoverageDependents d
                JOIN EmployeeACACoverage c ON c.CoverageGuid = d.CoverageGuid
                WHERE c.Co = @co COLLATE NOCASE AND (@id = '' OR c.Id = @id) AND c.Year = @year ORDER BY d.rowid", parameters);
        }

        /// <summary>
        /// Delegates to the base generic CreateEntity, passing setDefaults straight through.
        /// </summary>
        public static EmployeeACACoverageDependents CreateEntity(bool setDefaults)
        {
            return CreateEntity<EmployeeACACoverageDependents>(setDefaults);
        }

        public static List<EmployeeACACoverageDependents> GetList(string coverageGuid)
        {
            // Matches CoverageGuid without COLLATE NOCASE, so letter case follows the column's
            // collation, unlike the guid lookup in EBenefitPackageStatusDetail.
            return GetList<EmployeeACACoverageDependents>("CoverageGuid = @guid", new Hashtable { { "guid", coverageGuid } });
        }

        #endregion Methods
    }
}
