/*
 * Runs the job framework end to end against the test database. Jobs are queued with SJob.QueueJob,
 * run by JobRunner.RunQueue, then reloaded by identity so their State, ResultCode and SJobResults
 * logs can be checked. The remaining tests cover the StringUtility properties-block round trip,
 * DbVerBase batch scripts and their version stamp, and short-date comparisons in SReportSchedule.
 * The last test shows how a JobProcessorBase subclass turns what it logged into the job's final
 * state.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using Microsoft.Extensions.Logging;
using Xunit;

namespace SelleNex.JobProcessors.Tests
{
    public class FrameworkTests : TestDatabase
    {
        [Fact]
        public void FSETConfirmationJobRunsFromTheQueue()
        {
            // An empty list file gives this job a real Path to process, so of the two
            // FSETConfirmation.Net jobs only the one with an empty Path should fail.
            var list = Path.Combine(Folder, "acks.txt");
            File.WriteAllText(list, "");
            var good = SJob.QueueJob("", "FSETConfirmation.Net", new Hashtable { { "Path", list }, { "Output", "Printer1" } }, "", "active");
            var empty = SJob.QueueJob("", "FSETConfirmation.Net", new Hashtable { { "Path", "" }, { "Output", "Printer1" } }, "", "active");
            // This StartPayroll job is expected to stay active and to be left out of RunQueue's
            // count.
            var other = SJob.QueueJob("C1", "StartPayroll", new Hashtable(), "", "active");

            // RunQueue returns how many jobs it took: 2 here, the good and the empty
            // FSETConfirmation.Net jobs. The null argument and TextWriter.Null mean no output is
            // kept.
            Assert.Equal(2, JobRunner.JobRunner.RunQueue(null, TextWriter.Null));

            Assert.Equal("done", SJob.GetByIdentityField(good.Job).State);
            Assert.Equal("0", SJob.GetByIdentityField(good.Job).ResultCode);
            // A results row keyed by the job id is written even when the job succeeds.
            Assert.True(SJobResults.GetByPrimaryKey(good.Job).IsExistingEntity);
            Assert.Equal("error", SJob.GetByIdentityField(empty.Job).State);
            Assert.Contains("No path found to process acknowledgement files.", SJobResults.GetByPrimaryKey(empty.Job).ErrorLog);
            Assert.Equal("active", SJob.GetByIdentityField(other.Job).State);
        }

        [Fact]
        public void QueueWaitsForThePredecessorAndFailsJobsWithoutProcessor()
        {
            // The second job names first.Job as its predecessor, so it must wait until first is
            // done.
            var first = SJob.QueueJob("C1", "StartPayroll", new Hashtable(), "", "active");
            var waiting = SJob.QueueJob("C1", "FSETConfirmation.Net", new Hashtable { { "Path", "" } }, first.Job, "active");
            var unknown = SJob.QueueJob("C1", "NoSuchJob.Net", new Hashtable(), "", "active");

            // The count is 1, the unknown job class, which is marked error. The waiting job is
            // skipped because its predecessor is still active.
            Assert.Equal(1, JobRunner.JobRunner.RunQueue(null, TextWriter.Null));
            Assert.Equal("active", SJob.GetByIdentityField(waiting.Job).State);
            Assert.Equal("error", SJob.GetByIdentityField(unknown.Job).State);

            // Saving the predecessor as done releases the waiting job on the next run. Its empty
            // Path then fails it, as with the empty job above.
            first.State = "done";
            first.Save();
            Assert.Equal(1, JobRunner.JobRunner.RunQueue(null, TextWriter.Null));
            Assert.Equal("error", SJob.GetByIdentityField(waiting.Job).State);
        }

        [Fact]
        public void PropertiesBlockPacksAndUnpacks()
        {
            // Packing and unpacking returns every value as a string, so the integer 3 comes back
            // as "3" and an empty value still keeps its key.
            var table = StringUtility.UnpackPropertiesBlockToHashtable(StringUtility.PackPropertiesBlockToHashtable(new Hashtable { { "Path", "/a/b" }, { "Count", 3 }, { "Empty", "" } }));

            Assert.Equal(3, table.Count);
            Assert.Equal("/a/b", table["Path"]);
            Assert.Equal("3", table["Count"]);
            Assert.Equal("", table["Empty"]);
            Assert.Empty(StringUtility.UnpackPropertiesBlockToHashtable(""));
        }

        [Fact]
        public void VersionScriptRunsEachBatchAndStampsOnlyWhenAllSucceed()
        {
            // The SQL is split into batches at each "GO -- Script Break" line. Version 5 is
            // written to dboptions only because every batch succeeds.
            var script = new DbVerBase { DbVersion = 5, Sql = "CREATE TABLE T1 (x INTEGER)\nGO -- Script Break\nINSERT INTO T1 VALUES (1)\nGO -- Script Break\n" };
            Assert.True(script.ExecuteDbScript());
            Assert.Equal(5L, Scalar("SELECT DBVersionNumber FROM dboptions"));

            // Every batch runs even though the middle one is not SQL, so the sum is 1 + 2 + 3 = 6.
            // Because one batch failed, ExecuteDbScript returns false and the version stays at 5.
            var failing = new DbVerBase { DbVersion = 6, Sql = "INSERT INTO T1 VALUES (2)\nGO -- Script Break\nNOT SQL\nGO -- Script Break\nINSERT INTO T1 VALUES (3)" };
            Assert.False(failing.ExecuteDbScript());
            Assert.Equal(5L, Scalar("SELECT DBVersionNumber FROM dboptions"));
            Assert.Equal(6L, Scalar("SELECT sum(x) FROM T1"));
        }

        [Fact]
        public void ShortDatesThatTheEntitiesWriteCompareAsDatesInSql()
        {
            // NextRun is stored as short-date text for yesterday and tomorrow. GetSchedules(now)
            // must compare these as dates, so only S1, due yesterday, is returned.
            Execute("INSERT INTO SReportSchedule (Schedule, ReportID, NextRun, Frequency) VALUES ('S1', 'R1', @due, 'D'), ('S2', 'R1', @later, 'D')",
                new Hashtable { { "due", DateTime.Today.AddDays(-1).ToShortDateString() }, { "later", DateTime.Today.AddDays(1).ToShortDateString() } });

            Assert.Equal("S1", SReportSchedule.GetSchedules(DateTime.Now).Single().Schedule);
        }

        /// <summary>
        /// A warning alone gives "warning", and an error logged after a warning wins with "error".
        /// ResultCode is "-1" in both cases.
        /// </summary>
        [Theory]
        [InlineData(true, false, "warning")]
        [InlineData(true, true, "error")]
        public void FinishedJobStateComesFromWarningsAndErrors(bool warn, bool fail, string state)
        {
            // The job is created already running and handed straight to DoTask, without going
            // through the queue.
            var job = SJob.QueueJob("C1", "Logging.Net", new Hashtable(), "", "running");

            new LoggingProcessor { Warn = warn, Fail = fail }.DoTask(job);

            Assert.Equal(state, SJob.GetByIdentityField(job.Job).State);
            Assert.Equal("-1", SJob.GetByIdentityField(job.Job).ResultCode);
        }

        /// <summary>
        /// Always reports success, so the final state can only come from what PerformTask logged.
        /// Warnings go through the processor's LogTask, and errors go through the ambient entity
        /// logger.
        /// </summary>
        private class LoggingProcessor : JobProcessorBase
        {
            public bool Warn { get; set; }
            public bool Fail { get; set; }
            public override string JobClassName => "Logging.Net";

            protected override bool PerformTask()
            {
                if (Warn)
                {
                    LogTask("careful", JobHelpers.JobLoggerUtility.ProgressLogLevel.Warning);
                }
                if (Fail)
                {
                    // An error logged through AmbientLogger.Current while the task runs is still
                    // counted against the job.
                    Entities.AmbientLogger.Current.LogError("entity failed");
                }
                return true;
            }
        }
    }
}
