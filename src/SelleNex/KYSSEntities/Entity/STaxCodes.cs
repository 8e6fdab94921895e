namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A tax code, with the defaults a company's tax of that code starts from.
    /// </summary>
    public class STaxCodes : RPEntityBase
    {
        public string Tcode { get; set; }
        public string Description { get; set; }
        public string TaxType { get; set; }
        public string DepositWith { get; set; }
        public string EeTax { get; set; }
        public string Priority { get; set; }

        public static STaxCodes GetByPrimaryKey(string tcode)
        {
            return GetByColumn<STaxCodes>(nameof(Tcode), tcode);
        }
    }
}
