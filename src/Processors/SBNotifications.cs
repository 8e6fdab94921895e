using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSSQL.Reports;
using SelleNex.KYSSSQL;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.JobProcessors.Processors
{
    /// <summary>
    /// SBNotifications
    /// Processes the service bureau notifications that are due to be checked.
    /// </summary>

    public class SBNotifications : JobProcessorBase
    {
        #region Job Parameters

        /// <summary>
        /// Job Property Keys
        /// </summary>
        public enum JobProps
        {
            /// <summary>
            /// The notification code
            /// </summary>
            NotificationCode
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the Name of this Job Processor.
        /// </summary>
        public override string JobClassName
        {
            get { return "SBNotifications.Net"; }
        }

        #endregion

        #region JobProcessor Task Overrides

        /// <summary>
        /// The Actual Process/Task that is performed as part of this JobProcessor.
        /// </summary>
        /// <returns></returns>
        protected override bool PerformTask()
        {
            LogTask("Starting Service Bureau Notification Processing", JobLoggerUtility.ProgressLogLevel.Information);

            // Look through job props to get params
            string NotificationCode = "";
            // NotificationCode is read but never used; every notification that is due is processed
            // whatever its value.
            if (JobProperties.ContainsKey(JobProps.NotificationCode.ToString()))
            {
                NotificationCode = JobProperties[JobProps.NotificationCode.ToString()].ToString();
            }

            //-----------------------------------------------------------------------------------------------------------------
            // Get Schedules that need to be processed
            //-----------------------------------------------------------------------------------------------------------------
            List<ServiceBureauNotifications> tSchedules = ServiceBureauNotifications.GetNotifications(DateTime.Now);

            //-----------------------------------------------------------------------------------------------------------------
            // For each reporting schedule
            //-----------------------------------------------------------------------------------------------------------------
            NotificationUtility tScheduleUtil = new NotificationUtility();
            foreach (ServiceBureauNotifications tSchedule in tSchedules)
            {
                // When NextCheck is empty or cannot be read as a date, the log shows the current
                // time as the check time.
                LogTask(string.Format("Processing {0} ({1})",
                        tSchedule.NotificationCode,
                        (StringExtensionsClass.ToDate(tSchedule.NextCheck) > DateTime.MinValue ? tSchedule.NextCheck : DateTime.Now.ToString())),
                        JobLoggerUtility.ProgressLogLevel.Information);

                // Each notification's logs are added to this job's log, between its start and
                // finish lines.
                List<JobLoggerUtility> tLoggers = tScheduleUtil.Process(tSchedule);
                foreach (JobLoggerUtility logger in tLoggers)
                {
                    LogTask(logger);
                }
                LogTask(string.Format("Finished Processing {0}", tSchedule.NotificationCode), JobLoggerUtility.ProgressLogLevel.Information);
            }

            LogTask("Finished Service Bureau Notification Processing", JobLoggerUtility.ProgressLogLevel.Information);
            return true;
        }

        #endregion
    }
}
