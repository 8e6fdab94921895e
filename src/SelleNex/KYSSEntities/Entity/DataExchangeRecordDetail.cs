using System;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One detail row of a data exchange record.
    /// </summary>
    public class DataExchangeRecordDetail
    {
        public string TaxCode { get; set; }
        public double TaxRate { get; set; }
        public double PreviousTaxRate { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        /// <summary>
        /// What was done with the rate, for the results file.
        /// </summary>
        public string statusMsg { get; set; }
    }
}
