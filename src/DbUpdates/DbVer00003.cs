/*
 * Holds the version 3 script, which creates the EEmployeeEligibilityLog table when sys.objects
 * shows no user table by that name.
 */
using System.Data.SqlClient;

namespace SelleNex.JobProcessors.DbUpdates
{
    class DbVer00003 : DbVerBase
    {
        public DbVer00003()
        {
            _dbVersion = 3;
            // The IF has no BEGIN/END, so it guards only the single CREATE TABLE statement that
            // follows. Guidfield, LastChange and LastChangeUser fill themselves from newid(),
            // getdate() and app_name(), while EligibilityType, priorStatus and EligibilityGuid may
            // be NULL.
            _sql = @"
            IF  NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[EEmployeeEligibilityLog]') AND type in (N'U'))
            CREATE TABLE [dbo].[EEmployeeEligibilityLog](
	            [co] [varchar](10) NOT NULL,
	            [id] [varchar](10) NOT NULL,
	            [EligibilityType] [varchar](50) NULL,
	            [itemCode] [varchar](50) NOT NULL,
	            [priorStatus] [varchar](50) NULL,
	            [itemStatus] [varchar](50) NOT NULL,
	            [effectiveDate] [datetime] NOT NULL,
	            [eventDate] [datetime] NOT NULL,
	            [Guidfield] [uniqueidentifier] ROWGUIDCOL  NOT NULL CONSTRAINT [DF_EEmployeeEligibilityLog_Guidfield]  DEFAULT (newid()),
	            [LastChange] [datetime] NOT NULL CONSTRAINT [DF_EEmployeeEligibilityLog_LastChange]  DEFAULT (getdate()),
	            [LastChangeUser] [varchar](50) NOT NULL CONSTRAINT [DF_EEmployeeEligibilityLog_LastChangeUser]  DEFAULT (app_name()),
	            [EligibilityGuid] [uniqueidentifier] NULL
            ) ON [PRIMARY]
            ";
        }
    }
}
