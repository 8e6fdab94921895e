using System;
using System.Collections.Generic;
using SelleNex.KYSSEntities.Entity;
using SelleNex.JobProcessors.JobHelpers.FSET;

namespace SelleNex.JobProcessors.JobHelpers
{
    /// <summary>
    /// Reads data exchange and acknowledgement files with the reader of their provider or tax
    /// code: California for the "CA" rate file, Federal for a code starting with "FED", else State.
    /// </summary>
    public class TaxAcknowledgementHelper
    {
        public List<DataExchangeRecord> ReadDataExchangeFile(string provider, string fileName)
        {
            return GetHelper(provider, fileName, DateTime.Today, true).ReadDataExchangeFile();
        }

        public List<GenericACKRecord> ReadAcknowledgementFile(string taxCode, DateTime effectiveDate, string fileName)
        {
            return GetHelper(taxCode, fileName, effectiveDate, false).ReadAcknowledgementFile();
        }

        private static IFSETFileHelperBase GetHelper(string taxCode, string fileName, DateTime effectiveDate, bool rateFile)
        {
            IFSETFileHelperBase helper;
            if (rateFile && taxCode.Equals("CA", StringComparison.OrdinalIgnoreCase))
            {
                helper = new California();
            }
            else if (taxCode.StartsWith("FED", StringComparison.OrdinalIgnoreCase))
            {
                helper = new Federal();
            }
            else
            {
                helper = new State();
            }
            helper.FileName = fileName;
            helper.TaxCode = taxCode;
            helper.EffectiveDate = effectiveDate;
            return helper;
        }
    }
}
