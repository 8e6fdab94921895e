/*
 * Converts the company record for remote code M3Co into company code RPCo through
 * CompanyImportUtility. Options for template copying, pay history and report writers are taken
 * from job properties. After ConvertCompanyRecord, the utility's log file path is stored back in
 * the job properties under DetailFileName, and every result message is replayed into the job log.
 * The job's result is the conversion's success flag.
 */
using SelleNex.JobProcessors.Import;
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.JobProcessors.Processors
{
	public class CompanyImport : JobProcessorBase
	{
		#region Constructor
		public CompanyImport()
		{
		}
		#endregion

		#region Job Parameters
		/// <summary>
		/// Each member's text is the job property key. All of them are optional here, and absent
		/// ones leave the utility's defaults.
		/// </summary>
		public enum JobProps {   DebugMode,
                                M3Co,
                                RPCo,
                                TemplateCompany,
                                ImportPayHistory,
                                ImportReportWriter,
                                CopyTemplateChecksService,
                                CopyTemplateCompanyReports,
                                DetailFileName,
                                CopyHCAndCrystalReports
                            }
		#endregion

		public override string JobClassName
		{
			get { return "CompanyImport.Net"; }
		}

        /// <summary>
        /// Runs the M3 to RP Import
        /// </summary>
        protected override bool PerformTask()
        {
            CompanyImportUtility pro = new CompanyImportUtility();
            pro.Job = JobEntity;

            if (JobProperties.ContainsKey(JobProps.DebugMode.ToString()))
            {
                pro.DebugMode = StringExtensionsClass.ToBool(JobProperties[JobProps.DebugMode.ToString()].ToString());
            }
            if (JobProperties.ContainsKey(JobProps.ImportPayHistory.ToString()))
            {
                // ImportPayHistory is inverted: a true value imports pay history, so
                // SkipPayhistory becomes false.
                pro.SkipPayhistory = !StringExtensionsClass.ToBool(JobProperties[JobProps.ImportPayHistory.ToString()].ToString());
            }
            if (JobProperties.ContainsKey(JobProps.ImportReportWriter.ToString()))
            {
                pro.CopyReportWriters = StringExtensionsClass.ToBool(JobProperties[JobProps.ImportReportWriter.ToString()].ToString());
            }
            
            if (JobProperties.ContainsKey(JobProps.M3Co.ToString()))
            {
                pro.RemoteCo = JobProperties[JobProps.M3Co.ToString()].ToString();
            }
            if (JobProperties.ContainsKey(JobProps.RPCo.ToString()))
            {
                pro.Co = JobProperties[JobProps.RPCo.ToString()].ToString();
            }

            if (JobProperties.ContainsKey(JobProps.TemplateCompany.ToString()))
            {
                pro.TemplateCompanyCode = JobProperties[JobProps.TemplateCompany.ToString()].ToString();
            }

            if (JobProperties.ContainsKey(JobProps.CopyTemplateChecksService.ToString()))
            {
                pro.CopyTemplateChecksService = StringExtensionsClass.ToBool(JobProperties[JobProps.CopyTemplateChecksService.ToString()].ToString());
            }

            if (JobProperties.ContainsKey(JobProps.CopyTemplateCompanyReports.ToString()))
            {
                pro.CopyTemplateCompanyReports = StringExtensionsClass.ToBool(JobProperties[JobProps.CopyTemplateCompanyReports.ToString()].ToString());
            }

            if (JobProperties.ContainsKey(JobProps.CopyHCAndCrystalReports.ToString()))
            {
                pro.CopyHCAndCrystalReports = StringExtensionsClass.ToBool(JobProperties[JobProps.CopyHCAndCrystalReports.ToString()].ToString());
            }

            bool success = pro.ConvertCompanyRecord();
            if (success)
            {
                LogTask("Success!", JobLoggerUtility.ProgressLogLevel.Information);
            }

            // LogFileName passed back from the import utility - ensures that SPath is not hardcoded here
            if (JobProperties.ContainsKey(JobProps.DetailFileName.ToString()))
            {
                // Removing any earlier value first means Add never meets an existing key. If the
                // utility gives no log file name, the key stays absent.
                JobProperties.Remove(JobProps.DetailFileName.ToString());
            }
            if (!string.IsNullOrWhiteSpace(pro.LogFileName))
            {
                JobProperties.Add(JobProps.DetailFileName.ToString(), pro.LogFileName);
            }
            LogTask("To view the log file, view the .. button on the Job Details tab.", JobLoggerUtility.ProgressLogLevel.Information);

            LogTask("Displaying Job Results", JobLoggerUtility.ProgressLogLevel.Information);
            // Each message of each result item is logged separately, with that item's level and
            // event time. One item with three messages therefore yields three log entries.
            foreach (ImportLogItem imp in pro.Results)
            {
                foreach (string s in imp.Messages)
                {
                    JobLoggerUtility logger = new JobLoggerUtility(s, imp.LogLevel);
                    logger.EventDateTime = imp.EventDateTime;
                    LogTask(logger);
                }
            }

            // Result messages are logged even when the conversion fails; only this return value
            // reflects failure.
            return success;
        }
    }
}
