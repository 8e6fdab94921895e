/*
 * Turns one employee's coverage record into monthly required contribution amounts, or into a
 * single annual amount handed back through a ref parameter. If the annual coverage code is 1B, 1C,
 * 1D or 1E and all twelve month costs are equal strings, the shared cost becomes the annual
 * amount, and the monthly fields and private offer codes stay null. Otherwise every month gets its
 * formatted cost and its offer code. Any month whose offer code is 1H, 1A, 1F, 1G, 1R or 1S then
 * has its amount blanked. The ShouldSerialize methods emit a month only when both its code and
 * amount are non-empty.
 */
#region using
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
#endregion

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
    public class ACAMonthlyEmployeeRequiredContriGrp
    {
        /// <summary>
        /// Parameterless constructor for XmlSerializer; every month is null, so none is serialized.
        /// </summary>
        public ACAMonthlyEmployeeRequiredContriGrp() { }

        /// <summary>
        /// The ref parameter is an output: it is reset to empty first, so the caller gets either
        /// the annual amount or an empty string, whatever value it passed in.
        /// </summary>
        public ACAMonthlyEmployeeRequiredContriGrp(string annualCoverageCode, EmployeeACACoverage coverage, ref string annualCostOfMonthlyPremiumAmount)
        {
            annualCostOfMonthlyPremiumAmount = "";
            if (!string.IsNullOrEmpty(annualCoverageCode))
            {
                if (annualCoverageCode == "1B" || annualCoverageCode == "1C" ||
                    annualCoverageCode == "1D" || annualCoverageCode == "1E")
                {
                    if (coverage.Month1Cost == coverage.Month2Cost && coverage.Month1Cost == coverage.Month3Cost &&
                        coverage.Month1Cost == coverage.Month4Cost && coverage.Month1Cost == coverage.Month5Cost &&
                        coverage.Month1Cost == coverage.Month6Cost && coverage.Month1Cost == coverage.Month7Cost &&
                        coverage.Month1Cost == coverage.Month8Cost && coverage.Month1Cost == coverage.Month9Cost &&
                        coverage.Month1Cost == coverage.Month10Cost && coverage.Month1Cost == coverage.Month11Cost &&
                        coverage.Month1Cost == coverage.Month12Cost)
                        annualCostOfMonthlyPremiumAmount = coverage.Month1Cost.ToDoubleString();
                }
            }

            // Runs when no annual amount was found, either because the code is outside 1B to 1E or
            // because some month differs. Example: code 1E with January '100' and the other months
            // '110' leaves the annual amount empty and fills all twelve months.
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
                // The offer codes are copied only on this path; they drive both the blanking below
                // and the ShouldSerialize gates.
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
            // Runs on both paths. On the annual path the offer codes are null, so no comparison
            // matches and the null amounts stay null. Example: January code '1H' with cost '50'
            // first gets a formatted amount, which is then replaced by an empty string, so
            // ShouldSerializeJanuaryAmt drops it.
            JanuaryAmt = (JanOfferCd == "1H" || JanOfferCd == "1A" || JanOfferCd == "1F" || JanOfferCd == "1G" ||
                          JanOfferCd == "1R" || JanOfferCd == "1S")
                ? ""
                : JanuaryAmt;
            FebruaryAmt =
                (FebOfferCd == "1H" || FebOfferCd == "1A" || FebOfferCd == "1F" || FebOfferCd == "1G" ||
                 FebOfferCd == "1R" || FebOfferCd == "1S")
                    ? ""
                    : FebruaryAmt;
            MarchAmt = (MarOfferCd == "1H" || MarOfferCd == "1A" || MarOfferCd == "1F" || MarOfferCd == "1G" ||
                        MarOfferCd == "1R" || MarOfferCd == "1S")
                ? ""
                : MarchAmt;
            AprilAmt = (AprOfferCd == "1H" || AprOfferCd == "1A" || AprOfferCd == "1F" || AprOfferCd == "1G" ||
                        AprOfferCd == "1R" || AprOfferCd == "1S")
                ? ""
                : AprilAmt;
            MayAmt = (MayOfferCd == "1H" || MayOfferCd == "1A" || MayOfferCd == "1F" || MayOfferCd == "1G" ||
                      MayOfferCd == "1R" || MayOfferCd == "1S")
                ? ""
                : MayAmt;
            JuneAmt = (JunOfferCd == "1H" || JunOfferCd == "1A" || JunOfferCd == "1F" || JunOfferCd == "1G" ||
                       JunOfferCd == "1R" || JunOfferCd == "1S")
                ? ""
                : JuneAmt;
            JulyAmt = (JulOfferCd == "1H" || JulOfferCd == "1A" || JulOfferCd == "1F" || JulOfferCd == "1G" ||
                       JulOfferCd == "1R" || JulOfferCd == "1S")
                ? ""
                : JulyAmt;
            AugustAmt =
                (AugOfferCd == "1H" || AugOfferCd == "1A" || AugOfferCd == "1F" || AugOfferCd == "1G" ||
                 AugOfferCd == "1R" || AugOfferCd == "1S")
                    ? ""
                    : AugustAmt;
            SeptemberAmt = (SepOfferCd == "1H" || SepOfferCd == "1A" || SepOfferCd == "1F" || SepOfferCd == "1G" ||
                            SepOfferCd == "1R" || SepOfferCd == "1S")
                ? ""
                : SeptemberAmt;
            OctoberAmt = (OctOfferCd == "1H" || OctOfferCd == "1A" || OctOfferCd == "1F" || OctOfferCd == "1G" ||
                          OctOfferCd == "1R" || OctOfferCd == "1S")
                ? ""
                : OctoberAmt;
            NovemberAmt = (NovOfferCd == "1H" || NovOfferCd == "1A" || NovOfferCd == "1F" || NovOfferCd == "1G" ||
                           NovOfferCd == "1R" || NovOfferCd == "1S")
                ? ""
                : NovemberAmt;
            // December is the last of twelve identical checks; changing the code list means
            // editing all twelve.
            DecemberAmt = (DecOfferCd == "1H" || DecOfferCd == "1A" || DecOfferCd == "1F" || DecOfferCd == "1G" ||
                           DecOfferCd == "1R" || DecOfferCd == "1S")
                              ? ""
                              : DecemberAmt;

            if (string.IsNullOrEmpty(annualCostOfMonthlyPremiumAmount))
            {
                annualCostOfMonthlyPremiumAmount = "";
            }
        }

        /// <summary>
        /// The public month amounts are the serialized elements; each stays null on the annual path
        /// and may be empty after blanking.
        /// </summary>
        public string JanuaryAmt { get; set; }

        public string FebruaryAmt { get; set; }

        public string MarchAmt { get; set; }

        public string AprilAmt { get; set; }

        public string MayAmt { get; set; }

        public string JuneAmt { get; set; }

        public string JulyAmt { get; set; }

        public string AugustAmt { get; set; }

        public string SeptemberAmt { get; set; }

        public string OctoberAmt { get; set; }

        public string NovemberAmt { get; set; }

        public string DecemberAmt { get; set; }

        /// <summary>
        /// These are private, so XmlSerializer never writes them; they are read only by the
        /// blanking step and the ShouldSerialize methods.
        /// </summary>
        private string JanOfferCd { get; set; }
        private string FebOfferCd { get; set; }
        private string MarOfferCd { get; set; }
        private string AprOfferCd { get; set; }
        private string MayOfferCd { get; set; }
        private string JunOfferCd { get; set; }
        private string JulOfferCd { get; set; }
        private string AugOfferCd { get; set; }
        private string SepOfferCd { get; set; }
        private string OctOfferCd { get; set; }
        private string NovOfferCd { get; set; }
        private string DecOfferCd { get; set; }


        /// <summary>
        /// Both the offer code and the amount must be non-empty: a month with a cost but no offer
        /// code is dropped, as is a blanked month.
        /// </summary>
        public bool ShouldSerializeJanuaryAmt()
        {
            return !string.IsNullOrEmpty(JanOfferCd) && !string.IsNullOrEmpty(JanuaryAmt);
        }

        public bool ShouldSerializeFebruaryAmt()
        {
            return !string.IsNullOrEmpty(FebOfferCd) && !string.IsNullOrEmpty(FebruaryAmt);
        }

        public bool ShouldSerializeMarchAmt()
        {
            return !string.IsNullOrEmpty(MarOfferCd) && !string.IsNullOrEmpty(MarchAmt);
        }

        public bool ShouldSerializeAprilAmt()
        {
            return !string.IsNullOrEmpty(AprOfferCd) && !string.IsNullOrEmpty(AprilAmt);
        }

        public bool ShouldSerializeMayAmt()
        {
            return !string.IsNullOrEmpty(MayOfferCd) && !string.IsNullOrEmpty(MayAmt);
        }

        public bool ShouldSerializeJuneAmt()
        {
            return !string.IsNullOrEmpty(JunOfferCd) && !string.IsNullOrEmpty(JuneAmt);
        }

        public bool ShouldSerializeJulyAmt()
        {
            return !string.IsNullOrEmpty(JulOfferCd) && !string.IsNullOrEmpty(JulyAmt);
        }

        public bool ShouldSerializeAugustAmt()
        {
            return !string.IsNullOrEmpty(AugOfferCd) && !string.IsNullOrEmpty(AugustAmt);
        }

        public bool ShouldSerializeSeptemberAmt()
        {
            return !string.IsNullOrEmpty(SepOfferCd) && !string.IsNullOrEmpty(SeptemberAmt);
        }

        public bool ShouldSerializeOctoberAmt()
        {
            return !string.IsNullOrEmpty(OctOfferCd) && !string.IsNullOrEmpty(OctoberAmt);
        }

        public bool ShouldSerializeNovemberAmt()
        {
            return !string.IsNullOrEmpty(NovOfferCd) && !string.IsNullOrEmpty(NovemberAmt);
        }

        /// <summary>
        /// December follows the same two-part test; on the annual path all twelve return false and
        /// the group writes no month elements.
        /// </summary>
        public bool ShouldSerializeDecemberAmt()
        {
            return !string.IsNullOrEmpty(DecOfferCd) && !string.IsNullOrEmpty(DecemberAmt);
        }
    }
}
