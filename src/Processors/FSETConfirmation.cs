/*
 * Reads tax acknowledgement files and logs, for each acknowledgement read, the company, return
 * type, status and every error code with its message. PerformTask first checks that the Path and
 * Output properties are non-empty. It then gathers the files from either a single "ack" path or a
 * list file. Each file is read through TaxAcknowledgementHelper with the job's tax code and period
 * end. Each file is deleted after its acknowledgements are logged, unless the Delete property
 * turns deletion off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelleNex.KYSSEntities.Entity;
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.JobProcessors.Processors
{
    /// <summary>
    /// Processes Acknowledgement files.
    /// </summary>
    public class FSETConfirmation : JobProcessorBase
    {
        /// <summary>
        /// Job Properties, these should match the parameters added to the database for this job.
        /// </summary>
        public enum JobProps
        {
            TaxCode,
            Path,
            PeriodEnd,
            Output,
            Delete
        }

        public override string JobClassName
        {
            get
            {
                return "FSETConfirmation.Net";
            }
        }

        /// <summary>
        /// Performs the Confirmation Process, assuming correctly formatted properties files.
        /// </summary>
        /// <returns>Successful Finish?</returns>
        protected override bool PerformTask()

        {
            bool retVal = true;
            // Path is read with the indexer and no ContainsKey check, so the property must exist;
            // TaxCode, PeriodEnd and Delete are optional.
            string path = JobProperties[JobProps.Path.ToString()].ToString();
            // Deletion is on by default; only a Delete property whose text ToBool reads as false
            // turns it off.
            bool DeleteFiles = true;
            if (JobProperties.ContainsKey(JobProps.Delete.ToString()))
            {
                DeleteFiles = JobProperties[JobProps.Delete.ToString()].ToString().ToBool();
            }
            if (string.IsNullOrEmpty(path))
            {
                LogTask("No path found to process acknowledgement files.", JobHelpers.JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }
            // Output is required: a missing key throws at the indexer and an empty value ends the
            // job with false before any file is read.
            string printerPath = JobProperties[JobProps.Output.ToString()].ToString();
            if (string.IsNullOrEmpty(printerPath))
            {
                LogTask("No printer supplied, please re-run this task and select a valid printer.", JobHelpers.JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }

            LogTask("Getting Printer Information", JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);

            // Collect individual files to procress.
            List<string> FilesToProcess = new List<string>();

            // A path ending in "ack" in any case is one acknowledgement file; any other path is a
            // list file whose every line, blank ones included, becomes one entry, so a three-line
            // list gives three files.
            if (path.EndsWith("ack", StringComparison.CurrentCultureIgnoreCase))
            {
                FilesToProcess.Add(path);
            }
            else
            {

                using FileStream IDAutoPdfFile = File.Open(path, FileMode.Open);
                using var idfReader = new StreamReader(IDAutoPdfFile);
                while (!idfReader.EndOfStream)
                {
                    string line = idfReader.ReadLine();
                    FilesToProcess.Add(line);
                }
            }

            // Each file is read by the reader for the job's tax code, as of the period end.
            string taxCode = "";
            if (JobProperties.ContainsKey(JobProps.TaxCode.ToString()))
            {
                taxCode = JobProperties[JobProps.TaxCode.ToString()].ToString();
            }
            // Without a PeriodEnd property, today's date is passed to the reader.
            DateTime periodEnd = DateTime.Today;
            if (JobProperties.ContainsKey(JobProps.PeriodEnd.ToString()))
            {
                periodEnd = JobProperties[JobProps.PeriodEnd.ToString()].ToString().ToDate();
            }
            TaxAcknowledgementHelper helper = new TaxAcknowledgementHelper();
            foreach (string f in FilesToProcess)
            {
                LogTask(string.Format("Processing Acknowledgement File {0}", f), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
                foreach (var ack in helper.ReadAcknowledgementFile(taxCode, periodEnd, f))
                {
                    string company = string.Format("Company {0} ({1} {2})", ack.Co, ack.AccountNumberType, ack.AccountNumber);
                    LogTask(string.Format("{0}: {1} {2}", company, ack.ReturnType, ack.ItemStatus), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
                    // ErrorCodes and ErrorMessages are read as parallel lists by the same index,
                    // so ErrorMessages needs at least as many entries as ErrorCodes.
                    for (int i = 0; i < ack.ErrorCodes.Count; i++)
                    {
                        LogTask(string.Format("{0}: Error {1}: {2}", company, ack.ErrorCodes[i], ack.ErrorMessages[i]), JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                    }
                }
                // The file is deleted only after all of its acknowledgements are logged; an
                // exception from reading or deleting is not caught here and stops the remaining
                // files.
                if (DeleteFiles)
                {
                    File.Delete(f);
                }
            }
            // retVal is never set to false, so a run that reaches this point reports success.
            return retVal;
        }
    }
}
