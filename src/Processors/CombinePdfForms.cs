/*
 * Merges the PDF files named in a list file into one output PDF. The list file is read line by
 * line and blank lines are dropped. The names may then be sorted. The list goes to
 * PdfHandler.CombineMultiplePDFs together with the output path and the delete flag, and that
 * call's log entries are copied into this job's log. When DeleteFiles is true, the list file
 * itself is deleted afterwards.
 */
using Entities;
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections.Generic;
using System.IO;

namespace SelleNex.JobProcessors.Processors
{
    public class CombinePdfForms : JobProcessorBase
    {

        #region Public Vars

        public override string JobClassName => "CombinePdfForms.Net";

        public enum JobProps
        {
            PdfFileList,
            Filename,
            Output,
            DeleteFiles,
            Sort
        }

        #endregion

        #region Protected functions

        protected override bool PerformTask()
        {
            bool performedJob = true;

            //Should hold the absolute .fileList
            string fileList = JobProperties[JobProps.PdfFileList.ToString()].ToString();

            string strOutputFile = string.Empty;
            // Filename takes precedence over Output when both are set.
            if (JobProperties.ContainsKey(JobProps.Filename.ToString()))
            {
                strOutputFile = JobProperties[JobProps.Filename.ToString()].ToString();
            }
            else
            {
                strOutputFile = JobProperties[JobProps.Output.ToString()].ToString();
            }
            LogTask("Final Output Filename: " + strOutputFile, JobLoggerUtility.ProgressLogLevel.Information);

            //See if we are to sort the files.
            bool sortFiles = false;
            if (JobProperties.ContainsKey(JobProps.Sort.ToString()))
            {
                sortFiles = JobProperties[JobProps.Sort.ToString()].ToString().ToBool();
                if (sortFiles)
                {
                    LogTask("Sorting Files", JobLoggerUtility.ProgressLogLevel.Information);
                }
            }

            //See if we are to disable deletion
            bool deleteFiles = false;
            // Without DeleteFiles, or when it is not true, both the input PDFs and the list file
            // are kept.
            if (JobProperties.ContainsKey(JobProps.DeleteFiles.ToString()))
            {

                string strDeleteFiles = JobProperties[JobProps.DeleteFiles.ToString()].ToString();
                deleteFiles = strDeleteFiles.ToBool();
                if (deleteFiles)
                {
                    LogTask("Input Files will be Deleted After.", JobLoggerUtility.ProgressLogLevel.Information);
                }
            }

            //set a list to put the file list in
            List<string> myFiles = new List<string>();
            //Fill it in
            try
            {
                // If reading fails, the error is logged and the job ends without merging
                // or deleting anything.
                StreamReader listReader = new StreamReader(fileList);
                // Each non-empty line is taken as one input path as written. Line order is the
                // merge order unless Sort is on.
                while (!listReader.EndOfStream)
                {
                    string tmpFile = listReader.ReadLine();
                    if (!string.IsNullOrEmpty(tmpFile))
                    {
                        myFiles.Add(tmpFile);
                    }
                }
                listReader.Close();
            }
            catch(Exception ex)
            {
                LogTask("Error reading input file.", JobLoggerUtility.ProgressLogLevel.Error);
                LogTask(ex.Message, JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }

            if (sortFiles)
            {
                // The default string comparer orders full paths character by character, not by any
                // number in them. In one folder, "10.pdf" sorts before "9.pdf".
                myFiles.Sort();
            }

            PdfHandler pdfHandler = new PdfHandler();
            List<JobLoggerUtility> results = pdfHandler.CombineMultiplePDFs(myFiles, strOutputFile, deleteFiles);
            foreach (JobLoggerUtility tmpLog in results)
            {
                LogTask(tmpLog);
            }

            if (deleteFiles)
            {
                LogTask("Deleting input file.", JobLoggerUtility.ProgressLogLevel.Information);
                // The list file is removed only after the merge call returns.
                File.Delete(fileList);
            }
            LogTask("Final output: " + strOutputFile, JobLoggerUtility.ProgressLogLevel.Information);
            // The output's existence is only logged. Once the list file has been read, the job
            // returns true either way.
            if (File.Exists(strOutputFile))
            {
                LogTask("Output File Does Exist", JobLoggerUtility.ProgressLogLevel.Information);
            }
            else
            {
                LogTask("Output File Does NOT Exist", JobLoggerUtility.ProgressLogLevel.Warning);
            }


            return performedJob;
        }
        #endregion
    }
}
