namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A tax preparer (PreparerCode) that signs and transmits tax forms: the transmitter contact
    /// and title, the phone and the file of the signature image.
    /// </summary>
    public class STaxPrepInfo : RPEntityBase
    {
        public string PreparerCode { get; set; }
        public string TransmitterContact { get; set; }
        public string TransmitterTitle { get; set; }
        public string PreparerPhone { get; set; }
        public string PreparerSigFile { get; set; }

        /// <summary>
        /// The preparer's IRS transmitter control code, which names the e-file transmissions.
        /// </summary>
        public string TCC { get; set; }

        /// <summary>
        /// "T" marks the preparer as a test transmitter.
        /// </summary>
        public string Reserved2 { get; set; }
        public string TransmitterName { get; set; }
        public string TransmitterEIN { get; set; }
        public string TransmitterAddress { get; set; }
        public string TransmitterAddress2 { get; set; }
        public string TransmitterCity { get; set; }
        public string TransmitterState { get; set; }
        public string TransmitterZip { get; set; }
        public string TransmitterPhone { get; set; }

        /// <summary>
        /// The preparer's code, by the name the e-file job reads it.
        /// </summary>
        public string TaxPrepCode => PreparerCode;

        /// <summary>
        /// The preparer of the code, or a new entity when there is none.
        /// </summary>
        public static STaxPrepInfo GetTaxPreparer(string preparerCode)
        {
            return GetByColumn<STaxPrepInfo>(nameof(PreparerCode), preparerCode);
        }
    }
}
