/*
 * Holds the version 2 script, which creates the CCalendarVerifyDetail table only when sysobjects
 * has no user table (type 'U') by that name, so the script can run again without error.
 */
using System.Data.SqlClient;

namespace SelleNex.JobProcessors.DbUpdates
{
    class DbVer00002 : DbVerBase
    {
        public DbVer00002()
        {
            _dbVersion = 2;
            // Inserts can leave out the columns that have defaults: approved and hasLink default
            // to 0, guidField gets newid() and is the table's ROWGUIDCOL, lastChange gets
            // getdate(), and lastChangeUser gets app_name() (the client application name). Columns
            // left nullable, such as result or linkGuid, stay NULL unless they are set.
            _sql = @"
                IF  NOT EXISTS (SELECT * FROM sysobjects WHERE ID = OBJECT_ID(N'[dbo].[CCalendarVerifyDetail]') AND type in (N'U'))
                BEGIN
	                CREATE TABLE [dbo].[CCalendarVerifyDetail](
		                [co] [varchar](10) NOT NULL,
		                [calendarId] [uniqueidentifier] NOT NULL,
		                [verificationId] [uniqueidentifier] NOT NULL,
		                [itemText] [varchar](255) NULL,
		                [result] [varchar](32) NULL,
		                [approved] [int] NOT NULL CONSTRAINT [DF_CCalendarVerifyDetail_approved]  DEFAULT ((0)),
		                [approvedUser] [varchar](32) NULL,
		                [guidField] [uniqueidentifier] ROWGUIDCOL  NOT NULL  CONSTRAINT [DF_CCalendarVerifyDetail_guidField]  DEFAULT (newid()),
		                [lastChange] [datetime] NOT NULL CONSTRAINT [DF_CCalendarVerifyDetail_lastChange]  DEFAULT (getdate()),
		                [lastChangeUser] [varchar](50) NOT NULL CONSTRAINT [DF_CCalendarVerifyDetail_lastChangeUser]  DEFAULT (app_name()),
		                [hasLink] [bit] NOT NULL CONSTRAINT [DF_CCalendarVerifyDetail_hasLink]  DEFAULT ((0)),
		                [linkPage] [varchar](100) NULL,
		                [linkGuid] [uniqueidentifier] NULL
	                ) ON [PRIMARY]
                END
            ";
        }
    }
}
