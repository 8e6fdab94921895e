/*
 * Runs the employee future-changes processing. Each EmployeeFutureChanges row holds a new
 * FieldValue, the PriorValue expected on the employee, and an EffectiveDate. FutureChangesUtility
 * applies a due row only when the prior value still matches the EInfo field, comparing it by the
 * field's type. Rows are inserted by the helper methods and processed either by queueing
 * FutureChanges.Net and running the queue or by calling Process directly. Results are read back
 * through LastChangeUser, RequestComplete, the saved employee, and mail files in MailFolder.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using Xunit;

namespace SelleNex.JobProcessors.Tests
{
    public class FutureChangesTests : TestDatabase
    {
        /// <summary>
        /// Inserts the company and one employee with a single extra column set to current. The
        /// column name is spliced into the SQL, so field must be a real EInfo column.
        /// </summary>
        private static void AddEmployee(string co, string id, string field, object current)
        {
            Execute("INSERT INTO CInfo (Co, Name) VALUES (@co, @co || ' Inc')", new Hashtable { { "co", co } });
            Execute($"INSERT INTO EInfo (Co, Id, FirstName, LastName, {field}) VALUES (@co, @id, 'Ann', 'Archer', @value)", new Hashtable { { "co", co }, { "id", id }, { "value", current } });
        }

        /// <summary>
        /// days is an offset from today: 0 is due today, negative is overdue, and positive is still
        /// in the future.
        /// </summary>
        private static void AddChange(string co, string id, string field, string value, string prior, int days)
        {
            Execute("INSERT INTO EmployeeFutureChanges (Co, Id, FieldName, FieldValue, PriorValue, EffectiveDate, RequestUser) VALUES (@co, @id, @field, @value, @prior, @date, 'clerk')",
                new Hashtable { { "co", co }, { "id", id }, { "field", field }, { "value", value }, { "prior", prior }, { "date", DateTime.Today.AddDays(days) } });
        }

        private static string Change(string field, string column)
        {
            // Reads one column of the change for field, so each test uses a field at most once.
            // The result is null when Scalar returns null.
            return Scalar($"SELECT {column} FROM EmployeeFutureChanges WHERE FieldName = @field", new Hashtable { { "field", field } })?.ToString();
        }

        [Fact]
        public void FutureChangesJobAppliesDueMatchingChangesAndClosesMismatches()
        {
            AddEmployee("FA", "1", "EmpStatus", "Active");
            // Sets HireDate and Rate on every EInfo row, which at this point is only FA 1.
            Execute("UPDATE EInfo SET HireDate = '2020-03-01', Rate = 20");
            AddEmployee("FB", "2", "Seasonal", 0);
            // Employee 3 gets an LOSDate in month/day/year text. After its Title change is saved,
            // the date reads back in ISO form, while employee 2 keeps a null LOSDate.
            Execute("INSERT INTO EInfo (Co, Id, LOSDate) VALUES ('FB', '3', '07/15/2019')");
            AddChange("FB", "3", "Title", "Lead", "", 0);
            // Gives this job class an ErrorUser, which becomes the recipient of the mismatch mail.
            Execute("INSERT INTO SJobClass (JobClass, ErrorUser) VALUES ('FutureChanges.Net', 'fc-errors@bureau.test')");
            // Matching cases: HireDate's prior is the same date in another format, and EmpStatus's
            // prior differs only in case. Rate's prior of 19.99 against 20 is a mismatch, and
            // LastName is five days ahead, so it is not yet due.
            AddChange("FA", "1", "HireDate", "2021-04-15", "3/1/2020", -1);
            AddChange("FA", "1", "EmpStatus", "Leave", "ACTIVE", 0);
            AddChange("FA", "1", "Rate", "25", "19.99", -2);
            AddChange("FA", "1", "LastName", "Smith", "Archer", 5);
            // Seasonal holds 0, which matches the prior "False". The new value "yes" is saved as
            // "True".
            AddChange("FB", "2", "Seasonal", "yes", "False", 0);
            var job = SJob.QueueJob("", "FutureChanges.Net", new Hashtable(), "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);
            // A second job and run follow the first. The single-mail assertion below shows that
            // closed changes are neither reapplied nor mailed again.
            SJob.QueueJob("", "FutureChanges.Net", new Hashtable(), "", "active");
            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            // The first job ends in error because of the Rate mismatch.
            Assert.Equal("error", SJob.GetByIdentityField(job.Job).State);
            var first = EInfo.GetEmployee("FA", "1");
            // Rate stays 20 because its change failed, and LastName is unchanged because it is not
            // yet due.
            Assert.Equal(new[] { "2021-04-15", "Leave", "20", "Archer" }, new[] { first.HireDate, first.EmpStatus, first.Rate, first.LastName });
            Assert.Equal("True", EInfo.GetEmployee("FB", "2").Seasonal);
            Assert.Equal("Lead", EInfo.GetEmployee("FB", "3").Title);
            Assert.Equal(1L, Scalar("SELECT LOSDate IS NULL FROM EInfo WHERE Id = '2'"));
            Assert.Equal("2019-07-15", Scalar("SELECT date(LOSDate) FROM EInfo WHERE Id = '3'"));
            Assert.Equal(new[] { "ReadyPayFutureChanges", "ReadyPayFutureChanges", "FailedReadyPayFutureChanges", "ReadyPayFutureChanges" },
                new[] { "HireDate", "EmpStatus", "Rate", "Seasonal" }.Select(f => Change(f, "LastChangeUser")));
            // A mismatched change is still closed (RequestComplete "True") but marked failed,
            // while the future LastName change stays open at "0".
            Assert.Equal("True", Change("Rate", "RequestComplete"));
            Assert.Equal("0", Change("LastName", "RequestComplete"));
            // Error mail is grouped by company and employee in the subject, and its body quotes
            // the prior value that failed to match.
            var mail = Directory.GetFiles(MailFolder, "*.eml").Select(File.ReadAllText).Where(m => m.Contains("Subject: ReadyPay Future Changes FA 1")).ToList();
            Assert.Single(mail);
            Assert.Contains("fc-errors@bureau.test", mail[0]);
            Assert.Contains("Could not make change to Rate: Prior Value (19.99)", mail[0]);
        }

        /// <summary>
        /// Each case puts current on the employee and a due change with FieldValue "1". Dates
        /// compare as dates, Rate as a number (20 equals 20.00), Seasonal as a boolean, text
        /// case-insensitively, and a null field matches an empty prior.
        /// </summary>
        [Theory]
        [InlineData("HireDate", "2020-03-01", "3/1/2020", true)]
        [InlineData("HireDate", "2020-03-01", "2020-03-02", false)]
        [InlineData("Rate", "20", "20.00", true)]
        [InlineData("Rate", "20", "19.99", false)]
        [InlineData("Seasonal", "0", "False", true)]
        [InlineData("Seasonal", "1", "no", false)]
        [InlineData("EmpStatus", "Active", "ACTIVE", true)]
        [InlineData("EmpStatus", null, "", true)]
        [InlineData("EmpStatus", "Active", "Leave", false)]
        public void PriorValueIsComparedByTheFieldsType(string field, string current, string prior, bool applied)
        {
            AddEmployee("FA", "1", field, current);
            AddChange("FA", "1", field, "1", prior, 0);

            // Process is called directly, without a queued job.
            new FutureChangesUtility().Process();

            Assert.Equal(applied ? "ReadyPayFutureChanges" : "FailedReadyPayFutureChanges", Change(field, "LastChangeUser"));
        }

        [Fact]
        public void RequestsStayPendingWhenTheEmployeeIsNotSaved()
        {
            AddEmployee("FA", "1", "EmpStatus", "Active");
            AddChange("FA", "1", "EmpStatus", "Leave", "Active", 0);
            // The trigger aborts every update of EInfo, so saving the employee fails.
            Execute("CREATE TRIGGER NoUpdate BEFORE UPDATE ON EInfo BEGIN SELECT RAISE(ABORT, 'locked'); END");

            // Process reports the failed save, leaves the request open with RequestComplete "0",
            // and leaves the employee unchanged.
            var results = new FutureChangesUtility().Process();

            Assert.Contains(results, r => r.MsgText.Contains("Failed to save employee."));
            Assert.Equal("0", Change("EmpStatus", "RequestComplete"));
            Assert.Equal("Active", EInfo.GetEmployee("FA", "1").EmpStatus);
        }
    }
}
