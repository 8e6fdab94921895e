/*
 * Runs the monthly ACA affordability calculation for one company and queues the ACA coverage job
 * once the month has no other calendar entries left. The check date comes from the calendar named
 * by CalendarId, or else from the CheckDate property. DateTime.MinValue means no date was found,
 * and the job then ends with false. The company must hold an ACA service on that date. A
 * calendar-driven run also needs CompanyACAUtility to report that it is time for the calculation.
 * CompanyACAUtility does the work for the check date's year and month, and its log entries are
 * copied into this job's log.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility;
using SelleNex.JobProcessors.JobHelpers;

namespace SelleNex.JobProcessors.Processors
{
    public class ACAAffordability : JobProcessorBase
    {
        #region Public Vars

        public override string JobClassName => "ACAAffordability.Net";

        public enum JobProps
        {
            CalendarId,
            CheckDate,
            DisableQueueCoverage
        }

        #endregion

        #region Public Methods

        protected override bool PerformTask()
        {
            LogTask("Starting Affordable Care Act Affordability Processing", JobLoggerUtility.ProgressLogLevel.Information);

            // MinValue is the marker tested below, so a calendar or property whose date converts
            // to MinValue also counts as no date.
            DateTime checkDate = DateTime.MinValue;
            string calendarId = "";
            //See if we were passed the payroll
            if (JobProperties.ContainsKey(JobProps.CalendarId.ToString()))
            {
                calendarId = JobProperties[JobProps.CalendarId.ToString()].ToString();
            }

            //Get the service date from the company
            CService myService;
            //Get the current date from the cCalendarId, strCheckDate, or the service date
            if (!string.IsNullOrEmpty(calendarId))
            {
                // A calendar id takes precedence over a CheckDate property when both are given.
                CCalendar myCal = CCalendar.GetByPrimaryKey(calendarId);
                checkDate = myCal.CheckDate.ToDate();
            }
            else if (JobProperties.ContainsKey(JobProps.CheckDate.ToString()))
            {
                checkDate = JobProperties[JobProps.CheckDate.ToString()].ToString().ToDate();
            }
            if (checkDate == DateTime.MinValue)
            {
                LogTask("No Current Date Found - Exiting.", JobLoggerUtility.ProgressLogLevel.Error);
                return false;//We don't know when the process is
            }
            myService = CService.GetService(JobEntity.Co, "ACA", checkDate);
            if (!myService.IsExistingEntity)
            { //Not a ACA Co
                LogTask("Company Does NOT Subscribe to ACA Service. No Calculation Necessary", JobLoggerUtility.ProgressLogLevel.Information);
                return true;
            }
            //Set the process stuff
            CompanyACAUtility myProcess = new CompanyACAUtility();
            myProcess.Co = JobEntity.Co;
            myProcess.CheckDate = checkDate;
            //Perform the update if needed
            if (!string.IsNullOrEmpty(calendarId) && !myProcess.IsTimeForAffordabilityCalc)
            {
                // The timing check applies only to calendar-driven runs, so a run given only a
                // CheckDate always goes on to the calculation. A skipped run still reports
                // success.
                LogTask("Not time for affordability calculation.", JobLoggerUtility.ProgressLogLevel.Information);
                return true; //did what it was supposed to
            }

            List<JobLoggerUtility> results = myProcess.Process(checkDate.Year, checkDate.Month);
            foreach (JobLoggerUtility tmpLog in results)
            {
                LogTask(tmpLog);
            }

            // For example, a check date of 15 March gives a month start of 1 March of the same
            // year. The start and end bound the lookup of remaining calendar entries.
            DateTime monthStart = new DateTime(checkDate.Year, checkDate.Month, 1);
            DateTime monthEnd = DateUtility.LastDayOfMonth(checkDate);

            LogTask("Checking for remaining payrolls in the period beginning " +
                $"{monthStart.ToShortDateString()}", JobLoggerUtility.ProgressLogLevel.Information);
            LogTask("Checking for remaining payrolls in the period ending " +
                $"{monthEnd.ToShortDateString()}", JobLoggerUtility.ProgressLogLevel.Information);

            //Check to see if there are any more until NULL and ! = this
            List<CCalendar> myCals = CCalendar.GetCalendarEntries(JobEntity.Co, false, monthStart, monthEnd);
            if (myCals == null)
            {
                myCals = new List<CCalendar>();
            }
            //Filter out the 1 we just did
            if (myCals.Count > 0 && !string.IsNullOrEmpty(calendarId))
            {
                // ToUpper on both sides makes the comparison case-insensitive, so the calendar
                // just processed is not counted as remaining.
                myCals = myCals.Where(c => c.CalendarId.ToUpper() != calendarId.ToUpper()).ToList();
                if (myCals == null)
                {
                    myCals = new List<CCalendar>();
                }
            }
            bool disableCoverageCalc = false;
            if (JobProperties.ContainsKey(JobProps.DisableQueueCoverage.ToString()))
            {
                disableCoverageCalc = JobProperties[JobProps.DisableQueueCoverage.ToString()].ToString().ToBool();
            }
            // Coverage is queued only by the run that finds no other calendar entry in the month.
            // When DisableQueueCoverage is true nothing is queued, and the else branch logs the
            // count, which may be 0.
            if (!disableCoverageCalc && myCals.Count == 0)
            {//Nothing left
                LogTask("Found no more calendar entries to process.", JobLoggerUtility.ProgressLogLevel.Information);
                LogTask("Queuing ACA Coverage Calculation Job.", JobLoggerUtility.ProgressLogLevel.Information);
                ACACoverage myCoverage = new ACACoverage();
                Hashtable myDic = new Hashtable();
                // CheckForMissingMonths is false, so the queued coverage job does not queue jobs
                // for earlier months of its own.
                myDic.Add(ACACoverage.JobProps.CheckDate.ToString(), checkDate.ToString());
                myDic.Add(ACACoverage.JobProps.CheckForMissingMonths.ToString(), false);
                // The class name is taken from an ACACoverage instance so it matches what that
                // processor reports. JobEntity.Job fills the argument that the other processors
                // use for the job to run after.
                SelleNex.KYSSEntities.Entity.SJob.QueueJob(JobEntity.Co, myCoverage.JobClassName, myDic, JobEntity.Job, "active");
            }
            else
            {
                LogTask($"Found {myCals.Count} more calendar entries to process in the period.", JobLoggerUtility.ProgressLogLevel.Information);
            }
            LogTask("Finished Affordable Care Act Affordability Processing", JobLoggerUtility.ProgressLogLevel.Information);
            return true;
        }

        #endregion
    }

}
