using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's ACA facts of one month: pay, hours, the coverage offered, taken and its cost,
    /// whether the cheapest coverage was affordable, whether he was full time and whether he is
    /// excluded from reporting. AllowRecalc lets the affordability calculation rewrite it.
    /// </summary>
    public class EmployeeACAAffordability : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string Year { get; set; }
        public string Month { get; set; }
        public string AllowRecalc { get; set; }
        public string PayPeriods { get; set; }
        public string GrossPay { get; set; }
        public string HoursWorked { get; set; }
        public string FITW_Wages { get; set; }
        public string OfferedInsurance { get; set; }
        public string DeclinedCoverage { get; set; }
        public string ThirdPartyInsuranceOffered { get; set; }
        public string ThirdPartyInsuranceSource { get; set; }
        public string ActCoverageCode { get; set; }
        public string ActCoverageCost { get; set; }
        public string ActCoverageLevel { get; set; }
        public string MinCoverageCode { get; set; }
        public string MinCoverageCost { get; set; }
        public string CalcMethod { get; set; }
        public string IsAffordable { get; set; }
        public string AffordabilityNote { get; set; }
        public string IsFTE { get; set; }
        public string FTENote { get; set; }
        public string Exclude { get; set; }
        public string ExcludeCode { get; set; }
        public string ExcludeNote { get; set; }

        #endregion Properties

        #region Methods

        public static EmployeeACAAffordability CreateEntity(bool setDefaults)
        {
            return CreateEntity<EmployeeACAAffordability>(setDefaults);
        }

        public static List<EmployeeACAAffordability> GetCompanyListByMonthAndYear(string co, int month, int year)
        {
            return GetList(co, "", year, month);
        }

        /// <summary>
        /// The company's rows of the year, of one employee or of all (""), of one month or of all
        /// (0).
        /// </summary>
        public static List<EmployeeACAAffordability> GetList(string co, string id, int year, int month)
        {
            var parameters = new Hashtable { { "co", co }, { "id", id ?? "" }, { "year", year.ToString() }, { "month", month.ToString() } };
            return GetList<EmployeeACAAffordability>("Co = @co COLLATE NOCASE AND (@id = '' OR Id = @id) AND Year = @year AND (@month = '0' OR Month = @month)", parameters, "Id, CAST(Month AS INTEGER)");
        }

        #endregion Methods
    }
}
