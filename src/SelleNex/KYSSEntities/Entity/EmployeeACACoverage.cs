using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's ACA coverage of one year as his 1095 reports it: per month the offer code
    /// (MonthNCoverageCode), his cost, the safe-harbor code and whether the plan is self-insured;
    /// AllowRecalcN lets the coverage calculation rewrite month N. Dependents are the covered
    /// dependents of the record (by CoverageGuid).
    /// </summary>
    public class EmployeeACACoverage : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string Year { get; set; }
        public string CoverageGuid { get; set; }
        public string IsCorrection { get; set; }
        public string AllowRecalc { get; set; }
        public string AllowRecalc1 { get; set; }
        public string AllowRecalc2 { get; set; }
        public string AllowRecalc3 { get; set; }
        public string AllowRecalc4 { get; set; }
        public string AllowRecalc5 { get; set; }
        public string AllowRecalc6 { get; set; }
        public string AllowRecalc7 { get; set; }
        public string AllowRecalc8 { get; set; }
        public string AllowRecalc9 { get; set; }
        public string AllowRecalc10 { get; set; }
        public string AllowRecalc11 { get; set; }
        public string AllowRecalc12 { get; set; }
        public string Month1CoverageCode { get; set; }
        public string Month1Cost { get; set; }
        public string Month1SafeHarborCode { get; set; }
        public string SelfInsured1 { get; set; }
        public string Month2CoverageCode { get; set; }
        public string Month2Cost { get; set; }
        public string Month2SafeHarborCode { get; set; }
        public string SelfInsured2 { get; set; }
        public string Month3CoverageCode { get; set; }
        public string Month3Cost { get; set; }
        public string Month3SafeHarborCode { get; set; }
        public string SelfInsured3 { get; set; }
        public string Month4CoverageCode { get; set; }
        public string Month4Cost { get; set; }
        public string Month4SafeHarborCode { get; set; }
        public string SelfInsured4 { get; set; }
        public string Month5CoverageCode { get; set; }
        public string Month5Cost { get; set; }
        public string Month5SafeHarborCode { get; set; }
        public string SelfInsured5 { get; set; }
        public string Month6CoverageCode { get; set; }
        public string Month6Cost { get; set; }
        public string Month6SafeHarborCode { get; set; }
        public string SelfInsured6 { get; set; }
        public string Month7CoverageCode { get; set; }
        public string Month7Cost { get; set; }
        public string Month7SafeHarborCode { get; set; }
        public string SelfInsured7 { get; set; }
        public string Month8CoverageCode { get; set; }
        public string Month8Cost { get; set; }
        public string Month8SafeHarborCode { get; set; }
        public string SelfInsured8 { get; set; }
        public string Month9CoverageCode { get; set; }
        public string Month9Cost { get; set; }
        public string Month9SafeHarborCode { get; set; }
        public string SelfInsured9 { get; set; }
        public string Month10CoverageCode { get; set; }
        public string Month10Cost { get; set; }
        public string Month10SafeHarborCode { get; set; }
        public string SelfInsured10 { get; set; }
        public string Month11CoverageCode { get; set; }
        public string Month11Cost { get; set; }
        public string Month11SafeHarborCode { get; set; }
        public string SelfInsured11 { get; set; }
        public string Month12CoverageCode { get; set; }
        public string Month12Cost { get; set; }
        public string Month12SafeHarborCode { get; set; }
        public string SelfInsured12 { get; set; }

        public List<EmployeeACACoverageDependents> Dependents { get; set; }

        #endregion Properties

        #region Methods

        public static EmployeeACACoverage CreateEntity(bool setDefaults = false)
        {
            return CreateEntity<EmployeeACACoverage>(setDefaults);
        }

        /// <summary>
        /// The company's records of the year, of one employee or of all (""), each with its
        /// dependents.
        /// </summary>
        public static List<EmployeeACACoverage> GetList(string co, string id, int year)
        {
            var parameters = new Hashtable { { "co", co }, { "id", id ?? "" }, { "year", year.ToString() } };
            var list = GetList<EmployeeACACoverage>("Co = @co COLLATE NOCASE AND (@id = '' OR Id = @id) AND Year = @year", parameters, "Id");
            list.ForEach(c => c.Dependents = EmployeeACACoverageDependents.GetList(c.CoverageGuid));
            return list;
        }

        #endregion Methods
    }
}
