/*
 * Carries the fields of an ACA transmittal manifest as public properties for XmlSerializer, with
 * nested groups for transmitter name, company information and vendor information. EIN,
 * BinaryFormatCd and ChecksumAugmentationNum are placed in the IRS common namespace, while the
 * other properties carry no namespace attribute.
 */
using System;
using System.Xml.Serialization;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
    [Serializable]
    public class ACATransmittalItem
    {
        public ACATransmittalItem()
        {
        }

        // Element order is important because it is an xsd sequence
        public string PaymentYr { get; set; }
        public string PriorYearDataInd { get; set; }
        [XmlElement(Namespace = "urn:us:gov:treasury:irs:common")]
        public string EIN { get; set; }
        public string TransmissionTypeCd { get; set; }
        public string TestFileCd { get; set; }
        public string OriginalReceiptId { get; set; }
        public ACABusinessName TransmitterNameGrp { get; set; }
        public ACACompanyInformationGrp CompanyInformationGrp { get; set; }
        public ACAVendorInformationGrp VendorInformationGrp { get; set; }
        /// <summary>
        /// The counts are ints, so they are always written, including 0, unlike the string and
        /// group properties, which drop out when null.
        /// </summary>
        public int TotalPayeeRecordCnt { get; set; }
        public int TotalPayerRecordCnt { get; set; }
        public string SoftwareId { get; set; }
        public string FormTypeCd { get; set; }
        [XmlElement(Namespace = "urn:us:gov:treasury:irs:common")]
        public string BinaryFormatCd { get; set; }
        [XmlElement(Namespace = "urn:us:gov:treasury:irs:common")]
        public string ChecksumAugmentationNum { get; set; }
        public string AttachmentByteSizeNum { get; set; }
        public string DocumentSystemFileNm { get; set; }
    }
}
