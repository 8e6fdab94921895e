/*
 * Imports a provider's rate file, either XML or a zip of files, into company tax records and
 * writes a CSV summary. PerformTask settles the provider code and collects the input files. It
 * reads every DataExchangeRecord with TaxAcknowledgementHelper and deletes the inputs if asked.
 * For each record whose company exists, it compares each detail's new rate with the company's CTax
 * rows for that tax code: it ends an overlapping row and saves a new row for the new rate, or adds
 * a fresh CTax built from STaxCodes defaults. PreviousTaxRate and statusMsg on each detail are
 * filled along the way, and CreateOutputFile writes them out at the end.
 */
using Entities;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Sql;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.JobProcessors.JobHelpers;

namespace SelleNex.JobProcessors.Processors
{
    /// <summary>
    /// Handles importing the rate file sent by FSET.
    /// </summary>
    public class FSETDataExchange : JobProcessorBase
    {

        /// <summary>
        /// Job Properties, these should match the parameters added to the database.
        /// </summary>
        public enum JobProps
        {
            TaxCode,
            Provider,
            FileName,
            PeriodEnd,
            Output,
            Delete
        }

        public override string JobClassName
        {
            get
            {
                return "FSETDataExchange.Net";
            }
        }

        /// <summary>
        /// Generates the output file in the Temp directory.
        /// </summary>
        /// <param name="data">Data to Log</param>
        /// <param name="provider">Source of the data.</param>
        /// <returns>Successful Finish?</returns>
        public bool CreateOutputFile(List<DataExchangeRecord> data, string provider)
        {
            // The Temp path is used as a plain prefix, so it must end with a separator; month and
            // day are not zero-padded, so month 3 and day 5 put "35" after the year.
            SPath SP = SPath.GetByPrimaryKey("Temp");
            string outputName = string.Format("{0}DataExchange_{1}_{2}{3}{4}.csv", SP.Path, provider, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            // The check is made before the writer opens the file in append mode, which creates it;
            // the header is written only for a new file, so later runs with the same name add rows
            // under the first header.
            bool alreadyExists = File.Exists(outputName);
            LogTask(string.Format("Logging Results: {0}", outputName), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);

            using (StreamWriter sw = new StreamWriter(outputName, true))
            {
                if (!alreadyExists)
                {
                    sw.WriteLine(string.Format("Co,Name/DBA,Company Status,FederalEIN,State EIN,TaxCode,Old Rate,New Rate,Effective Date,Status Msg"));
                }
                foreach (DataExchangeRecord d in data)
                {
                    string RecordLine = "";
                    // A record with no Co gets these placeholders, and d.Company is read only when
                    // Co is set.
                    string CoIDField = "Not Found";
                    string CoName = "Unknown";
                    string CoStatus = "Not Found";

                    if (!string.IsNullOrEmpty(d.Co))
                    {
                        CoIDField = d.Co;
                        CoName = d.Company.Name;
                        // A non-empty Dba replaces the company name in the report.
                        if (!string.IsNullOrEmpty(d.Company.Dba))
                        {
                            CoName = d.Company.Dba;
                        }
                        CoStatus = d.Company.Status;
                    }
                    // Fields are joined with plain commas and no quoting, so a value holding a
                    // comma spreads over extra columns.
                    RecordLine = string.Format("{0},{1},{2}", CoIDField, CoName, CoStatus);


                    // One row is written per detail, so a record with no details adds nothing to
                    // the file.
                    foreach (DataExchangeRecordDetail detail in d.Details)
                    {
                        string DetailLine = string.Format("{0},{1},{2},{3},{4},{5},{6},{7}", RecordLine, d.FederalEIN, d.StateWithholdingNumber, detail.TaxCode, detail.PreviousTaxRate, detail.TaxRate, detail.StartDate, detail.statusMsg);
                        sw.WriteLine(DetailLine);
                    }
                }
            }

            // Returns true whenever it finishes; any file error is thrown as an exception rather
            // than turned into false.
            return true;
        }

        /// <summary>
        /// Performs the Data Exchange Process, assuming correctly formatted properties files. Calls CreateOutputFile with the results.
        /// </summary>
        /// <returns>Successful Finish?</returns>
        protected override bool PerformTask()
        {
            bool retVal = true;
            // FileName is read without a ContainsKey check, so the property must exist.
            string path = JobProperties[JobProps.FileName.ToString()].ToString();
            string Provider = "";
            if (JobProperties.ContainsKey(JobProps.Provider.ToString()))
            {
                Provider = JobProperties[JobProps.Provider.ToString()].ToString();
            }
            // An absent or empty Provider falls back to the TaxCode property.
            if (string.IsNullOrEmpty(Provider))
            {
                if (JobProperties.ContainsKey(JobProps.TaxCode.ToString()))
                {
                    Provider = JobProperties[JobProps.TaxCode.ToString()].ToString();
                }
            }
            // Values longer than two characters are treated as state names and replaced by the
            // matching state code when SStates finds one; two-letter values are kept as codes. The
            // result is later compared with "CA".
            if (Provider.Length > 2)
            {
                SStates match = SStates.GetByName(Provider);
                if (match != null && match.IsExistingEntity)
                {
                    Provider = match.State;

                }
            }

            LogTask(string.Format("Processing Tax Code Data Exchange File for {0}", Provider), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
            bool DeleteInput = true;
            if (JobProperties.ContainsKey(JobProps.Delete.ToString()))
            {
                DeleteInput = JobProperties[JobProps.Delete.ToString()].ToString().ToBool();
            }

            if (string.IsNullOrEmpty(path))
            {
                LogTask("No path found to process data exchange files.", JobHelpers.JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }

            // Collect individual files to procress.
            List<string> FilesToProcess = new List<string>();
            bool GotFromZip = false;
            SPath SP = SPath.GetByPrimaryKey("Temp");
            // Zip contents are extracted into a folder named after the job inside the Temp path.
            string UnzippedPath = Path.Combine(SP.Path, JobEntity.Job);
            LogTask(string.Format("Processing Input File {0}", path), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
            // A path ending in "xml" in any case is processed alone; anything else is handled as a
            // zip, and every file directly inside the extraction folder is processed.
            if (path.EndsWith("xml", StringComparison.CurrentCultureIgnoreCase))
            {
                FilesToProcess.Add(path);
            }
            else // Process ZIP File
            {
                LogTask("Extracting Zip File", JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
                GotFromZip = true;
                FileInfo ToDecompress = GetFileInfo(path);
                ZipUtility.Decompress(ToDecompress, UnzippedPath);
                foreach (string f in Directory.GetFiles(UnzippedPath))
                {
                    FilesToProcess.Add(f);
                }
            }
            TaxAcknowledgementHelper helper = new TaxAcknowledgementHelper();
            LogTask(string.Format("Processing {0} Rate File", Provider), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
            List<DataExchangeRecord> CompanyData = new List<DataExchangeRecord>();
            foreach (string f in FilesToProcess)
            {

                LogTask(string.Format("Processing Individual File {0}", f), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
                // Records from all files are collected before any company is updated, so the
                // inputs can be deleted before the database work starts.
                List<DataExchangeRecord> FileData = helper.ReadDataExchangeFile(Provider, f);
                foreach (DataExchangeRecord dr in FileData)
                {
                    CompanyData.Add(dr);
                }
                // A failed delete is logged as a warning and processing continues.
                if (DeleteInput)
                {
                    try
                    {

                        File.Delete(f);
                    }
                    catch (Exception E)
                    {
                        LogTask("Failed to delete input file.", JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                        LogTask(E.Message, JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                    }
                }
            }
            if (DeleteInput)
            {
                try
                {
                    if (GotFromZip)
                    {
                        // Directory.Delete without the recursive flag removes only an empty
                        // folder, so it succeeds only if every extracted file was deleted above; a
                        // failure is logged as a warning.
                        Directory.Delete(UnzippedPath);
                    }
                }
                catch (Exception E)
                {
                    LogTask("Failed to delete zipped directory.", JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                    LogTask(E.Message, JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                }
            }
            // Extract the data into the company records.

            foreach (DataExchangeRecord d in CompanyData)
            {
                // Records without an existing company get no tax updates but are still written to
                // the CSV.
                if (d.Company != null && d.Company.IsExistingEntity)
                {
                    // Copying Co here makes CreateOutputFile report the company rather than "Not
                    // Found".
                    d.Co = d.Company.Co;
                    LogTask(string.Format("Processing Company {0}", d.Company.Co), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
                    // The company's CTax rows are loaded once and reused for all details of the
                    // record.
                    List<CTax> CurrentTaxes = CTax.GetListByCompany(d.Company.Co, true);

                    foreach (DataExchangeRecordDetail detail in d.Details)
                    {
                        LogTask(string.Format("Processing Tax {0}", detail.TaxCode), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
                        // Get any taxes of this code that end on or after the new start date.
                        List<CTax> InRange = CurrentTaxes.Where(t => t.Tcode == detail.TaxCode && t.EndDate.ToDate() >= detail.StartDate).ToList();
                        //Gets the last one for processing. 
                        List<CTax> OutOfRange = CurrentTaxes.Where(t => t.Tcode == detail.TaxCode && t.EndDate.ToDate() < detail.EndDate).ToList();
                        // OutOfRange holds this code's rows ending before the detail's end date,
                        // sorted latest first so index 0 is the most recent; it is used only to
                        // fill PreviousTaxRate when InRange is empty.
                        if (OutOfRange == null)
                        {
                            OutOfRange = new List<CTax>();
                        }
                        else
                        {
                            OutOfRange = OutOfRange.OrderByDescending(o => o.EndDate.ToDate()).ToList();
                        }
                        if (InRange == null)
                        {
                            InRange = new List<CTax>();
                        }
                        // This blank entity is kept only when no row is in range; otherwise it is
                        // replaced by the in-range row that ends last.
                        CTax AddNewRecord = CTax.CreateEntity(true);
                        if (InRange.Count > 0) // Exiting Date Ranges that intersects our range.  Handle these cases.
                        {
                            // Sorting ascending by end date and taking the last item picks the row
                            // that ends latest. That same object is later ended and then saved
                            // again as the new rate.
                            InRange = InRange.OrderBy(t => t.EndDate.ToDate()).ToList();
                            AddNewRecord = InRange[InRange.Count - 1];
                            double CurrentRate = AddNewRecord.OverrideTaxRate.ToDouble();
                            if (CurrentRate == 0)
                                // They keep the rate in the state table, so you get the override rate. If 0, you need to look up the STax Table to get the default.
                            {
                                // The state table default is looked up as of the new start date.
                                STaxTable InitialRate = AddNewRecord.GetSTaxTable(detail.StartDate, "N/A");
                                if (InitialRate != null && InitialRate.IsExistingEntity)
                                {
                                    CurrentRate = InitialRate.ErTaxRate.ToDouble();
                                }
                            }
                            // The difference is rounded to six decimals so floating-point noise
                            // does not count as a change; a current rate of 0.034 and a new rate
                            // of 0.031 give 0.003.
                            double RateAdjustment = Math.Round(CurrentRate - detail.TaxRate, 6);
                            if (detail.TaxRate == 0 && AddNewRecord.BlockTax.ToBool())
                            // Special Case, blocked would be a 0 in their report, so setting to 0 with block will cause an adjustment and no allow it to stop the rate.
                            {
                                LogTask(string.Format("Tax Code is Blocked, forcing the update of This Tax to Not Happen."), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
                                RateAdjustment = 0;
                            }

                            // The previous rate is recorded even when the detail is skipped below.
                            detail.PreviousTaxRate = CurrentRate;

                            // Same Rate?
                            if (RateAdjustment == 0)
                            {
                                // A detail is skipped only when the rate is unchanged and the
                                // start date is the same day; the same rate with a new start date
                                // still creates a row.
                                if (detail.StartDate.ToShortDateString() == AddNewRecord.StartDate.ToShortDateString())
                                {
                                    // Ok, this case doesn't need a new record.
                                    continue;
                                }
                            }

                            LogTask(string.Format("Existing OverrideTaxRate {0}", AddNewRecord.OverrideTaxRate.ToDouble()), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
                            LogTask(string.Format("New Rate {0}", detail.TaxRate), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
                            LogTask(string.Format("Adjustment {0}", RateAdjustment), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);

                            // The row is ended only when it runs past the new start and began
                            // strictly before it; a new start on the 1st of a month sets the end
                            // to the last day of the month before.
                            if (AddNewRecord.EndDate.ToDate() > detail.StartDate && AddNewRecord.StartDate.ToShortDate() < detail.StartDate)
                            //We overlap the existing rate.  Update it to end on the day before our new date. //.ToShortDate() to ensure everything lines up!
                            {
                                LogTask(string.Format("Ending Existing Rate."), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
                                // Dates are stored on CTax as short date strings.
                                AddNewRecord.EndDate = detail.StartDate.AddDays(-1).ToShortDateString();
                                try
                                {
                                    if (!AddNewRecord.Save()) // Update Failed
                                    {
                                        LogTask(string.Format("Failed to End Existing Tax Rate."), JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                                        StringBuilder errors = new StringBuilder();
                                        errors.Append("Details: ");
                                        foreach (string s in AddNewRecord.Errors)
                                        {
                                            errors.AppendFormat("\n{0}", s);
                                        }
                                    }
                                    else
                                    {
                                        detail.statusMsg += "Ended Previous Rate. ";
                                    }
                                }
                                catch (Exception E)
                                {
                                    LogTask(string.Format("Caught Exception While Trying to End Existing Tax Rate."), JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                                    LogTask(E.Message, JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                                    StringBuilder errors = new StringBuilder();
                                    errors.Append("Details: ");
                                    foreach (string s in AddNewRecord.Errors)
                                    {
                                        errors.AppendFormat("\n{0}", s);
                                    }



                                }
                            }
                            // Add New Rate.
                            LogTask(string.Format("Adding New Rate."), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
                            // The same object is switched to Add state with a new Guid, so Save
                            // inserts a new row that keeps every field not reset below, such as
                            // the code and company, from the row just ended.
                            AddNewRecord.CurrentEntityState = EntityBaseClass.EntityState.Add;
                            AddNewRecord.Guidfield = Guid.NewGuid().ToString();
                            AddNewRecord.OverrideTaxRate = detail.TaxRate.ToString();
                            AddNewRecord.StartDate = detail.StartDate.ToShortDateString();
                            // The new rate is open-ended, with a fixed far-future end date.
                            AddNewRecord.EndDate = "12/31/2100";
                            bool Success = false;
                            try
                            {
                                // For provider CA and the CAETT code, the record's BlockETT flag
                                // decides: when blocked, BlockTax is set to true and the rate
                                // forced to "0", overriding the detail's rate; otherwise BlockTax
                                // is set to false.
                                if (Provider.ToUpper() == "CA" && AddNewRecord.Tcode == "CAETT")
                                {
                                    if (d.BlockETT)
                                    {
                                        AddNewRecord.BlockTax = true.ToString();
                                        AddNewRecord.OverrideTaxRate = "0";
                                    }
                                    else
                                    {
                                        AddNewRecord.BlockTax = false.ToString();
                                    }
                                }
                                Success = AddNewRecord.Save();
                                // statusMsg builds up over the steps, for example "Ended Previous
                                // Rate. Saved New Rate: True ".
                                detail.statusMsg += string.Format("Saved New Rate: {0} ", Success);
                            }
                            catch (Exception E)
                            {
                                Success = false;
                                LogTask(string.Format("Caught Exception While Trying to Add New Rate."), JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                                LogTask(E.Message, JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                            }

                            // Reached when Save returns false or throws; the entity's errors are
                            // logged and the failure is noted in the report.
                            if (!Success)
                            {
                                LogTask(string.Format("Failed to Add New Rate."), JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                                StringBuilder errors = new StringBuilder();
                                errors.Append("Details: ");
                                foreach (string s in AddNewRecord.Errors)
                                {
                                    errors.AppendFormat("\n{0}", s);
                                }
                                LogTask(errors.ToString(), JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                                detail.statusMsg += "Failed to Save New Rate. ";
                            }
                        }
                        else // No Ranges Overlap, but add a new one
                        {
                            // With no overlapping row, the previous rate comes from the most
                            // recent earlier row, using the state table as of that row's end date
                            // when its override rate is 0.
                            if (OutOfRange.Count > 0)
                            {
                                CTax GetLast = OutOfRange[0];
                                double CurrentRate = GetLast.OverrideTaxRate.ToDouble();
                                if (CurrentRate == 0)
                                    // They keep the rate in the state table, so you get the override rate. If 0, you need to look up the STax Table to get the default.
                                {
                                    STaxTable InitialRate = GetLast.GetSTaxTable(GetLast.EndDate.ToDate(), "N/A");
                                    if (InitialRate != null)
                                    {
                                        CurrentRate = InitialRate.ErTaxRate.ToDouble();
                                    }
                                }
                                detail.PreviousTaxRate = CurrentRate;
                            }
                            // A zero rate with no overlapping row adds nothing, and the detail
                            // keeps an empty status.
                            if (detail.TaxRate != 0)
                            {

                                LogTask(string.Format("Adding Rate to Company (Previously did not exist based on Effective Date)."), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);

                                // The new CTax takes its defaults from the STaxCodes row for the
                                // code; an unknown code adds nothing and logs nothing.
                                STaxCodes Get = STaxCodes.GetByPrimaryKey(detail.TaxCode);
                                if (Get != null && Get.IsExistingEntity)
                                {
                                    AddNewRecord = CTax.CreateEntity(true);
                                    AddNewRecord.Guidfield = Guid.NewGuid().ToString();
                                    AddNewRecord.OverrideTaxRate = detail.TaxRate.ToString();
                                    AddNewRecord.StartDate = detail.StartDate.ToShortDateString();
                                    AddNewRecord.EndDate = "12/31/2100";
                                    AddNewRecord.Ein = d.StateWithholdingNumber;
                                    AddNewRecord.DepositWith = Get.DepositWith;
                                    AddNewRecord.TaxType = Get.TaxType;
                                    AddNewRecord.Description = Get.Description;
                                    AddNewRecord.EeTax = Get.EeTax;
                                    AddNewRecord.Priority = Get.Priority;
                                    AddNewRecord.Co = d.Company.Co;
                                    AddNewRecord.Tcode = detail.TaxCode;
                                    // When the deposit target equals the tax code itself, it is
                                    // replaced with "Check".
                                    if (AddNewRecord.DepositWith == AddNewRecord.Tcode)
                                    {
                                        AddNewRecord.DepositWith = "Check";
                                    }

                                    if (AddNewRecord.Save())
                                    {
                                        detail.statusMsg += "Added New Tax. ";
                                        LogTask(string.Format("Successfully added to company."), JobHelpers.JobLoggerUtility.ProgressLogLevel.Information);
                                    }
                                    else
                                    {
                                        LogTask(string.Format("Failed adding new tax."), JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                                        StringBuilder errors = new StringBuilder();
                                        errors.Append("Details: ");
                                        foreach (string s in AddNewRecord.Errors)
                                        {
                                            errors.AppendFormat("\n{0}", s);
                                        }
                                        LogTask(errors.ToString(), JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                                    }


                                }
                            }
                        }


                    }
                }
            }




            // The report is written after all updates, so each detail's PreviousTaxRate and
            // statusMsg are final; it includes records whose company was not found.
            CreateOutputFile(CompanyData, Provider);

            // Returns true even when individual saves failed; those failures appear only in the
            // log and the CSV.
            return retVal;
        }
        /// <summary>
        /// Takes a given filename parameter, finds the file info in the directory to allow seeking.
        /// </summary>
        /// <param name="fileName">Path to find.</param>
        /// <returns>FileInfo if found.</returns>
        public FileInfo GetFileInfo(string fileName)
        {
            // Searches the parent folder for an entry whose full name matches, ignoring case, and
            // returns null when none does; a relative fileName never matches, because FullName is
            // absolute.
            DirectoryInfo PathInfo = Directory.GetParent(fileName);
            foreach (FileInfo fi in PathInfo.GetFiles())
            {
                if (fi.FullName.EqualsIgnoreCase(fileName))
                {
                    return fi;
                }
            }
            return null;
        }
    }
}
