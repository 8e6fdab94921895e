/*
 * Drives the FSET data exchange and confirmation jobs inside a temporary folder. Rate files are
 * built as XML from small helper strings and then run through the job queue or read directly with
 * the California reader. The resulting CTax rows, CSV report and job logs are then checked. SPath
 * Temp points at that same folder, and the report is read back from it. C1 starts with a CASUI
 * rate of 0.034 from 01/01/2026 and C2 with none; CASUI and CAETT are both deposited with CASUI.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Ionic.Zip;
using SelleNex.JobProcessors.JobHelpers.FSET;
using SelleNex.KYSSEntities.Entity;
using Xunit;

namespace SelleNex.JobProcessors.Tests
{
    public class FSETTests : TestDatabase
    {
        public FSETTests()
        {
            Execute("INSERT INTO SPath (PathName, Path) VALUES ('Temp', @path)", new Hashtable { { "path", Folder + Path.DirectorySeparatorChar } });
            Execute("INSERT INTO SStates (State, Name) VALUES ('CA', 'California')");
            Execute(@"INSERT INTO CInfo (Co, Name, Dba, Status, Ein, ParentCompany) VALUES ('C1', 'First', 'First DBA', 'Active', '12-3456789', 'C1'),
                ('C2', 'Second', NULL, 'Active', '98-7654321', 'C2')");
            Execute("INSERT INTO CTax (Co, Filing, Ein, StartDate, EndDate, OverrideTaxRate) VALUES ('C1', 'CASUI', '111', '01/01/2026', '12/31/2100', '0.034')");
            Execute("INSERT INTO STaxCodes (Tcode, Description, DepositWith) VALUES ('CASUI', 'CA SUI', 'CASUI'), ('CAETT', 'CA ETT', 'CASUI')");
        }

        /// <summary>
        /// Builds one employer block. Each rate is 'type|percent|begin date', for example
        /// 'Unemployment Insurance|2.9|01/01/2027', and every rate gets the fixed end date
        /// 12/31/2027. The state EIN is the federal EIN prefixed with S.
        /// </summary>
        private static string Employer(string ein, params string[] rates)
        {
            return $"<ResponseExchangeDataState><StateEIN><StateEINValue>S{ein}</StateEINValue></StateEIN><FederalEIN>{ein}</FederalEIN>"
                + string.Concat(rates.Select(r => r.Split('|')).Select(r => $"<TaxRates><TypeOfRate>{r[0]}</TypeOfRate><Rate>{r[1]}</Rate>"
                + $"<BeginRateEffectiveDate>{r[2]}</BeginRateEffectiveDate><EndRateEffectiveDate>12/31/2027</EndRateEffectiveDate></TaxRates>"))
                + "</ResponseExchangeDataState>";
        }

        /// <summary>
        /// Wraps the employer blocks in the Root/Transmission/DataExchangeState path. It always
        /// writes rates.xml, so a second call overwrites the first.
        /// </summary>
        private string RateFile(params string[] employers)
        {
            var file = Path.Combine(Folder, "rates.xml");
            File.WriteAllText(file, "<Root><Transmission><DataExchangeState>" + string.Concat(employers) + "</DataExchangeState></Transmission></Root>");
            return file;
        }

        /// <summary>
        /// Renders each of the company's CTax rows for the tax code as 'start-end:rate', so whole
        /// date ranges compare as strings.
        /// </summary>
        private static string[] Taxes(string co, string tcode)
        {
            return CTax.GetListByCompany(co, true).Where(t => t.Tcode == tcode).Select(t => $"{t.StartDate}-{t.EndDate}:{t.OverrideTaxRate}").ToArray();
        }

        /// <summary>
        /// Single fails unless the run produced exactly one DataExchange_CA_ CSV, and Skip(1) drops
        /// its header line.
        /// </summary>
        private string[] Report()
        {
            return File.ReadAllLines(Directory.GetFiles(Folder, "DataExchange_CA_*.csv").Single()).Skip(1).ToArray();
        }

        [Fact]
        public void DataExchangeJobReplacesRatesAndReportsEachOne()
        {
            // Three employers: C1 with a UI rate and an ETT rate, C2 with UI only, and 55-5555555,
            // which matches no company.
            var file = RateFile(Employer("12-3456789", "Unemployment Insurance|2.9|01/01/2027", "Employment Training Tax|0.1|01/01/2027"),
                Employer("98-7654321", "Unemployment Insurance|3.4|01/01/2027"), Employer("55-5555555", "Unemployment Insurance|1|01/01/2027"));
            var job = SJob.QueueJob("", "FSETDataExchange.Net", new Hashtable { { "FileName", file }, { "Provider", "California" } }, "", "active");
            // The empty FileName makes this second job fail on its own without stopping the first.
            var empty = SJob.QueueJob("", "FSETDataExchange.Net", new Hashtable { { "FileName", "" } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            // C1's 0.034 row is ended on 12/31/2026, the day before the new start, and 2.9 percent
            // becomes 0.029 from 01/01/2027. New rows run to 12/31/2100, not to the file's
            // 12/31/2027.
            Assert.Equal(new[] { "01/01/2026-12/31/2026:0.034", "01/01/2027-12/31/2100:0.029" }, Taxes("C1", "CASUI"));
            Assert.Equal(new[] { "01/01/2027-12/31/2100:0.001" }, Taxes("C1", "CAETT"));
            // C2 had no CASUI row, so it gets only the new one.
            Assert.Equal(new[] { "01/01/2027-12/31/2100:0.034" }, Taxes("C2", "CASUI"));
            var report = Report();
            // One line per rate: C1 UI, C1 ETT, C2 UI, and the unmatched employer last.
            Assert.Equal(4, report.Length);
            // The columns run company, DBA, status, EIN, state EIN, tax code, old rate and new
            // rate.
            Assert.StartsWith("C1,First DBA,Active,12-3456789,S12-3456789,CASUI,0.034,0.029,", report[0]);
            // The unmatched EIN is still reported, with placeholders for company, name and status.
            Assert.StartsWith("Not Found,Unknown,Not Found,55-5555555,", report[3]);
            // With no Delete property, the rate file is removed after processing.
            Assert.False(File.Exists(file));
            Assert.Equal("error", SJob.GetByIdentityField(empty.Job).State);
            Assert.Contains("No path found to process data exchange files.", SJobResults.GetByPrimaryKey(empty.Job).ErrorLog);
        }

        [Fact]
        public void ZippedRateFileIsUnpackedAndKeptWithoutDelete()
        {
            // The rate file is zipped at the archive root and then deleted, so the job has to
            // unpack the zip to find it.
            var file = RateFile(Employer("98-7654321", "Unemployment Insurance|3.4|01/01/2027"));
            var zip = Path.Combine(Folder, "rates.zip");
            using (var archive = new ZipFile())
            {
                archive.AddFile(file, "");
                archive.Save(zip);
            }
            File.Delete(file);
            // Here TaxCode CA selects the reader instead of Provider, and Delete=0 keeps the zip.
            var job = SJob.QueueJob("", "FSETDataExchange.Net", new Hashtable { { "FileName", zip }, { "TaxCode", "CA" }, { "Delete", "0" } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            Assert.Equal(new[] { "01/01/2027-12/31/2100:0.034" }, Taxes("C2", "CASUI"));
            Assert.True(File.Exists(zip));
        }

        [Fact]
        public void UnchangedRateFromTheSameStartAddsNoRowAndReportsTheTableRate()
        {
            // With the override cleared, the current rate comes from STaxTable's 0.034.
            Execute("UPDATE CTax SET OverrideTaxRate = '0'");
            Execute("INSERT INTO STaxTable (Tcode, FilingStatus, StartDate, EndDate, ErTaxRate) VALUES ('CASUI', 'N/A', '01/01/2020', '12/31/2100', '0.034')");
            // The file's 3.4 percent starts on the same 01/01/2026 as the existing row and equals
            // the table rate. So no row is added, and the existing row keeps its 0 override.
            var file = RateFile(Employer("12-3456789", "Unemployment Insurance|3.4|01/01/2026"));
            SJob.QueueJob("", "FSETDataExchange.Net", new Hashtable { { "FileName", file }, { "Provider", "CA" } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal(new[] { "01/01/2026-12/31/2100:0" }, Taxes("C1", "CASUI"));
            // The report shows the table's 0.034 as both the old and the new rate.
            Assert.StartsWith("C1,First DBA,Active,12-3456789,S12-3456789,CASUI,0.034,0.034,", Report().Single());
        }

        [Fact]
        public void CaliforniaReaderMapsRatesAndFormatsTheEin()
        {
            // The federal EIN has no dash, and there are three rate types, of which the reader
            // keeps two.
            var file = RateFile(Employer("123456789", "Unemployment Insurance|6.2|01/01/2027", "Disability Insurance|1.1|01/01/2027", "Employment Training Tax|0.1|01/01/2027"));

            var record = new California { FileName = file }.ReadDataExchangeFile().Single();

            // 123456789 is formatted as 12-3456789 and then matched to C1.
            Assert.Equal("12-3456789", record.FederalEIN);
            Assert.Equal("C1", record.Company.Co);
            Assert.True(record.BlockETT);
            // Unemployment Insurance maps to CASUI and Employment Training Tax to CAETT.
            // Disability Insurance yields no detail, and BlockETT is set.
            Assert.Equal(new[] { "CASUI", "CAETT" }, record.Details.Select(d => d.TaxCode));
            // 0.1 percent is stored as the fraction 0.001, compared to six decimals.
            Assert.Equal(0.001, record.Details[1].TaxRate, 6);
            Assert.Equal(new DateTime(2027, 1, 1), record.Details[0].StartDate);
        }

        [Fact]
        public void ConfirmationJobLogsEachAcknowledgementAndDeletesTheFiles()
        {
            // The FED row ties EIN 12-3456789 to C1. 98-7654321 has no such row, which produces
            // the 0-matches warning.
            Execute("INSERT INTO CTax (Co, Filing, Ein, StartDate, EndDate) VALUES ('C1', 'FED', '12-3456789', '01/01/2020', '12/31/2100')");
            var accepted = Acknowledgement("accepted.xml", "12-3456789", "Accepted", "");
            // The second error has no ErrorMessage, and the log reports it as Unknown Error.
            var rejected = Acknowledgement("rejected.xml", "98-7654321", "Rejected",
                "<Errors><Error><ErrorCode>E1</ErrorCode><ErrorMessage>Wages differ</ErrorMessage></Error><Error><ErrorCode>E2</ErrorCode></Error></Errors>");
            var list = Path.Combine(Folder, "acks.txt");
            // The Path property names a list file holding one acknowledgement path per line.
            File.WriteAllLines(list, new[] { accepted, rejected });
            var job = SJob.QueueJob("", "FSETConfirmation.Net", new Hashtable { { "TaxCode", "FED" }, { "Path", list }, { "Output", "P1" }, { "PeriodEnd", "12/31/2026" }, { "Delete", "1" } }, "", "active");
            var state = Path.Combine(Folder, "ca.xml");
            // A state acknowledgement with no envelope, keyed by a SIT state EIN instead of a
            // federal one.
            File.WriteAllText(state, "<ItemAcknowledgement><StateEIN><StateEINValue>111</StateEINValue><TypeStateEIN>SIT</TypeStateEIN></StateEIN><ReturnType>DE9</ReturnType>"
                + "<ItemStatus>Rejected</ItemStatus><Errors errorCount=\"1\"><Error><ErrorCode>C7</ErrorCode><ErrorMessage>Bad wages</ErrorMessage></Error></Errors></ItemAcknowledgement>");
            var namespaced = Path.Combine(Folder, "ns.xml");
            // The same item shape inside a default namespace, which still has to be read.
            File.WriteAllText(namespaced, "<Acknowledgements xmlns=\"urn:state\"><ItemAcknowledgement><StateEIN><StateEINValue>222</StateEINValue><TypeStateEIN>SIT</TypeStateEIN></StateEIN>"
                + "<ReturnType>DE9</ReturnType><ItemStatus>Accepted</ItemStatus></ItemAcknowledgement></Acknowledgements>");
            var caList = Path.Combine(Folder, "ca.txt");
            File.WriteAllLines(caList, new[] { state, namespaced });
            var caJob = SJob.QueueJob("", "FSETConfirmation.Net", new Hashtable { { "TaxCode", "CA" }, { "Path", caList }, { "Output", "P1" }, { "Delete", "1" } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            // The rejection and its errors leave the job in warning rather than done or error.
            Assert.Equal("warning", SJob.GetByIdentityField(job.Job).State);
            var results = SJobResults.GetByPrimaryKey(job.Job);
            Assert.Contains("Company C1 (EIN 12-3456789): 941 Accepted", results.ProgressLog);
            // No company matched, so the name is blank between 'Company' and the EIN.
            Assert.Contains("Company  (EIN 98-7654321): 941 Rejected", results.ProgressLog);
            Assert.Contains("Error E1: Wages differ", results.WarningLog);
            Assert.Contains("Error E2: Unknown Error", results.WarningLog);
            Assert.Contains("Error -1: Unable to match AccountNumber to CTax : 0 matches found.", results.WarningLog);
            // Delete=1 removes every listed file after it is read.
            Assert.False(File.Exists(accepted) || File.Exists(rejected));
            Assert.Equal("warning", SJob.GetByIdentityField(caJob.Job).State);
            var caResults = SJobResults.GetByPrimaryKey(caJob.Job);
            // Both state items are logged with a blank company and their SIT number.
            Assert.Contains("Company  (SIT 111): DE9 Rejected", caResults.ProgressLog);
            Assert.Contains("Company  (SIT 111): Error C7: Bad wages", caResults.WarningLog);
            Assert.Contains("Company  (SIT 222): DE9 Accepted", caResults.ProgressLog);
            Assert.False(File.Exists(state));
            // The list is closed once read, so it can be written again for the next run.
            File.WriteAllLines(caList, new[] { state });
        }

        /// <summary>
        /// Wraps one ItemAcknowledgement in a SOAP envelope that uses two namespaces. ReturnType is
        /// always 941, and errors is raw XML placed inside the item.
        /// </summary>
        private string Acknowledgement(string name, string ein, string status, string errors)
        {
            var file = Path.Combine(Folder, name);
            File.WriteAllText(file, "<s:Envelope xmlns:s=\"urn:soap\"><s:Body><AcknowledgementAction xmlns=\"urn:ack\"><Acknowledgement><TransmissionAcknowledgement><OriginAcknowledgement>"
                + $"<ItemAcknowledgement><EIN>{ein}</EIN><ItemStatus>{status}</ItemStatus><ReturnType>941</ReturnType>{errors}</ItemAcknowledgement>"
                + "</OriginAcknowledgement></TransmissionAcknowledgement></Acknowledgement></AcknowledgementAction></s:Body></s:Envelope>");
            return file;
        }
    }
}
