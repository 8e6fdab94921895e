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
        /// The preparer of the code, or a new entity when there is none.
        /// </summary>
        public static STaxPrepInfo GetTaxPreparer(string preparerCode)
        {
            return GetByColumn<STaxPrepInfo>(nameof(PreparerCode), preparerCode);
        }
    }
}
