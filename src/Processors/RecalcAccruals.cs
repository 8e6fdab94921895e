/*
 * Queues a recalculation of accruals for every processed calendar of a company after a given
 * process number. It loads the company and picks the calendars. It can narrow the run to one
 * employee (EmployeeId) and one accrual (Bcode). Before anything is queued, it checks each chosen
 * calendar for existing accrual history, balance history or accrual eligibility log rows, and
 * throws if any exist. It then queues the CompanyEligibility.Net, CalcAccruals and
 * SnapshotAccruals steps for each calendar as one dependent chain.
 */
using Entities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility;
using SelleNex.JobProcessors.JobHelpers;

namespace SelleNex.JobProcessors.Processors
{
    public class RecalcAccruals : JobProcessorBase
    {
        public override string JobClassName => "RecalcAccruals.Net";

        private ReadyPayContext _db = new ReadyPayContext();
        public enum JobProps {
            RecalcFromProcess,
            EmployeeId,
            Bcode,
        }

        protected override bool PerformTask() {
            // Validate the CInfo exists and load it
            var company = _db.CInfo.Find(JobEntity.Co);
            if (company == null) {
                throw new EntryPointNotFoundException($"Unable to find company with id: {JobEntity.Co}");
            }

            // Load the CCalendars that are to be recalculated
            var calendars = GetCalendars(company);

            // Optionally limit the recalculation to a specific employee (e.g. new hire)
            var employee = GetEmployee();

            // Optionally limit the recalculation to a specific accrual (e.g. new accrual)
            var accrual = GetAccrual();

            // Verify there isn't any existing accrual calculation data for the calendars involved
            foreach (var calendar in calendars) {
                // Every calendar is checked before the first job is queued, so a refusal leaves
                // nothing queued.
                CheckForExistingAccrualHistory(calendar, employee, accrual);
            }

            // Queue all the accrual job steps
            string[] AccrualsJobClasses = new string[] { "CompanyEligibility.Net", "CalcAccruals", "SnapshotAccruals" };
            var serviceDetails = _db.SServiceDetail.Where(d => AccrualsJobClasses.Contains(d.jobClass)).OrderBy(d => d.seq);

            // One previousJob runs across both loops. With two calendars and three service rows,
            // six jobs are queued, and the first step of the second calendar waits on the last
            // step of the first.
            string previousJob = string.Empty;

            // For each job Step for each Process
            foreach (var calendar in calendars) {
                // serviceDetails is a query, so it runs against the database again for each
                // calendar, still ordered by seq.
                foreach (var job in serviceDetails) {
                    // Convert the properties block to a Hashtable
                    Hashtable properties = StringUtility.UnpackPropertiesBlockToHashtable(job.props);

                    // Add to the properties
                    properties.Add("CalendarId", calendar.calendarId.ToString());
                    properties.Add("CheckDate", calendar.checkDate.ToShortDateString());
                    properties.Add("Process", calendar.process.ToString());

                    if (job.jobClass == "CompanyEligibility.Net") {
                        // Set the property for CompanyEligibility
                        properties.Add("EligibilityType", "Accrual");
                    }

                    // When an employee was given, its id goes to every step of every calendar.
                    if (employee != null) {
                        properties.Add("EmployeeId", employee.id);
                    }

                    if (accrual != null) {
                        // The accrual code is sent as ItemCode to CompanyEligibility.Net and as
                        // Bcode to the other steps.
                        if (job.jobClass == "CompanyEligibility.Net") {
                            properties.Add("ItemCode", accrual.bcode);
                        }
                        else {
                            properties.Add("Bcode", accrual.bcode);
                        }
                    }

                    // Set Job steps
                    var newJob = KYSSEntities.Entity.SJob.QueueJob(JobEntity.Co, job.jobClass, properties, previousJob, "active");
                    previousJob = newJob.Job;
                }
            }

            //If we got all the way through then it was successful.
            return true;
        }


        private IQueryable<CCalendar> GetCalendars(CInfo company) {
            if (!JobProperties.ContainsKey(JobProps.RecalcFromProcess.ToString())) {
                throw new MissingMemberException("Property " + JobProps.RecalcFromProcess.ToString() + " must be specified.");
            }

            string strRecalcFromProcess = JobProperties[JobProps.RecalcFromProcess.ToString()].ToString();
            if (string.IsNullOrWhiteSpace(strRecalcFromProcess)) {
                throw new MissingMemberException("Property " + JobProps.RecalcFromProcess.ToString() + " cannot be empty.");
            }

            // int.Parse throws a FormatException on text that is not a whole number, such as "5a".
            int process = int.Parse(strRecalcFromProcess);

            // The comparison is strict: RecalcFromProcess 5 selects processes 6, 7 and later, but
            // not 5.
            var calendars = company.ProcessedCalendars(_db).Where(c => c.process > process).Order();
            // No matching calendars gives only a warning. The job then queues nothing and still
            // returns true.
            if (calendars.Count() == 0) {
                LogTask($"No processed CCalendars found after process {process}", JobLoggerUtility.ProgressLogLevel.Warning);
            }
            return calendars;
        }

        private EInfo GetEmployee() {
            // A missing or blank EmployeeId returns null, so no EmployeeId is passed to the queued
            // steps.
            if (!JobProperties.ContainsKey(JobProps.EmployeeId.ToString())) {
                return null;
            }

            string strEmployeeId = JobProperties[JobProps.EmployeeId.ToString()].ToString();
            if (string.IsNullOrWhiteSpace(strEmployeeId)) {
                return null;
            }

            // Find takes the key values as company, then employee id. An id that matches no row
            // throws instead of returning null.
            var employee = _db.EInfo.Find(JobEntity.Co, strEmployeeId);
            if (employee == null) {
                throw new MissingMemberException("Unable to find employee - co=" + JobEntity.Co + ", id=" + strEmployeeId);
            }
            return employee;
        }

        private CAccr GetAccrual() {
            // A missing or blank Bcode returns null, so no accrual code is passed on. A Bcode that
            // matches no CAccr row throws.
            if (!JobProperties.ContainsKey(JobProps.Bcode.ToString())) {
                return null;
            }

            string strBcode = JobProperties[JobProps.Bcode.ToString()].ToString();
            if (string.IsNullOrWhiteSpace(strBcode)) {
                return null;
            }

            var accrual = _db.CAccr.Find(JobEntity.Co, strBcode);
            if (accrual == null) {
                throw new MissingMemberException("Unable to find accrual - co=" + JobEntity.Co + ", bcode=" + strBcode);
            }
            return accrual;
        }

        private void CheckForExistingAccrualHistory(CCalendar calendar, EInfo employee = null, CAccr accrual = null) {
            // Verify there isn't any existing accrual calculation data for the calendar
            var eAccrHist = calendar.GetEAccrHist(_db);
            eAccrHist = eAccrHist.FilterByEmployee(employee);
            eAccrHist = eAccrHist.FilterByAccrual(accrual);
            // Each of the three sets is narrowed by the employee and accrual given. A single
            // non-empty set stops the whole job with OperationCanceledException.
            if (eAccrHist.Count() > 0) {
                throw new OperationCanceledException($"Cannot recalculate process {calendar.process}: " +
                    "Existing EAccrHist data");
            }

            var eAccrBalanceHistory = calendar.GetEAccrBalanceHistory(_db);
            eAccrBalanceHistory = eAccrBalanceHistory.FilterByEmployee(employee);
            eAccrBalanceHistory = eAccrBalanceHistory.FilterByAccrual(accrual);
            if (eAccrBalanceHistory.Count() > 0) {
                throw new OperationCanceledException($"Cannot recalculate process {calendar.process}: " +
                    "Existing EAccrBalanceHistory data");
            }

            var eEmployeeEligibilityLog = calendar.GetAccrualEligibilityChanges(_db);
            eEmployeeEligibilityLog = eEmployeeEligibilityLog.FilterByEmployee(employee);
            eEmployeeEligibilityLog = eEmployeeEligibilityLog.FilterByAccrual(accrual);
            if (eEmployeeEligibilityLog.Count() > 0) {
                throw new OperationCanceledException($"Cannot recalculate process {calendar.process}: " +
                    $"Existing EEmployeeEligibilityLog data with EligibilityType='Accrual'");
            }
        }
    }
}
