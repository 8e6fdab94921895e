/*
 * Exercises company eligibility processing for the seeded company A1. Each test runs the
 * eligibility utility, either directly through Process or through the CompanyEligibility.Net job,
 * and then reads the resulting rows back with SQL. xUnit runs the constructor before each test, so
 * its rows are every test's starting state, and a test changes settings with Execute before
 * running again. The expected values follow from the 06/15/2026 check date, the 90 service days
 * and the VAC accrual chart.
 */
using System.Collections;
using System.IO;
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using Xunit;

namespace SelleNex.JobProcessors.Tests
{
    public class EligibilityTests : TestDatabase
    {
        /// <summary>
        /// Company A1 at check date 06/15/2026 with a 401K rule and a VAC accrual rule (90 days of
        /// service, after payroll); E1 hired 200 days before, E2 30 days before, E3 terminated on
        /// VAC (24 hours, 240 dollars) whose ending balance goes to SICK, capped by the chart at 10.
        /// </summary>
        public EligibilityTests()
        {
            // LOSDate is set equal to HireDate, so either date gives the same service. E1's
            // 11/27/2025 plus 90 days is 02/25/2026, which is before the check date; E2's
            // 05/16/2026 plus 90 days is after it. VAC's chart caps carry-over at 10 from month 0
            // and at 40 from month 600, so E3, about 17 months in, is capped at 10.
            Execute(@"INSERT INTO CInfo (Co, CalendarId) VALUES ('A1', 'CAL5');
                INSERT INTO CCalendar (CalendarId, Co, CheckDate, Process, Status) VALUES ('CAL5', 'A1', '06/15/2026', 5, 'Open');
                INSERT INTO CFreq (Co, FreqCode, BaseFrequency) VALUES ('A1', 'ANN', 'A'), ('A1', 'MON', 'M');
                INSERT INTO CEmployeeEligibility (Co, Name, EligibilityType, ServiceDays, EvaluateBeforeCheckCalc, EvaluateAfterCheckCalc, CanRemoveEligibilityStatus)
                    VALUES ('A1', 'K90', '401K', 90, '0', '1', '0'), ('A1', 'VACRULE', 'Accrual', 90, '0', '1', '1');
                INSERT INTO CAccr (Co, Bcode, Frequency, ProbationSetting, ProbationDays, FrontLoadHours, FrontLoadDollars, EligibilityCode, EndingBalanceBehavior)
                    VALUES ('A1', 'VAC', 'ANN', 'StartDate', 60, 16, 0, 'VACRULE', 'SICK'), ('A1', 'SICK', '', '', 0, 0, 0, '', '');
                INSERT INTO CAccrChart (Co, Bcode, NumberOfMonths, CarryOverMaximum) VALUES ('A1', 'VAC', 0, 10), ('A1', 'VAC', 600, 40);
                INSERT INTO EInfo (Co, Id, FirstName, LastName, HireDate, TermDate) VALUES ('A1', 'E1', 'Ann', 'First', '11/27/2025', NULL),
                    ('A1', 'E2', 'Bob', 'Second', '05/16/2026', NULL), ('A1', 'E3', 'Cid', 'Third', '01/01/2025', '06/01/2026');
                UPDATE EInfo SET LOSDate = HireDate;
                INSERT INTO EAccr (Co, Id, Bcode, StartDate, EndDate, ItemStatus, AvailableHours, AvailableDollars)
                    VALUES ('A1', 'E3', 'VAC', '04/01/2025', '12/31/2100', 'A', 24, 240), ('A1', 'E3', 'SICK', '04/01/2025', '12/31/2100', 'A', 5, 50)");
        }

        /// <summary>
        /// Assertions compare text, so numbers come back as SQLite renders them; a REAL 16 reads as
        /// 16.0.
        /// </summary>
        private static string Value(string sql)
        {
            return Scalar(sql)?.ToString();
        }

        /// <summary>
        /// Unboxes straight to long, so it only suits queries whose single value is a 64-bit
        /// integer such as count(*); a NULL or another type would throw.
        /// </summary>
        private static long Count(string sql)
        {
            return (long)Scalar(sql);
        }

        /// <summary>
        /// Runs the utility in-process for A1 with the chosen phase flags. An empty employeeId
        /// covers every employee, as the tests that leave it out show.
        /// </summary>
        private static void Process(bool before, bool after, bool precalc = false, string employeeId = "")
        {
            var utility = new CompanyEligibilityUtility { Co = "A1", IsBeforePayrollCalc = before, IsAfterPayrollCalc = after, Precalc = precalc };
            utility.Process("", "", employeeId);
        }

        [Fact]
        public void CompanyEligibilityJobStartsAndEndsEligibilityAfterPayroll()
        {
            // Goes through the job queue rather than Process, so the properties IsBeforePayroll=0
            // and IsAfterPayroll=1 must lead to the same after-payroll run; both rules are
            // after-payroll only.
            var job = SJob.QueueJob("A1", "CompanyEligibility.Net", new Hashtable { { "IsBeforePayroll", "0" }, { "IsAfterPayroll", "1" } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            // E1's 11/27/2025 service date plus K90's 90 days gives 02/25/2026. The VAC row starts
            // on the same date because VACRULE also asks for 90 days.
            Assert.Equal("02/25/2026", Value("SELECT Ee401kEligibleDate FROM EInfo WHERE Id = 'E1'"));
            Assert.Equal("02/25/2026", Value("SELECT StartDate FROM EAccr WHERE Id = 'E1' AND Bcode = 'VAC'"));
            // One log row for each rule that made E1 eligible: K90 and VACRULE.
            Assert.Equal(2, Count("SELECT count(*) FROM EEmployeeEligibilityLog WHERE Id = 'E1' AND ItemStatus = 'Eligible'"));
            // E2 has 30 days of service, short of 90, so neither the 401K date nor a VAC row is
            // written. Assert.Empty would throw on null, so the column reads back as an empty
            // string.
            Assert.Empty(Value("SELECT Ee401kEligibleDate FROM EInfo WHERE Id = 'E2'"));
            Assert.Equal(0, Count("SELECT count(*) FROM EAccr WHERE Id = 'E2'"));
            // E3 was terminated on 06/01/2026, so VACRULE, which may remove status, ends the VAC
            // row on the day before the 06/15/2026 check date.
            Assert.Equal("06/14/2026", Value("SELECT EndDate FROM EAccr WHERE Id = 'E3' AND Bcode = 'VAC'"));
            // Ordering by TransactionType keeps the concatenation stable. 10 hours leave VAC as 0C
            // and arrive on SICK as 0T, which is the month-0 cap of 10 taken from E3's 24.
            Assert.Equal("0C -10.0 0T 10.0", Value("SELECT group_concat(TransactionType || ' ' || Hours, ' ') FROM (SELECT * FROM EAccrHist WHERE Id = 'E3' ORDER BY TransactionType)"));
            // SICK's 5 hours plus the 10 moved.
            Assert.Equal("15", Value("SELECT AvailableHours FROM EAccr WHERE Id = 'E3' AND Bcode = 'SICK'"));
            // The log keeps the end date the VAC row had before, 12/31/2100.
            Assert.Equal(1, Count("SELECT count(*) FROM EEmployeeEligibilityLog WHERE Id = 'E3' AND ItemStatus = 'Not Eligible' AND PriorDate = '12/31/2100'"));
        }

        [Fact]
        public void RunForOneEmployeeTouchesOnlyThatEmployee()
        {
            // Only E1 is named, so E3's VAC row keeps its 12/31/2100 end and gets no history,
            // unlike in the all-employee run.
            Process(false, true, employeeId: "E1");

            Assert.Equal("02/25/2026", Value("SELECT Ee401kEligibleDate FROM EInfo WHERE Id = 'E1'"));
            Assert.Equal("12/31/2100", Value("SELECT EndDate FROM EAccr WHERE Id = 'E3' AND Bcode = 'VAC'"));
            Assert.Equal(0, Count("SELECT count(*) FROM EAccrHist WHERE Id = 'E3'"));
        }

        [Fact]
        public void RulesRunOnlyInTheirPhaseAtTheirFrequencyAndAccrualsOnlyInPrecalc()
        {
            // This is a before-payroll run only, and both rules have EvaluateBeforeCheckCalc '0',
            // so nothing is set.
            Process(true, false);
            Assert.Empty(Value("SELECT Ee401kEligibleDate FROM EInfo WHERE Id = 'E1'"));

            // With a monthly frequency, a LastCheck of 06/01/2026 keeps the 06/15/2026
            // after-payroll run from setting anything.
            Execute("UPDATE CEmployeeEligibility SET EvaluationFrequency = 'MON', LastCheck = '06/01/2026'");
            Process(false, true);
            Assert.Empty(Value("SELECT Ee401kEligibleDate FROM EInfo WHERE Id = 'E1'"));

            // Precalc writes E1's VAC accrual only into EAccrPrecalc: no EAccr row, no log row and
            // no 401K date.
            Process(false, false, precalc: true);
            Assert.Empty(Value("SELECT Ee401kEligibleDate FROM EInfo WHERE Id = 'E1'"));
            Assert.Equal(1, Count("SELECT count(*) FROM EAccrPrecalc WHERE Id = 'E1'"));
            Assert.Equal(0, Count("SELECT count(*) FROM EAccr WHERE Id = 'E1'") + Count("SELECT count(*) FROM EEmployeeEligibilityLog WHERE Id = 'E1'"));

            // With LastCheck moved back to 05/29/2026 the monthly rules are due, so the run sets
            // E1's date and stamps LastCheck with the check date.
            Execute("UPDATE CEmployeeEligibility SET LastCheck = '05/29/2026'");
            Process(false, true);
            Assert.Equal("06/15/2026", Value("SELECT LastCheck FROM CEmployeeEligibility WHERE Name = 'K90'"));
            Assert.Equal("02/25/2026", Value("SELECT Ee401kEligibleDate FROM EInfo WHERE Id = 'E1'"));
        }

        [Fact]
        public void ProbationEndsAtOnceOnlyForLongFrequencies()
        {
            // Under the annual frequency, E1's 60-day probation from 02/25/2026 is already over,
            // so the 16 front-load hours are granted at once. The row shows status A, 16 available
            // and none held as probation, with a 7A history row.
            Process(false, true);
            Assert.Equal("A 16.0 0.0", Value("SELECT ItemStatus || ' ' || AvailableHours || ' ' || ProbationHours FROM EAccr WHERE Id = 'E1'"));
            Assert.Equal("7A", Value("SELECT TransactionType FROM EAccrHist WHERE Id = 'E1'"));

            // The E1 row and all history are removed so that the next run creates the accrual
            // again under a monthly frequency.
            Execute("DELETE FROM EAccr WHERE Id = 'E1'; DELETE FROM EAccrHist; UPDATE CAccr SET Frequency = 'MON'");
            Process(false, true);
            // Under the monthly frequency the 16 hours stay in ProbationHours with status R, and
            // no history row is written.
            Assert.Equal("R 16.0", Value("SELECT ItemStatus || ' ' || ProbationHours FROM EAccr WHERE Id = 'E1'"));
            Assert.Equal(0, Count("SELECT count(*) FROM EAccrHist WHERE Id = 'E1'"));

            // A frequency the company has no CFreq row for releases the probation as a short one.
            Execute("DELETE FROM EAccr WHERE Id = 'E1'; UPDATE CAccr SET Frequency = 'BIW'");
            Process(false, true);
            Assert.Equal("R 16.0", Value("SELECT ItemStatus || ' ' || ProbationHours FROM EAccr WHERE Id = 'E1'"));

            // 200 probation days from 02/25/2026 run past the check date, so the row stays in
            // probation with status P.
            Execute("DELETE FROM EAccr WHERE Id = 'E1'; UPDATE CAccr SET ProbationDays = 200");
            Process(false, true);
            Assert.Equal("P", Value("SELECT ItemStatus FROM EAccr WHERE Id = 'E1'"));
        }

        [Fact]
        public void EndingBalanceStaysOrMovesUpToTheCarryOver()
        {
            // 'Lv Balance' leaves the hours on the ended VAC row: E3 keeps 24 hours, the row still
            // ends on 06/14/2026, and no transfer history is written.
            Execute("UPDATE CAccr SET EndingBalanceBehavior = 'Lv Balance' WHERE Bcode = 'VAC'");
            Process(false, true);
            Assert.Equal("24.0 06/14/2026", Value("SELECT AvailableHours || ' ' || EndDate FROM EAccr WHERE Id = 'E3' AND Bcode = 'VAC'"));
            Assert.Equal(0, Count("SELECT count(*) FROM EAccrHist WHERE Id = 'E3'"));

            // Makes E3's rows unended again, gives them their own CarryOverMaximum of 30, and
            // restores the move to SICK.
            Execute("UPDATE EAccr SET EndDate = '12/31/2100', CarryOverMaximum = 30 WHERE Id = 'E3'; UPDATE CAccr SET EndingBalanceBehavior = 'SICK' WHERE Bcode = 'VAC'");
            // A target that fails to save leaves the ended accrual as it was.
            Execute("CREATE TRIGGER SickLocked BEFORE UPDATE ON EAccr WHEN NEW.Bcode = 'SICK' BEGIN SELECT RAISE(ABORT, 'locked'); END");
            // Process does not throw here; the failure shows only in the unchanged rows below.
            Process(false, true);
            Assert.Equal("24.0 12/31/2100", Value("SELECT AvailableHours || ' ' || EndDate FROM EAccr WHERE Id = 'E3' AND Bcode = 'VAC'"));
            Assert.Equal(0, Count("SELECT count(*) FROM EAccrHist WHERE Id = 'E3'"));

            Execute("DROP TRIGGER SickLocked");
            // With the trigger gone, all 24 hours and 240 dollars move, because the row's own cap
            // of 30 applies rather than the chart's 10. SICK goes from 5 and 50 to 29 and 290.
            Process(false, true);
            Assert.Equal("29.0 290.0", Value("SELECT AvailableHours || ' ' || AvailableDollars FROM EAccr WHERE Id = 'E3' AND Bcode = 'SICK'"));
        }

        [Fact]
        public void BenefitPackageDetailsNeedAnEligibilityDateThatHasPassed()
        {
            // BEN needs 0 service days and runs after payroll. Package Core, valid from
            // 01/01/2026, uses BEN and has a 401K detail and a MED detail.
            Execute(@"INSERT INTO CEmployeeEligibility (Co, Name, EligibilityType, ServiceDays, EvaluateBeforeCheckCalc, EvaluateAfterCheckCalc, CanRemoveEligibilityStatus)
                    VALUES ('A1', 'BEN', 'Benefits', 0, '0', '1', '0');
                INSERT INTO CBenefitPackage VALUES ('A1', 'Core', '01/01/2026', '12/31/2100', 'BEN');
                INSERT INTO CBenefitPackageDetail VALUES ('A1', 'Core', 'D', '401K', '1', '0'), ('A1', 'Core', 'I', 'MED', '0', '1');
                UPDATE EInfo SET Ee401kEligibleDate = '01/01/2026', HealthInsuranceEligibleDate = '01/01/2026' WHERE Id = 'E1';
                UPDATE EInfo SET Ee401kEligibleDate = '12/01/2026', HealthInsuranceEligibleDate = '12/01/2026' WHERE Id = 'E2'");
            // E1's dates of 01/01/2026 have passed by the 06/15/2026 check date and E2's
            // 12/01/2026 have not. So only E1 gets status rows, one for each detail.
            Process(false, true);
            Assert.Equal("E1 401K,E1 MED", Value("SELECT group_concat(Id || ' ' || ItemCode) FROM (SELECT * FROM EBenefitPackageStatusDetail ORDER BY Id, ItemCode)"));
        }
    }
}
