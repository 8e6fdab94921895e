using System;
using System.Collections.Generic;
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.JobProcessors.JobHelpers.FSET
{
    /// <summary>
    /// A reader of one provider's data exchange and acknowledgement files.
    /// </summary>
    public interface IFSETFileHelperBase
    {
        string FileName { get; set; }

        string TaxCode { get; set; }

        DateTime EffectiveDate { get; set; }

        List<DataExchangeRecord> ReadDataExchangeFile();

        List<GenericACKRecord> ReadAcknowledgementFile();
    }
}
