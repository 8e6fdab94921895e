/*
 * Builds ACA e-file transmissions for a list of companies read from an input file, one company per
 * line. PerformTask first calls ReadJobProperties, which fills the private fields that every later
 * step reads. It then has a CompanyACAEFileUtility produce 1094-C or 1094-B upstream detail for
 * each company and tallies payers and payees. The collected details are written as a California
 * transmission when State is "CA", or otherwise as an IRS transmission with a separate manifest.
 * Both writers name the transmission file by substituting tokens in the Filename parameter, and
 * they put the manifest under the ACA year folder of the EFile path.
 */
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.JobProcessors.JobHelpers.ACA.EFile;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace SelleNex.JobProcessors.Processors
{
    public class ACAEFile : JobProcessorBase
    {
        /// <summary>
        /// Names of the job property keys read by ReadJobProperties; each key is the member's
        /// ToString text. YearEnd, Preparer, InputFile and Filename are required, and the rest are
        /// optional.
        /// </summary>
        public enum JobProps { YearEnd, InputFile, Filename, Preparer, FormCode, Corrections, OriginalReceiptID, ReplacementSubmission, State }

        /// <summary>
        /// Company codes from the input file in file order, with empty lines skipped; PerformTask
        /// loops over this list.
        /// </summary>
        private List<string> Companies = new List<string>();
        private DateTime YearEnd;
        private STaxPrepInfo TaxPreparer;
        private string OutputFileName;
        private string OutputPath;
        /// <summary>
        /// Defaults to the B form. Any FormCode other than "1094-C" (compared case-insensitively)
        /// follows the B path in every branch.
        /// </summary>
        private string FormCode = "1094-B";
        /// <summary>
        /// Set from the Corrections and ReplacementSubmission properties. CreateIrsTransmission
        /// checks IsCorrection first, so a correction takes precedence over a replacement.
        /// </summary>
        private bool IsCorrection;
        private bool IsReplacementSubmission;
        private string OriginalReceiptId = string.Empty;
        private string State = string.Empty;

        /// <summary>
        /// Only its two-digit year is used, in the IRS manifest base namespace; the job's YearEnd
        /// does not change it.
        /// </summary>
        public static DateTime CurrentYear = new DateTime(2024, 1, 1);

        public override string JobClassName
        {
            get { return "ACAEFile.Net"; }
        }

        /// <summary>
        /// Returns false only when ReadJobProperties rejects a required parameter. Otherwise it
        /// returns true, even when no company produced detail.
        /// </summary>
        protected override bool PerformTask()
        {
            LogTask("Producing ACA E-Files", JobLoggerUtility.ProgressLogLevel.Information);

            // Read Job Parameters
            if (!ReadJobProperties())
            {
                return false;
            }

            LogTask(string.Format("Processing {0} Companies", Companies.Count), JobLoggerUtility.ProgressLogLevel.Information);
            List<UpstreamDetail> companyUpstreamDetails = new List<UpstreamDetail>();
            // batchId starts at 1 and advances only when a company yields detail, so produced
            // batches are numbered consecutively. For example, if the first of three companies
            // returns null, the second is also built with 1 and the third with 2.
            int batchId = 1;
            int payerCount = 0;
            int payeeCount = 0;
            foreach (string company in Companies)
            {
                CompanyACAEFileUtility utility = new CompanyACAEFileUtility(company, YearEnd, TaxPreparer, IsCorrection, batchId, OriginalReceiptId, State);

                // A null detail means the company is skipped, and it adds neither a payer nor any
                // payees.
                if (StringExtensionsClass.EqualsIgnoreCase(FormCode, "1094-C"))
                {
                    Form1094CUpstreamDetail c_upstreamDetail = utility.ProduceCompanyCForms();
                    if (c_upstreamDetail != null)
                    {
                        payerCount++;
                        // Each company with detail counts as one payer and adds one payee per 1095
                        // entry. For example, two companies with 3 and 5 entries give payerCount 2
                        // and payeeCount 8.
                        payeeCount += c_upstreamDetail.Form1095CUpstreamDetail.Count;
                        companyUpstreamDetails.Add(c_upstreamDetail);
                        batchId++;
                    }
                }
                else
                {
                    Form1094BUpstreamDetail b_upstreamDetail = utility.ProduceCompanyBForms();
                    if (b_upstreamDetail != null)
                    {
                        payerCount++;
                        payeeCount += b_upstreamDetail.Form1095BUpstreamDetail.Count;
                        companyUpstreamDetails.Add(b_upstreamDetail);
                        batchId++;
                    }
                }

                // The utility's logs are replayed into this job's log after each company, whether
                // or not it produced detail.
                foreach (JobLoggerUtility logger in utility.JobLogs)
                {
                    LogTask(logger);
                }
            }

            // This is an exact, case-sensitive comparison: only "CA" takes the California path.
            // Any other value, including empty, gives the IRS transmission.
            if (State == "CA")
            {
                CreateCaTransmission(companyUpstreamDetails);
            }
            else
            {
                CreateIrsTransmission(companyUpstreamDetails, payerCount, payeeCount);
            }

            return true;
        }


        #region Read Job Properties
        /// <summary>
        /// Reads parameters in order and returns false at the first missing required one. Fields
        /// set before that point keep their values, so a missing Filename still leaves Companies
        /// loaded from the input file.
        /// </summary>
        private bool ReadJobProperties()
        {
            #region Year End (Required)
            if (!JobProperties.ContainsKey(JobProps.YearEnd.ToString()))
            {
                LogTask(string.Format("Parameter {0} required", JobProps.YearEnd), JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }
            // The year of this date chooses the output subfolder, the serializer year and the
            // transmittal year.
            YearEnd = StringExtensionsClass.ToDate(JobProperties[JobProps.YearEnd.ToString()].ToString());
            LogTask(string.Format("Year: {0}", YearEnd.Year), JobLoggerUtility.ProgressLogLevel.Information);
            #endregion


            #region Tax Preparer (Required)
            if (!JobProperties.ContainsKey(JobProps.Preparer.ToString()))
            {
                LogTask(string.Format("Parameter {0} required", JobProps.Preparer), JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }

            string preparer = JobProperties[JobProps.Preparer.ToString()].ToString();
            TaxPreparer = STaxPrepInfo.GetTaxPreparer(preparer);
            LogTask(string.Format("Preparer: {0}", TaxPreparer.TaxPrepCode), JobLoggerUtility.ProgressLogLevel.Information);
            #endregion


            #region Input File (Required)
            if (!JobProperties.ContainsKey(JobProps.InputFile.ToString()))
            {
                LogTask(string.Format("Parameter {0} required", JobProps.InputFile), JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }

            string inputFile = JobProperties[JobProps.InputFile.ToString()].ToString();

            LogTask(string.Format("Input File: {0}", inputFile), JobLoggerUtility.ProgressLogLevel.Information);

            LogTask("Reading Input File", JobLoggerUtility.ProgressLogLevel.Information);
            // Every non-empty line becomes one company entry. A line of only spaces is kept, and
            // duplicate lines are processed once each.
            FileStream stream = File.Open(inputFile, FileMode.Open);
            StreamReader sr = new StreamReader(stream);
            while (!sr.EndOfStream)
            {
                string line = sr.ReadLine();
                if (!string.IsNullOrEmpty(line))
                {
                    Companies.Add(line);
                }
            }
            sr.Close();
            LogTask("Finished Reading Input File", JobLoggerUtility.ProgressLogLevel.Information);
            #endregion


            #region Output File (Required)
            if (!JobProperties.ContainsKey(JobProps.Filename.ToString()))
            {
                LogTask(string.Format("Parameter {0} required", JobProps.Filename), JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }
            OutputFileName = JobProperties[JobProps.Filename.ToString()].ToString();
            LogTask(string.Format("Output File: {0}", OutputFileName), JobLoggerUtility.ProgressLogLevel.Information);

            // The manifest directory is the EFile path, then ACA, then the year; each level is
            // created if it is missing. The transmission file itself goes to the Filename path,
            // not to this directory.
            SPath sPath = SPath.GetByPrimaryKey("EFile");
            if (sPath == null || sPath.IsNewEntity)
            {
                LogTask("Failed to locate EFile SPath directory", JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }
            OutputPath = Path.Combine(sPath.Path, "ACA");
            OutputPath += Path.DirectorySeparatorChar;
            if (!Directory.Exists(OutputPath))
            {
                Directory.CreateDirectory(OutputPath);
            }
            OutputPath = Path.Combine(OutputPath, YearEnd.Year.ToString());
            if (!Directory.Exists(OutputPath))
            {
                Directory.CreateDirectory(OutputPath);
            }
            #endregion

            #region Form Code
            if (JobProperties.ContainsKey(JobProps.FormCode.ToString()))
            {
                FormCode = JobProperties[JobProps.FormCode.ToString()].ToString();
            }
            LogTask($"Form Code: {FormCode}", JobLoggerUtility.ProgressLogLevel.Information);
            #endregion

            #region Corrections
            if (JobProperties.ContainsKey(JobProps.Corrections.ToString()))
            {
                IsCorrection = StringExtensionsClass.ToBool(JobProperties[JobProps.Corrections.ToString()].ToString());
            }
            LogTask(string.Format("Corrections: {0}", IsCorrection.ToString()), JobLoggerUtility.ProgressLogLevel.Information);
            #endregion

            #region OriginalReceiptID / Replacement Submission 
            if (JobProperties.ContainsKey(JobProps.OriginalReceiptID.ToString()))
            {
                OriginalReceiptId = JobProperties[JobProps.OriginalReceiptID.ToString()].ToString();
            }

            if (JobProperties.ContainsKey(JobProps.ReplacementSubmission.ToString()))
            {
                // TryParse sets the field to false when the text is not a boolean, so an
                // unreadable value means no replacement.
                bool.TryParse(JobProperties[JobProps.ReplacementSubmission.ToString()].ToString(), out this.IsReplacementSubmission);
            }

            if (JobProperties.ContainsKey(JobProps.State.ToString()))
            {
                State = JobProperties[JobProps.State.ToString()].ToString();
            }
            #endregion

            return true;
        }
        #endregion

        /// <summary>
        /// Writes the upstream transmission file first, then builds the manifest from that file,
        /// the counts and the correction mode. Only the manifest step is inside the catch, so a
        /// manifest failure is logged and the job still reports success.
        /// </summary>
        private void CreateIrsTransmission(List<UpstreamDetail> upstreamDetails, int payerCount, int payeeCount)
        {
            TransmittalUpstream upstream = new TransmittalUpstream();
            upstream.Details = upstreamDetails;

            TransmittalUpstreamMetadata metaData;
            if (StringExtensionsClass.EqualsIgnoreCase(FormCode, "1094-C"))
            {
                metaData = new Form109495CTransmittalUpstreamMetadata();
            }
            else
            {
                metaData = new Form109495BTransmittalUpstreamMetadata();
            }

            // One timestamp feeds the file-name tokens, the manifest name and the header time, so
            // the three agree.
            DateTime timestamp = DateTime.Now;
            string transmissionFileName = ReplaceFileNameParameters(timestamp);

            using (StreamWriter writer = new StreamWriter(transmissionFileName))
            {
                TransmittalUpstreamSerializer transmittedUpstreamSerializer = new TransmittalUpstreamSerializer(YearEnd.Year);
                transmittedUpstreamSerializer.Serialize(upstream, metaData, writer);
            }

            var transmittalBuilder = new TransmittalItemBuilder();
            transmittalBuilder.SetYear(YearEnd.Year);
            transmittalBuilder.SetFormCode(FormCode);
            transmittalBuilder.SetUpstreamTransmittalFile(transmissionFileName);
            transmittalBuilder.SetTaxPreparer(TaxPreparer);
            transmittalBuilder.SetPayCounts(payerCount, payeeCount);
            // Precedence is: a correction with OriginalReceiptId, else a replacement with an empty
            // receipt ID, else a resubmission when OriginalReceiptId was given. When none applies,
            // the transmittal keeps the builder's default.
            if (IsCorrection)
            {
                transmittalBuilder.SetCorrection(OriginalReceiptId);
            }
            else if (IsReplacementSubmission)
            {
                transmittalBuilder.SetResubmission(string.Empty);
            }
            else if (!string.IsNullOrEmpty(OriginalReceiptId))
            {
                transmittalBuilder.SetResubmission(OriginalReceiptId);
            }
            ACATransmittalItem transmittalItem = transmittalBuilder.GetTransmittalItem();

            // For form 1094-C the name is Manifest_1094C_ followed by the yyyyMMddHHmm stamp; the
            // hyphen is removed from the form code.
            string manifestFile = Path.Combine(OutputPath, string.Format("Manifest_{0}_{1}.xml", FormCode.Replace("-", ""), timestamp.ToString("yyyyMMddHHmm")));
            LogTask("Manifest File: " + manifestFile, JobLoggerUtility.ProgressLogLevel.Information);
            try
            {
                // The namespace ends in "ty" plus CurrentYear's two-digit year, and the same
                // string is passed to both the header and the serializer.
                string baseNameSpace = @"urn:us:gov:treasury:irs:ext:aca:air:ty" + CurrentYear.ToString("yy");
                TransmittalManifest manifest = new TransmittalManifest();
                manifest.ACABusinessHeader = new ACABusinessHeader();
                manifest.ACABusinessHeader.BaseNamespace = baseNameSpace;
                // The header time is the shared timestamp converted to UTC, with a literal Z
                // suffix.
                manifest.ACABusinessHeader.Timestamp = timestamp.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");
                // The transmission ID is the upper-case GUID followed by ":SYS12:", the preparer's
                // TCC and "::T".
                manifest.ACABusinessHeader.UniqueTransmissionId = Guid.NewGuid().ToString().ToUpper() + ":SYS12:" + TaxPreparer.TCC + "::T";
                manifest.ACATransmitterManifestReqDtl = transmittalItem;

                using (StreamWriter writer = new StreamWriter(manifestFile))
                {
                    TransmittalManifestSerializer serializer = new TransmittalManifestSerializer(baseNameSpace);
                    serializer.Serialize(manifest, writer);
                }
            }
            catch (Exception x)
            {
                LogTask("Manifest Error: " + x.Message, JobLoggerUtility.ProgressLogLevel.Error);
                if (x.InnerException != null)
                {
                    // The inner exception's message is logged together with the outer exception's
                    // stack trace.
                    LogTask("Inner Exception: " + x.InnerException.Message + " : " + x.StackTrace, JobLoggerUtility.ProgressLogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Replaces the [DATE], [TCC] and [TIMESTAMP] tokens in the Filename property. For example,
        /// at 14:05:09.123 [TIMESTAMP] becomes 140509123, and [TCC] becomes the preparer's TCC. A
        /// name with no tokens is returned unchanged.
        /// </summary>
        private string ReplaceFileNameParameters(DateTime timestamp)
        {
            string transmissionFileName = OutputFileName.Replace("[DATE]", timestamp.ToString("yyyyMMdd"));
            transmissionFileName = transmissionFileName.Replace("[TCC]", TaxPreparer.TCC);
            transmissionFileName = transmissionFileName.Replace("[TIMESTAMP]", timestamp.ToString("HHmmssfff"));
            return transmissionFileName;
        }

        /// <summary>
        /// California path: wraps all details in a 1094-C or 1094-B transmission object and
        /// serializes it by its runtime type. It then builds and serializes a manifest from that
        /// object, the file name and the TCC. DateTime.Now is read separately for the file name and
        /// for the manifest name.
        /// </summary>
        private void CreateCaTransmission(List<UpstreamDetail> upstreamDetails)
        {
            object transmission;
            if (StringExtensionsClass.EqualsIgnoreCase(FormCode, "1094-C"))
            {
                transmission = new JobHelpers.ACA.EFile.CA.HealthCareReturn109495CTransmissionType(upstreamDetails);
            }
            else
            {
                transmission = new JobHelpers.ACA.EFile.CA.HealthCareReturn109495BTransmissionType(upstreamDetails);
            }

            string transmissionFileName = ReplaceFileNameParameters(DateTime.Now);
            using (StreamWriter writer = new StreamWriter(transmissionFileName))
            {
                XmlSerializer serializer = new XmlSerializer(transmission.GetType());
                serializer.Serialize(writer, transmission);
            }

            var manifest = new JobHelpers.ACA.EFile.CA.TransmissionManifestType(transmission, transmissionFileName, TaxPreparer.TCC);
            string manifestFile = Path.Combine(OutputPath, string.Format("Manifest_{0}_{1}.xml", FormCode.Replace("-", ""), DateTime.Now.ToString("yyyyMMddHHmm")));
            LogTask("Manifest File: " + manifestFile, JobLoggerUtility.ProgressLogLevel.Information);

            using (StreamWriter writer = new StreamWriter(manifestFile))
            {
                XmlSerializer serializer = new XmlSerializer(manifest.GetType());
                serializer.Serialize(writer, manifest);
            }
        }
    }
}
