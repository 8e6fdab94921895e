/*
 * Holds the version 4 script, which registers a set of .Net job classes in SJobClass, ties some of
 * them to the Payroll/Full service in SServiceDetail, and adds an ACA service with a Full level.
 * Every insert sits behind an IF NOT EXISTS on its own key, so running the script on a database
 * that already has some rows adds only the missing ones. Each SJobClass row here sets
 * allowResubmit, adminOnly and allowResubmitDone to 1, and supplies a fixed guidfield so every
 * database gets the same value.
 */
using System.Data.SqlClient;

namespace SelleNex.JobProcessors.DbUpdates
{
    /// <summary>
    /// The SQL below has no GO separators, so it runs as one batch.
    /// </summary>
    class DbVer00004 : DbVerBase
    {
        public DbVer00004()
        {
            _dbVersion = 4;
            _sql = @"
            if not exists(select * From sjobclass where jobclass = 'CombinePdfForms.Net')
            begin
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('CombinePdfForms.Net','.Net Job to Combine PDF Forms','5688B178-9C67-40BB-9A17-327DAAB422EC',1,1,1)
            end 
            if not exists(select * From sjobclass where jobclass = 'QtrTask.Net')
            begin
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('QtrTask.Net','QtrTask.Net - Printing of forms in .Net Process','82729E41-D7AE-4F0B-A6AF-6B892ADD0B1C',1,1,1)
            end
            if not exists(select * From sjobclass where jobclass = 'PrintDocuments.Net')
            begin
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('PrintDocuments.Net','PrintDocuments.Net - Printing of documents in .Net','7D87F1BE-3E5B-4168-ADB9-8ED10933B377',1,1,1)
            end
            /*
            if not exists(select * From sjobclass where jobclass = 'FSETConfirmation.Net')
            begin
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('FSETConfirmation.Net','FSETConfirmation.Net - Import FSET Confirmation Files','51D528C6-8B96-4631-831E-ABA6281B8F9F',1,1,1)
            end
            */
            if not exists(select * From sjobclass where jobclass = 'FSETDataExchange.Net')
            begin
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('FSETDataExchange.Net','FSETDataExchange.Net - Import FSET Data Files (Rates/Etc)','AB06018C-E417-4E63-BDE4-30E7AEAE8334',1,1,1)
            end
            if not exists(select * From sjobclass where jobclass = 'PostProcVerify.Net')
            begin
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('PostProcVerify.Net','PostProcVerify.Net - Post Process Payroll Tests','23B6CCF2-1521-4D0F-A55E-C05D1C32B17E',1,1,1)
            end
            if not exists(select * from SServiceDetail where service = 'Payroll' and serviceLevel = 'Full' and jobClass = 'PostProcVerify.Net')
            BEGIN
	            insert into SServiceDetail(service,serviceLevel,jobClass,seq)
	            values('Payroll','Full','PostProcVerify.Net',479)
            END
            if not exists(select * From sjobclass where jobclass = 'PayrollFileIntegration.Net')
            begin
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('PayrollFileIntegration.Net','PayrollFileIntegration.Net - Payroll File Integration Job','6A746571-5750-49B6-A02D-FBA90E430FED',1,1,1)
            end
            if not exists(select * From sjobclass where jobclass = 'DataImport.Net')
            begin
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('DataImport.Net','DataImport.Net - Support for Generic Files','710AEBA5-8E67-4B66-9FB0-D453213D15AF',1,1,1)
            end
            if not exists(select * From sjobclass where jobclass = 'FutureChanges.Net')
            begin
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('FutureChanges.Net','FutureChanges.Net - Process Emloyee Future Changes','92126BC0-657C-4E8D-9FCE-3FAE0008B87C',1,1,1)
            end
            IF NOT EXISTS(SELECT * FROM sjobclass WHERE jobclass = 'CompanyEligibility.Net')
            BEGIN
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('CompanyEligibility.Net','CompanyEligibility: Evaluate Employee Eligibility for Benefits','BE3B2CC8-F006-4A34-90EA-5688289226B3',1,1,1)
            END
            IF NOT EXISTS(SELECT * FROM SServiceDetail WHERE service = 'Payroll' AND serviceLevel = 'Full' AND jobClass = 'CompanyEligibility.Net')
            BEGIN
	            insert into SServiceDetail(service,serviceLevel,jobClass,seq, props)
	            values('Payroll','Full','CompanyEligibility.Net',91,'IsBeforePayroll=1&IsAfterPayroll=0')

	            insert into SServiceDetail(service,serviceLevel,jobClass,seq,props)
	            values('Payroll','Full','CompanyEligibility.Net',199,'IsBeforePayroll=0&IsAfterPayroll=1')
            END
            IF NOT EXISTS(SELECT * FROM SService WHERE Service = 'ACA')
            BEGIN
	            insert into SService(service,description,guidfield,active)
	            values('ACA','Affordable Care Act Tracking','9093A2AF-414C-47BE-B1F9-896DBA491565',1)
	
	            insert into SServiceLevel(service,serviceLevel,description,guidfield,serviceDescriptionFormat)
	            values('ACA','Full','Full','855D25F1-DA3D-4262-9BB4-ED9462D6D847','Company can access ACA Tracking Toll in ESS')	
            END
            IF NOT EXISTS(SELECT * FROM sjobclass WHERE jobclass = 'ACAAffordability.Net')
            BEGIN
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('ACAAffordability.Net','ACA Affordability Testing','2C950E19-EE2B-4E38-80CE-62CFC58B07ED',1,1,1)
            END
            IF NOT EXISTS(SELECT * FROM SServiceDetail WHERE service = 'Payroll' AND serviceLevel = 'Full' AND jobClass = 'ACAAffordability.Net')
            BEGIN
	            insert into SServiceDetail(service,serviceLevel,jobClass,seq)
	            values('Payroll','Full','ACAAffordability.Net',450)
            END
            IF NOT EXISTS(SELECT * FROM sjobclass WHERE jobclass = 'ACACoverage.Net')
            BEGIN
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('ACACoverage.Net','ACA ACoverage Calculation','9F01D092-7D47-4E32-8CEA-3591DB84E440',1,1,1)
            END
            ";
        }
    }
}
