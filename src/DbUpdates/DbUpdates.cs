/*
 * Defines numbered database update steps, each a DbVerBase subclass whose constructor only stores
 * a version number in _dbVersion and a T-SQL script in _sql; nothing here runs the script. Each
 * script is split into batches by lines starting with GO. Every statement is guarded by IF NOT
 * EXISTS, by drop-then-create, or by an update keyed on current values, so running a step again
 * does not duplicate rows or objects. Versions 27 and 20 seed Affordable Care Act form option rows
 * for one tax year each, 19 remaps a conversion code, and 18 builds report scheduling tables,
 * cascade-delete triggers and a job class row.
 */
using System.Data.SqlClient;
using SelleNex.JobProcessors.JobHelpers;

namespace SelleNex.JobProcessors.DbUpdates
{
    /// <summary>
    /// Update step 27, which seeds the form option rows for the later of the two seeded tax years.
    /// </summary>
    internal class DbVer00027: DbVerBase
    {
        public DbVer00027()
        {
            // The classes are declared in descending version order, so declaration order does not
            // match the order these numbers imply.
            _dbVersion = 27;
            // Eight guarded inserts: three rows under base code '1094-B' and five under '1094-C'.
            // Rows whose FormCode contains 1095 get IsEmployeeForm 1 and the 1094 rows get 0. Each
            // row's BeginDate and EndDate span one calendar year. The existence check looks only
            // at FormCode, so a row that already exists with other dates or flags is left
            // unchanged.
            _sql = @"

            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '17B1094B') 
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','17B1094B','01/01/2017','12/31/2017',0)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '17B1095B')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','17B1095B','01/01/2017','12/31/2017',1)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '17B1095BCONT')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','17B1095BCONT','01/01/2017','12/31/2017',1)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '17B1094C1')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','17B1094C1','01/01/2017','12/31/2017',0)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '17B1094C2')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','17B1094C2','01/01/2017','12/31/2017',0)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '17B1094C3')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','17B1094C3','01/01/2017','12/31/2017',0)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '17B1095C')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','17B1095C','01/01/2017','12/31/2017',1)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '17B1095CCONT')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','17B1095CCONT','01/01/2017','12/31/2017',1)
            GO -- Script Break
            ";
        }
    }

    /// <summary>
    /// Update step 20 does the same eight-row seeding as step 27 for the year before, with the
    /// FormCode prefix 16B instead of 17B and the matching date range.
    /// </summary>
    internal class DbVer00020 : DbVerBase
    {
        public DbVer00020()
        {
            _dbVersion = 20;
            // The base codes, FormCode suffixes and employee flags match step 27 row for row, so
            // code that looks up forms by suffix sees the same structure for both years.
            _sql = @"

            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '16B1094B') 
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','16B1094B','01/01/2016','12/31/2016',0)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '16B1095B')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','16B1095B','01/01/2016','12/31/2016',1)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '16B1095BCONT')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','16B1095BCONT','01/01/2016','12/31/2016',1)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '16B1094C1')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','16B1094C1','01/01/2016','12/31/2016',0)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '16B1094C2')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','16B1094C2','01/01/2016','12/31/2016',0)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '16B1094C3')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','16B1094C3','01/01/2016','12/31/2016',0)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '16B1095C')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','16B1095C','01/01/2016','12/31/2016',1)
            IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '16B1095CCONT')
                INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','16B1095CCONT','01/01/2016','12/31/2016',1)
            GO -- Script Break
            ";
        }
    }

    /// <summary>
    /// Update step 19 rewrites RPCode values in ReadyPayConversionMapping.
    /// </summary>
    internal class DbVer00019 : DbVerBase
    {
        public DbVer00019()
        {
            _dbVersion = 19;
            // Order matters: the first UPDATE turns every 'NY-MTA1' RPCode into 'NYMCT', and the
            // second then sets RPCode back to 'NY-MTA1' for rows whose TheirCode is 'NYMCT'. For
            // example, a row with TheirCode 'NYMCT' and RPCode 'NY-MTA1' ends as 'NY-MTA1', while
            // a row with TheirCode 'X' and RPCode 'NY-MTA1' ends as 'NYMCT'. Swapping the two
            // statements would let the first overwrite what the second set. Running the pair again
            // gives the same result.
            _sql = @"
            UPDATE ReadyPayConversionMapping SET RPCode = 'NYMCT' WHERE RPCode = 'NY-MTA1'
            GO -- Script Break            
            UPDATE ReadyPayConversionMapping SET RPCode = 'NY-MTA1' WHERE TheirCode = 'NYMCT'
            GO -- Script Break
            ";
        }
    }

    /// <summary>
    /// Update step 18 creates the report schedule storage, the delete triggers that keep it
    /// consistent, and the scheduled-report job class.
    /// </summary>
    internal class DbVer00018 : DbVerBase
    {
        public DbVer00018()
        {
            _dbVersion = 18;
            // GO is not a T-SQL statement, so whatever runs _sql must treat those lines as batch
            // breaks. CREATE TRIGGER has to be the first statement in its batch, which is why each
            // trigger is dropped in one batch and created in the next.
            // SReportScheduleCompanyList's key (Schedule, Co) allows a company at most once per
            // schedule. Deleting a TNode removes its SReportSchedule rows, and with nested
            // triggers enabled on the server that delete fires SReportSchedule_Cascade_Delete,
            // which clears the company list rows. The job class insert is guarded by its name.
            _sql = @"IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[SReportSchedule]') AND type in (N'U'))
            BEGIN
	            CREATE TABLE [dbo].[SReportSchedule](
		            [Schedule] [uniqueidentifier] ROWGUIDCOL  NOT NULL CONSTRAINT [DF_SReportSchedule_Schedule]  DEFAULT (newid()),
		            [ReportID] [uniqueidentifier] NOT NULL,
		            [Active] [bit] NOT NULL CONSTRAINT [DF_SReportSchedule_Active]  DEFAULT ((1)),
		            [LastRun] [datetime] NULL,
		            [NextRun] [datetime] NULL,
		            [UserName] [varchar](50) NULL,
		            [Description] [varchar](max) NULL,
		            [Frequency] [varchar](10) NOT NULL CONSTRAINT [DF_SReportSchedule_frequency]  DEFAULT ('D'),
		            [LastChange] [datetime] NOT NULL CONSTRAINT [DF_SReportSchedule_lastChange]  DEFAULT (getdate()),
		            [LastChangeUser] [varchar](50) NOT NULL CONSTRAINT [DF_SReportSchedule_lastChangeUser]  DEFAULT (app_name()),
		            [Collate] [bit] NOT NULL CONSTRAINT [DF_SReportSchedule_Collate]  DEFAULT ((0)),
		            [Printer] [varchar](50) NULL,
	                CONSTRAINT [PK_SReportSchedule] PRIMARY KEY NONCLUSTERED 
	            (
		            [Schedule] ASC
	            )) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
            END
            GO -- Script Break
            IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[SReportScheduleCompanyList]') AND type in (N'U'))
            BEGIN
	            CREATE TABLE [dbo].[SReportScheduleCompanyList](
		            [Schedule] [uniqueidentifier] NOT NULL,
		            [Co] [varchar](10) NOT NULL,
		            [GuidField] [uniqueidentifier] ROWGUIDCOL  NOT NULL CONSTRAINT [DF_SReportScheduleCompanyList_GuidField]  DEFAULT (newid()),
		            [LastChange] [datetime] NOT NULL CONSTRAINT [DF_SReportScheduleCompanyList_LastChange]  DEFAULT (getdate()),
		            [LastChangeUser] [varchar](50) NOT NULL CONSTRAINT [DF_SReportScheduleCompanyList_LastChangeUser]  DEFAULT (app_name()),
	                CONSTRAINT [PK_SReportScheduleCompanyList] PRIMARY KEY CLUSTERED 
	            (
		            [Schedule] ASC,
		            [Co] ASC
	            )) ON [PRIMARY]
            END
            GO -- Script Break
            IF EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[SReportSchedule_Cascade_Delete]'))
	            DROP TRIGGER [dbo].[SReportSchedule_Cascade_Delete]
            GO -- Script Break
            CREATE TRIGGER [dbo].[SReportSchedule_Cascade_Delete]
            ON [dbo].[SReportSchedule]
            FOR DELETE
            AS
	            delete from SReportScheduleCompanyList where Schedule in (select Schedule from deleted)
            GO -- Script Break
            IF EXISTS (SELECT * FROM sys.triggers WHERE object_id = OBJECT_ID(N'[dbo].[TNode_Cascade_Delete]'))
	            DROP TRIGGER [dbo].[TNode_Cascade_Delete]
            GO -- Script Break
            CREATE TRIGGER [dbo].[TNode_Cascade_Delete]
            ON [dbo].[TNode]
            FOR DELETE
            AS
	            delete from SReportSchedule where ReportID in (select NodeID from deleted)
                delete from RProperty where NodeID in (select NodeID from deleted)
                delete from RReport where ReportID in (select NodeID from deleted)
            GO -- Script Break
            if not exists(select * From sjobclass where jobclass = 'ScheduledReports.Net')
            begin
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('ScheduledReports.Net','.Net Job to run reports on a schedule at the service bureau','E2271289-118C-4645-B0CF-A4C146E1328C',0,0,0)
            end
            GO -- Script Break";
        }
    }

}
