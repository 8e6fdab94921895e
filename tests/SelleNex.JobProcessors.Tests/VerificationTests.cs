/*
 * Checks post-processing payroll verification: the PostProcVerify job, the pass/fail rules of
 * PayrollVerificationUtility and the substitution of company and calendar parameters into test
 * SQL. AddCompany seeds a company whose verification tests query a per-test Checks table, with a
 * service rep whose user email receives the results mail. The job tests run the queue and inspect
 * the stored job props, the detail report file, the CCalendarVerify rows and the mail folder. The
 * theory drives a single in-memory test through ExecuteTest.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using Xunit;

namespace SelleNex.JobProcessors.Tests
{
    public class VerificationTests : TestDatabase
    {
        private const string NegativeSql = "SELECT EmpId, Amount FROM Checks WHERE Co = @Co AND CalendarId = @CalendarId AND Amount < 0";

        /// <summary>
        /// Csr1 "Rep" links through SCustomerServiceRep to user "rep" and from there to the mail
        /// address the results mail must reach. The Temp path points at the test folder.
        /// </summary>
        private void AddCompany(bool verifyPayroll)
        {
            Execute("INSERT INTO CInfo (Co, Name, Csr1, VerifyPayroll) VALUES ('VC1', 'Verify Co', 'Rep', @verify)", new Hashtable { { "verify", verifyPayroll } });
            Execute("INSERT INTO CCalendar (CalendarId, Co, CheckDate, Process) VALUES ('CAL-V', 'VC1', '2026-12-18', '1')");
            Execute("INSERT INTO SCustomerServiceRep (Name, UserName) VALUES ('Rep', 'rep')");
            Execute("INSERT INTO SUsers (UserName, Email) VALUES ('rep', 'rep@bureau.test')");
            Execute("INSERT INTO SPath (PathName, Path) VALUES ('Temp', @path)", new Hashtable { { "path", Folder } });
            Execute("CREATE TABLE Checks (Co TEXT, CalendarId TEXT, EmpId TEXT, Amount REAL)");
            Execute("INSERT INTO Checks VALUES ('VC1', 'CAL-V', 'E1', -12.5), ('VC1', 'CAL-V', 'E2', -3), ('VC1', 'CAL-X', 'E3', -1)");
            // T1 matches only zero amounts, none of which exist, so it passes. T2 fills [EmpId]
            // and [Amount] from each returned row to build its failure messages.
            Execute(@"INSERT INTO CPayrollVerify (TestId, Co, Description, Sql, IsPostProcessing, PayrollHoldIndicator, ReportingLevel, LogMessageFailure) VALUES
                ('T1', 'VC1', 'No zero checks', 'SELECT 1 FROM Checks WHERE Co = @Co AND Amount = 0', 1, '0', 'Error', 'Zero [EmpId]'),
                ('T2', 'VC1', 'No negative checks', @sql, 1, '0', 'Error', 'Employee [EmpId] has [Amount]')", new Hashtable { { "sql", NegativeSql } });
        }

        private static PayrollVerificationUtility RunTest(string holdIndicator, string reportingLevel, bool rows)
        {
            // The SQL returns one row for E1 when rows is true and none otherwise, so the outcome
            // depends only on the hold indicator and reporting level.
            var test = new CPayrollVerify { TestId = "T9", Active = "1", Sql = "SELECT 'E1' AS EmpId WHERE " + (rows ? "1" : "0"), PayrollHoldIndicator = holdIndicator, ReportingLevel = reportingLevel, LogMessageFailure = "[EmpId] found" };
            var utility = new PayrollVerificationUtility { TestEntity = test };
            utility.ExecuteTest(new CInfo { Co = "VC1" }, new CCalendar { CalendarId = "CAL-V" });
            return utility;
        }

        [Fact]
        public void PostProcVerifyJobStoresResultsWritesTheReportAndMailsIt()
        {
            AddCompany(true);
            var job = SJob.QueueJob("VC1", "PostProcVerify.Net", new Hashtable { { "CalendarId", "CAL-V" } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);
            // Resetting the state to active makes the second RunQueue process the same job again.
            Execute("UPDATE SJob SET State = 'active' WHERE Job = @job", new Hashtable { { "job", job.Job } });
            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            var stored = SJob.GetByIdentityField(job.Job);
            Assert.Equal("error", stored.State);
            var props = StringUtility.UnpackPropertiesBlockToHashtable(stored.Props);
            Assert.Equal("True", props["Failed"]);
            Assert.Equal("3", props["Attempts"]);
            var report = File.ReadAllText(props["DetailFileName"].ToString());
            Assert.Contains("No zero checks - Passes", report);
            Assert.Contains("No negative checks - Fails", report);
            Assert.Equal("Pass", CCalendarVerify.GetByCalendarIdAndVerificationId("CAL-V", "T1", true).Result);
            Assert.Equal("Fail", CCalendarVerify.GetByCalendarIdAndVerificationId("CAL-V", "T2", true).Result);
            Assert.Equal(new[] { "Employee E1 has -12.5", "Employee E2 has -3" }, CCalendarVerifyDetail.GetVerificationDetails("CAL-V", "T2").Select(d => d.ItemText));
            // Two results mails are expected, and the first lists T2's failing rows and is
            // addressed to the rep.
            var mail = Directory.GetFiles(MailFolder, "*.eml").Select(File.ReadAllText).Where(m => m.Contains("Subject: Post Process Verification Results - VC1 ")).ToList();
            Assert.Equal(2, mail.Count);
            Assert.Contains("Employee E2 has -3", mail[0]);
            Assert.Contains("rep@bureau.test", mail[0]);
        }

        [Fact]
        public void PostProcVerifyNeedsACalendarAndSkipsCompaniesNotVerifying()
        {
            AddCompany(false);
            var off = SJob.QueueJob("VC1", "PostProcVerify.Net", new Hashtable { { "CalendarId", "CAL-V" } }, "", "active");
            // Both jobs belong to a company with verification off. The missing CalendarId still
            // fails its job, while the other finishes "done" without storing results or an
            // Attempts prop.
            var noCalendar = SJob.QueueJob("VC1", "PostProcVerify.Net", new Hashtable(), "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(off.Job).State);
            Assert.Equal(0L, Scalar("SELECT count(*) FROM CCalendarVerify"));
            Assert.DoesNotContain("Attempts", SJob.GetByIdentityField(off.Job).Props);
            Assert.Equal("error", SJob.GetByIdentityField(noCalendar.Job).State);
            Assert.Contains("No calendarID.", SJobResults.GetByPrimaryKey(noCalendar.Job).ErrorLog);
        }

        /// <summary>
        /// With hold indicator "0" a test passes on no rows, and with "1" it passes on rows. A
        /// failing test reports Fail at level Error, Warning at Warning, and Pass at any other
        /// level.
        /// </summary>
        [Theory]
        [InlineData("0", "Error", false, true, "Pass")]
        [InlineData("0", "Error", true, false, "Fail")]
        [InlineData("0", "Warning", true, false, "Warning")]
        [InlineData("1", "Error", true, true, "Pass")]
        [InlineData("1", "Warning", false, false, "Warning")]
        [InlineData("1", "Other", false, false, "Pass")]
        public void TestResultFollowsRowsHoldIndicatorAndReportingLevel(string holdIndicator, string reportingLevel, bool rows, bool passes, string result)
        {
            var utility = RunTest(holdIndicator, reportingLevel, rows);

            Assert.Equal(passes, utility.TestPasses);
            Assert.Equal(result, utility.TestResult);
            Assert.Equal(result, CCalendarVerify.GetByCalendarIdAndVerificationId("CAL-V", "T9", true).Result);
            // A detail row is stored for each returned row even when the test passes, as in the
            // "1"/Error case.
            Assert.Equal(rows ? 1 : 0, CCalendarVerifyDetail.GetVerificationDetails("CAL-V", "T9").Count);
        }

        [Fact]
        public void ParametersTakeTheCalendarsThenTheCompanysValuesQuoted()
        {
            var company = new CInfo { Co = "O'Neil", CalendarId = "CAL-OLD", Guidfield = "G-CO" };
            var calendar = new CCalendar { CalendarId = "CAL-V" };
            calendar.SetProperty("CalendarGuid", "G-CAL");
            calendar.SetProperty("Guidfield", "G-V");

            // @co matches the company code despite its case, and its apostrophe is doubled when
            // quoted. CalendarId and Guidfield take the calendar's values over the company's
            // CAL-OLD and G-CO. @Other matches neither and is left in place.
            var sql = ParameterMapUtility.ReplaceCompanyCalendarParameters("WHERE Co = @co AND CalendarId = @CalendarId AND X = @Other AND G = @CalendarGuid AND H = @Guidfield", company, calendar);

            Assert.Equal("WHERE Co = 'O''Neil' AND CalendarId = 'CAL-V' AND X = @Other AND G = 'G-CAL' AND H = 'G-V'", sql);
        }
    }
}
