/*
 * Holds the version 24 script, which renames the RP_FieldName targets for two CTax fields in
 * ReadyPayTableMapping.
 */
using System.Data.SqlClient;

namespace SelleNex.JobProcessors.DbUpdates
{
    class DbVer00024 : DbVerBase
    {
        public DbVer00024()
        {
            _dbVersion = 24;
            // These updates have no guard, but they write fixed values, so running them again
            // leaves the same result.
            _sql = @"
                UPDATE ReadyPayTableMapping SET RP_FieldName = 'taxRateReceivedOnDate' WHERE TableName = 'CTax' AND M3_FieldName = 'rateVerifiedDate'
                UPDATE ReadyPayTableMapping SET RP_FieldName = 'taxRateProvidedBy' WHERE TableName = 'CTax' AND M3_FieldName = 'rateVerificationSource' 
                GO -- Script Break
	    
              ";
        }
    }
}
