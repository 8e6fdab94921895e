/*
 * Holds the version 25 script, which adds an M3 TaxCode mapping from NYPFL-E to NYFLI-E when it is
 * missing.
 */
using System.Data.SqlClient;

namespace SelleNex.JobProcessors.DbUpdates
{
    class DbVer00025 : DbVerBase
    {
        public DbVer00025()
        {
            _dbVersion = 25;
            // The guard checks ItemType, TheirCode and RemoteSystem, so an existing row with a
            // different RPCode is left as it is.
            _sql = @"
                IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE ItemType = 'TaxCode' and TheirCode = 'NYPFL-E' AND RemoteSystem = 'M3')
                    insert into ReadyPayConversionMapping (ItemType, TheirCode, RPCode, RemoteSystem, RPDepositWith) values ( 'TaxCode', 'NYPFL-E','NYFLI-E','M3', 'NYFLI-E')
                GO -- Script Break
	    
              ";
        }
    }
}
