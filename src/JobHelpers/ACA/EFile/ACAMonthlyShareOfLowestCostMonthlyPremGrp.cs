/*
 * Builds the monthly share-of-lowest-cost premium amounts for one employee and returns an annual
 * amount through a ref argument. When the annual code is 1B, 1C, 1D or 1E and all twelve costs
 * match, only the annual amount is set and the monthly amounts stay null. Otherwise every month's
 * amount and coverage code are copied. The private month codes are not written to XML themselves
 * but decide, through the ShouldSerialize methods, which monthly amounts are.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
    [Serializable]
    public class ACAMonthlyShareOfLowestCostMonthlyPremGrp
    {
        #region Constructor Object
        public ACAMonthlyShareOfLowestCostMonthlyPremGrp() { }
        public ACAMonthlyShareOfLowestCostMonthlyPremGrp(string annualCoverageCode, EmployeeACACoverage coverage, ref string annualCostOfMonthlyPremiumAmount)
        {
            // Resets the caller's value first so a leftover amount cannot suppress the monthly
            // amounts below.
            annualCostOfMonthlyPremiumAmount = "";
            if (!string.IsNullOrEmpty(annualCoverageCode))
            {
                // Only these four codes may collapse to an annual amount; any other code, such as
                // 1A, takes the monthly path.
                if (annualCoverageCode == "1B" || annualCoverageCode == "1C" || annualCoverageCode == "1D" || annualCoverageCode == "1E")
                {
                    // Costs are compared as raw strings, so equal amounts written differently,
                    // such as 100 and 100.00, count as different.
                    if (coverage.Month1Cost == coverage.Month2Cost &&
                        coverage.Month1Cost == coverage.Month3Cost &&
                        coverage.Month1Cost == coverage.Month4Cost &&
                        coverage.Month1Cost == coverage.Month5Cost &&
                        coverage.Month1Cost == coverage.Month6Cost &&
                        coverage.Month1Cost == coverage.Month7Cost &&
                        coverage.Month1Cost == coverage.Month8Cost &&
                        coverage.Month1Cost == coverage.Month9Cost &&
                        coverage.Month1Cost == coverage.Month10Cost &&
                        coverage.Month1Cost == coverage.Month11Cost &&
                        coverage.Month1Cost == coverage.Month12Cost)
                    {
                        annualCostOfMonthlyPremiumAmount = coverage.Month1Cost.ToDoubleString();
                    }
                }
            }

            // Reached when the annual amount is still empty; each missing month cost is written as
            // 0.00 so no month amount is left empty.
            if (string.IsNullOrEmpty(annualCostOfMonthlyPremiumAmount))
            {
                JanuaryAmt = string.IsNullOrEmpty(coverage.Month1Cost) ? "0.00" : coverage.Month1Cost.ToDoubleString();
                FebruaryAmt = string.IsNullOrEmpty(coverage.Month2Cost) ? "0.00" : coverage.Month2Cost.ToDoubleString();
                MarchAmt = string.IsNullOrEmpty(coverage.Month3Cost) ? "0.00" : coverage.Month3Cost.ToDoubleString();
                AprilAmt = string.IsNullOrEmpty(coverage.Month4Cost) ? "0.00" : coverage.Month4Cost.ToDoubleString();
                MayAmt = string.IsNullOrEmpty(coverage.Month5Cost) ? "0.00" : coverage.Month5Cost.ToDoubleString();
                JuneAmt = string.IsNullOrEmpty(coverage.Month6Cost) ? "0.00" : coverage.Month6Cost.ToDoubleString();
                JulyAmt = string.IsNullOrEmpty(coverage.Month7Cost) ? "0.00" : coverage.Month7Cost.ToDoubleString();
                AugustAmt = string.IsNullOrEmpty(coverage.Month8Cost) ? "0.00" : coverage.Month8Cost.ToDoubleString();
                SeptemberAmt = string.IsNullOrEmpty(coverage.Month9Cost) ? "0.00" : coverage.Month9Cost.ToDoubleString();
                OctoberAmt = string.IsNullOrEmpty(coverage.Month10Cost) ? "0.00" : coverage.Month10Cost.ToDoubleString();
                NovemberAmt = string.IsNullOrEmpty(coverage.Month11Cost) ? "0.00" : coverage.Month11Cost.ToDoubleString();
                DecemberAmt = string.IsNullOrEmpty(coverage.Month12Cost) ? "0.00" : coverage.Month12Cost.ToDoubleString();

                // The month codes are kept only to steer the ShouldSerialize checks below.
                JanOfferCd = coverage.Month1CoverageCode;
                FebOfferCd = coverage.Month2CoverageCode;
                MarOfferCd = coverage.Month3CoverageCode;
                AprOfferCd = coverage.Month4CoverageCode;
                MayOfferCd = coverage.Month5CoverageCode;
                JunOfferCd = coverage.Month6CoverageCode;
                JulOfferCd = coverage.Month7CoverageCode;
                AugOfferCd = coverage.Month8CoverageCode;
                SepOfferCd = coverage.Month9CoverageCode;
                OctOfferCd = coverage.Month10CoverageCode;
                NovOfferCd = coverage.Month11CoverageCode;
                DecOfferCd = coverage.Month12CoverageCode;
            }
            // The monthly path ends with an annual amount of 0.00, so the caller never receives an
            // empty string.
            if(string.IsNullOrEmpty(annualCostOfMonthlyPremiumAmount))
            {
                annualCostOfMonthlyPremiumAmount = "0.00";
            }
        }
        #endregion

        #region Offers Cd Properties
        public string JanuaryAmt { set; get; }
        public string FebruaryAmt { set; get; }
        public string MarchAmt { set; get; }
        public string AprilAmt { set; get; }
        public string MayAmt { set; get; }
        public string JuneAmt { set; get; }
        public string JulyAmt { set; get; }
        public string AugustAmt { set; get; }
        public string SeptemberAmt { set; get; }
        public string OctoberAmt { set; get; }
        public string NovemberAmt { set; get; }
        public string DecemberAmt { set; get; }

        /// <summary>
        /// Private, so XmlSerializer does not write them; they are set only on the monthly path and
        /// stay null when an annual amount is used.
        /// </summary>
        private string JanOfferCd { set; get; }
        private string FebOfferCd { set; get; }
        private string MarOfferCd { set; get; }
        private string AprOfferCd { set; get; }
        private string MayOfferCd { set; get; }
        private string JunOfferCd { set; get; }
        private string JulOfferCd { set; get; }
        private string AugOfferCd { set; get; }
        private string SepOfferCd { set; get; }
        private string OctOfferCd { set; get; }
        private string NovOfferCd { set; get; }
        private string DecOfferCd { set; get; }
        #endregion

        #region XML Serilization Helper
        //Monthly XML Serialization
        public bool ShouldSerializeJanuaryAmt()
        {
            // January is gated by its own amount, while the other months are gated by their
            // coverage code.
            return !string.IsNullOrEmpty(JanuaryAmt);
        }
        public bool ShouldSerializeFebruaryAmt()
        {
            // A month with an empty coverage code is left out even though its amount was set; for
            // example, a March cost of 50 with an empty March code writes no MarchAmt.
            return !string.IsNullOrEmpty(FebOfferCd);
        }
        public bool ShouldSerializeMarchAmt()
        {
            return !string.IsNullOrEmpty(MarOfferCd);
        }
        public bool ShouldSerializeAprilAmt()
        {
            return !string.IsNullOrEmpty(AprOfferCd);
        }
        public bool ShouldSerializeMayAmt()
        {
            return !string.IsNullOrEmpty(MayOfferCd);
        }
        public bool ShouldSerializeJuneAmt()
        {
            return !string.IsNullOrEmpty(JunOfferCd);
        }
        public bool ShouldSerializeJulyAmt()
        {
            return !string.IsNullOrEmpty(JulOfferCd);
        }
        public bool ShouldSerializeAugustAmt()
        {
            return !string.IsNullOrEmpty(AugOfferCd);
        }
        public bool ShouldSerializeSeptemberAmt()
        {
            return !string.IsNullOrEmpty(SepOfferCd);
        }
        public bool ShouldSerializeOctoberAmt()
        {
            return !string.IsNullOrEmpty(OctOfferCd);
        }
        public bool ShouldSerializeNovemberAmt()
        {
            return !string.IsNullOrEmpty(NovOfferCd);
        }
        public bool ShouldSerializeDecemberAmt()
        {
            // On the annual path every month code is null, so February through December are all
            // left out, and January too because its amount stays null.
            return !string.IsNullOrEmpty(DecOfferCd);
        }

        #endregion
    }
}
