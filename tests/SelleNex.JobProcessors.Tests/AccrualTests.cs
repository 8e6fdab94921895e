/*
 * Integration tests for the accrual job chain: precalc copies, recalc from a process, revert to a
 * process, and the calendar and filter helpers these jobs use. The constructor seeds one shared
 * database with company A1, whose three processed calendars have accrual history after process 1,
 * and a second company B2. Each test queues a job through Queue, which runs the job queue
 * synchronously and reloads the job, and then inspects the resulting rows. QueuedAfter reads the
 * follow-up jobs in insertion order so that the tests can check their classes, their Props and
 * their PredecessorJob chain.
 */
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using Entities;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSSQL;
using Xunit;
using SJob = SelleNex.KYSSEntities.Entity.SJob;

namespace SelleNex.JobProcessors.Tests
{
    /// <summary>
    /// Seeded rows are made in the constructor, so every test starts from the same A1/B2 data and
    /// may change it freely.
    /// </summary>
    public class AccrualTests : TestDatabase
    {
        /// <summary>
        /// Fixed calendar ids for processes 1 to 3, so that assertions can match them inside queued
        /// jobs' Props.
        /// </summary>
        private const string Cal1 = "11111111-1111-1111-1111-111111111111";
        private const string Cal2 = "22222222-2222-2222-2222-222222222222";
        private const string Cal3 = "33333333-3333-3333-3333-333333333333";

        /// <summary>
        /// Company A1 with processes 1-3 processed, two employees on VAC with history after
        /// process 1 (E2's VAC ended in process 2), balances as process 1 left them; B2 is another
        /// company.
        /// </summary>
        public AccrualTests()
        {
            // CInfo points A1 at Cal3, its latest processed calendar. The SServiceDetail Seq
            // values put CompanyEligibility (91) before CalcAccruals (100) and SnapshotAccruals
            // (300), which is the step order the tests expect. E2's eligibility log row keeps
            // PriorDate 12/31/2100, which a revert can restore over the ended 01/30/2026 EndDate.
            Execute($@"INSERT INTO CInfo (Co, CalendarId) VALUES ('A1', '{Cal3}'), ('B2', NULL);
                INSERT INTO CCalendar (CalendarId, Co, CheckDate, Process, Status) VALUES ('{Cal1}', 'A1', '2026-01-15 00:00:00', 1, 'Processed'),
                    ('{Cal2}', 'A1', '2026-01-31 00:00:00', 2, 'Processed'), ('{Cal3}', 'A1', '2026-02-15 00:00:00', 3, 'Processed');
                INSERT INTO SServiceDetail (JobClass, Seq, Props) VALUES ('SnapshotAccruals', 300, ''), ('CompanyEligibility.Net', 91, 'IsBeforePayroll=1'),
                    ('CalcAccruals', 100, ''), ('PostProcVerify.Net', 479, '');
                INSERT INTO EInfo (Co, Id) VALUES ('A1', 'E1'), ('A1', 'E2'), ('B2', 'E9');
                INSERT INTO CAccr (Co, Bcode, TransferExcessBenefitCode) VALUES ('A1', 'VAC', ''), ('A1', 'SICK', 'PTO'), ('A1', 'PTO', '');
                INSERT INTO EAccr (Co, Id, Bcode, StartDate, EndDate, ItemStatus, AvailableHours) VALUES ('A1', 'E1', 'VAC', '01/01/2025', '12/31/2100', 'A', 20),
                    ('A1', 'E2', 'VAC', '01/01/2025', '01/30/2026', 'A', 30), ('B2', 'E9', 'VAC', '01/01/2025', '12/31/2100', 'A', 5);
                INSERT INTO EAccrBankBalance (Co, Id, Bcode, BankHours) VALUES ('A1', 'E1', 'VAC', 1), ('A1', 'E2', 'VAC', 2), ('B2', 'E9', 'VAC', 3);
                INSERT INTO EAccrHistPrecalc (Co, Id, Bcode, Process) VALUES ('A1', 'E1', 'VAC', 3);
                INSERT INTO EAccrHist (Co, Id, Bcode, Process) VALUES ('A1', 'E1', 'VAC', 1), ('A1', 'E1', 'VAC', 2), ('A1', 'E2', 'VAC', 2), ('A1', 'E2', 'VAC', 3);
                INSERT INTO EAccrBalanceHistory (Co, Id, Bcode, CalendarId, AvailableHours) VALUES ('A1', 'E1', 'VAC', '{Cal1}', 12), ('A1', 'E2', 'VAC', '{Cal1}', 22),
                    ('A1', 'E1', 'VAC', '{Cal2}', 16), ('A1', 'E2', 'VAC', '{Cal3}', 30);
                INSERT INTO EEmployeeEligibilityLog (Co, Id, EligibilityType, ItemCode, PriorStatus, ItemStatus, EffectiveDate, EventDate, PriorDate, CalendarId)
                    VALUES ('A1', 'E2', 'Accrual', 'VAC', 'Eligible', 'Not Eligible', '01/30/2026', '01/31/2026', '12/31/2100', '{Cal2}')");
        }

        /// <summary>
        /// Queues the job and overwrites its Props with the raw string, then runs the queue inline.
        /// It returns a fresh copy so that State shows the outcome rather than the queued value.
        /// </summary>
        private static SJob Queue(string jobClass, string props, string co = "A1")
        {
            var job = SJob.QueueJob(co, jobClass, new Hashtable(), "", "active");
            Execute("UPDATE SJob SET Props = @props WHERE Job = @job", new Hashtable { { "props", props }, { "job", job.Job } });
            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);
            return SJob.GetByIdentityField(job.Job);
        }

        /// <summary>
        /// The jobs queued after the given one, in queue order.
        /// </summary>
        private static SJob[] QueuedAfter(SJob job)
        {
            // The subquery orders by rowid relative to the given job, so only jobs inserted later
            // are returned, oldest first.
            var rows = CommonDataProvider.Instance.GetDataTable("SELECT Job FROM SJob WHERE rowid > (SELECT rowid FROM SJob WHERE Job = @job) ORDER BY rowid",
                new Hashtable { { "job", job.Job } }, false, CommonDataProvider.DefaultConnectionName);
            return rows.Rows.Cast<DataRow>().Select(r => SJob.GetByIdentityField(r[0].ToString())).ToArray();
        }

        private static long Count(string sql)
        {
            // A direct unbox to long, so it needs count(*) to come back boxed as a long.
            return (long)Scalar(sql);
        }

        [Fact]
        public void PrecalcAccrualsJobCopiesTheCompanysAccrualsAndQueuesPrecalcSteps()
        {
            // The check date 2026-02-15 is Cal3's date in the seed data, so the queued
            // CalcAccruals step must carry CalendarId=Cal3.
            var job = Queue("PrecalcAccruals.Net", "CheckDate=2026-02-15");

            Assert.Equal("done", job.State);
            // 20 and 30 are E1's and E2's seeded AvailableHours, so both A1 rows were copied; E9
            // belongs to B2 and is left out.
            Assert.Equal(2, Count("SELECT count(*) FROM EAccrPrecalc WHERE Co = 'A1' AND AvailableHours IN (20, 30)"));
            Assert.Equal(2, Count("SELECT count(*) FROM EAccrBankBalancePrecalc"));
            // The seeded EAccrHistPrecalc row for process 3 must be gone after the job runs, and
            // nothing from B2 may be copied.
            Assert.Equal(0, Count("SELECT count(*) FROM EAccrPrecalc WHERE Co = 'B2'") + Count("SELECT count(*) FROM EAccrHistPrecalc"));
            var steps = QueuedAfter(job);
            Assert.Equal(new[] { "CompanyEligibility.Net", "CalcAccruals" }, steps.Select(s => s.JobClass));
            // CalcAccruals waits on the eligibility step through PredecessorJob.
            Assert.Equal(steps[0].Job, steps[1].PredecessorJob);
            Assert.All(steps, s => Assert.Contains("Precalc=1", s.Props));
            Assert.Contains($"CalendarId={Cal3}", steps[1].Props);
            Assert.Contains("EligibilityType=Accrual", steps[0].Props);

            // B2 has no CInfo calendar, so this Open calendar with a differently formatted check
            // date must still be matched by date.
            const string Cal4 = "44444444-4444-4444-4444-444444444444";
            Execute($"INSERT INTO CCalendar (CalendarId, Co, CheckDate, Process, Status) VALUES ('{Cal4}', 'B2', '02/06/2026', 1, 'Open')");
            var other = Queue("PrecalcAccruals.Net", "CheckDate=02/06/2026", "B2");

            Assert.Equal("done", other.State);
            Assert.Equal(1, Count("SELECT count(*) FROM EAccrPrecalc WHERE Co = 'B2' AND AvailableHours = 5"));
            Assert.Contains($"CalendarId={Cal4}", QueuedAfter(other)[1].Props);
        }

        [Fact]
        public void RecalcAccrualsJobQueuesTheLaterEntriesStepsInProcessOrder()
        {
            // Clears the later history and marks the eligibility log reverted, because a recalc
            // refuses to run while later entries remain.
            Execute("DELETE FROM EAccrHist; DELETE FROM EAccrBalanceHistory; UPDATE EEmployeeEligibilityLog SET IsReverted = 1");

            var job = Queue("RecalcAccruals.Net", "RecalcFromProcess=1&EmployeeId=E1&Bcode=VAC");

            Assert.Equal("done", job.State);
            var steps = QueuedAfter(job);
            Assert.Equal(new[] { "CompanyEligibility.Net", "CalcAccruals", "SnapshotAccruals" }, steps.Take(3).Select(s => s.JobClass));
            // Substring(11) removes the 11-character "CalendarId=" prefix. Three steps for each
            // later process (2, then 3) give Cal2 three times followed by Cal3 three times.
            Assert.Equal(new[] { Cal2, Cal2, Cal2, Cal3, Cal3, Cal3 }, steps.Select(s => s.Props.Split('&').Single(p => p.StartsWith("CalendarId=")).Substring(11)));
            // Each of the six steps names the step before it as its predecessor, which forms one
            // serial chain across both processes.
            Assert.Equal(steps.Take(5).Select(s => s.Job), steps.Skip(1).Select(s => s.PredecessorJob));
            Assert.Contains("ItemCode=VAC", steps[3].Props);
            Assert.Contains("Bcode=VAC", steps[4].Props);
            Assert.All(steps, s => Assert.Contains("EmployeeId=E1", s.Props));
        }

        [Fact]
        public void RecalcAccrualsRefusesExistingHistoryAndAMissingProcess()
        {
            // The first call fails because later history exists; the second fails because it gives
            // no RecalcFromProcess.
            Assert.Equal("error", Queue("RecalcAccruals.Net", "RecalcFromProcess=1").State);
            Assert.Equal("error", Queue("RecalcAccruals.Net", "EmployeeId=E1").State);
            // After this delete the only data left past process 1 is E2's unreverted eligibility
            // log row for Cal2. That row still blocks the company-wide run, but it lies outside
            // the E1 scope.
            Execute("DELETE FROM EAccrHist WHERE Process > 1; DELETE FROM EAccrBalanceHistory WHERE CalendarId <> @cal", new Hashtable { { "cal", Cal1 } });
            Assert.Equal("error", Queue("RecalcAccruals.Net", "RecalcFromProcess=1").State);
            Assert.Equal("done", Queue("RecalcAccruals.Net", "RecalcFromProcess=1&EmployeeId=E1").State);
            // The successful run queued one eligibility step for each of processes 2 and 3.
            Assert.Equal(2, Count("SELECT count(*) FROM SJob WHERE JobClass = 'CompanyEligibility.Net'"));
        }

        [Fact]
        public void RevertAccrualsJobUndoesLaterChangesAndQueuesTheRecalcBehindRefreshCache()
        {
            var job = Queue("RevertAccruals.Net", "RevertToProcess=1&Recalc=1");

            Assert.Equal("done", job.State);
            // Only E1's process 1 history is kept. E1's process 2 row and both of E2's rows come
            // after process 1.
            Assert.Equal(1, Count("SELECT count(*) FROM EAccrHist"));
            Assert.Equal(2, Count("SELECT count(*) FROM EAccrBalanceHistory"));
            Assert.Equal(1, Count("SELECT count(*) FROM EEmployeeEligibilityLog WHERE IsReverted = 1 AND RevertedTimestamp IS NOT NULL"));
            // E2 gets back its Cal1 balance (22), and its EndDate returns to the log's PriorDate
            // year 2100. E9, in B2, keeps its 5.
            Assert.Equal(22.0, (double)Scalar("SELECT AvailableHours FROM EAccr WHERE Id = 'E2'"));
            Assert.Equal(2100, Scalar("SELECT EndDate FROM EAccr WHERE Id = 'E2'").ToString().ToDate().Year);
            Assert.Equal(12.0, (double)Scalar("SELECT AvailableHours FROM EAccr WHERE Id = 'E1'"));
            Assert.Equal(5.0, (double)Scalar("SELECT AvailableHours FROM EAccr WHERE Id = 'E9'"));
            var queued = QueuedAfter(job);
            // Recalc=1 queues RecalcAccruals behind RefreshCache, so the recalc can run only after
            // the cache job finishes.
            Assert.Equal(new[] { "RefreshCache", "RecalcAccruals.Net" }, queued.Take(2).Select(j => j.JobClass));
            Assert.Equal(queued[0].Job, queued[1].PredecessorJob);
            Assert.Equal(2, queued.Length);

            // Marks RefreshCache done by hand so that the next queue run releases the chained
            // recalc.
            Execute("UPDATE SJob SET State = 'done' WHERE JobClass = 'RefreshCache'");
            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(queued[1].Job).State);
            // The recalc then queues three steps each for Cal2 and Cal3.
            Assert.Equal(6, QueuedAfter(queued[1]).Count(j => j.Props.Contains(Cal2) || j.Props.Contains(Cal3)));
        }

        [Fact]
        public void RevertKeepsWhatIsOutOfScopeAndStopsOnTransfers()
        {
            Assert.Equal("done", Queue("RevertAccruals.Net", "RevertToProcess=1&EmployeeId=E1").State);
            // Scoping to E1 removes only E1's later history: E2 keeps both rows, and E9 has none
            // in EAccrHist.
            Assert.Equal(new long[] { 1, 2, 0 }, new[] { "E1", "E2", "E9" }.Select(e => Count($"SELECT count(*) FROM EAccrHist WHERE Id = '{e}'")));
            Assert.Equal(30.0, (double)Scalar("SELECT AvailableHours FROM EAccr WHERE Id = 'E2'"));
            Assert.Equal(0, Count("SELECT count(*) FROM EEmployeeEligibilityLog WHERE IsReverted = 1"));

            // SICK transfers its excess into PTO, so reverting PTO ends in warning. It removes no
            // history and queues no second RefreshCache.
            Assert.Equal("warning", Queue("RevertAccruals.Net", "RevertToProcess=1&Bcode=PTO").State);
            Assert.Equal(3, Count("SELECT count(*) FROM EAccrHist"));
            Assert.Equal(1, Count("SELECT count(*) FROM SJob WHERE JobClass = 'RefreshCache'"));
        }

        [Fact]
        public void CalendarsOrderByProcessNumberAndNullFiltersKeepAll()
        {
            // Renumbers so that process order differs from check-date order: Cal1 becomes 10 and
            // Cal3 becomes 9.
            Execute("UPDATE CCalendar SET Process = 10 WHERE Process = 1; UPDATE CCalendar SET Process = 9 WHERE Process = 3");
            using (var db = new ReadyPayContext())
            {
                // The ordering is by process number, giving Cal2 (2), Cal3 (9) and Cal1 (10).
                Assert.Equal(new[] { 2, 9, 10 }, db.CInfo.Find("A1").ProcessedCalendars(db).Order().Select(c => c.process).ToArray());
                // Null filters apply no condition, so all four seeded EAccrHist rows count.
                Assert.Equal(4, db.EAccrHist.FilterByEmployee(null).FilterByAccrual(null).Count());
                Assert.Equal(0, db.EEmployeeEligibilityLog.FilterByAccrual(db.CAccr.Find("A1", "PTO")).Count());
                Assert.Equal(1, db.EEmployeeEligibilityLog.FilterByEmployee(db.EInfo.Find("A1", "E2")).FilterByAccrual(db.CAccr.Find("A1", "VAC")).Count());
            }
        }
    }
}
