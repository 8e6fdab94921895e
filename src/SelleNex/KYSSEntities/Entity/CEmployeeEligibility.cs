using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSSQL;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An eligibility rule of a company: which employees become eligible for an EligibilityType
    /// (401K, HealthInsurance, Position, Accrual, Benefits) once they have ServiceDays days of
    /// service, when it is evaluated, and how the eligibility starts and ends.
    /// </summary>
    public class CEmployeeEligibility : RPEntityBase
    {
        private List<CAccr> _relatedAccruals;

        #region Properties

        public string Co { get; set; }
        public string Name { get; set; }
        public string EligibilityType { get; set; }
        public string ServiceDays { get; set; }
        public string EvaluateBeforeCheckCalc { get; set; }
        public string EvaluateAfterCheckCalc { get; set; }

        /// <summary>
        /// The CFreq code of how often the rule is evaluated during payroll; empty for every time.
        /// </summary>
        public string EvaluationFrequency { get; set; }
        public string LastCheck { get; set; }

        /// <summary>
        /// CheckDate: eligible on the check date; HireDate: from the service date; FirstOfMonth:
        /// from the first of the month after the service is met; else when the service is met.
        /// </summary>
        public string StartDateOption { get; set; }

        /// <summary>
        /// CheckDate: ends on the check date; else (CheckDate-1) the day before it.
        /// </summary>
        public string EndDateOption { get; set; }
        public string CanRemoveEligibilityStatus { get; set; }
        public string GuidField { get; set; }

        /// <summary>
        /// The accruals that this rule starts; loaded when first read.
        /// </summary>
        public List<CAccr> RelatedAccruals
        {
            get => _relatedAccruals ?? (_relatedAccruals = CAccr.GetAccrualsByEligibilityRules(Co, Name));
            set => _relatedAccruals = value;
        }

        public List<CBenefitPackage> RelatedBenefitPackages { get; set; }
        public List<CPosition> RelatedPositions { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The company's rules of the type ("" for all types).
        /// </summary>
        public static List<CEmployeeEligibility> GetList(string co, string eligibilityType)
        {
            return GetList<CEmployeeEligibility>("Co = @co COLLATE NOCASE AND (@type = '' OR EligibilityType = @type COLLATE NOCASE)",
                new Hashtable { { "co", co }, { "type", eligibilityType ?? "" } });
        }

        /// <summary>
        /// The company's employees (or the one given) that the rule may still change: for 401K and
        /// HealthInsurance those without the eligible date, for Position those not in its position.
        /// </summary>
        public SQLSelectQuery GetEmployeeQuery(CInfo company, string effectiveDate, string employeeId)
        {
            var query = new SQLSelectQuery("e.rowid AS __rowid, e.*", "EInfo e");
            query.AddCondition("e.Co = @co COLLATE NOCASE", "co", company.Co);
            if (!string.IsNullOrEmpty(employeeId))
            {
                query.AddCondition("e.Id = @id COLLATE NOCASE", "id", employeeId);
            }
            switch (EligibilityType.ToUpper())
            {
                case "401K":
                    query.AddCondition("IFNULL(e.Ee401kEligibleDate, '') = ''");
                    break;
                case "HEALTHINSURANCE":
                    query.AddCondition("IFNULL(e.HealthInsuranceEligibleDate, '') = ''");
                    break;
                case "POSITION":
                    query.Fields += ", @position AS NewPosition";
                    query.AddCondition("IFNULL(e.PositionCode, '') <> @position", "position", RelatedPositions?.FirstOrDefault()?.PositionCode ?? "");
                    break;
            }
            return query;
        }

        /// <summary>
        /// The employees of the query that are eligible on the date: employed then, with the
        /// rule's days of service. Each row has the EInfo columns, HasAccrual_&lt;bcode&gt; for the
        /// related accruals and HasBenefitPackage_&lt;package&gt; for the related packages (empty
        /// when the employee has none).
        /// </summary>
        public DataTable GetDataTable(CInfo company, string effectiveDate, string employeeId, bool precalc)
        {
            var date = effectiveDate.ToDate();
            var query = GetEmployeeQuery(company, effectiveDate, employeeId);
            var table = CommonDataProvider.Instance.GetDataTable(query.ToString(), query.Parameters, false, CommonDataProvider.DefaultConnectionName);
            var accruals = EligibilityType.EqualsIgnoreCase("Accrual") ? RelatedAccruals : new List<CAccr>();
            var packages = EligibilityType.EqualsIgnoreCase("Benefits") ? RelatedBenefitPackages ?? new List<CBenefitPackage>() : new List<CBenefitPackage>();
            accruals.ForEach(a => table.Columns.Add("HasAccrual_" + a.Bcode.Replace(" ", "_"), typeof(object)));
            packages.ForEach(p => table.Columns.Add("HasBenefitPackage_" + p.PackageName.Replace(" ", "_"), typeof(object)));
            foreach (var row in table.Rows.Cast<DataRow>().ToList())
            {
                var employee = EInfo.DataBind(row);
                var termDate = employee.TermDate.ToDate();
                if (employee.LOSDate == DateTime.MinValue || employee.LOSDate.AddDays(ServiceDays.ToInt()) > date || termDate > DateTime.MinValue && termDate <= date)
                {
                    table.Rows.Remove(row);
                    continue;
                }
                foreach (var accrual in accruals)
                {
                    row["HasAccrual_" + accrual.Bcode.Replace(" ", "_")] = EAccr.GetList(employee.Co, employee.Id, accrual.Bcode, date, precalc).Count > 0 ? "1" : "";
                }
                var statuses = packages.Count > 0 ? EBenefitPackageStatus.GetAllBenefitPackageStatuses(employee.Co, employee.Id) : null;
                foreach (var package in packages)
                {
                    row["HasBenefitPackage_" + package.PackageName.Replace(" ", "_")] = statuses.Any(s => s.BenefitPackage == package.PackageName) ? "True" : "";
                }
            }
            return table;
        }

        /// <summary>
        /// When the employee's eligibility starts, by StartDateOption.
        /// </summary>
        public DateTime GetEligibilityDate(DateTime checkDate, EInfo employee)
        {
            var serviceMet = employee.LOSDate.AddDays(ServiceDays.ToInt());
            switch ((StartDateOption ?? "").ToUpper())
            {
                case "CHECKDATE":
                    return checkDate;
                case "HIREDATE":
                    return employee.LOSDate;
                case "FIRSTOFMONTH":
                    return new DateTime(serviceMet.Year, serviceMet.Month, 1).AddMonths(serviceMet.Day == 1 ? 0 : 1);
                default:
                    return serviceMet;
            }
        }

        /// <summary>
        /// When the employee's eligibility ends, by EndDateOption.
        /// </summary>
        public DateTime GetEligibilityEndDate(DateTime checkDate, EInfo employee)
        {
            return (EndDateOption ?? "").EqualsIgnoreCase("CheckDate") ? checkDate : checkDate.AddDays(-1);
        }

        #endregion Methods
    }
}
