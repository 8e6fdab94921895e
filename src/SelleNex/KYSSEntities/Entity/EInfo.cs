using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using SelleNex.KYSSSQL;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee of a company, by company code and employee id. The NotMapped members carry a
    /// new hire's or a change's taxes, direct deposits, emergency contacts, disability and
    /// veteran status while a file is imported.
    /// </summary>
    public class EInfo : RPEntityBase
    {
        public enum DBFieldName
        {
            Co,
            EmpNo,
            SocSecNo,
            GUID,
            Photo,
            Suffix,
            LNAME,
            FNAME
        }

        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Ssn { get; set; }
        public string HireDate { get; set; }
        public string Guidfield { get; set; }
        [NotMapped]
        public string EmployeePSDCode { get; set; }
        [NotMapped]
        public string EmployerPSDCode { get; set; }
        [NotMapped]
        public string FederalFilingStatus { get; set; }
        [NotMapped]
        public string FederalTaxCode { get; set; }
        [NotMapped]
        public string SITWFilingStatus { get; set; }
        [NotMapped]
        public string SITWTaxCode { get; set; }
        [NotMapped]
        public string UnemploymentState { get; set; }
        [NotMapped]
        public decimal FederalAdditionalAmount { get; set; }
        [NotMapped]
        public decimal FederalAdditionalPercentage { get; set; }
        [NotMapped]
        public decimal FederalExemptions { get; set; }
        [NotMapped]
        public decimal FederalExemptions2 { get; set; }
        [NotMapped]
        public decimal FederalOtherDeductionsAmount { get; set; }
        [NotMapped]
        public decimal FederalOtherIncomeAmount { get; set; }
        [NotMapped]
        public decimal SITWAdditionalAmount { get; set; }
        [NotMapped]
        public decimal SITWAdditionalPercentage { get; set; }
        [NotMapped]
        public decimal SITWExemptions { get; set; }
        [NotMapped]
        public decimal SITWExemptions2 { get; set; }
        [NotMapped]
        public decimal SITWExemptions3 { get; set; }
        [NotMapped]
        public decimal SITWOtherDeductionsAmount { get; set; }
        [NotMapped]
        public decimal SITWOtherIncomeAmount { get; set; }
        [NotMapped]
        public decimal SITWTaxCredits { get; set; }
        [NotMapped]
        public bool FederalOverrideTaxCalc { get; set; }
        [NotMapped]
        public bool SITWOverrideTaxCalc { get; set; }
        public EDisability DisabilityStatus { get; set; }
        public EDirDep PrimaryDirectDeposit { get; set; }
        public EDirDep SecondaryDirectDeposit { get; set; }
        public EEmerg PrimaryEmergencyContact { get; set; }
        public EEmerg SecondaryEmergencyContact { get; set; }
        public EVeteranStatus VeteranStatus { get; set; }
        public ETax LocalTax1 { get; set; }
        public ETax LocalTax2 { get; set; }
        public string EmpStatus { get; set; }
        public string Seasonal { get; set; }
        public string Rate { get; set; }
        public string LastChange { get; set; }
        public string LastChangeUser { get; set; }
        public string MiddleName { get; set; }
        public string BirthDate { get; set; }
        public string MaritalStatus { get; set; }

        /// <summary>
        /// W2, or 1099… for a contractor.
        /// </summary>
        public string TaxForm { get; set; }
        public string RehireDate { get; set; }
        public string TermDate { get; set; }
        public string Ee401kEligibleDate { get; set; }
        public string HealthInsuranceEligibleDate { get; set; }
        public string PositionCode { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// The date the employee's length of service counts from.
        /// </summary>
        public DateTime LOSDate { get; set; }
        public string EmpType { get; set; }
        public string UnionCode { get; set; }
        public string Owner { get; set; }
        public string OwnerRelated { get; set; }
        public string OwnerPercent { get; set; }

        /// <summary>
        /// How full time is measured for the employee (Hours, EmpType); empty takes the company's.
        /// </summary>
        public string ACAFTECalcType { get; set; }

        /// <summary>
        /// The yearly salary; empty for an hourly employee, paid Rate an hour.
        /// </summary>
        public string Salary { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }

        /// <summary>
        /// Where the employee's mail goes when it is not his home address (Address1…).
        /// </summary>
        public string Mailing_Address1 { get; set; }
        public string Mailing_Address2 { get; set; }
        public string Mailing_City { get; set; }
        public string Mailing_State { get; set; }
        public string Mailing_Zip { get; set; }
        public string ForeignAddress1 { get; set; }
        public string ForeignAddress2 { get; set; }
        public string ForeignCity { get; set; }
        public string ForeignProvince { get; set; }
        public string ForeignPostalCode { get; set; }
        public string Country { get; set; }

        /// <summary>
        /// The employee's mail sort keys, printed on his pressure-sealed forms.
        /// </summary>
        public string SortField1 { get; set; }
        public string SortField2 { get; set; }
        public string SortField3 { get; set; }
        public string SortField4 { get; set; }
        public string SortField5 { get; set; }

        #endregion Properties

        #region Methods

        public static EInfo CreateEntity(bool isNew = true)
        {
            return new EInfo();
        }

        public static EInfo GetByPrimaryKey(string co, string id)
        {
            return GetList<EInfo>("Co = @co COLLATE NOCASE AND Id = @id", new Hashtable { { "co", co }, { "id", id } }).FirstOrDefault() ?? new EInfo();
        }

        public static EInfo DataBind(DataRow row)
        {
            return DataBind<EInfo>(row);
        }

        public static EInfo GetEmployee(string co, string id)
        {
            return GetByPrimaryKey(co, id);
        }

        public static List<EInfo> GetEmployees(string co)
        {
            return GetList<EInfo>("Co = @co COLLATE NOCASE", new Hashtable { { "co", co } }, "Id");
        }

        /// <summary>
        /// The employees whose fields (the keys) hold the values, or with useLike match them as
        /// LIKE patterns.
        /// </summary>
        public static List<EInfo> FindEmployee(Hashtable values, bool useLike)
        {
            return useLike ? GetListByPatterns<EInfo>(values) : GetListByValues<EInfo>(values);
        }

        /// <summary>
        /// How many of the company's employees the SQL filter selects.
        /// </summary>
        public static int GetEmployeeCountBySQLFilter(string co, string sqlFilter)
        {
            var table = CommonDataProvider.Instance.GetDataTable("SELECT count(*) FROM EInfo WHERE Co = @co AND (" + sqlFilter + ")", new Hashtable { { "co", co } }, false, CommonDataProvider.DefaultConnectionName);
            return Convert.ToInt32(table.Rows[0][0]);
        }

        /// <summary>
        /// The next free numeric employee id of the company, right-aligned in six characters.
        /// </summary>
        public static string GetNewEmployeeID(string co)
        {
            var table = CommonDataProvider.Instance.GetDataTable("SELECT IFNULL(MAX(CAST(TRIM(Id) AS INTEGER)), 0) + 1 FROM EInfo WHERE Co = @co", new Hashtable { { "co", co } }, false, CommonDataProvider.DefaultConnectionName);
            return Convert.ToString(table.Rows[0][0]).PadLeft(6, ' ');
        }

        public static string GetEntityName()
        {
            return nameof(EInfo);
        }

        /// <summary>
        /// The employee's age in whole years on the date.
        /// </summary>
        public int GetAge(DateTime date)
        {
            var birth = BirthDate.ToDate();
            var age = date.Year - birth.Year;
            return birth.AddYears(age) > date ? age - 1 : age;
        }

        /// <summary>
        /// The yearly pay that ACA affordability is measured against: the salary, else the hourly
        /// rate for 2080 hours.
        /// </summary>
        public double GetACAAnnualSalary(DateTime date)
        {
            return Salary.ToDouble() > 0 ? Salary.ToDouble() : Rate.ToDouble() * 2080;
        }

        #endregion Methods
    }
}
