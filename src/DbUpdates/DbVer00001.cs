/*
 * Holds the version 1 script, which adds an int dbverNet column to dboptions only when a
 * syscolumns lookup finds no such column.
 */
using System.Data.SqlClient;

namespace SelleNex.JobProcessors.DbUpdates
{
    class DbVer00001 : DbVerBase
    {
        public DbVer00001()
        {
            _dbVersion = 1;
            // Because the column is NOT NULL with a DEFAULT, existing dboptions rows get -1 when
            // it is added.
            _sql = @"
                IF NOT EXISTS( SELECT * FROM syscolumns WHERE name='dbverNet' AND id=OBJECT_ID('dboptions')) 
                BEGIN
	                ALTER TABLE [dbo].[dboptions] Add [dbverNet] [int] NOT NULL CONSTRAINT [DF_dboptions_dbverNet]  DEFAULT ((-1))
                END
            ";
        }
    }
}
