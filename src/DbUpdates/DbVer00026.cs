/*
 * Holds the version 26 script, which deletes the ReadyPayConversionMapping rows for two codes.
 * Running it again deletes nothing.
 */
using System.Data.SqlClient;

namespace SelleNex.JobProcessors.DbUpdates
{
    class DbVer00026 : DbVerBase
    {
        public DbVer00026()
        {
            _dbVersion = 26;
            _sql = @"
                DELETE FROM ReadyPayConversionMapping WHERE TheirCode IN ('NVFBT', 'NVGBT')
                GO -- Script Break
	    
              ";
        }
    }
}
