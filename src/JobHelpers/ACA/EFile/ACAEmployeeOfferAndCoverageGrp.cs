/*
 * Turns one employee's twelve months of coverage codes, safe harbor codes and costs into the
 * offer-and-coverage group written to XML. The constructor first tries annual values: one offer
 * code, one safe harbor code and one ICHRA zip code when every month agrees. It falls back to
 * monthly child groups when any code or cost differs or an annual code is blank. Private flags and
 * the annual offer code then decide, through the ShouldSerialize methods that XmlSerializer calls,
 * whether the annual elements or the monthly groups are written, and the amount element is filled
 * last by a path that depends on the coverage year.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Xml.Serialization;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
    [Serializable]
    public class ACAEmployeeOfferAndCoverageGrp
    {
        private bool _serializeMonthsCost;
        private bool _serializeMonthsCode=true;
        private bool _serializeMonthsSH=true;

        public ACAEmployeeOfferAndCoverageGrp() { }
        /// <summary>
        /// The steps run in order and each reads what earlier ones set: the safe harbor step needs
        /// the annual offer code from the first step, and the cost step can clear both annual codes
        /// before the fallback check.
        /// </summary>
        public ACAEmployeeOfferAndCoverageGrp(EmployeeACACoverage coverage)
        {
            string annualCostOfMonthlyPremiumAmount = "";
            //Check Code

            //If cost are not the same month by month, serialize in monthly fashion
            //3/1/2022 MN-1437 - Some customers not sending 1b, 1c,1d,1e. hoping they fix manage adjust  
            if (
                    coverage.Month1CoverageCode == coverage.Month2CoverageCode &&
                    coverage.Month1CoverageCode == coverage.Month3CoverageCode &&
                    coverage.Month1CoverageCode == coverage.Month4CoverageCode &&
                    coverage.Month1CoverageCode == coverage.Month5CoverageCode &&
                    coverage.Month1CoverageCode == coverage.Month6CoverageCode &&
                    coverage.Month1CoverageCode == coverage.Month7CoverageCode &&
                    coverage.Month1CoverageCode == coverage.Month8CoverageCode &&
                    coverage.Month1CoverageCode == coverage.Month9CoverageCode &&
                    coverage.Month1CoverageCode == coverage.Month10CoverageCode &&
                    coverage.Month1CoverageCode == coverage.Month11CoverageCode &&
                    coverage.Month1CoverageCode == coverage.Month12CoverageCode)
            {
                    // All twelve codes match, so one annual code replaces the monthly offer group;
                    // for example twelve months of 1E give AnnualOfferOfCoverageCd 1E.
                    SerializeMonthsCode = false;
                    AnnualOfferOfCoverageCd = coverage.Month1CoverageCode;
                AnnualICHRAZipCd = coverage.GetOfferZipCode(1);
            }
            

            //Check Safe Harbor Code
            if (!string.IsNullOrEmpty(AnnualOfferOfCoverageCd) &&
                    coverage.Month1SafeHarborCode == coverage.Month2SafeHarborCode &&
                    coverage.Month1SafeHarborCode == coverage.Month3SafeHarborCode &&
                    coverage.Month1SafeHarborCode == coverage.Month4SafeHarborCode &&
                    coverage.Month1SafeHarborCode == coverage.Month5SafeHarborCode &&
                    coverage.Month1SafeHarborCode == coverage.Month6SafeHarborCode &&
                    coverage.Month1SafeHarborCode == coverage.Month7SafeHarborCode &&
                    coverage.Month1SafeHarborCode == coverage.Month8SafeHarborCode &&
                    coverage.Month1SafeHarborCode == coverage.Month9SafeHarborCode &&
                    coverage.Month1SafeHarborCode == coverage.Month10SafeHarborCode &&
                    coverage.Month1SafeHarborCode == coverage.Month11SafeHarborCode &&
                    coverage.Month1SafeHarborCode == coverage.Month12SafeHarborCode)
            {
                // An offer code made only of spaces passes the outer check but not this one, so
                // the monthly safe harbor flag stays on in that case.
                if (!string.IsNullOrWhiteSpace(AnnualOfferOfCoverageCd))
                {
                    SerializeMonthsSH = false;
                }
                // January's safe harbor code is kept even when it is empty; an empty value makes
                // the fallback step below switch everything to monthly.
                AnnualSafeHarborCd = coverage.Month1SafeHarborCode;
            }
            
            //Check Cost
            if (
                coverage.Month1Cost != coverage.Month2Cost ||
                coverage.Month1Cost != coverage.Month3Cost ||
                coverage.Month1Cost != coverage.Month4Cost ||
                coverage.Month1Cost != coverage.Month5Cost ||
                coverage.Month1Cost != coverage.Month6Cost ||
                coverage.Month1Cost != coverage.Month7Cost ||
                coverage.Month1Cost != coverage.Month8Cost ||
                coverage.Month1Cost != coverage.Month9Cost ||
                coverage.Month1Cost != coverage.Month10Cost ||
                coverage.Month1Cost != coverage.Month11Cost ||
                coverage.Month1Cost != coverage.Month12Cost)
            {
                // Any month whose cost differs from January's forces monthly output, even when all
                // codes matched.
                SerializeMonthsCost = true;

                //3/1/2022 MN-1437 - Some customers not sending 1b, 1c,1d,1e. hoping they fix manage adjust  
                AnnualOfferOfCoverageCd = string.Empty;
                AnnualSafeHarborCd = string.Empty;
            }
            
            // Monthly output is used when there is no annual safe harbor code, no annual offer
            // code, or costs vary; for example codes all 1E but a safe harbor code differing in
            // one month leave AnnualSafeHarborCd unset and land here.
            if (string.IsNullOrWhiteSpace(AnnualSafeHarborCd) || string.IsNullOrWhiteSpace(AnnualOfferOfCoverageCd) || SerializeMonthsCost)
            {
                SerializeMonthsCode = true;
                SerializeMonthsSH = true;
                // Clearing the annual values keeps the annual ShouldSerialize checks false, so
                // annual and monthly elements are not both written.
                AnnualSafeHarborCd = string.Empty;
                AnnualOfferOfCoverageCd = string.Empty;
                AnnualICHRAZipCd = string.Empty;

                MonthlySafeHarborGrp = new ACAMonthlySafeHarborGrp(coverage);
                MonthlyOfferCoverageGrp = new ACAMonthlyOfferOfCoverageCd(coverage);

                // Coverage years from 2020 on get a monthly ICHRA zip group; earlier years leave
                // it null, which its ShouldSerialize check treats as absent.
                if (coverage.Year.ToInt() > 2019)
                {
                    MonthlyICHRAZipCdGrp = new ACAMonthlyICHRAZipCdGrp(coverage);
                }
                else
                {
                    MonthlyICHRAZipCdGrp = null;
                }
            }


            
            if (coverage.Year.ToInt() < 2017 && !string.IsNullOrEmpty(AnnualOfferOfCoverageCd))
            {
                MonthlyShareOfLowestCostMonthlyPremGrp = new ACAMonthlyShareOfLowestCostMonthlyPremGrp(AnnualOfferOfCoverageCd, coverage, ref annualCostOfMonthlyPremiumAmount);
                AnnlShrLowestCostMthlyPremAmt = annualCostOfMonthlyPremiumAmount.ToDoubleString(2);
            }
            else
            {
                // An empty annual code here means monthly output, so the monthly contribution
                // group is built and passes the amount back through the ref argument.
                if (string.IsNullOrEmpty(AnnualOfferOfCoverageCd))
                {
                    MonthlyEmployeeRequiredContriGrp = new ACAMonthlyEmployeeRequiredContriGrp(AnnualOfferOfCoverageCd, coverage, ref annualCostOfMonthlyPremiumAmount);
                }
                else
                {
                    // A non-empty annual code at this point means the cost step found all twelve
                    // costs equal, so January's cost stands for the year.
                    annualCostOfMonthlyPremiumAmount = coverage.Month1Cost;
                }
                // Formats with two decimals, so a cost of 125.5 becomes 125.50; the element is
                // only written when an annual offer code is set.
                AnnlEmployeeRequiredContriAmt = string.Format("{0:0.00}", annualCostOfMonthlyPremiumAmount.ToDecimal());
            }
        }

        /// <summary>
        /// Starts true; the constructor clears it only when all twelve coverage codes match, and it
        /// gates the monthly offer, contribution, share and ICHRA zip groups.
        /// </summary>
        private bool SerializeMonthsCode
        {
            set { _serializeMonthsCode = value; }
            get { return _serializeMonthsCode; }
        }
        /// <summary>
        /// Starts true and is cleared only when the safe harbor codes collapse to one annual value;
        /// it gates only the monthly safe harbor group.
        /// </summary>
        private bool SerializeMonthsSH
        {
            set { _serializeMonthsSH = value; }
            get { return _serializeMonthsSH; }
        }
        /// <summary>
        /// Starts false and is set when any month's cost differs from January's; it forces the
        /// monthly fallback in the constructor.
        /// </summary>
        private bool SerializeMonthsCost
        {
            set { _serializeMonthsCost = value; }
            get { return _serializeMonthsCost; }
        }
        /// <value>
        /// The annual offer of coverage cd.
        /// </value>
        public string AnnualOfferOfCoverageCd { set; get; }
        public ACAMonthlyOfferOfCoverageCd MonthlyOfferCoverageGrp { get; set; }

        public string AnnlShrLowestCostMthlyPremAmt { get; set; }
        public string AnnlEmployeeRequiredContriAmt { get; set; }
        public ACAMonthlyShareOfLowestCostMonthlyPremGrp MonthlyShareOfLowestCostMonthlyPremGrp { get; set; }
        public ACAMonthlyEmployeeRequiredContriGrp MonthlyEmployeeRequiredContriGrp { get; set; }

        /// <value>
        /// The annual safe harbor cd.
        /// </value>
        public string AnnualSafeHarborCd { set; get; }
        public ACAMonthlySafeHarborGrp MonthlySafeHarborGrp { get; set; }


        public string AnnualICHRAZipCd { set; get; }
        public ACAMonthlyICHRAZipCdGrp MonthlyICHRAZipCdGrp { get; set; }

        #region XML Helpers
        //Master XML Serialization
        public bool ShouldSerializeAnnlEmployeeRequiredContriAmt()
        {
            // The annual offer code acts as the switch: when it is set, the annual elements are
            // written and the monthly group checks below return false.
            return !string.IsNullOrEmpty(AnnualOfferOfCoverageCd);
        }
        public bool ShouldSerializeAnnualOfferOfCoverageCd()
        {
            return !string.IsNullOrEmpty(AnnualOfferOfCoverageCd);
        }
        public bool ShouldSerializeAnnlShrLowestCostMthlyPremAmt()
        {
            // Also needs an amount, which the constructor fills only for years before 2017.
            return !string.IsNullOrEmpty(AnnualOfferOfCoverageCd) && !string.IsNullOrEmpty(AnnlShrLowestCostMthlyPremAmt);
        }
        public bool ShouldSerializeAnnualSafeHarborCd()
        {
            return !string.IsNullOrEmpty(AnnualOfferOfCoverageCd) && !string.IsNullOrEmpty(AnnualSafeHarborCd);
        }

        //Monthly XML Serialization
        public bool ShouldSerializeMonthlyOfferCoverageGrp()
        {
            // Each monthly group needs an empty annual offer code plus its own flag.
            return string.IsNullOrEmpty(AnnualOfferOfCoverageCd) && SerializeMonthsCode;
        }
        public bool ShouldSerializeMonthlyEmployeeRequiredContriGrp()
        {
            return string.IsNullOrEmpty(AnnualOfferOfCoverageCd) && SerializeMonthsCode;
        }
        public bool ShouldSerializeMonthlyShareOfLowestCostMonthlyPremGrp()
        {
            return string.IsNullOrEmpty(AnnualOfferOfCoverageCd) &&SerializeMonthsCode;
        }
        public bool ShouldSerializeMonthlySafeHarborGrp()
        {
            return string.IsNullOrEmpty(AnnualOfferOfCoverageCd) && SerializeMonthsSH;
        }

        //2020
        public bool ShouldSerializeAnnualICHRAZipCd()
        {
            // The ICHRA zip code follows its own value rather than the offer code; it is cleared
            // together with the offer code in the monthly fallback.
            return !string.IsNullOrEmpty(AnnualICHRAZipCd);
        }
        public bool ShouldSerializeMonthlyICHRAZipCdGrp()
        {
            // The null check keeps the group out for years before 2020, where the constructor
            // leaves it null.
            return string.IsNullOrEmpty(AnnualICHRAZipCd) && SerializeMonthsCode && MonthlyICHRAZipCdGrp!=null;
        }
        #endregion
    }
}
