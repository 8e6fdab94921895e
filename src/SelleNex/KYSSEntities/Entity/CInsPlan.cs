using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An insurance plan of a company for a period.
    /// </summary>
    public class CInsPlan : RPEntityBase
    {
        public enum DBFieldName
        {
            CompanyCoveragePeriodMonthDay
        }

        #region Properties

        public string Co { get; set; }
        public string Icode { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Allow125 { get; set; }
        public string InsPlanID { get; set; }
        public string InsType { get; set; }
        public string MinCostPlan { get; set; }
        public string ContributionReducesPremium { get; set; }
        public string AffordabilityCalcMethod { get; set; }
        public string CoverageStartCode { get; set; }
        public string CoverageEndCode { get; set; }
        public string SelfCovered { get; set; }
        public string SpousePremiumDesc { get; set; }
        public string ChildPremiumDesc { get; set; }
        public string FamilyPremiumDesc { get; set; }
        public string OfferCode { get; set; }
        public string OfferQualifying { get; set; }
        public string OfferPercent { get; set; }
        public string OfferTransition { get; set; }
        public string OfferQOTransition { get; set; }
        public string MeetsMinimumEssentialCoverage { get; set; }
        public string MeetsMinimumValue { get; set; }

        /// <summary>
        /// For a self-insured plan (SelfCovered): who provides the coverage, A or B for a plan
        /// run by an agent (AgentName…) whom the 1095 names as provider.
        /// </summary>
        public string SelfCoverageOption { get; set; }
        public string AgentName { get; set; }
        public string AgentAddress1 { get; set; }
        public string AgentAddress2 { get; set; }
        public string AgentCity { get; set; }
        public string AgentState { get; set; }
        public string AgentZip { get; set; }
        public string ContactPhone { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The company's plans in force on the date, or all its plans when the date is "".
        /// </summary>
        public static List<CInsPlan> GetInsurancePlans(string co, string date = "")
        {
            var plans = GetList<CInsPlan>("Co = @co COLLATE NOCASE", new Hashtable { { "co", co } });
            if (string.IsNullOrEmpty(date))
            {
                return plans;
            }
            var day = date.ToDate();
            return plans.Where(p => p.StartDate.ToDate() <= day && (string.IsNullOrEmpty(p.EndDate) || p.EndDate.ToDate() >= day)).ToList();
        }

        /// <summary>
        /// What the employee pays a month for employee-only coverage at his age on the date: the
        /// premium of his age band, less the employer's contribution when it reduces the premium.
        /// </summary>
        public double CalculateMonthlyEmployeeLevelCost(EInfo employee, DateTime date)
        {
            var age = employee.GetAge(date);
            var rate = CInsPlanRate.GetList(Co, InsPlanID).Where(r => r.MinAge.ToInt() <= age).OrderByDescending(r => r.MinAge.ToInt()).FirstOrDefault();
            var contribution = CInsPlanContribution.GetList(Co, InsPlanID).Where(c => c.MinAge.ToInt() <= age).OrderByDescending(c => c.MinAge.ToInt()).FirstOrDefault();
            var premium = rate == null ? 0 : rate.Employee.ToDouble();
            return ContributionReducesPremium.ToBool() && contribution != null ? premium - contribution.Employee.ToDouble() : premium;
        }

        public static string GetEntityName()
        {
            return nameof(CInsPlan);
        }

        #endregion Methods
    }
}
