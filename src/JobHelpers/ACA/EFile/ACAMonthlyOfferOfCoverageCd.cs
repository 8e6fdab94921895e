/*
 * Carries one employee's offer of coverage code for each of the twelve months and writes only the
 * months that have a code to XML.
 */
using SelleNex.KYSSEntities.Entity;
using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
    /// <summary>
    /// Built by the offer-and-coverage group only in its monthly fallback, so the twelve months
    /// appear here instead of one annual code.
    /// </summary>
    [Serializable]
    public class ACAMonthlyOfferOfCoverageCd
    {
        #region Constructor Object
        public ACAMonthlyOfferOfCoverageCd() { }
        /// <summary>
        /// Month1 through Month12 of the coverage record map in order to January through December;
        /// codes are copied as they are, including null or empty ones.
        /// </summary>
        public ACAMonthlyOfferOfCoverageCd(EmployeeACACoverage coverage)
        {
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
        #endregion

        #region Properties
        /// <summary>
        /// Each property is public so XmlSerializer writes it, subject to the ShouldSerialize
        /// method of the same month.
        /// </summary>
        public string JanOfferCd { set; get; }
        public string FebOfferCd { set; get; }
        public string MarOfferCd { set; get; }
        public string AprOfferCd { set; get; }
        public string MayOfferCd { set; get; }
        public string JunOfferCd { set; get; }
        public string JulOfferCd { set; get; }
        public string AugOfferCd { set; get; }
        public string SepOfferCd { set; get; }
        public string OctOfferCd { set; get; }
        public string NovOfferCd { set; get; }
        public string DecOfferCd { set; get; }
        #endregion

        #region XML Helpers
        /// <summary>
        /// A null or empty code leaves the element out; for example, coverage starting in March
        /// with empty January and February codes writes MarOfferCd through DecOfferCd only.
        /// </summary>
        public bool ShouldSerializeJanOfferCd()
        {
            return ! string.IsNullOrEmpty(JanOfferCd);
        }
        public bool ShouldSerializeFebOfferCd()
        {
            return !string.IsNullOrEmpty(FebOfferCd);
        }
        public bool ShouldSerializeMarOfferCd()
        {
            return !string.IsNullOrEmpty(MarOfferCd);
        }
        public bool ShouldSerializeAprOfferCd()
        {
            return !string.IsNullOrEmpty(AprOfferCd);
        }
        public bool ShouldSerializeMayOfferCd()
        {
            return !string.IsNullOrEmpty(MayOfferCd);
        }
        public bool ShouldSerializeJunOfferCd()
        {
            return !string.IsNullOrEmpty(JunOfferCd);
        }
        public bool ShouldSerializeJulOfferCd()
        {
            return !string.IsNullOrEmpty(JulOfferCd);
        }
        public bool ShouldSerializeAugOfferCd()
        {
            return !string.IsNullOrEmpty(AugOfferCd);
        }
        public bool ShouldSerializeSepOfferCd()
        {
            return !string.IsNullOrEmpty(SepOfferCd);
        }
        public bool ShouldSerializeOctOfferCd()
        {
            return !string.IsNullOrEmpty(OctOfferCd);
        }
        public bool ShouldSerializeNovOfferCd()
        {
            return !string.IsNullOrEmpty(NovOfferCd);
        }
        /// <summary>
        /// December follows the same rule as every other month, so the group can contain no
        /// elements at all when every code is empty.
        /// </summary>
        public bool ShouldSerializeDecOfferCd()
        {
            return !string.IsNullOrEmpty(DecOfferCd);
        }

        #endregion
    }
}
