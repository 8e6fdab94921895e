/*
 * Holds the ICHRA offer ZIP code for each calendar month, filled from a coverage record by calling
 * GetOfferZipCode with month numbers 1 for January through 12 for December. Each month has a
 * matching ShouldSerialize method, so XmlSerializer writes only months whose ZIP code is
 * non-empty, and an all-empty record produces no month elements.
 */
using System;
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
    [Serializable]
    public class ACAMonthlyICHRAZipCdGrp
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; an instance made this way has
        /// all months null and serializes none of them.
        /// </summary>
        public ACAMonthlyICHRAZipCdGrp()
        {
        }

        public ACAMonthlyICHRAZipCdGrp(EmployeeACACoverage coverage)
        {
            // Month numbers are 1-based: 1 is January and 12 is December.
            JanICHRAZipCd = coverage.GetOfferZipCode(1);
            FebICHRAZipCd = coverage.GetOfferZipCode(2);
            MarICHRAZipCd = coverage.GetOfferZipCode(3);
            AprICHRAZipCd = coverage.GetOfferZipCode(4);
            MayICHRAZipCd = coverage.GetOfferZipCode(5);
            JunICHRAZipCd = coverage.GetOfferZipCode(6);
            JulICHRAZipCd = coverage.GetOfferZipCode(7);
            AugICHRAZipCd = coverage.GetOfferZipCode(8);
            SepICHRAZipCd = coverage.GetOfferZipCode(9);
            OctICHRAZipCd = coverage.GetOfferZipCode(10);
            NovICHRAZipCd = coverage.GetOfferZipCode(11);
            DecICHRAZipCd = coverage.GetOfferZipCode(12);
        }

        /// <summary>
        /// Each public string property becomes an XML element named after the property; null or
        /// empty values are skipped on write.
        /// </summary>
        public string JanICHRAZipCd { get; set; }

        public string FebICHRAZipCd { get; set; }

        public string MarICHRAZipCd { get; set; }

        public string AprICHRAZipCd { get; set; }

        public string MayICHRAZipCd { get; set; }

        public string JunICHRAZipCd { get; set; }

        public string JulICHRAZipCd { get; set; }

        public string AugICHRAZipCd { get; set; }

        public string SepICHRAZipCd { get; set; }

        public string OctICHRAZipCd { get; set; }

        public string NovICHRAZipCd { get; set; }

        public string DecICHRAZipCd { get; set; }

        /// <summary>
        /// XmlSerializer calls this by naming convention; returning false omits the January
        /// element.
        /// </summary>
        public bool ShouldSerializeJanICHRAZipCd()
        {
            return !string.IsNullOrEmpty(JanICHRAZipCd);
        }

        public bool ShouldSerializeFebICHRAZipCd()
        {
            return !string.IsNullOrEmpty(FebICHRAZipCd);
        }

        public bool ShouldSerializeMarICHRAZipCd()
        {
            return !string.IsNullOrEmpty(MarICHRAZipCd);
        }

        public bool ShouldSerializeAprICHRAZipCd()
        {
            return !string.IsNullOrEmpty(AprICHRAZipCd);
        }

        public bool ShouldSerializeMayICHRAZipCd()
        {
            return !string.IsNullOrEmpty(MayICHRAZipCd);
        }

        public bool ShouldSerializeJunICHRAZipCd()
        {
            return !string.IsNullOrEmpty(JunICHRAZipCd);
        }

        public bool ShouldSerializeJulICHRAZipCd()
        {
            return !string.IsNullOrEmpty(JulICHRAZipCd);
        }

        public bool ShouldSerializeAugICHRAZipCd()
        {
            return !string.IsNullOrEmpty(AugICHRAZipCd);
        }

        public bool ShouldSerializeSepICHRAZipCd()
        {
            return !string.IsNullOrEmpty(SepICHRAZipCd);
        }

        public bool ShouldSerializeOctICHRAZipCd()
        {
            return !string.IsNullOrEmpty(OctICHRAZipCd);
        }

        public bool ShouldSerializeNovICHRAZipCd()
        {
            return !string.IsNullOrEmpty(NovICHRAZipCd);
        }

        public bool ShouldSerializeDecICHRAZipCd()
        {
            // December is the last of twelve identical checks, one per month property.
            return !string.IsNullOrEmpty(DecICHRAZipCd);
        }
    }
}
