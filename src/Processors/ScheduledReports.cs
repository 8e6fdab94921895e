using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSSQL.Reports;
using SelleNex.KYSSSQL;
using SelleNex.KYSSEntities.Utility;

namespace SelleNex.JobProcessors.Processors
{
    /// <summary>
    /// ScheduledReports
    /// Sends email's to the users as listed in the configuration file
    /// when the configured reports are due to run.
    /// </summary>

    public class ScheduledReports : JobProcessorBase
    {
        #region Public Properties

        /// <summary>
        /// Returns the Name of this Job Processor.
        /// </summary>
        public override string JobClassName
        {
            get { return "ScheduledReports.Net"; }
        }

        #endregion


        #region JobProcessor Task Overrides

        /// <summary>
        /// The Actual Process/Task that is performed as part of this JobProcessor.
        /// </summary>
        /// <returns></returns>
        protected override bool PerformTask()
        {
            LogTask("Starting Scheduled Reports Processing", JobLoggerUtility.ProgressLogLevel.Information);

            // Get Schedules that need to be processed
            List<SReportSchedule> tSchedules = SReportSchedule.GetSchedules(DateTime.Now);

            // For each reporting schedule
            ScheduledReportUtility tScheduleUtil = new ScheduledReportUtility();
            // The running job is recorded as the top creator for the work done while processing
            // every schedule.
            tScheduleUtil.TopCreator = JobEntity.Job;
            foreach (SReportSchedule tSchedule in tSchedules)
            {
                // Each schedule's logs are copied into this job's log in schedule order.
                List<JobLoggerUtility> tLoggers = tScheduleUtil.Process(tSchedule);
                foreach (JobLoggerUtility logger in tLoggers)
                {
                    LogTask(logger);
                }
            }


            LogTask("Finished Scheduled Reports Processing", JobLoggerUtility.ProgressLogLevel.Information);
            return true;
        }

        #endregion
    }
}
