/*
 * Holds the version 22 script, which adds an RPDepositWith column to ReadyPayConversionMapping
 * when it is absent, then sets it for the NYMCT code.
 */
using System.Data.SqlClient;

namespace SelleNex.JobProcessors.DbUpdates
{
    class DbVer00022 : DbVerBase
    {
        public DbVer00022()
        {
            _dbVersion = 22;
            // The GO break is needed because a batch that names RPDepositWith fails to compile
            // before the column exists. The column is nullable and its DEFAULT '' has no WITH
            // VALUES, so existing rows get NULL.
            _sql = @"
           IF NOT EXISTS(SELECT 1 FROM   INFORMATION_SCHEMA.COLUMNS WHERE  TABLE_NAME = 'ReadyPayConversionMapping' AND COLUMN_NAME = 'RPDepositWith') 
            BEGIN
	            ALTER TABLE [dbo].[ReadyPayConversionMapping]
		           ADD [RPDepositWith] [varchar](50) NULL DEFAULT ''
		           
            END
            GO -- Script Break

	       UPDATE ReadyPayConversionMapping SET RPDepositWith = 'NYMCT' WHERE RPCode = 'NYMCT'
            GO -- Script Break
	    
              ";
        }
    }
}
