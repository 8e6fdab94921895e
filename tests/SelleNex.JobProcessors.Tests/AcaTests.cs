/*
 * Runs the ACA affordability, coverage and recalculation jobs, and CompanyACAUtility.Process
 * directly, against one seeded company. The tests check the monthly affordability rows, coverage
 * codes, form row and queued jobs these leave behind. AddCompany seeds company A1 with a health
 * plan that costs 100 a month after the contribution, and three employees whose hours and FITW
 * wages repeat every month. B2 exists without the ACA service, so jobs for it run but produce no
 * data. Affordability weighs the plan cost against monthly wages at the year's rate, and full time
 * takes at least 130 hours. The last tests check CoverageData's code rules and the predecessor
 * lists of queued jobs.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using Xunit;

namespace SelleNex.JobProcessors.Tests
{
    public class AcaTests : TestDatabase
    {
        /// <summary>
        /// Company A1 with the full ACA service in 2024, W2 affordability, and a health plan whose
        /// employee-only cost is 500 less 400 contribution; E1 enrolled, E2 declined, E3 part time.
        /// Each employee works the given hours and earns the given FITW wages every month.
        /// </summary>
        private static void AddCompany(double hours1 = 160, double hours2 = 150, double wages2 = 1000)
        {
            // B2 has an empty EIN and no ACA service. P1's employee-only rate of 500, less the 400
            // contribution, gives the 100 cost the tests expect, since ContributionReducesPremium
            // is True. The form options pick 1094C at 50 or more FTEs and 1094B from 0 to 49. E1
            // is enrolled, E2 has waived, and E3 has no EIns row.
            Execute(@"INSERT INTO CInfo (Co, Name, ParentCompany, Ein) VALUES ('A1', 'Acme', 'A1', '12-3456789'), ('B2', 'Bolt', 'B2', '');
                INSERT INTO CService (Co, Service, ServiceLevel, StartDate) VALUES ('A1', 'ACA', 'Full', '2024-01-01');
                INSERT INTO CAffordableCareAct (Co, AffordabilityCalcMethod) VALUES ('A1', 'W2');
                INSERT INTO CInsPlan (Co, InsPlanID, Icode, InsType, StartDate, EndDate, MinCostPlan, ContributionReducesPremium, SpousePremiumDesc, ChildPremiumDesc, MeetsMinimumEssentialCoverage, MeetsMinimumValue)
                    VALUES ('A1', 'P1', 'MED', 'Health', '2021-01-01', '2024-12-31', 'MED', 'True', 'Spouse', 'Child', 'True', 'True');
                INSERT INTO CInsPlanRate (Co, InsPlanID, Employee) VALUES ('A1', 'P1', '500');
                INSERT INTO CInsPlanContribution (Co, InsPlanID, Employee) VALUES ('A1', 'P1', '400');
                INSERT INTO CEarn (Co, EarnCode) VALUES ('A1', 'REG');
                INSERT INTO SAffordableCareActFormOptions (FormCode, EmployeeFormCode, MinFTE, MaxFTE) VALUES ('1094C', '1095C', '50', NULL), ('1094B', '1095B', '0', '49');
                INSERT INTO EIns (Co, Id, EinsID, Icode, OvDepPlan, StartDate, EndDate) VALUES ('A1', 'E1', '1', 'MED', 'Employee', '2021-01-01', '2024-12-31'), ('A1', 'E2', '2', 'MED', 'Waived', '2021-01-01', '2024-12-31')");
            // With the defaults, E1 works 160 hours and earns 3000, E2 works 150 hours and earns
            // 1000, and E3 always works 60 hours and earns 900.
            foreach (var (id, hours, wages) in new[] { ("E1", hours1, 3000.0), ("E2", hours2, wages2), ("E3", 60.0, 900.0) })
            {
                var values = new Hashtable { { "id", id }, { "hours", hours }, { "wages", wages } };
                Execute("INSERT INTO EInfo (Co, Id, BirthDate, TaxForm, HireDate, LOSDate) VALUES ('A1', @id, '1980-05-01', 'W2', '2020-01-01', '2020-01-01')", values);
                // Each employee gets one hours row and one taxable row. Their twelve month
                // columns, mhours1..mhours12 and mtaxable1..mtaxable12, are all bound to the same
                // parameter, so every month holds the same value.
                Execute("INSERT INTO EYtd (Co, Id, Year, Det, DetCode, " + string.Join(", ", Enumerable.Range(1, 12).Select(m => "mhours" + m)) + ") VALUES ('A1', @id, '2024', 'E', 'REG'" + string.Concat(Enumerable.Repeat(", @hours", 12)) + ")", values);
                Execute("INSERT INTO EYtd (Co, Id, Year, Det, DetCode, " + string.Join(", ", Enumerable.Range(1, 12).Select(m => "mtaxable" + m)) + ") VALUES ('A1', @id, '2024', 'T', 'FITW'" + string.Concat(Enumerable.Repeat(", @wages", 12)) + ")", values);
            }
        }

        private static string Row(string table, string column, string where)
        {
            // Returns null when no row matches, which lets the tests assert that a row wasn't
            // written. The table, column and where text go into the SQL exactly as given.
            return Scalar($"SELECT {column} FROM {table} WHERE {where}")?.ToString();
        }

        [Fact]
        public void AffordabilityJobWritesTheMonthAndQueuesCoverage()
        {
            AddCompany();
            // CheckDate 12/27/2024 puts the run in month 12 of 2024.
            var job = SJob.QueueJob("A1", "ACAAffordability.Net", new Hashtable { { "CheckDate", "12/27/2024" } }, "", "active");
            // B2 has no ACA service, but its job must still end done.
            var other = SJob.QueueJob("B2", "ACAAffordability.Net", new Hashtable { { "CheckDate", "12/27/2024" } }, "", "active");

            // The coverage job that the affordability job queues also runs within this call.
            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            var affordability = EmployeeACAAffordability.GetList("A1", "", 2024, 12).ToDictionary(a => a.Id);
            // E1 at 160 hours and E2 at 150 reach the 130-hour mark; E3 at 60 doesn't.
            Assert.Equal(new[] { "True", "True", "False" }, new[] { "E1", "E2", "E3" }.Select(id => affordability[id].IsFTE));
            // For E1, 100 / 3000 is 3.3%, which is affordable. For E2, 100 / 1000 is 10%, which is
            // above 2024's 8.39%, so not affordable.
            Assert.Equal(new[] { "True", "False", "True" }, new[] { "E1", "E2", "E3" }.Select(id => affordability[id].IsAffordable));
            // The 500 rate less the 400 contribution.
            Assert.Equal("100", affordability["E1"].MinCoverageCost);
            // The coverage job is found through its PredecessorJob, which is the affordability
            // job.
            var coverage = Scalar("SELECT Job FROM SJob WHERE JobClass = 'ACACoverage.Net' AND PredecessorJob = @job", new Hashtable { { "job", job.Job } });
            Assert.Equal("done", SJob.GetByIdentityField(coverage.ToString()).State);
            // E1, who is enrolled, gets 1E with 2C.
            Assert.Equal("1E|2C", Row("EmployeeACACoverage", "Month12CoverageCode || '|' || Month12SafeHarborCode", "Id = 'E1'"));
            // E2, who waived, gets 1E with 2F.
            Assert.Equal("1E|2F", Row("EmployeeACACoverage", "Month12CoverageCode || '|' || Month12SafeHarborCode", "Id = 'E2'"));
            // E3 gets no coverage row.
            Assert.Null(Row("EmployeeACACoverage", "Id", "Id = 'E3'"));
            // Two FTEs fall in 1094B's range of 0 to 49, and the EIN is copied from CInfo.
            Assert.Equal("2|1094B|12-3456789", Row("CAffordableCareActForm", "FTECount || '|' || FormCode || '|' || Ein", "Co = 'A1'"));
            Assert.Equal("done", SJob.GetByIdentityField(other.Job).State);
            Assert.Contains("Company Does NOT Subscribe to ACA Service", SJobResults.GetByPrimaryKey(other.Job).ProgressLog);
        }

        [Fact]
        public void RecalcJobQueuesTwelveChainedMonthsThatAllRun()
        {
            AddCompany();
            // The company is passed as the Co property, along with Year, and the job's own company
            // is left empty.
            var job = SJob.QueueJob("", "ACARecalc.Net", new Hashtable { { "Year", "2024" }, { "Co", "A1" } }, "", "active");
            // Without Year, the recalculation must fail.
            var noYear = SJob.QueueJob("", "ACARecalc.Net", new Hashtable { { "Co", "A1" } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            // Reads the twelve affordability jobs in the order they were inserted.
            var months = Enumerable.Range(0, 12).Select(i => SJob.GetByIdentityField(Scalar("SELECT Job FROM SJob WHERE JobClass = 'ACAAffordability.Net' ORDER BY rowid LIMIT 1 OFFSET " + i).ToString())).ToList();
            // The last job's PredecessorJob is the comma-separated list of the first eleven jobs,
            // so it waits for all of them.
            Assert.Equal(months.Take(11).Select(m => m.Job), months[11].PredecessorJob.Split(','));
            Assert.All(months, m => Assert.Equal("done", m.State));
            // Every monthly job finds its date, so none logs 'No Current Date Found'.
            Assert.All(months, m => Assert.DoesNotContain("No Current Date Found", SJobResults.GetByPrimaryKey(m.Job).ProgressLog));
            // count returns a long, hence 12L: one distinct month for each job.
            Assert.Equal(12L, Scalar("SELECT count(DISTINCT Month) FROM EmployeeACAAffordability WHERE Id = 'E1'"));
            Assert.Equal("error", SJob.GetByIdentityField(noYear.Job).State);
            Assert.Contains("You can only recalculate one year at a time.", SJobResults.GetByPrimaryKey(noYear.Job).ErrorLog);
        }

        [Fact]
        public void CoverageJobQueuesEarlierMonthsWithoutCodesInAChain()
        {
            AddCompany();
            // March affordability is computed first, so the coverage job has a month of data to
            // code.
            new CompanyACAUtility { Co = "A1" }.Process(2024, 3);
            var job = SJob.QueueJob("A1", "ACACoverage.Net", new Hashtable { { "CheckDate", "3/31/2024" } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            // E1 is enrolled, so March gets 1E.
            Assert.Equal("1E", Row("EmployeeACACoverage", "Month3CoverageCode", "Id = 'E1'"));
            // The two jobs that the coverage job queued, in rowid order.
            var queued = Enumerable.Range(0, 2).Select(i => SJob.GetByIdentityField(Scalar("SELECT Job FROM SJob WHERE Job <> @job ORDER BY rowid LIMIT 1 OFFSET " + i, new Hashtable { { "job", job.Job } }).ToString())).ToList();
            // They ask for February and then January, each dated on the month's last day; 2024 is
            // a leap year, so February ends on the 29th.
            Assert.Equal(new[] { new DateTime(2024, 2, 29), new DateTime(2024, 1, 31) }, queued.Select(q => StringUtility.UnpackPropertiesBlockToHashtable(q.Props)["CheckDate"].ToString().ToDate()));
            // February's job has no predecessor, and January's job waits on February's, forming a
            // chain back through the year.
            Assert.Equal(new[] { "", queued[0].Job }, queued.Select(q => q.PredecessorJob));
            Assert.All(queued, q => Assert.Equal("done", q.State));

            // B2's ACA service ended on 2022-12-31, before the 2023 check date.
            Execute("INSERT INTO CService (Co, Service, ServiceLevel, StartDate, EndDate) VALUES ('B2', 'ACA', 'Full', '2021-01-01', '2022-12-31')");
            var ended = SJob.QueueJob("B2", "ACACoverage.Net", new Hashtable { { "CheckDate", "12/31/2023" } }, "", "active");
            // Counting the jobs before the run lets the test show that this coverage job queues
            // nothing.
            var jobs = Scalar("SELECT count(*) FROM SJob");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(ended.Job).State);
            Assert.Contains("Company Does NOT Subscribe to the Full ACA Service", SJobResults.GetByPrimaryKey(ended.Job).ProgressLog);
            // No form row is written for B2.
            Assert.Null(Row("CAffordableCareActForm", "Co", "Co = 'B2'"));
            Assert.Equal(jobs, Scalar("SELECT count(*) FROM SJob"));
        }

        [Fact]
        public void FullTimeNeeds130HoursAndAffordabilityFollowsTheYearsRate()
        {
            // E1 works exactly 130 hours and E2 works 0.1 hours less. E2 earns 1150, so its 100
            // cost falls between the two years' rates.
            AddCompany(hours1: 130, hours2: 129.9, wages2: 1150);
            new CompanyACAUtility { Co = "A1" }.Process(2024, 5);
            // Moving every EYtd row to 2021 lets the same hours and wages be processed for 2021,
            // and the plan's dates already cover that year.
            Execute("UPDATE EYtd SET Year = '2021'");
            new CompanyACAUtility { Co = "A1" }.Process(2021, 5);

            // 130 hours is enough, so the mark is inclusive.
            Assert.Equal("True", Row("EmployeeACAAffordability", "IsFTE", "Id = 'E1' AND Year = '2024'"));
            // 129.9 hours falls short of the mark.
            Assert.Equal("False", Row("EmployeeACAAffordability", "IsFTE", "Id = 'E2' AND Year = '2024'"));
            // 100 / 1150 is 8.7%: above 2024's 8.39%, within 2021's 9.83%.
            Assert.Equal("False", Row("EmployeeACAAffordability", "IsAffordable", "Id = 'E2' AND Year = '2024'"));
            Assert.Equal("True", Row("EmployeeACAAffordability", "IsAffordable", "Id = 'E2' AND Year = '2021'"));
        }

        [Fact]
        public void EachEmployeeStartsFromTheCompanysMinimumCostPlan()
        {
            AddCompany(wages2: 1150);
            // E1's plan names a cheaper minimum-cost plan; E2's names none, so E2 keeps the company's.
            Execute(@"INSERT INTO CInsPlan (Co, InsPlanID, Icode, InsType, StartDate, EndDate, MinCostPlan, ContributionReducesPremium) VALUES
                    ('A1', 'P2', 'GOLD', 'Health', '2022-01-01', '2024-12-31', 'CHEAP', 'True'), ('A1', 'P3', 'CHEAP', 'Health', '2022-01-01', '2024-12-31', '', 'True'),
                    ('A1', 'P4', 'PLAIN', 'Health', '2022-01-01', '2024-12-31', '', 'True');
                INSERT INTO CInsPlanRate (Co, InsPlanID, Employee) VALUES ('A1', 'P3', '450');
                INSERT INTO CInsPlanContribution (Co, InsPlanID, Employee) VALUES ('A1', 'P3', '400');
                UPDATE EIns SET Icode = CASE Id WHEN 'E1' THEN 'GOLD' ELSE 'PLAIN' END");

            // Only May 2024 is processed.
            new CompanyACAUtility { Co = "A1" }.Process(2024, 5);

            // 100 / 1150 is 8.7%, above 2024's 8.39%; the cheaper plan's 50 would be within it.
            Assert.Equal("False", Row("EmployeeACAAffordability", "IsAffordable", "Id = 'E2' AND Year = '2024'"));
        }

        [Fact]
        public void CoverageCodesFollowTheOfferAndSafeHarborRules()
        {
            // An employee-only offer that meets both coverage tests, under the FPL method, gives
            // 1B.
            var offered = new CoverageData { coverageWasOffered = true, minimumEssentialCoverage = true, minimumValue = true, calculationMethod = "FPL" };
            Assert.Equal("1B", offered.CoverageCode);
            // Adding spouse and dependent offers gives 1E.
            Assert.Equal("1E", new CoverageData { coverageWasOffered = true, minimumEssentialCoverage = true, minimumValue = true, spouseCoverageOffered = true, dependentCoverageOffered = true }.CoverageCode);
            // No offer gives 1H.
            Assert.Equal("1H", new CoverageData { coverageWasOffered = false, minimumEssentialCoverage = true, minimumValue = true }.CoverageCode);
            // An offer for only part of the month also gives 1H.
            Assert.Equal("1H", new CoverageData { coverageWasOffered = true, minimumEssentialCoverage = true, minimumValue = true, partialMonth = true }.CoverageCode);
            // Terminated in the prior year while still receiving coverage gives 1G.
            Assert.Equal("1G", new CoverageData { isTerminated = true, isTerminatedPreviousYear = true, receivedCoverage = true }.CoverageCode);

            // isInInitialPeriod decides before isTerminated: with both set, the code is 2D, while
            // isTerminated alone gives 2A.
            Assert.Equal("2D", new CoverageData { isInInitialPeriod = true, partialMonth = true, isTerminated = true }.SafeHarborCode);
            Assert.Equal("2A", new CoverageData { isTerminated = true }.SafeHarborCode);
            // A full-time employee who was offered, and enrolled in, minimum essential coverage
            // gets 2C.
            Assert.Equal("2C", new CoverageData { fullTimeEmployee = true, coverageWasOffered = true, receivedCoverage = true, minimumEssentialCoverage = true }.SafeHarborCode);
            // The same FPL offer from above, now made to a full-time employee who waived it, gives
            // 2G.
            offered.fullTimeEmployee = true;
            offered.waivedCoverage = true;
            Assert.Equal("2G", offered.SafeHarborCode);
        }

        [Fact]
        public void AJobWaitsForEveryJobOfItsPredecessorList()
        {
            // first is already done, and second is still active.
            var first = SJob.QueueJob("B2", "StartPayroll", new Hashtable(), "", "done");
            var second = SJob.QueueJob("B2", "StartPayroll", new Hashtable(), "", "active");
            // The predecessor list names both jobs, separated by a comma.
            var job = SJob.QueueJob("B2", "ACAAffordability.Net", new Hashtable { { "CheckDate", "1/31/2024" } }, first.Job + "," + second.Job, "active");

            // RunQueue returns 0: the waiting job doesn't run while second is still active.
            Assert.Equal(0, JobRunner.JobRunner.RunQueue(null, TextWriter.Null));
            // Marking second done through SQL is enough to release the waiting job.
            Execute("UPDATE SJob SET State = 'done' WHERE Job = @job", new Hashtable { { "job", second.Job } });
            // The next pass runs exactly one job, the one that was waiting.
            Assert.Equal(1, JobRunner.JobRunner.RunQueue(null, TextWriter.Null));
            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
        }
    }
}
