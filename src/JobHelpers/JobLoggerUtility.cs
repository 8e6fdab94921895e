/*
 * Holds a timestamped progress message with a custom severity level, maps that level onto
 * Microsoft.Extensions.Logging levels, and writes messages to the Windows event log. Other job
 * helpers, such as the payroll verification run, collect instances as lists of results.
 */
using System;
using Microsoft.Extensions.Logging;
using SelleNex.KYSSEntities.Entity;
using System.Diagnostics;

namespace SelleNex.JobProcessors.JobHelpers
{
    public class JobLoggerUtility
    {

        // progress log levels are either (above 99) 
        // 0 - information
        // 1 - warning
        // 99+ - error
        // or below 0
        // -1 - debug
        //
        public enum ProgressLogLevel
        {
            Information = 0,
            Warning = 1,
            Error = 99,
            Debug = -1,
        }

        public JobLoggerUtility()
        {

        }

        public JobLoggerUtility(String msgText, ProgressLogLevel level = ProgressLogLevel.Information)
        {
            MsgText = msgText;
            LogLevel = level;
            // The timestamp is local time taken when the message is constructed, not when it is
            // later displayed or logged.
            EventDateTime = DateTime.Now;
        }

        /// <summary>
        /// Uses a 12-hour clock with milliseconds and AM/PM, so a message "Done" created at
        /// 14:05:07.123 reads "02:05:07.123 PM : Done".
        /// </summary>
        public String MessageText { get { return String.Format("{0} : {1}", EventDateTime.ToString("hh:mm:ss.fff tt"), MsgText); } }

        public string MsgText { get; set; }
        public ProgressLogLevel LogLevel { get; set; }
        public DateTime EventDateTime { get; set; }

        /// <summary>
        /// Takes a plain int, so values between the named levels still map by range: 50 gives
        /// Warning, 150 gives Error and -5 gives Debug.
        /// </summary>
        public static Microsoft.Extensions.Logging.LogLevel ProgressLogLevelToMsLogLevel(int level)
        {
            // levels 99 and above are Error
            if (level >= 99) { return Microsoft.Extensions.Logging.LogLevel.Error; }

            // levels 1 to 98 are Warning
            if (level >= 1) { return Microsoft.Extensions.Logging.LogLevel.Warning; }

            // levels 0 is Information
            if (level >= 0) { return Microsoft.Extensions.Logging.LogLevel.Information; }

            // all other levels (Debug)
            return Microsoft.Extensions.Logging.LogLevel.Debug;
        }

        /// <summary>
        /// When a job is given, its Job and JobClass values are written on separate lines ahead of
        /// the message.
        /// </summary>
        public static void LogEvent(SJob job, EventLogEntryType logType, string msg)
        {
            if (job != null)
            {
                EventLog.WriteEntry("ReadyPayProcessServer.Net", $"Job: {job.Job}\nJobClass: {job.JobClass}\n{msg}", logType);
            } else
            {
                EventLog.WriteEntry("ReadyPayProcessServer.Net", $"{msg}", logType);
            }
        }

    }
}
