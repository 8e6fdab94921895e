/*
 * Checks the jobs that turn schedules into queued work, plus the entity queries they rest on.
 * AutoRun.Net queues scheduled payroll processing and ScheduledReports.Net handles report
 * schedules. Each test seeds companies through AddCompany and runs the queue. QueuedJobs then
 * reads back, in insertion order, the SJob rows each company received. All times are offsets from
 * DateTime.Today, so the expectations hold on whatever day the tests run.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using SelleNex.KYSSEntities.Entity;
using Xunit;

namespace SelleNex.JobProcessors.Tests
{
    public class SchedulingTests : TestDatabase
    {
        /// <summary>
        /// Captured once; every seeded date and expected NextRun is an offset from it.
        /// </summary>
        private static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// Each company gets a CInfo row named '&lt;co&gt; Inc' with Guidfield 'G-&lt;co&gt;', and
        /// a calendar whose check date is the scheduled time or today. Only a scheduled time adds
        /// an AutoProc CScheduledProcessing row, so null leaves the company unscheduled.
        /// </summary>
        private static void AddCompany(string co, string calendarId, string status, DateTime? scheduled)
        {
            var values = new Hashtable { { "co", co }, { "cal", calendarId }, { "status", status }, { "when", scheduled ?? Today } };
            Execute("INSERT INTO CInfo (Co, Name, Guidfield) VALUES (@co, @co || ' Inc', 'G-' || @co)", values);
            Execute("INSERT INTO CCalendar (CalendarId, CheckDate, Process, Status) VALUES (@cal, @when, '1', @status)", values);
            if (scheduled != null)
            {
                Execute("INSERT INTO CScheduledProcessing (Co, InputType, ScheduledDate, CalendarId) VALUES (@co, 'AutoProc', @when, @cal)", values);
            }
        }

        private static SJob[] QueuedJobs(string co)
        {
            // Reads one job id per query by OFFSET in rowid order and stops at the first empty
            // result, so at most 10 jobs are returned.
            return Enumerable.Range(0, 10).Select(i => Scalar("SELECT Job FROM SJob WHERE Co = @co ORDER BY rowid LIMIT 1 OFFSET " + i, new Hashtable { { "co", co } }))
                .TakeWhile(j => j != null).Select(j => SJob.GetByIdentityField(j.ToString())).ToArray();
        }

        [Fact]
        public void AutoRunJobQueuesPayrollsAndClosesOpenEntries()
        {
            // A1's calendar is Scheduled and B2's is Open; C3 has no scheduling row.
            AddCompany("A1", "CAL-A", "Scheduled", Today.AddHours(9));
            AddCompany("B2", "CAL-B", "Open", Today.AddHours(10));
            AddCompany("C3", "CAL-C", "Scheduled", null);
            Execute("INSERT INTO CCalendarDetail (CalendarId, Status) VALUES ('CAL-B', 'Open'), ('CAL-B', 'Closed')");
            // An unparseable ScheduledDate does not fail the job, and today's entries are still
            // processed.
            var job = SJob.QueueJob("", "AutoRun.Net", new Hashtable { { "ScheduledDate", "not a date" } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            var first = QueuedJobs("A1");
            // A Scheduled calendar gets a StartPayroll job and a SubmitPayroll job that waits on
            // it.
            Assert.Equal(new[] { "StartPayroll", "SubmitPayroll" }, first.Select(j => j.JobClass));
            Assert.Equal(first[0].Job, first[1].PredecessorJob);
            var second = QueuedJobs("B2");
            // An Open calendar skips the start and gets only SubmitPayroll, with no predecessor;
            // its calendar and every batch are then closed.
            Assert.Equal("SubmitPayroll", second.Single().JobClass);
            Assert.Equal("", second.Single().PredecessorJob);
            Assert.Equal("Closed", CCalendar.GetByIdentityField("CAL-B").Status);
            Assert.All(CCalendarDetail.GetPayrollBatchesList("CAL-B"), b => Assert.Equal("Closed", b.Status));
            Assert.Empty(QueuedJobs("C3"));
        }

        [Fact]
        public void ScheduledReportsJobQueuesDueReportsAndMovesTheirDates()
        {
            AddCompany("A1", "CAL-A", "Scheduled", null);
            AddCompany("B2", "CAL-B", "Scheduled", null);
            Execute("INSERT INTO RReport (ReportID, Props) VALUES ('R1', 'Format=PDF')");
            // Both schedules are daily: S1 was due yesterday and S2 is due in two days.
            Execute("INSERT INTO SReportSchedule (Schedule, ReportID, NextRun, Frequency) VALUES ('S1', 'R1', @due, 'D'), ('S2', 'R1', @later, 'D')",
                new Hashtable { { "due", Today.AddDays(-1) }, { "later", Today.AddDays(2) } });
            Execute("INSERT INTO SReportScheduleCompanyList (Schedule, Co) VALUES ('S1', 'A1'), ('S1', 'B2'), ('S2', 'A1')");
            var job = SJob.QueueJob("", "ScheduledReports.Net", new Hashtable(), "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            var runs = QueuedJobs("A1").Concat(QueuedJobs("B2")).ToArray();
            // S1 queues one RunReport job for each of its two companies; S2 is not due.
            Assert.Equal(2, runs.Length);
            Assert.All(runs, r => Assert.Equal("RunReport", r.JobClass));
            Assert.Contains("ReportID=R1", QueuedJobs("B2").Single().Props);
            // S1's NextRun steps one day at a time from yesterday until it lies ahead: yesterday,
            // today, then tomorrow.
            Assert.Equal(Today.AddDays(1), DateTime.Parse(Scalar("SELECT NextRun FROM SReportSchedule WHERE Schedule = 'S1'").ToString()));
            Assert.Equal(Today.AddDays(2), DateTime.Parse(Scalar("SELECT NextRun FROM SReportSchedule WHERE Schedule = 'S2'").ToString()));
        }

        [Fact]
        public void ScheduledReportsCollateUseTheNodesCompanyAndLogErrors()
        {
            AddCompany("A1", "CAL-A", "Scheduled", null);
            AddCompany("B2", "CAL-B", "Scheduled", null);
            Execute("INSERT INTO RReport (ReportID, Props) VALUES ('R1', ''), ('R2', '')");
            Execute("INSERT INTO TNode (NodeID, ContextID) VALUES ('R2', 'G-B2')");
            // Collate is quoted because COLLATE is an SQL keyword. S1 collates two companies, S2
            // has no company list, and S3 lists ZZ, which has no CInfo row.
            Execute("INSERT INTO SReportSchedule (Schedule, ReportID, NextRun, \"Collate\") VALUES ('S1', 'R1', @due, 1), ('S2', 'R2', @due, 0), ('S3', 'R1', @due, 0)",
                new Hashtable { { "due", Today } });
            Execute("INSERT INTO SReportScheduleCompanyList (Schedule, Co) VALUES ('S1', 'A1'), ('S1', 'B2'), ('S3', 'ZZ')");
            var job = SJob.QueueJob("", "ScheduledReports.Net", new Hashtable(), "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            // The collated run is a single job with no company and both companies in its
            // CompanyList.
            Assert.Contains("CompanyList=A1,B2", QueuedJobs("").Single(j => j.JobClass == "RunReport").Props);
            // S2 falls back to the TNode for R2, whose ContextID G-B2 is B2's Guidfield.
            Assert.Contains("ReportID=R2", QueuedJobs("B2").Single().Props);
            // S3's unknown company puts the whole job in error even though the other runs were
            // queued.
            Assert.Equal("error", SJob.GetByIdentityField(job.Job).State);
            Assert.Contains("No company to run report R1 for.", SJobResults.GetByPrimaryKey(job.Job).ErrorLog);
        }

        [Fact]
        public void ScheduledCompaniesAreThoseOfTheTypeWithinTheWindow()
        {
            AddCompany("A1", "CAL-A", "Scheduled", Today);
            AddCompany("B2", "CAL-B", "Scheduled", Today.AddDays(1));
            AddCompany("C3", "CAL-C", "Scheduled", Today.AddHours(23));
            Execute("UPDATE CScheduledProcessing SET InputType = 'AutoSubmit' WHERE Co = 'C3'");

            // The window runs from today to one day later.
            var companies = CInfo.GetCompaniesScheduledForProcessing("AutoProc", Today, Today.AddDays(1));

            // B2, at exactly the window's end, is left out, and C3, though inside the window, has
            // another InputType.
            Assert.Equal("A1", companies.Single().Co);
            Assert.Equal("CAL-A", companies.Single().CalendarId);
        }

        [Fact]
        public void ScheduleDatesStepByFrequencyUntilAhead()
        {
            // M starts two months less a day back and steps monthly; X has the frequency Z.
            Execute("INSERT INTO SReportSchedule (Schedule, ReportID, NextRun, Frequency) VALUES ('M', 'R1', @start, 'M'), ('X', 'R1', @start, 'Z')",
                new Hashtable { { "start", Today.AddMonths(-2).AddDays(1) } });
            var schedules = SReportSchedule.GetSchedules(DateTime.Now);

            // Two monthly steps from the start reach tomorrow, the first date ahead of now. For
            // example, when today is 15 Mar: 16 Jan, 16 Feb, then 16 Mar.
            Assert.True(schedules.Single(s => s.Schedule == "M").IncrementDates());
            Assert.Equal(Today.AddDays(1), DateTime.Parse(Scalar("SELECT NextRun FROM SReportSchedule WHERE Schedule = 'M'").ToString()));
            // An unknown frequency returns false, and LastRun is not written as text.
            Assert.False(schedules.Single(s => s.Schedule == "X").IncrementDates());
            Assert.Null(Scalar("SELECT LastRun FROM SReportSchedule WHERE Schedule = 'X'") as string);
        }
    }
}
