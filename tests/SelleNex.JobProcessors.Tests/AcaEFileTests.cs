/*
 * Runs the ACA e-file job end to end against a seeded database and checks the XML it writes, then
 * calls CompanyACAEFileUtility directly to inspect one company's 1095-C records. AddCompanies
 * seeds three companies, a preparer, an e-file path and an input file that lists the companies.
 * Queue turns an ampersand list into job properties. Each test queues jobs, runs the queue once,
 * then reads job state, job logs, the written files and the columns the job writes back. The
 * expected codes follow from the monthly codes that AddCompanies stores.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using Xunit;

namespace SelleNex.JobProcessors.Tests
{
    /// <summary>
    /// Execute, Scalar and Folder come from TestDatabase, and every file the jobs write is looked
    /// for under Folder.
    /// </summary>
    public class AcaEFileTests : TestDatabase
    {
        /// <summary>
        /// The namespace of the AIR elements for tax year 2024. Element names are looked up under
        /// it and under the IRS common namespace.
        /// </summary>
        private const string Air = "urn:us:gov:treasury:irs:ext:aca:air:ty24";

        /// <summary>
        /// Companies C1 and C2 with a 2024 form row, an ACA contact and two employees each; C1's
        /// E1 is enrolled (2C) in a self-insured plan all year with a dependent covered January
        /// to June, C1's E2 changes offer and safe-harbor codes in April. C3 has no ACA data.
        /// </summary>
        private void AddCompanies()
        {
            // The EFile path is set to Folder, and the manifests are later found under
            // Folder/ACA/2024. Only C1's E1 gets a dependent, covered from Month1 to Month6. C3
            // gets company info but no ACA rows at all.
            Execute(@"INSERT INTO SPath (PathName, Path) VALUES ('EFile', @folder);
                INSERT INTO STaxPrepInfo (PreparerCode, TCC, Reserved2, TransmitterName, TransmitterEIN, TransmitterAddress, TransmitterCity, TransmitterState, TransmitterZip, TransmitterPhone, TransmitterContact)
                    VALUES ('PREP', 'BB123', 'P', 'Bureau', '98-7654321', '1 Main St', 'Fresno', 'CA', '93701', '559-555-0100', 'Terry Preparer');
                INSERT INTO CInfo (Co, Name, Ein, Address1, City, State, Zip) VALUES ('C1', 'Acme', '12-3456789', '10 Elm St', 'Sacramento', 'CA', '95814'),
                    ('C2', 'Bolt', '23-4567890', '20 Oak Ave', 'San Jose', 'CA', '95112'), ('C3', 'Crane', '34-5678901', '30 Pine Rd', 'Fresno', 'CA', '93701');
                INSERT INTO CAffordableCareAct (Co, AuthoritativeTransmitter) VALUES ('C1', '1'), ('C2', '1');
                INSERT INTO CAffordableCareActForm (Co, PeriodEnd, FormCode) VALUES ('C1', '2024-12-31', '1094C'), ('C2', '2024-12-31', '1094C');
                INSERT INTO CompanyContacts (Co, ContactId, FirstName, LastName, WorkPhone, Attributes) VALUES ('C1', '1', 'Ann', 'Able', '916-555-0111', 'ACA'), ('C2', '1', 'Bob', 'Baker', '408-555-0122', 'ACA');
                INSERT INTO EmployeeACACoverageDependents (Co, Id, CoverageGuid, DependentID, FirstName, LastName, Ssn, Month1, Month2, Month3, Month4, Month5, Month6)
                    VALUES ('C1', 'E1', 'C1E1', 'D1', 'Gus', 'Cole', '555-66-7777', 'True', 'True', 'True', 'True', 'True', 'True')", new Hashtable { { "folder", Folder } });
            // Each tuple gives comma-separated monthly codes. A list shorter than twelve repeats
            // its last code for the remaining months.
            foreach (var (co, id, name, codes, harbors, selfInsured) in new[]
            {
                ("C1", "E1", "Cara", "1E", "2C", "True"), ("C1", "E2", "Dan", "1H,1H,1H,1E", "2A,2A,2A,2F", "False"),
                ("C2", "E1", "Eve", "1A", "2C", "False"), ("C2", "E2", "Finn", "1B", "2B", "False")
            })
            {
                // The coverage guid is co + id, so C1's E1 gets C1E1, which is the CoverageGuid
                // that the dependent row carries.
                var values = new Hashtable { { "co", co }, { "id", id }, { "name", name }, { "guid", co + id }, { "self", selfInsured } };
                Execute("INSERT INTO EInfo (Co, Id, FirstName, LastName, SSN, Address1, City, State, Zip) VALUES (@co, @id, @name, 'Cole', '111-22-3333', '5 Birch Ln', 'Davis', 'CA', '95616')", values);
                // One coverage row per employee for 2024, filled month by month below.
                Execute("INSERT INTO EmployeeACACoverage (Co, Id, Year, CoverageGuid) VALUES (@co, @id, '2024', @guid)", values);
                for (int m = 1; m <= 12; m++)
                {
                    // For E2's '1H,1H,1H,1E', months 1 to 3 get 1H and month 4 gets 1E.
                    // ElementAtOrDefault returns null for months 5 to 12, so they fall back to the
                    // last code, 1E. A one-code list such as '1E' gives the same code all year.
                    values["code"] = codes.Split(',').ElementAtOrDefault(m - 1) ?? codes.Split(',').Last();
                    values["harbor"] = harbors.Split(',').ElementAtOrDefault(m - 1) ?? harbors.Split(',').Last();
                    // The Month and SelfInsured column names are built from m, since the table has
                    // one set of columns per month; every month costs 100.
                    Execute($"UPDATE EmployeeACACoverage SET Month{m}CoverageCode = @code, Month{m}SafeHarborCode = @harbor, Month{m}Cost = '100', SelfInsured{m} = @self WHERE Co = @co AND Id = @id", values);
                }
            }
            // C3 is listed in the input file although it has no ACA rows, so the job meets a
            // company it must skip.
            File.WriteAllText(Path.Combine(Folder, "companies.txt"), "C1\nC2\nC3\n");
        }

        private SJob Queue(string props)
        {
            // Props such as 'A=1&B=2' become a Hashtable with A=1 and B=2. Each pair is split at
            // '=' and only its first two parts are kept, so values must not contain '&' or '='.
            // The company code is left empty because the companies come from InputFile, and the
            // empty fourth argument is the predecessor list.
            return SJob.QueueJob("", "ACAEFile.Net", new Hashtable(props.Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1])), "", "active");
        }

        [Fact]
        public void EFileJobWritesTheUpstreamAndItsManifest()
        {
            AddCompanies();
            // [TCC] in Filename becomes the preparer's TCC, BB123, which the file search below
            // relies on. [DATE] is matched only by the wildcard.
            var job = Queue($"YearEnd=12/31/2024&Preparer=PREP&FormCode=1094-C&InputFile={Folder}/companies.txt&Filename={Folder}/1094C_[TCC]_[DATE].xml");

            // A single pass runs the queued job before the assertions read its state.
            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            // C3 is skipped with a progress message instead of failing the job.
            Assert.Contains("Company C3: no ACA data for 2024, skipped", SJobResults.GetByPrimaryKey(job.Job).ProgressLog);
            // Exactly one upstream file must match; Single throws if there are none or several.
            var upstreamFile = Directory.GetFiles(Folder, "1094C_BB123_*.xml").Single();
            var upstream = XDocument.Load(upstreamFile);
            // The EINs appear without their dash, in input-file order, and C3 contributes none.
            Assert.Equal(new[] { "123456789", "234567890" }, upstream.Descendants(XName.Get("EmployerEIN", "urn:us:gov:treasury:irs:common")).Select(e => e.Value));
            // A missing AnnualOfferOfCoverageCd reads as empty. C1's E2 changes its offer code in
            // April, so it has no annual code. The other employees keep one code all year and get
            // it as an annual code.
            Assert.Equal(new[] { "1E", "", "1A", "1B" }, upstream.Descendants(XName.Get("Form1095CUpstreamDetail", Air)).Select(d => (string)d.Descendants(XName.Get("AnnualOfferOfCoverageCd", Air)).SingleOrDefault() ?? ""));
            // The year folder must hold exactly one file, the manifest.
            var manifest = XDocument.Load(Directory.GetFiles(Path.Combine(Folder, "ACA", "2024")).Single());
            using (var sha = SHA256.Create())
            {
                // The checksum is the lower-case hex SHA-256 of the upstream file's bytes.
                // BitConverter gives 'AB-CD-…', which becomes 'abcd…'.
                var checksum = BitConverter.ToString(sha.ComputeHash(File.ReadAllBytes(upstreamFile))).Replace("-", "").ToLower();
                Assert.Equal(checksum, manifest.Descendants(XName.Get("ChecksumAugmentationNum", "urn:us:gov:treasury:irs:common")).Single().Value);
            }
            // There are two payers, C1 and C2, and four payees, two employees each; C3 adds to
            // neither count.
            Assert.Equal("2|4", manifest.Descendants(XName.Get("TotalPayerRecordCnt", Air)).Single().Value + "|" + manifest.Descendants(XName.Get("TotalPayeeRecordCnt", Air)).Single().Value);
        }

        [Fact]
        public void EFileJobForCaliforniaWritesTheFtbTransmissionAndAMissingInputFileFails()
        {
            AddCompanies();
            // State=CA makes the job write the FTB transmission. Filename has no [DATE], so the
            // path is exactly CA_BB123.xml.
            var job = Queue($"YearEnd=12/31/2024&Preparer=PREP&FormCode=1094-C&State=CA&InputFile={Folder}/companies.txt&Filename={Folder}/CA_[TCC].xml");
            // This job has no FormCode and names an input file that doesn't exist. It must end in
            // error without stopping the other job.
            var missing = Queue($"YearEnd=12/31/2024&Preparer=PREP&InputFile={Folder}/none.txt&Filename={Folder}/x.xml");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            var ftb = XNamespace.Get("http://www.ftb.ca.gov/healthcare-informationreturns");
            var transmission = XDocument.Load(Path.Combine(Folder, "CA_BB123.xml"));
            // One submission per company with ACA data: C1 and C2.
            Assert.Equal(2, transmission.Root.Elements(ftb + "HealthCareReturn109495CSubmission").Count());
            // In document order, the first four safe-harbor entries carry January to April, so the
            // months are written in calendar order with their full names.
            Assert.Equal(new[] { "January", "February", "March", "April" }, transmission.Descendants(ftb + "MonthlySafeHarbor").Take(4).Select(s => s.Element(ftb + "Month").Value));
            var manifest = XDocument.Load(Directory.GetFiles(Path.Combine(Folder, "ACA", "2024")).Single());
            // The FTB manifest names the form type and counts two submissions, matching the
            // transmission.
            Assert.Equal("IRS10941095C|2", manifest.Root.Element(XName.Get("FormType", "https://api.ftb.ca.gov/fx_2021")).Value + "|" + manifest.Root.Element(XName.Get("SubmissionCount", "https://api.ftb.ca.gov/fx_2021")).Value);
            // The job writes a StateRecordID back onto each coverage row; C1's employees, ordered
            // by Id, get 1 and 2.
            Assert.Equal("1|2", Scalar("SELECT group_concat(StateRecordID, '|') FROM (SELECT StateRecordID FROM EmployeeACACoverage WHERE Co = 'C1' ORDER BY Id)"));
            Assert.Equal("error", SJob.GetByIdentityField(missing.Job).State);
        }

        [Fact]
        public void EmployeeRecordCarriesItsCodesAndTheCoveredIndividualsOfTheSelfCoveredMonths()
        {
            AddCompanies();
            // Called directly, without the job. The fifth argument, 7, is the submission id, as
            // the next assertions show.
            var detail = new CompanyACAEFileUtility("C1", new DateTime(2024, 12, 31), STaxPrepInfo.GetTaxPreparer("PREP"), false, 7, "", "").ProduceCompanyCForms();

            // Records are numbered from 1: E1 gets 1 and E2 gets 2.
            Assert.Equal(new[] { 1, 2 }, detail.Form1095CUpstreamDetail.Select(d => d.RecordId));
            // Producing the forms stamps SubmissionID 7 on both of C1's coverage rows as a side
            // effect of this call.
            Assert.Equal("7|7", Scalar("SELECT group_concat(SubmissionID, '|') FROM EmployeeACACoverage WHERE Co = 'C1'"));
            var enrolled = detail.Form1095CUpstreamDetail[0];
            // E1 has the same codes all year, so they appear as annual codes.
            Assert.Equal("1E|2C", enrolled.EmployeeOfferAndCoverageGrp.AnnualOfferOfCoverageCd + "|" + enrolled.EmployeeOfferAndCoverageGrp.AnnualSafeHarborCd);
            // Self-insured coverage lists the employee first, then the dependent.
            Assert.Equal(new[] { "Cara", "Gus" }, enrolled.CoveredIndividualGrp.Select(c => c.CoveredIndividualName.PersonFirstNm));
            // Cara is covered all twelve months, so the annual indicator is set.
            Assert.Equal("1", enrolled.CoveredIndividualGrp[0].CoveredIndividualAnnualInd);
            // Gus is covered only from Month1 to Month6, so June is 1 and July is 0.
            Assert.Equal("1|0", enrolled.CoveredIndividualGrp[1].CoveredIndividualMonthlyIndGrp.JuneInd + "|" + enrolled.CoveredIndividualGrp[1].CoveredIndividualMonthlyIndGrp.JulyInd);
            var changing = detail.Form1095CUpstreamDetail[1];
            Assert.Equal("", changing.EmployeeOfferAndCoverageGrp.AnnualOfferOfCoverageCd);
            // E2's March and April show the change in April: 1H becomes 1E and 2A becomes 2F.
            Assert.Equal("1H|1E|2A|2F", changing.EmployeeOfferAndCoverageGrp.MonthlyOfferCoverageGrp.MarOfferCd + "|" + changing.EmployeeOfferAndCoverageGrp.MonthlyOfferCoverageGrp.AprOfferCd
                + "|" + changing.EmployeeOfferAndCoverageGrp.MonthlySafeHarborGrp.MarSafeHarborCd + "|" + changing.EmployeeOfferAndCoverageGrp.MonthlySafeHarborGrp.AprSafeHarborCd);
            // E2 isn't self-insured, so no covered individuals are listed.
            Assert.Empty(changing.CoveredIndividualGrp);
            // A company with no ACA rows yields null rather than an empty record.
            Assert.Null(new CompanyACAEFileUtility("C3", new DateTime(2024, 12, 31), new STaxPrepInfo(), false, 1, "", "").ProduceCompanyCForms());
        }
    }
}
