/*
 * Sends PDF files to a printer chosen through job properties. PerformTask reads the input (Input,
 * else InputList), the Delete and SourceRequired flags, and the printer key (Output, else
 * printer). It resolves the printer through SPrinters and PrintUtility.GetPrinter, and stops with
 * false if no printer name comes back. It then collects either one PDF path or every line of a
 * list file and hands each to PrintUsingPdfReader. IsValid separately checks that PrintUtility
 * reports a PDF reader path that exists on disk.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Web.UI.WebControls;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSEntities.Entity;
using SelleNex.JobProcessors.JobHelpers;

namespace SelleNex.JobProcessors.Processors
{
    /// <summary>
    /// Used to print IDAutomation PDF files -- Long term may be used to handle new and improved PDF files.
    /// </summary>
    public class PrintDocuments : JobProcessorBase
    {
        /// <summary>
        /// The Properties that can be assigned to the JobProperties collection.
        /// </summary>
        public enum JobProps
        {
            FileList,
            Filename,
            Input,
            InputList,
            Output,
            Delete,
            SourceRequired,
            printer
        }



        public override string JobClassName
        {
            get
            {
                return "PrintDocuments.Net";
            }
        }

        /// <summary>
        /// Set from the Delete property during PerformTask, before any file is printed.
        /// </summary>
        public bool DeleteFiles { get; set; }

        /// <summary>
        /// Performs the assumed print task of a given PDF list file and to a valid printer.
        /// </summary>
        /// <returns>Successful Job Run?</returns>
        protected override bool PerformTask()
        {
            bool retVal = true;
            string InputSource = string.Empty;
            // Input takes precedence; without it InputList is read with no ContainsKey check, so
            // one of the two must exist.
            if (JobProperties.ContainsKey(JobProps.Input.ToString()))
            {
                InputSource = JobProperties[JobProps.Input.ToString()].ToString();
            }
            else
            {
                InputSource = JobProperties[JobProps.InputList.ToString()].ToString();
            }
            // Deletion defaults to on and SourceRequired to off unless the properties say
            // otherwise.
            bool DeleteFiles = true;

            bool RequireSource = false;
            if (JobProperties.ContainsKey(JobProps.Delete.ToString()))
            {
                DeleteFiles = JobProperties[JobProps.Delete.ToString()].ToString().ToBool();
            }
            if (JobProperties.ContainsKey(JobProps.SourceRequired.ToString()))
            {
                RequireSource = JobProperties[JobProps.SourceRequired.ToString()].ToString().ToBool();
            }

            this.DeleteFiles = DeleteFiles;
            if (string.IsNullOrEmpty(InputSource))
            {
                LogTask("No input found to print.", JobHelpers.JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }
            // Output is read without a ContainsKey check, so the key must exist; an empty value
            // falls back to the printer property when that is present.
            string printerPath = JobProperties[JobProps.Output.ToString()].ToString();
            if (string.IsNullOrEmpty(printerPath))
            {
                if (JobProperties.ContainsKey(JobProps.printer.ToString()))
                {
                    printerPath = JobProperties[JobProps.printer.ToString()].ToString();
                }
            }
            if (string.IsNullOrEmpty(printerPath))
            {
                LogTask("No printer supplied, please re-run this task and select a valid printer.", JobHelpers.JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }
            LogTask("Getting Printer Information", JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);

            // The app setting is parsed with ToBool and passed to GetPrinter as its second
            // argument.
            string GroupName = ConfigurationManager.AppSettings.Get("UsePrinterCodeToNameMapping");
            bool UseKeySecurityLayer = GroupName.ToBool();
            // The printer row is looked up by the key from the properties and then resolved by
            // GetPrinter; an empty PrinterName on the result means the printer was not found.
            SPrinters P = SPrinters.GetByPrimaryKey(printerPath);

            P = PrintUtility.GetPrinter(P, UseKeySecurityLayer);

            if (!string.IsNullOrEmpty(P.PrinterName))
            {
                LogTask(string.Format("Found printer {0} : {1}", P.PrinterName, P.DeviceDriver), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
                if (!string.IsNullOrEmpty(P.Port))
                {
                    LogTask(string.Format("Printer is using port: {0}", P.Port), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
                }
            }
            else
            {
                LogTask(string.Format("Could not find printer {0}", P.PhysicalPrinter), JobHelpers.JobLoggerUtility.ProgressLogLevel.Error);
                LogTask("Is this printer installed as the user running the Process Server?", JobHelpers.JobLoggerUtility.ProgressLogLevel.Error);
                // A missing printer is logged as an error and the job returns false.
                return false;
            }
            // Collect individual files to procress.
            List<string> FilesToProcess = new List<string>();
            // A path ending in "PDF" in any case is printed alone; any other path is a list file
            // with one path per line.
            if (InputSource.EndsWith("PDF", StringComparison.CurrentCultureIgnoreCase))
            {
                FilesToProcess.Add(InputSource);
            }
            else
            {
                using (FileStream IDAutoPdfFile = File.Open(InputSource, FileMode.Open))
                using (StreamReader idfReader = new StreamReader(IDAutoPdfFile))
                {
                    while (!idfReader.EndOfStream)
                    {
                        string line = idfReader.ReadLine();
                        FilesToProcess.Add(line);
                    }
                }
            }
            // Files are printed in list order, with the same printer and flags for each;
            // PerformTask returns true once the loop finishes.
            foreach (string f in FilesToProcess)
            {
                PrintUsingPdfReader(f, P, DeleteFiles, RequireSource);
            }
            return retVal;
        }
        public override bool IsValid()
        {
            bool retVal = true;
            // The reader path comes from PrintUtility; an empty path or a missing file makes the
            // processor invalid, and each case writes its own error entry to the Windows event
            // log.
            string PdfReaderPath = PrintUtility.GetReaderPath("");
            if (string.IsNullOrEmpty(PdfReaderPath))
            {
                EventLog.WriteEntry("ReadyPayProcessServer.Net", "PrintDocuments is invalid: no PDF Reader Specified  (Check Server Config -> AppSettings).", EventLogEntryType.Error);
                retVal = false;
            }
            else if (!File.Exists(PdfReaderPath))
            {
                EventLog.WriteEntry("ReadyPayProcessServer.Net", "PrintDocuments is invalid: Invalid Path PDF Reader Specified (Check Server Config -> AppSettings).", EventLogEntryType.Error);
                retVal = false;
            }
            return retVal;
        }
    }
}
