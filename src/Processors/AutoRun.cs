/*
 * Runs AutoRunUtility for one input type and scheduled date, both taken from job properties with
 * defaults, and copies the utility's logs into this job's log.
 */
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections.Generic;

namespace SelleNex.JobProcessors.Processors
{
    public class AutoRun : JobProcessorBase
    {
        public enum JobProps { InputType, ScheduledDate }

        public override string JobClassName
        {
            get { return "AutoRun.Net"; }
        }

        protected override bool PerformTask()
        {
            LogTask("Starting AutoRun Processing", JobLoggerUtility.ProgressLogLevel.Information);

            #region Read Job Parameters
            string autoRunType = "";
            if (JobProperties.ContainsKey(JobProps.InputType.ToString()))
            {
                autoRunType = JobProperties[JobProps.InputType.ToString()].ToString();
            }

            string schDate = "";
            if (JobProperties.ContainsKey(JobProps.ScheduledDate.ToString()))
            {
                schDate = JobProperties[JobProps.ScheduledDate.ToString()].ToString();
            }
            DateTime scheduledDate = StringExtensionsClass.ToShortDate(schDate);
            // A result of DateTime.MinValue is treated as no date and replaced by today's date at
            // midnight.
            if (scheduledDate == DateTime.MinValue)
            {
                scheduledDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            }
            #endregion

            // An empty or absent InputType defaults to "AutoProc".
            if (string.IsNullOrEmpty(autoRunType))
            {
                autoRunType = "AutoProc";
            }

            AutoRunUtility pro = new AutoRunUtility();
            List<JobLoggerUtility> loggers = pro.Process(autoRunType, scheduledDate);

            foreach (JobLoggerUtility logger in loggers)
            {
                LogTask(logger);
            }

            LogTask("Finished AutoRun Processing", JobLoggerUtility.ProgressLogLevel.Information);
            // Always reports success; outcomes appear only in the forwarded logs.
            return true;
        }
    }
}
