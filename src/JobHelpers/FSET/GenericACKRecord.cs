/*
 * Holds one acknowledged item: the account it refers to, its status and return details, the
 * matched company code and the errors reported for it.
 */
using System;
using System.Collections.Generic;

namespace SelleNex.JobProcessors.JobHelpers.FSET
{
    public class GenericACKRecord
    {
        /// <summary>
        /// Both error lists start empty so readers can add to them directly; each code pairs with
        /// the message at the same index.
        /// </summary>
        public GenericACKRecord()
        {
            ErrorCodes = new List<string>();
            ErrorMessages = new List<string>();
        }
        public string Co { get; set; }
        public DateTime EffectiveDate { get; set; }
        public string AccountNumber { get; set; }
        public string AccountNumberType { get; set; }
        public string TaxCode { get; set; }
        public string ReturnType { get; set; }
        public string ItemStatus { get; set; }
        public string ReturnIdentifier { get; set; }
        public string SourceFileName { get; set; }
        public DateTime DateReceive { get; set; }

        public List<string> ErrorCodes { get; set; }
        public List<string> ErrorMessages { get; set; }
    }
}
