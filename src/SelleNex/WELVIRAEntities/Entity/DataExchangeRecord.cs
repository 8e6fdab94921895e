/*
 * Holds the data for one exchange record: identification numbers, a company and its code, a status
 * message, and a list of detail rows.
 */
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    public class DataExchangeRecord
    {
        /// <summary>
        /// Details starts as an empty list and Co as an empty string, so callers can add details or
        /// read the code without checking for null.
        /// </summary>
        public DataExchangeRecord()
        {
            Details = new List<DataExchangeRecordDetail>();
            Co = "";
            BlockETT = false;
        }

        #region Properties

        public string StatusMessage { get; set; }
        public string FederalEIN { get; set; }
        public string StateWithholdingNumber { get; set; }
        public bool BlockETT { get; set; }
        public CInfo Company { get; set; }
        public string Co { get; set; }
        public List<DataExchangeRecordDetail> Details { get; set; }

        #endregion Properties
    }
}
