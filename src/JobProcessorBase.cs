/*
 * Runs a single job through a fixed lifecycle. DoTask reads the logging threshold, unpacks the
 * job's properties, and installs an ambient ProgressLogger. It then calls the subclass's
 * PerformTask, merges that logger's output, and calls FinishTask, which saves the final job state
 * and results and can trigger notifications. LogTask and FlushEntityLogs sort messages into four
 * shared lists. FinishTask reads those lists to choose the state and to write event log entries.
 * PrintUsingPdfReader is a helper that subclasses can use to print a file through an external
 * reader process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Text;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.JobProcessors.JobHelpers;

namespace SelleNex.JobProcessors
{
    public abstract class JobProcessorBase
    {
        /// <summary>
        /// This is the threshold that LogTask filters against. DoTask sets it from the LoggingLevel
        /// app setting, or to 0 when that setting is missing or empty.
        /// </summary>
        private int _logLevel = -1;

        private SJobClass _jobClass;
        private SJob _jobEntity;

        /// <summary>
        /// ProgressLog gets every item that passes the level filter. messages gets Information and
        /// above, errors gets only Error items, and warnings gets only Warning items. FinishTask
        /// turns the four lists into the job's state and logs.
        /// </summary>
        public List<string> ProgressLog { get; set; } = new List<string>();
        public List<string> messages { get; set; } = new List<string>();
        public List<string> errors { get; set; } = new List<string>();
        public List<string> warnings { get; set; } = new List<string>();
        public abstract string JobClassName { get; }

        protected Hashtable JobProperties { get; set; }

        /// <summary>
        /// The class is looked up by JobClassName on first access and then cached. A null result is
        /// not cached, so the next access repeats the lookup.
        /// </summary>
        public SJobClass JobClass => _jobClass = _jobClass ?? SJobClass.GetByPrimaryKey(JobClassName);

        string JobId { get; set; }
        
        public SJob JobEntity
        {
            get
            {
                // The job is loaded by JobId only when nothing has been assigned yet. DoTask
                // assigns the passed job directly, so this lookup matters only before DoTask or
                // after a null assignment.
                _jobEntity = _jobEntity ?? SJob.GetByIdentityField(JobId);
                return _jobEntity;
            }

            set
            {
                _jobEntity = value;
            }
        }

        /// <summary>
        /// This is set when PerformTask returns false or throws. A FinishTask failure also causes
        /// notifications, but through a local flag in DoTask rather than through this property.
        /// </summary>
        public bool SendJobNotifications { get; set; }

        /// <summary>
        /// This always returns true, because the job's outcome is reported through the logs, the
        /// saved job state and notifications. Exceptions from PerformTask are caught here, but
        /// exceptions from FlushEntityLogs or FinishTask are not.
        /// </summary>
        public bool DoTask(SJob job)
        {
            var level = ConfigurationManager.AppSettings.Get("LoggingLevel");
            if(!string.IsNullOrEmpty(level))
            {
                _logLevel = level.ToInt();
            }
            else
            {
                _logLevel = 0;
            }
            
            // job must not be null, because its Job value is read before anything else.
            JobId = job.Job;
            JobEntity = job;

            if(JobEntity != null)
            {
                // The job's packed Props become a Hashtable that subclasses may change during
                // PerformTask. FinishTask packs it back into the job record.
                JobProperties = StringUtility.UnpackPropertiesBlockToHashtable(JobEntity.Props);
            }

            // Entity-layer code that logs during PerformTask writes to this logger. Its threshold
            // is converted from the same level that LogTask uses.
            Entities.AmbientLogger.Current = new ProgressLogger(JobLoggerUtility.ProgressLogLevelToMsLogLevel(_logLevel));

            try
            {
                if (!PerformTask())
                {
                    LogTask("Perform Task Failed.", JobLoggerUtility.ProgressLogLevel.Warning);
                    SendJobNotifications = true;
                }
                else
                {
                    LogTask("Perform Task Successful.", JobLoggerUtility.ProgressLogLevel.Information);
                }
            }
            catch (Exception exc)
            {
                LogTask("Failed in PerformTask.", JobLoggerUtility.ProgressLogLevel.Error);
                LogTask("Exception Details: " + Environment.NewLine + exc.ToString(), JobLoggerUtility.ProgressLogLevel.Error);
                SendJobNotifications = true;
            }

            // This must run while the ambient logger is still set, because it reads
            // AmbientLogger.Current. It must also run before FinishTask, so that entity errors and
            // warnings affect the final state.
            FlushEntityLogs();

            Entities.AmbientLogger.Current = null;

            // The flag is copied so that a FinishTask failure can force notifications without
            // changing SendJobNotifications.
            var notify = SendJobNotifications;

            if (!FinishTask())
            {
                notify = true;
                LogTask("Finish Task Failed.", JobLoggerUtility.ProgressLogLevel.Warning);
            }
            else
            {
                LogTask("Finish Task Successful.", JobLoggerUtility.ProgressLogLevel.Information);
            }

            if (notify)
            {
                SendNotifications();
            }

            return true;
        }

        public virtual bool IsValid()
        {
            return true;
        }

        protected virtual bool FinishTask()
        {
            LogTask("Finishing Task", JobLoggerUtility.ProgressLogLevel.Information);


            // The job is reloaded so that the running-state check sees the stored value. Edits a
            // subclass made to the previous JobEntity object are therefore not saved, except
            // Props, which is repacked from JobProperties on the next line.
            JobEntity = SJob.GetByIdentityField(JobEntity.Job);

            var props = JobProperties;
            JobEntity.Props = StringUtility.PackPropertiesBlockToHashtable(props);
            if (JobEntity.State != "running")
            {
                LogTask("Job state is invalid.", JobLoggerUtility.ProgressLogLevel.Error);


                // Returning here leaves the reloaded job unsaved, so neither the new Props nor any
                // results are written.
                return false;
            }

            // Precedence is error, then warning, then done. For example, two warnings and one
            // error give "error". Any state other than "done" stores ResultCode "-1".
            var state = "done";
            if (warnings.Count > 0)
            {
                state = "warning";
            }

            if (errors.Count > 0)
            {
                state = "error";
            }

            JobEntity.State = state;
            JobEntity.ResultCode = state == "done" ? "0" : "-1";

            // If this save fails, no results are recorded and the status record is kept.
            if (!JobEntity.Save())
            {
                LogTask("Failed to save updated job state.", JobLoggerUtility.ProgressLogLevel.Warning);
                return false;
            }


            // Record results into logs
            var jobResult = SJobResults.GetByPrimaryKey(JobEntity.Job);

            // A results record keyed by the job id is created when none is stored yet.
            if (jobResult == null || jobResult.IsNewEntity)
            {
                jobResult = SJobResults.CreateEntity(true);
                jobResult.Job = JobEntity.Job;
            }

            var strBuilder = new StringBuilder();
            foreach (var item in messages)
            {
                strBuilder.AppendLine(item);
            }

            // Messages go only to the event log and are never stored in the results record. Text
            // of 7000 characters or more is sent in 7000-character chunks, each with its own
            // header. For example, 15000 characters produce events of 7000, 7000 and 1000.
            if (strBuilder.ToString().Length < 7000)
            {
                JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Information, "Messages Log" + Environment.NewLine + strBuilder.ToString());
            }
            else
            {
                string logTxt = strBuilder.ToString();
                while (!string.IsNullOrEmpty(logTxt))
                {
                    var step = logTxt.Length > 7000 ? logTxt.Substring(0, 7000) : logTxt;
                    if (logTxt.Length > 7000)
                    {
                        logTxt = logTxt.Substring(7000);
                    }
                    else
                    {
                        logTxt = string.Empty;
                    }
                    JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Information, "Messages Log" + Environment.NewLine + step.ToString());
                }
            }

            strBuilder = new StringBuilder();
            foreach (var item in ProgressLog)
            {
                strBuilder.AppendLine(item);
            }

            // The whole progress text is always stored in the results record. Only the event log
            // entries are chunked, at 30000 characters once the text reaches 7000. For example,
            // 65000 characters produce events of 30000, 30000 and 5000, while exactly 7000 takes
            // the chunked branch but still yields one event.
            if (strBuilder.ToString().Length < 7000)
            {
                jobResult.ProgressLog = strBuilder.ToString();
                JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Information, "Progress Log" + Environment.NewLine + strBuilder.ToString());
            }
            else
            {
                jobResult.ProgressLog = strBuilder.ToString();

                string logTxt = strBuilder.ToString();
                while (!string.IsNullOrEmpty(logTxt))
                {
                    var step = logTxt.Length > 30000 ? logTxt.Substring(0, 30000) : logTxt;
                    if (logTxt.Length > 30000)
                    {
                        logTxt = logTxt.Substring(30000);
                    }
                    else
                    {
                        logTxt = string.Empty;
                    }
                    JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Information, "Progress Log" + Environment.NewLine + step.ToString());
                }
            }

            // ErrorLog is assigned only when there are errors, so otherwise the stored record
            // keeps whatever value it already had. The chunking rules are the same as for the
            // progress log.
            if (errors.Count > 0)
            {
                strBuilder = new StringBuilder();
                foreach (var item in errors)
                {
                    strBuilder.AppendLine(item);
                }

                if (strBuilder.ToString().Length < 7000)
                {
                    jobResult.ErrorLog = strBuilder.ToString();
                    JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Error, "Error Log" + Environment.NewLine + strBuilder.ToString());
                }
                else
                {
                    jobResult.ErrorLog = strBuilder.ToString();

                    string logTxt = strBuilder.ToString();
                    while (!string.IsNullOrEmpty(logTxt))
                    {
                        var step = logTxt.Length > 30000 ? logTxt.Substring(0, 30000) : logTxt;
                        if (logTxt.Length > 30000)
                        {
                            logTxt = logTxt.Substring(30000);
                        }
                        else
                        {
                            logTxt = string.Empty;
                        }
                        JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Error, "Error Log" + Environment.NewLine + step.ToString());
                    }
                }
            }


            // Warnings follow the same store-and-chunk rules as errors, and WarningLog is likewise
            // assigned only when warnings exist.
            if (warnings.Count > 0)
            {
                strBuilder = new StringBuilder();
                foreach (var item in warnings)
                {
                    strBuilder.AppendLine(item);
                }

                if (strBuilder.ToString().Length < 7000)
                {
                    jobResult.WarningLog = strBuilder.ToString();
                    JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Warning, "Warning Log" + Environment.NewLine + strBuilder.ToString());
                }
                else
                {
                    jobResult.WarningLog = strBuilder.ToString();

                    string logTxt = strBuilder.ToString();
                    while (!string.IsNullOrEmpty(logTxt))
                    {
                        var step = logTxt.Length > 30000 ? logTxt.Substring(0, 30000) : logTxt;
                        if (logTxt.Length > 30000)
                        {
                            logTxt = logTxt.Substring(30000);
                        }
                        else
                        {
                            logTxt = string.Empty;
                        }
                        JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Warning, "Warning Log" + Environment.NewLine + step.ToString());
                    }
                }
            }



            // The job state has already been saved at this point, so a failure here leaves a
            // finished job without its results record.
            if (!jobResult.Save())
            {
                LogTask("Failed to save job results.", JobLoggerUtility.ProgressLogLevel.Warning);
                return false;
            }


            // Delete data
            var jobStatus = SJobStatus.GetByPrimaryKey(JobEntity.Job);

            // The status record is deleted only after both the job and its results have been
            // saved.
            if (jobStatus != null && jobStatus.IsExistingEntity)
            {
                jobStatus.Delete();
            }

            return true;
        }

        /// <summary>
        /// Prints the using PDF reader.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="printer">The printer.</param>
        /// <returns></returns>
        protected virtual bool PrintUsingPdfReader(string fileName, SPrinters printer, bool deleteFiles, bool failIfMissing)
        {
            // printer must not be null, because its name is read before any other check.
            LogTask("Sending " + fileName + " to " + printer.PrinterName + ".", JobLoggerUtility.ProgressLogLevel.Information);

            // When failIfMissing is false, a missing file does not stop the reader process from
            // being launched.
            if (failIfMissing && !File.Exists(fileName))
            {
                LogTask("PrintUsingPdfReader Failed to print file. Failed to find file. Skipping.", JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }

            // get and prepare process and arguments to print the job...
            var path = PrintUtility.GetReaderPath("");
            // A non-empty arguments template from configuration replaces the default arguments
            // entirely. The [Printer], [Port], [PhysicalPrinter] and [FileName] placeholders are
            // then filled in from printer and fileName.
            var actualReaderArguments = PrintUtility.GetReaderArguments("");

            var actualPrinterPath = path;
            // The default arguments pass /t followed by the quoted file name and the quoted
            // printer name.
            var actualPrintArguments = " /t \"" + fileName + "\"  \"" + printer.PrinterName + "\"";

            if (!string.IsNullOrEmpty(actualReaderArguments))
            {
                LogTask("Using Arguments Template from Configuration Settings", JobLoggerUtility.ProgressLogLevel.Information);
                actualPrintArguments = actualReaderArguments;

                actualPrintArguments = actualPrintArguments.Replace("[Printer]", printer.PrinterName);
                actualPrintArguments = actualPrintArguments.Replace("[Port]", printer.Port);
                actualPrintArguments = actualPrintArguments.Replace("[PhysicalPrinter]", printer.PhysicalPrinter);
                actualPrintArguments = actualPrintArguments.Replace("[FileName]", fileName);
            }



            // This combined string is used only for the debug log. The process receives the path
            // and the arguments separately.
            var exePathAndFilename = actualPrinterPath + actualPrintArguments;
            LogTask(exePathAndFilename, JobLoggerUtility.ProgressLogLevel.Debug);

            // pass the details to the Process object
            var printProc = new System.Diagnostics.Process();
            printProc.StartInfo = new System.Diagnostics.ProcessStartInfo(actualPrinterPath, actualPrintArguments);
            // Shell execution must be off, otherwise standard output and standard error cannot be
            // redirected.
            printProc.StartInfo.UseShellExecute = false;

            printProc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            printProc.StartInfo.CreateNoWindow = true;
            printProc.StartInfo.RedirectStandardError = true;
            printProc.StartInfo.RedirectStandardOutput = true;
            printProc.Start();

            LogTask(string.Format("Process Id: {0}", printProc.Id), JobLoggerUtility.ProgressLogLevel.Debug);

            // Give the process 2 seconds to do its thing and exit.  Print jobs tend to fire and die quick...
            printProc.WaitForExit(2000);

            var keepWaiting = true;

            // Delay so that the job can actually print before we delete working files (if told to)
            var sleepCounter = 0;

            // After the first 2-second wait, each pass of the loop waits 100 ms and then up to
            // 2000 ms more. After 15 passes with the process still running, waiting stops, which
            // is roughly 2 + 15 × 2.1 = 33.5 seconds in total.
            var processExited = printProc.HasExited;

            if (processExited)
            {
                keepWaiting = false;
            }

            if (keepWaiting == false)
            {
                LogTask("Process Already Killed.", JobLoggerUtility.ProgressLogLevel.Debug);

                // process already exited, exit out
            }
            else
            {
                do
                {
                    printProc.Refresh();
                    printProc.WaitForExit(100);

                    LogTask("Checking Process...", JobLoggerUtility.ProgressLogLevel.Debug);
                    if (!printProc.HasExited)
                    {
                        LogTask("Sleeping for 2000 milliseconds", JobLoggerUtility.ProgressLogLevel.Debug);
                        printProc.WaitForExit(2000);
                        sleepCounter++;
                    }

                    if (printProc.HasExited || sleepCounter == 15)
                    {
                        if (sleepCounter == 15)
                        {
                            LogTask("Forcefully killing process.", JobLoggerUtility.ProgressLogLevel.Debug);
                        }
                        else
                        {
                            LogTask("Process Has Exited, Killing the Process.", JobLoggerUtility.ProgressLogLevel.Debug);

                            processExited = true;
                        }
                        var hProc = printProc.Handle;

                        // Close releases this Process object. In the timeout case, processExited
                        // stays false.
                        printProc.Close();

                        keepWaiting = false;
                        break; // out of do while
                    }

                } while (keepWaiting);
            }

            if (processExited == false)
            {
                LogTask("Unable to validate whether the print job did complete or not.", JobLoggerUtility.ProgressLogLevel.Warning);
            }

            // Handle deleting the files involved...
            if (deleteFiles)
            {

                // The file is deleted only when the process was seen to exit, so a timed-out print
                // keeps its file.
                if (processExited)
                {
                    LogTask("Deleting the file.", JobLoggerUtility.ProgressLogLevel.Debug);

                    File.Delete(fileName);
                }


            }


            // Every path returns true except the missing-file check, even when the print could not
            // be confirmed.
            return true;
        }

        /// <summary>
        /// Sends the notifications.
        /// </summary>
        /// <returns></returns>
        protected virtual bool SendNotifications()
        {
            // This base version only logs. Subclasses override it to actually notify anyone.
            LogTask(new JobLoggerUtility("Send Notifications", JobLoggerUtility.ProgressLogLevel.Information));
            return true;
        }

        protected bool LogTask(string itemText)
        {
            return LogTask(itemText, JobLoggerUtility.ProgressLogLevel.Information);
        }

        protected bool LogTask(string itemText, JobLoggerUtility.ProgressLogLevel level)
        {
            return LogTask(new JobLoggerUtility(itemText, level));
        }

        /// <summary>
        /// Returns false when the item is below the threshold and is dropped, and true when it is
        /// recorded. The Information, Warning and Error checks rely on the numeric order of the
        /// ProgressLogLevel values.
        /// </summary>
        protected bool LogTask(JobLoggerUtility item)
        {
            var level = item.LogLevel;

            // Filter out items below the required log level
            if ((int)level < _logLevel)
            {
                return false;
            }

            if(level == JobLoggerUtility.ProgressLogLevel.Debug)
            {
                // The prefix is added before any list is filled, so every copy of a debug item
                // carries it.
                item.MsgText = "(DEBUG)" + item.MsgText;
            }

            ProgressLog.Add(item.MessageText);

            if (level >= JobLoggerUtility.ProgressLogLevel.Information)
            {
                messages.Add(item.MessageText);
            }

            if (JobLoggerUtility.ProgressLogLevel.Error == level)
            {
                errors.Add(item.MessageText);
            }
            else if (level == JobLoggerUtility.ProgressLogLevel.Warning)
            {
                warnings.Add(item.MessageText);
            }

            return true;
        }

        /// <summary>
        /// AmbientLogger.Current must still be a ProgressLogger here. Its messages bypass LogTask's
        /// filter and go straight into the four lists. Clearing the logger afterwards means that a
        /// second call does not add them twice.
        /// </summary>
        protected void FlushEntityLogs()
        {
            var logger = Entities.AmbientLogger.Current as ProgressLogger;

            ProgressLog.AddRange(logger.AllMessages);
            messages.AddRange(logger.InformationAndUp);
            warnings.AddRange(logger.Warnings);
            errors.AddRange(logger.Errors);

            logger.Clear();
        }

        /// <summary>
        /// Returning false logs a warning and sends notifications, and throwing logs the exception
        /// as errors. In both cases FinishTask still runs afterwards.
        /// </summary>
        protected abstract bool PerformTask();
    }
}
