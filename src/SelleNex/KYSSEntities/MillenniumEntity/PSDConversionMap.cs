namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// The ReadyPay tax code (RPCode) that an M3 tax code (M3Code) holding a Pennsylvania
    /// political subdivision's local tax stands for from StartDate to EndDate.
    /// </summary>
    public class PSDConversionMap
    {
        public string M3Code { get; set; }
        public string RPCode { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
    }
}
