namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The rates of a tax code for one filing status over a date range.
    /// </summary>
    public class STaxTable : RPEntityBase
    {
        public string Tcode { get; set; }
        public string FilingStatus { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        /// <summary>
        /// The employer's rate.
        /// </summary>
        public string ErTaxRate { get; set; }
    }
}
