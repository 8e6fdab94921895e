using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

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
        private static readonly string[] IchraCodes = { "1L", "1M", "1N", "1O", "1P", "1Q", "1R", "1S" };

        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string Year { get; set; }
        public string CoverageGuid { get; set; }
        public string IsCorrection { get; set; }

        /// <summary>
        /// The record's e-file numbering: the submission (batch) it was sent in and its record
        /// number there, for the IRS and for the state.
        /// </summary>
        public string SubmissionID { get; set; }
        public string RecordID { get; set; }
        public string StateSubmissionID { get; set; }
        public string StateRecordID { get; set; }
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

        /// <summary>
        /// The employee of the record, which GetCoverageData loads; the employee's fields below
        /// are read from it.
        /// </summary>
        public EInfo Employee { get; set; }

        public string FirstName => Employee?.FirstName;
        public string MiddleName => Employee?.MiddleName;
        public string LastName => Employee?.LastName;
        public string SSN => Employee?.Ssn;
        public string BirthDate => Employee?.BirthDate;
        public string EmployeeGuid => Employee?.Guidfield;
        public string Address1 => Employee?.Address1;
        public string Address2 => Employee?.Address2;
        public string City => Employee?.City;
        public string State => Employee?.State;
        public string Zip => Employee?.Zip;
        public string Mailing_Address1 => Employee?.Mailing_Address1;
        public string Mailing_Address2 => Employee?.Mailing_Address2;
        public string Mailing_City => Employee?.Mailing_City;
        public string Mailing_State => Employee?.Mailing_State;
        public string Mailing_Zip => Employee?.Mailing_Zip;
        public string SortField1 => Employee?.SortField1;
        public string SortField2 => Employee?.SortField2;
        public string SortField3 => Employee?.SortField3;
        public string SortField4 => Employee?.SortField4;
        public string SortField5 => Employee?.SortField5;

        public bool IsFormCorrection => IsCorrection.ToBool();

        /// <summary>
        /// One offer code (MonthNCoverageCode) in all twelve months.
        /// </summary>
        public bool SameCoverageAllYear => SameAllYear("Month{0}CoverageCode");

        public bool SameCostAllYear => SameAllYear("Month{0}Cost");

        public bool SameSafeHarborCodeAllYear => SameAllYear("Month{0}SafeHarborCode");

        #endregion Properties

        #region Methods

        private bool SameAllYear(string column)
        {
            return Enumerable.Range(2, 11).All(m => GetProperty(string.Format(column, m)) == GetProperty(string.Format(column, 1)));
        }

        /// <summary>
        /// The ZIP code that an individual coverage HRA offer (codes 1L to 1S) of the month is
        /// measured by: the employee's (mailing, else home) ZIP; "" for other offers.
        /// </summary>
        public string GetOfferZipCode(int month)
        {
            return IchraCodes.Contains(GetProperty($"Month{month}CoverageCode") ?? "")
                ? (string.IsNullOrWhiteSpace(Mailing_Zip) ? Zip : Mailing_Zip)
                : "";
        }

        /// <summary>
        /// The employee's age is reported only when an individual coverage HRA was offered in
        /// some month.
        /// </summary>
        public bool ShouldPopulateAge()
        {
            return Enumerable.Range(1, 12).Any(m => IchraCodes.Contains(GetProperty($"Month{m}CoverageCode") ?? ""));
        }

        /// <summary>
        /// The company's original (or correction) records of the year, of one employee or of all
        /// (""), each with its employee, by the employee's last and first name.
        /// </summary>
        public static List<EmployeeACACoverage> GetCoverageData(string co, string id, int year, CompanyTaxFormSettings settings, bool isCorrection)
        {
            var list = GetList(co, id, year).Where(c => c.IsCorrection.ToBool() == isCorrection).ToList();
            list.ForEach(c => c.Employee = EInfo.GetByPrimaryKey(c.Co, c.Id));
            return list.OrderBy(c => c.LastName).ThenBy(c => c.FirstName).ToList();
        }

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
