/*
 * Produces one company's year-end ACA forms as PDF files and can send the result to a printer.
 * PerformTask reads the job properties and builds a CompanyACAFormHelper for the job's company and
 * year. It takes the output choices either from the OverrideDeliveryMethod properties or from the
 * company's configured forms delivery method. It then removes earlier files with the same names,
 * produces the company form and/or the employee forms, and merges them into one package PDF. When
 * printing without the PDF option, PrintUsingPdfReader runs the configured PDF reader as a hidden
 * process and waits for it in bounded polls. IsValid checks that a reader path is configured and
 * that the file exists.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSSQL;
using SelleNex.KYSSSQL.Reports;

namespace SelleNex.JobProcessors.Processors
{
    /// <summary>
    /// ProduceACAForms
    /// </summary>
    public class ProduceACAForms : JobProcessorBase
    {
        #region Job Parameters

        /// <summary>
        /// Job Property Keys
        /// </summary>
        public enum JobProps
        {
            /// <summary>
            /// Processing Date
            /// </summary>
            YearEnd,

            /// <summary>
            /// Output File Name
            /// </summary>
            Filename,

            /// <summary>
            /// Override the delivery method with the parameters provided.
            /// </summary>
            OverrideDeliveryMethod,

            /// <summary>
            /// Print ALL Documents for the Company
            /// </summary>
            PrintAll,

            /// <summary>
            /// Documents Portal Output
            /// </summary>
            DocumentPortal,

            /// <summary>
            /// Documents Portal + Output
            /// </summary>
            DocumentPortalPlus,

            /// <summary>
            /// Generate PDF of Output Documents
            /// </summary>
            PDF,

            /// <summary>
            /// Output folder for the generated PDF's
            /// </summary>
            PDFPath,

            /// <summary>
            /// Printer
            /// </summary>
            Printer,

            /// <summary>
            /// Preparer
            /// </summary>
            Preparer,

            /// <summary>
            /// IRS Pressure-Sealing Requirements (Yes)
            /// </summary>
            PressureSealed,

            /// <summary>
            /// Publish Forms
            /// </summary>
            PublishForms,

            /// <summary>
            /// Produces Corrected Forms
            /// </summary>
            Corrections,

            /// <summary>
            /// Masks all the SSN's on the produced output
            /// </summary>
            MaskSSN,

            /// <summary>
            /// Print only the 1094-C
            /// </summary>
            Print1094,

            /// <summary>
            /// Print only the 1095-C's
            /// </summary>
            Print1095,
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the Name of this Job Processor.
        /// </summary>
        public override string JobClassName
        {
            get { return "ProduceACAForms.Net"; }
        }

        public bool DeleteFiles { get; set; }

        #endregion

        #region JobProcessor Task Overrides

        /// <summary>
        /// The Actual Process/Task that is performed as part of this JobProcessor.
        /// </summary>
        /// <returns></returns>
        protected override bool PerformTask()
        {
            LogTask("Producing Year End ACA Forms", JobLoggerUtility.ProgressLogLevel.Information);
            // tRetVal is never changed; the method returns false only when printing is required
            // but no printer was supplied.
            bool tRetVal = true;

            //--------------------------------------------------------------------------------------------
            // Look through job props to get params
            //--------------------------------------------------------------------------------------------
            bool PrintAll = false;
            // Every flag starts false and changes only when its job property is present, parsed
            // with ToBool.
            bool DocumentPortal = false;
            bool DocumentPortalPlus = false;
            bool PDF = false;
            bool BuildForms = false;
            bool BuildCorrected = false;
            bool MaskSSN = false;
            bool Print1094 = false;
            bool Print1095 = false;

            if (JobProperties.ContainsKey(JobProps.PublishForms.ToString()))
            {
                // PublishForms maps to BuildForms, and Corrections to BuildCorrected; both are
                // fixed into the helper when it is constructed.
                BuildForms = JobProperties[JobProps.PublishForms.ToString()].ToString().ToBool();
            }

            if (JobProperties.ContainsKey(JobProps.Corrections.ToString()))
            {
                BuildCorrected = JobProperties[JobProps.Corrections.ToString()].ToString().ToBool();
            }

            if (JobProperties.ContainsKey(JobProps.PDF.ToString()))
            {
                PDF = JobProperties[JobProps.PDF.ToString()].ToString().ToBool();
            }

            if (JobProperties.ContainsKey(JobProps.MaskSSN.ToString()))
            {
                MaskSSN = JobProperties[JobProps.MaskSSN.ToString()].ToString().ToBool();
            }

            if (JobProperties.ContainsKey(JobProps.Print1094.ToString()))
            {
                Print1094 = JobProperties[JobProps.Print1094.ToString()].ToString().ToBool();
            }

            if (JobProperties.ContainsKey(JobProps.Print1095.ToString()))
            {
                Print1095 = JobProperties[JobProps.Print1095.ToString()].ToString().ToBool();
            }

            // True only when both flags are false, whether absent or set off; after this block at
            // least one of them is true.
            if((Print1094 || Print1095) == false)
            {
                Print1094 = Print1095 = true; //Backwards compatibility - Before we added the Print1094 and Print1095 jobproperties,
                                              //it was implicit that we would print both forms
            }

            // With no YearEnd property this stays DateTime.MinValue, whose Year is 1, so the file
            // names below would carry "1" as the year.
            DateTime YearEnd = DateTime.MinValue;
            if (JobProperties.ContainsKey(JobProps.YearEnd.ToString()))
            {
                YearEnd = JobProperties[JobProps.YearEnd.ToString()].ToString().ToDate();
            }

            // An absent Preparer is passed to the helper as an empty string.
            string Preparer = string.Empty;
            if (JobProperties.ContainsKey(JobProps.Preparer.ToString()))
            {
                Preparer = JobProperties[JobProps.Preparer.ToString()].ToString();
            }

            bool PressureSealed = false;
            if (JobProperties.ContainsKey(JobProps.PressureSealed.ToString()))
            {
                PressureSealed = JobProperties[JobProps.PressureSealed.ToString()].ToString().ToBool();
            }

            //--------------------------------------------------------------------------------------------
            // Create Form Producer
            //--------------------------------------------------------------------------------------------
            CompanyACAFormHelper tProducer =
                new CompanyACAFormHelper(JobEntity.Co, YearEnd, Preparer, BuildCorrected, BuildForms);

            // MaskSSN is set on the helper after construction but before any form is produced, so
            // it applies to every output below.
            tProducer.MaskSSN = MaskSSN;

            bool OverrideDeliveryMethod = false;

            if (JobProperties.ContainsKey(JobProps.OverrideDeliveryMethod.ToString()))
            {
                OverrideDeliveryMethod = StringExtensionsClass.ToBool(JobProperties[JobProps.OverrideDeliveryMethod.ToString()].ToString());
            }
            // In override mode the three output flags come only from job properties, and any
            // missing one stays false; otherwise they come from the company's FormsDeliveryMethod.
            if (OverrideDeliveryMethod)
            {
                LogTask("Overriding the delivery of Forms", JobLoggerUtility.ProgressLogLevel.Information);

                if (JobProperties.ContainsKey(JobProps.PrintAll.ToString()))
                {
                    PrintAll = StringExtensionsClass.ToBool(JobProperties[JobProps.PrintAll.ToString()].ToString());
                }

                if (JobProperties.ContainsKey(JobProps.DocumentPortal.ToString()))
                {
                    DocumentPortal = StringExtensionsClass.ToBool(JobProperties[JobProps.DocumentPortal.ToString()].ToString());
                }

                if (JobProperties.ContainsKey(JobProps.DocumentPortalPlus.ToString()))
                {
                    DocumentPortalPlus = StringExtensionsClass.ToBool(JobProperties[JobProps.DocumentPortalPlus.ToString()].ToString());
                }
            }
            else
            {
                //--------------------------------------------------------------------------------------------
                // Output Types
                //--------------------------------------------------------------------------------------------
                PrintAll = string.IsNullOrEmpty(tProducer.AcaInfo.FormsDeliveryMethod) ||
                    tProducer.AcaInfo.FormsDeliveryMethod.EqualsIgnoreCase("Print");
                // These are whole-value, case-insensitive matches, so "documentsportal+" sets only
                // DocumentPortalPlus. A method matching none of the three values, and not empty,
                // leaves all three outputs off.
                DocumentPortal = tProducer.AcaInfo.FormsDeliveryMethod.EqualsIgnoreCase("DocumentsPortal");
                DocumentPortalPlus = tProducer.AcaInfo.FormsDeliveryMethod.EqualsIgnoreCase("DocumentsPortal+");
            }

            tProducer.IsPressureSealed = PressureSealed;
            // IsPrinting follows PrintAll even when the PDF option later stops the actual
            // printing.
            tProducer.IsPrinting = PrintAll;

            // The helper's temp directory is the default folder. PDFPath replaces it only when PDF
            // is true and the path is non-empty.
            string FileName = tProducer.TempDirectory.Path;
            if (JobProperties.ContainsKey(JobProps.PDFPath.ToString()))
            {
                if (PDF)
                {
                    FileName = JobProperties[JobProps.PDFPath.ToString()].ToString();
                    if (string.IsNullOrEmpty(FileName))
                    {
                        FileName = tProducer.TempDirectory.Path;
                    }
                }
            }

            // A trailing separator is added so the folder ends in one.
            if (!FileName.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                FileName += Path.DirectorySeparatorChar;
            }

            // IsCorrected comes from the helper's form record, not from the Corrections job
            // property. It only adds "COR" to the file names.
            bool IsCorrected = tProducer.Form.IsCorrection.ToBool();

            LogTask(string.Format("Output Option: Documents Portal + : {0}", (DocumentPortalPlus ? "Yes" : "No")), 
                JobLoggerUtility.ProgressLogLevel.Information);
            tProducer.EmployeeDocumentsPortal = DocumentPortalPlus;
            LogTask(string.Format("Output Option: Documents Portal : {0}", (DocumentPortal ? "Yes" : "No")), 
                JobLoggerUtility.ProgressLogLevel.Information);
            tProducer.DocumentsPortal = DocumentPortal;
            LogTask(string.Format("Output Option: Print/PDF : {0}", (PrintAll ? "Yes" : "No")), 
                JobLoggerUtility.ProgressLogLevel.Information);

			// Package suffix: both forms give "_Package", only the 1094 gives "_1094", and only
			// the 1095 gives "_1095". At least one flag is true here, so these cases cover every
			// combination.
			string wholePkg = "_Package";
			if(Print1094 == true && Print1095 == false)
				wholePkg = "_1094";
			if(Print1094 == false)
			{
				if(Print1095 == true)
					wholePkg = "_1095";
			}
            // The format adds "_" before a suffix that already starts with "_". A corrected
            // package therefore ends in "COR__Package.PDF".
            var PackageFileName =
                $"{tProducer.Company.Co}{YearEnd.Year.ToString()}{tProducer.Form.FormCode}{(IsCorrected ? "COR" : "")}_{wholePkg}.PDF";
            var PackageFilePath = Path.Combine(FileName, PackageFileName);
            // A file left by an earlier run for the same company, year and form code is removed so
            // it does not remain at this path.
            if (File.Exists(PackageFilePath))
            {
                File.Delete(PackageFilePath);
            }

            // The employee file name swaps "1094" for "1095" inside the form code and ends in
            // "_EE.PDF".
            var eeFileName =
                $"{tProducer.Company.Co}{YearEnd.Year.ToString()}{tProducer.Form.FormCode.Replace("1094", "1095")}{(IsCorrected ? "COR" : "")}_EE.PDF";
            var eeFilePath = Path.Combine(FileName, eeFileName);
            if (File.Exists(eeFilePath))
            {
                File.Delete(eeFilePath);
            }

            // The company form file has no suffix after the optional "COR".
            var empFileName =
                $"{tProducer.Company.Co}{YearEnd.Year.ToString()}{tProducer.Form.FormCode}{(IsCorrected ? "COR" : "")}.PDF";
            var empFilePath = Path.Combine(FileName, empFileName);
            if (File.Exists(empFilePath))
            {
                File.Delete(empFilePath);
            }

            // tFilesCombined is filled company form first, then employee forms, and that order is
            // passed to the merge step.
            List<string> tFilesCombined = new List<string>();
            List<JobLoggerUtility> tLoggers = new List<JobLoggerUtility>();

            //--------------------------------------------------------------------------------------------
            // Produce PDF's from Reports
            //--------------------------------------------------------------------------------------------
            
            if(Print1094 == true)
            {
				LogTask("Producing Company Form", JobLoggerUtility.ProgressLogLevel.Information);
				// The helper writes the company form to empFilePath and returns log entries, which
				// are copied into this job's log.
				tLoggers = tProducer.ProduceCompanyForms(empFilePath);
				foreach (JobLoggerUtility logger in tLoggers)
				{
					LogTask(logger);
				}
				tFilesCombined.Add(empFilePath);
			}
            else
			{
				LogTask("Skip Producing Company Form. Print1094 = false", JobLoggerUtility.ProgressLogLevel.Information);
			}
			
			if(Print1095 == true)
            {
				LogTask("Producing Employee Forms", JobLoggerUtility.ProgressLogLevel.Information);
				// The employee forms also receive BuildCorrected, the job property value rather
				// than IsCorrected.
				tLoggers = tProducer.ProduceEmployeeForms(eeFilePath, BuildCorrected);
				foreach (JobLoggerUtility logger in tLoggers)
				{
					LogTask(logger);
				}
				tFilesCombined.Add(eeFilePath);

				foreach (JobLoggerUtility logger in tLoggers)
				{
					LogTask(logger);
				}
			}
            else
            {
                LogTask("Skip Producing Employee Forms. Print1095 = false", JobLoggerUtility.ProgressLogLevel.Information);
            }

            //--------------------------------------------------------------------------------------------
            // Combine PDF's 
            //--------------------------------------------------------------------------------------------
            LogTask("Combining Forms for Print", JobLoggerUtility.ProgressLogLevel.Information);
            // The logs returned by the combine step are written to the job log.
            tLoggers = tProducer.CombineMultiplePDFs(tFilesCombined, PackageFilePath, true);
            foreach (JobLoggerUtility logger in tLoggers)
            {
                LogTask(logger);
            }

            //--------------------------------------------------------------------------------------------
            // Print Output
            //--------------------------------------------------------------------------------------------
            if (PrintAll && !PDF)
            {
                //--------------------------------------------------------------------------------------------
                // Get Printer Information
                //--------------------------------------------------------------------------------------------
                LogTask("Printing Output", JobLoggerUtility.ProgressLogLevel.Information);
                // This block runs only when PrintAll is on and PDF is off; otherwise the package
                // simply stays in the output folder. A missing or empty Printer property fails the
                // job after the package has already been built.
                string Printer = JobProperties.ContainsKey(JobProps.Printer.ToString())
                    ? Convert.ToString(JobProperties[JobProps.Printer.ToString()])
                    : string.Empty;

                if (string.IsNullOrEmpty(Printer))
                {
                    LogTask("No printer supplied, please re-run this task and select a valid printer.", JobLoggerUtility.ProgressLogLevel.Error);
                    return false;
                }

                LogTask("Getting Printer Information", JobLoggerUtility.ProgressLogLevel.Information);

                // The app setting UsePrinterCodeToNameMapping is read as a bool and passed to
                // PrintUtility.GetPrinter together with the looked-up record.
                string UsePrinterMapping = System.Configuration.ConfigurationManager.AppSettings.Get("UsePrinterCodeToNameMapping");
                bool UsePrinterCodeToNameMapping = UsePrinterMapping.ToBool();

                // Printer is used as the SPrinters primary key. A missing record is only logged,
                // and null is still passed on to GetPrinter.
                SPrinters tPrinter = SPrinters.GetByPrimaryKey(Printer);
                if (tPrinter == null)
                {
                    LogTask("No SPrinters record found with name " + Printer, JobLoggerUtility.ProgressLogLevel.Information);
                }
                tPrinter = PrintUtility.GetPrinter(tPrinter, UsePrinterCodeToNameMapping);

                //--------------------------------------------------------------------------------------------
                // Send to Printer
                //--------------------------------------------------------------------------------------------
                LogTask("Calling PrintUsingPdfReader", JobLoggerUtility.ProgressLogLevel.Information);
                // The package file is deleted after a confirmed exit, and a missing file is not
                // treated as an error. The return value is not used, so printing never changes the
                // job result.
                PrintUsingPdfReader(PackageFilePath, tPrinter, true, false);
            }

            return tRetVal;
        }

        /// <summary>
        /// Runs the PDF reader to print fileName on the given printer, waiting a bounded time for
        /// the reader to exit before optionally deleting the file.
        /// </summary>
        protected override bool PrintUsingPdfReader(string fileName, SPrinters printer, bool deleteFiles, bool failIfMissing)
        {
            LogTask("Sending " + fileName + " to " + printer.PrinterName + ".", JobLoggerUtility.ProgressLogLevel.Information);
            // Existence is checked only when failIfMissing is set; otherwise a missing file goes
            // straight to the reader.
            if (failIfMissing && System.IO.File.Exists(fileName) == false)
            {
                LogTask("PrintUsingPdfReader Failed to print file. Failed to find file. Skipping.", JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }


            // Both the reader executable and an optional argument template are looked up under the
            // "ACA" key.
            string readerExe = PrintUtility.GetReaderPath("ACA");
            string readerArgs = PrintUtility.GetReaderArguments("ACA");

            string program = readerExe;
            // Default arguments are " /t \"file\"  \"printer\"". The leading space keeps the
            // program and the arguments apart in the debug log line below.
            string commandLineArgs = " /t \"" + fileName + "\"  \"" + printer.PrinterName + "\"";
            if (!string.IsNullOrEmpty(readerArgs))
            {
                LogTask("Using Arguments Template from Configuration Settings", JobLoggerUtility.ProgressLogLevel.Information);
                // The template replaces the default entirely and adds no quotes. For example, "/t
                // [FileName] [Printer]" becomes "/t " plus the raw path and printer name, so the
                // template must supply any quoting.
                commandLineArgs = readerArgs;
                commandLineArgs = commandLineArgs.Replace("[Printer]", printer.PrinterName);
                commandLineArgs = commandLineArgs.Replace("[Port]", printer.Port);
                commandLineArgs = commandLineArgs.Replace("[PhysicalPrinter]", printer.PhysicalPrinter);
                commandLineArgs = commandLineArgs.Replace("[FileName]", fileName);
            }

            LogTask(program + commandLineArgs, JobLoggerUtility.ProgressLogLevel.Debug);
            System.Diagnostics.Process execute = new System.Diagnostics.Process();
            execute.StartInfo = new System.Diagnostics.ProcessStartInfo(program, commandLineArgs);
            // UseShellExecute must be false for .NET to allow redirecting standard output and
            // error.
            execute.StartInfo.UseShellExecute = false;
            execute.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            execute.StartInfo.CreateNoWindow = true;
            execute.StartInfo.RedirectStandardError = true;
            execute.StartInfo.RedirectStandardOutput = true;
            execute.Start();
            LogTask(string.Format("Process Id: {0}", execute.Id), JobLoggerUtility.ProgressLogLevel.Debug);

            // The first wait allows up to 2000 ms for the reader to finish on its own.
            execute.WaitForExit(2000);

            bool KeepWaiting = true;
            int TimesChecked = 0;

            // ForceWait is true here only if the reader has already exited; it later decides
            // whether the file may be deleted.
            bool ForceWait = execute.HasExited;
            int MaxChecks = 15;

            if (ForceWait)
            {
                KeepWaiting = false;
            }

            if (!KeepWaiting)
            {
                LogTask("Process Already Killed.", JobLoggerUtility.ProgressLogLevel.Debug);
            }

            // Each pass waits 100 ms, then up to 2000 ms more while the reader runs, counting slow
            // passes. Worst case is 2000 + 15 × 2100 = 33,500 ms before the loop gives up.
            while (KeepWaiting)
            {
                execute.Refresh();
                execute.WaitForExit(100);
                              
                LogTask("Checking Process...", JobLoggerUtility.ProgressLogLevel.Debug);
                if (!execute.HasExited)
                {
                    LogTask("Sleeping for 2000 milliseconds", JobLoggerUtility.ProgressLogLevel.Debug);
                    execute.WaitForExit(2000);
                    TimesChecked++;
                }

                // After a timeout ForceWait stays false; after an exit it becomes true.
                if (execute.HasExited || TimesChecked == MaxChecks)
                {
                    if (TimesChecked == MaxChecks)
                    {
                        LogTask("Forcefully killing process.", JobLoggerUtility.ProgressLogLevel.Debug);
                    }
                    else
                    {
                        LogTask("Process Has Exited, Killing the Process.", JobLoggerUtility.ProgressLogLevel.Debug);
                        ForceWait = true;
                    }
                    IntPtr ptr = execute.Handle;
                    // Close releases this Process object's resources; it does not end the reader
                    // process.
                    execute.Close();
                    KeepWaiting = false;
                }
            }


            // ForceWait is still false only when all 15 checks passed without the reader exiting.
            if (!ForceWait)
            {
                // Didn't Exit after the maximum amount of attempts to clean up.
                LogTask("Unable to validate whether the print job did complete or not.", JobLoggerUtility.ProgressLogLevel.Warning);
            }

            // The file is deleted only after a confirmed exit, so a reader that may still be
            // reading it keeps its file.
            if (deleteFiles)
            {
                if (ForceWait)
                {
                    LogTask("Deleting the file.", JobLoggerUtility.ProgressLogLevel.Debug);
                    System.IO.File.Delete(fileName);
                }
            }

            // Reaching this point always returns true; the only false result is the missing-file
            // case above.
            return true;
        }

        /// <summary>
        /// Checks the reader found under an empty key, which may differ from the "ACA" reader used
        /// for printing. Each failure is written to the Windows event log under the
        /// "ReadyPayJobProcessor" source.
        /// </summary>
        public override bool IsValid()
        {
            bool RetVal = true;

            string FullPath;
            FullPath = PrintUtility.GetReaderPath("");

            if (string.IsNullOrEmpty(FullPath))
            {
                System.Diagnostics.EventLog.WriteEntry("ReadyPayJobProcessor", "PrintDocuments is invalid: no PDF Reader Specified " +
                    " (Check Server Config -> AppSettings).", System.Diagnostics.EventLogEntryType.Error);
                RetVal = false;
            }
            else
            {
                // A configured path that does not point to an existing file also makes the
                // processor invalid.
                if (!System.IO.File.Exists(FullPath)) 
                {
                    System.Diagnostics.EventLog.WriteEntry("ReadyPayJobProcessor", "PrintDocuments is invalid: Invalid Path PDF Reader Specified" +
                        " (Check Server Config -> AppSettings).", System.Diagnostics.EventLogEntryType.Error);
                    RetVal = false;
                }
            }

            return RetVal;
        }

        #endregion
    }
}
