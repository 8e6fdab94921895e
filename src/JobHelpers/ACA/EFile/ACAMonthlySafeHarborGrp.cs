/*
 * Holds the safe harbor code for each calendar month, copied verbatim from the Month1 to Month12
 * safe harbor fields of a coverage record, with Month1 mapped to January. XmlSerializer writes a
 * month element only when its ShouldSerialize method finds a non-empty code, so months without a
 * code are omitted rather than written empty.
 */
using System;
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
    [Serializable]
    public class ACAMonthlySafeHarborGrp
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor; an instance made this way has
        /// every month null and writes no month elements.
        /// </summary>
        public ACAMonthlySafeHarborGrp()
        {
        }

        public ACAMonthlySafeHarborGrp(EmployeeACACoverage coverage)
        {
            // Codes are copied without trimming or validation, so a non-empty value in the
            // coverage record is written exactly as stored.
            JanSafeHarborCd = coverage.Month1SafeHarborCode;
            FebSafeHarborCd = coverage.Month2SafeHarborCode;
            MarSafeHarborCd = coverage.Month3SafeHarborCode;
            AprSafeHarborCd = coverage.Month4SafeHarborCode;
            MaySafeHarborCd = coverage.Month5SafeHarborCode;
            JunSafeHarborCd = coverage.Month6SafeHarborCode;
            JulSafeHarborCd = coverage.Month7SafeHarborCode;
            AugSafeHarborCd = coverage.Month8SafeHarborCode;
            SepSafeHarborCd = coverage.Month9SafeHarborCode;
            OctSafeHarborCd = coverage.Month10SafeHarborCode;
            NovSafeHarborCd = coverage.Month11SafeHarborCode;
            DecSafeHarborCd = coverage.Month12SafeHarborCode;
        }

        /// <summary>
        /// Each public property becomes an element of the same name when serialized.
        /// </summary>
        public string JanSafeHarborCd { get; set; }

        public string FebSafeHarborCd { get; set; }

        public string MarSafeHarborCd { get; set; }

        public string AprSafeHarborCd { get; set; }

        public string MaySafeHarborCd { get; set; }

        public string JunSafeHarborCd { get; set; }

        public string JulSafeHarborCd { get; set; }

        public string AugSafeHarborCd { get; set; }

        public string SepSafeHarborCd { get; set; }

        public string OctSafeHarborCd { get; set; }

        public string NovSafeHarborCd { get; set; }

        public string DecSafeHarborCd { get; set; }

        /// <summary>
        /// XmlSerializer finds this method by its name; returning false for a null or empty code
        /// drops the January element.
        /// </summary>
        public bool ShouldSerializeJanSafeHarborCd()
        {
            return !string.IsNullOrEmpty(JanSafeHarborCd);
        }

        public bool ShouldSerializeFebSafeHarborCd()
        {
            return !string.IsNullOrEmpty(FebSafeHarborCd);
        }

        public bool ShouldSerializeMarSafeHarborCd()
        {
            return !string.IsNullOrEmpty(MarSafeHarborCd);
        }

        public bool ShouldSerializeAprSafeHarborCd()
        {
            return !string.IsNullOrEmpty(AprSafeHarborCd);
        }

        public bool ShouldSerializeMaySafeHarborCd()
        {
            return !string.IsNullOrEmpty(MaySafeHarborCd);
        }

        public bool ShouldSerializeJunSafeHarborCd()
        {
            return !string.IsNullOrEmpty(JunSafeHarborCd);
        }

        public bool ShouldSerializeJulSafeHarborCd()
        {
            return !string.IsNullOrEmpty(JulSafeHarborCd);
        }

        public bool ShouldSerializeAugSafeHarborCd()
        {
            return !string.IsNullOrEmpty(AugSafeHarborCd);
        }

        public bool ShouldSerializeSepSafeHarborCd()
        {
            return !string.IsNullOrEmpty(SepSafeHarborCd);
        }

        public bool ShouldSerializeOctSafeHarborCd()
        {
            return !string.IsNullOrEmpty(OctSafeHarborCd);
        }

        public bool ShouldSerializeNovSafeHarborCd()
        {
            return !string.IsNullOrEmpty(NovSafeHarborCd);
        }

        /// <summary>
        /// This is the last of the twelve per-month checks; an all-empty record yields a group with
        /// no month elements.
        /// </summary>
        public bool ShouldSerializeDecSafeHarborCd()
        {
            return !string.IsNullOrEmpty(DecSafeHarborCd);
        }
    }
}
