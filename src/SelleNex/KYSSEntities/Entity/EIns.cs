using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An insurance plan of an employee for a period.
    /// </summary>
    public class EIns : RPEntityBase
    {
        public enum DBFieldName
        {
            Deduct,
            HRLDDeductDate,
            HRLDLastDate,
            InsCOC,
            LastDate,
            LastPlanType,
            OvDepPlan,
            S125,
            StartDate
        }

        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string Icode { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string EinsID { get; set; }
        public string Arrear { get; set; }
        public string BankAccount3rdParty { get; set; }
        public string BankAccount3rdPartyER { get; set; }
        public string BankTransit3rdParty { get; set; }
        public string BankTransit3rdPartyER { get; set; }
        public string CalculatedAnnualPremium { get; set; }
        public string CalculatedContribution { get; set; }
        public string CalculatedCoverage { get; set; }
        public string CalculatedDeduction { get; set; }
        public string CalculatedDeductionDate { get; set; }
        public string CobraAdminFee { get; set; }
        public string LastDate { get; set; }
        public string LastPlanType { get; set; }
        public string OvCoverageAmount { get; set; }
        public string OvDedFreqCalc { get; set; }
        public string OvDepPlan { get; set; }
        public string OvERContribution { get; set; }
        public string OvERContributionMax { get; set; }
        public string OvPremiumAmount { get; set; }
        public string IsCobra { get; set; }
        public string OvPremium { get; set; }
        public string Physician { get; set; }
        public string PrenoteDate { get; set; }
        public string Priority { get; set; }
        public string S125 { get; set; }
        public List<EDed> Deductions { get; set; }

        #endregion Properties

        #region Methods

        public static EIns CreateEntity(bool isNew = true)
        {
            return new EIns();
        }

        public static List<EIns> GetList(string co, string id)
        {
            return GetList<EIns>("Co = @co AND Id = @id", new Hashtable { { "co", co }, { "id", id } });
        }

        /// <summary>
        /// The employee's Icode records that start on the date (its date part).
        /// </summary>
        public static List<EIns> GetList(string co, string id, string code, DateTime startDate)
        {
            return GetList(co, id).Where(e => e.Icode.EqualsIgnoreCase(code) && e.StartDate.ToShortDate() == startDate.Date).ToList();
        }

        /// <summary>
        /// The company's enrolments, of one employee or of all (""), that have not ended before the
        /// date (all of them for DateTime.MinValue).
        /// </summary>
        public static List<EIns> GetInsurances(string co, string id, DateTime date)
        {
            var parameters = new Hashtable { { "co", co }, { "id", id ?? "" }, { "date", date.Date }, { "all", date == DateTime.MinValue ? 1 : 0 } };
            return GetList<EIns>("Co = @co COLLATE NOCASE AND (@id = '' OR Id = @id) AND (@all = 1 OR IFNULL(EndDate, '') = '' OR date(EndDate) >= date(@date))", parameters);
        }

        /// <summary>
        /// Moves a start within the month beginning monthStart as the plan's coverage start code
        /// says: FirstOfMonth to that first day, FirstOfNextMonth (unless it is the first) to the
        /// next month's first day. The row is changed in memory only.
        /// </summary>
        public void AdjustEmployeeInsuranceStartDate(DateTime monthStart, EInfo employee, string coverageStartCode)
        {
            var start = StartDate.ToDate();
            if (start < monthStart || start >= DateUtility.FirstOfNextMonth(monthStart) || start == monthStart)
            {
                return;
            }
            if (coverageStartCode.EqualsIgnoreCase("FirstOfMonth"))
            {
                StartDate = monthStart.ToShortDateString();
            }
            else if (coverageStartCode.EqualsIgnoreCase("FirstOfNextMonth"))
            {
                StartDate = DateUtility.FirstOfNextMonth(monthStart).ToShortDateString();
            }
        }

        /// <summary>
        /// Ends the coverage at the employee's termination when that comes first, or, with the
        /// plan's coverage end code EndOfMonth, at the end of the termination's month. The row is
        /// changed in memory only.
        /// </summary>
        public void AdjustEmployeeInsuranceEndDate(EInfo employee, string coverageEndCode)
        {
            if (string.IsNullOrEmpty(employee.TermDate))
            {
                return;
            }
            var end = employee.TermDate.ToDate();
            if (coverageEndCode.EqualsIgnoreCase("EndOfMonth"))
            {
                end = DateUtility.LastDayOfMonth(end);
            }
            if (string.IsNullOrEmpty(EndDate) || end < EndDate.ToDate())
            {
                EndDate = end.ToShortDateString();
            }
        }

        public static string GetEntityName()
        {
            return nameof(EIns);
        }

        #endregion Methods
    }
}
