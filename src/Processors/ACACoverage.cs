using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SelleNex.JobProcessors.Processors
{
    /// <summary>
    /// Computes monthly ACA coverage, from a Year, a CalendarId or a CheckDate, and can queue runs
    /// for earlier months that have no coverage codes.
    /// </summary>
    public class ACACoverage : JobProcessorBase
    {
        #region Public Vars

        public override string JobClassName => "ACACoverage.Net";

        public enum JobProps
        {
            Year,
            CalendarId,
            CheckDate,
            CheckForMissingMonths
        }

        #endregion
        #region Private Vars

        private bool _checkForMissingMonths = true;

        #endregion
        #region Protected Functions

        /// <summary>
        /// If year is set, update the whole year
        /// IF CalendarId is set, check that we are to do this pay period
        /// If we are, do the calc and re-check for missing months
        /// </summary>
        protected override bool PerformTask()
        {
            if (JobProperties.ContainsKey(JobProps.CheckForMissingMonths.ToString()))
            {
                _checkForMissingMonths = JobProperties[JobProps.CheckForMissingMonths.ToString()].ToString().ToBool();
            }
            LogTask("Starting Affordable Care Act Coverage Processing", JobLoggerUtility.ProgressLogLevel.Information);

            string year = "";
            //first proritize if we were passed a year
            if (JobProperties.ContainsKey(JobProps.Year.ToString()))
            {
                year = JobProperties[JobProps.Year.ToString()].ToString();
            }
            //Set the date as that calendar year
            DateTime checkDate = DateTime.MinValue;
            if (!string.IsNullOrEmpty(year))
            {
                // A year gives 12/31 of that year, e.g. "2020" gives 12/31/2020. The service
                // lookup and the calculation use this date.
                checkDate = new DateTime(year.ToInt(),12,31);
            }
            string calendarId = "";
            //See if we were passed the payroll
            if (JobProperties.ContainsKey(JobProps.CalendarId.ToString()))
            {
                calendarId = JobProperties[JobProps.CalendarId.ToString()].ToString();
            }
            DateTime payCheckDate = DateTime.MinValue;
            //Get the current date from the cCalendarId, strCheckDate, or the service date
            if (!string.IsNullOrEmpty(calendarId))
            {
                CCalendar myCal = CCalendar.GetByPrimaryKey(calendarId);
                payCheckDate = myCal.CheckDate.ToDate();
            }
            else if (JobProperties.ContainsKey(JobProps.CheckDate.ToString()))
            {
                payCheckDate = JobProperties[JobProps.CheckDate.ToString()].ToString().ToDate();
            }
            if (payCheckDate == DateTime.MinValue && checkDate == DateTime.MinValue)
            {
                LogTask("No Current Date Found - Exiting.", JobLoggerUtility.ProgressLogLevel.Error);
                return false;//We don't know when the process is
            }
            // If only a year was given, the year end also serves as the pay date. If only a pay
            // date was given, it is used for both.
            if (payCheckDate == DateTime.MinValue)
            {
                LogTask("No Current Check Date Found, using Year End Date.", JobLoggerUtility.ProgressLogLevel.Information);
                payCheckDate = checkDate;
            }
            else if (checkDate == DateTime.MinValue)
            {
                checkDate = payCheckDate;
            }
            //Create the process, passing the ID.
            CompanyACAUtility myProcess = new CompanyACAUtility();
            myProcess.Co = JobEntity.Co;
            myProcess.CheckDate = payCheckDate;
            //Get the service date from the company, if it does not ( then we still have to see if we want to do the mini calc
            CService myService = CService.GetService(JobEntity.Co, "ACA", checkDate);
            // Mini-level or absent service still runs the mini calculation before the job returns.
            if (!myService.IsExistingEntity || myService.ServiceLevel.EqualsIgnoreCase("mini"))
            { //Not a ACA Full Co
                myProcess.CalculateMiniCoverage(checkDate);
                LogTask("Company Does NOT Subscribe to the Full ACA Service. No Calculation Necessary", JobLoggerUtility.ProgressLogLevel.Information);
                return true;
            }
            //Check to see if it is the right time to do this, this will work for all 3 options, just pay check date will not be set if it is the year or company.
            if (!myProcess.IsTimeForCoverageCalc)
            {
                LogTask("Not time for coverage calculation.", JobLoggerUtility.ProgressLogLevel.Information);
                return true; //did what it was supposed to
            }

            // The month comes from the pay date, but the year comes from checkDate.
            List<JobLoggerUtility> results = myProcess.CalculateCoverage(checkDate, payCheckDate.Month);
            foreach (JobLoggerUtility tmpLog in results)
            {
                LogTask(tmpLog);
            }
            LogTask("Finished Affordable Care Act Coverage Processing", JobLoggerUtility.ProgressLogLevel.Information);

            //This was put in so we can re-queue ACACoverage for employees hired after last cycle
            CalculateMissingMonths(payCheckDate);
            return true;
        }

        #endregion

        #region Private Functions

        private void CalculateMissingMonths(DateTime checkDate)
        {
            if (!_checkForMissingMonths)
            {
                return;
            }

            int currentMonth = checkDate.Month;
            string previousJob = string.Empty;
            // Looks back only within the pay date's year, e.g. May checks April through January
            // (monthIndex 1 to 4).
            for (int monthIndex = 1; monthIndex < currentMonth; monthIndex++)
            {
                bool isMissingRecords = true;
                DateTime thisCheckDate = checkDate.AddMonths(-monthIndex);

                // Coverage is read for the whole year. A month counts as missing if any employee
                // has no code for it, or if there are no employee records at all.
                List<EmployeeACACoverage> empRecords = EmployeeACACoverage.GetList(JobEntity.Co, "", thisCheckDate.Year);
                foreach (EmployeeACACoverage eRecord in empRecords)
                {
                    if (!string.IsNullOrWhiteSpace(eRecord.GetProperty($"Month" + thisCheckDate.Month + "CoverageCode")))
                    {
                        isMissingRecords = false;
                    }
                    else //If it is missing ones stop looking and just recalc all
                    {
                        isMissingRecords = true;
                        break;
                    }
                }
                if (isMissingRecords)
                {
                    LogTask($"Missing coverage records for {thisCheckDate.Month}/{thisCheckDate.Year}. Queueing calculation", JobLoggerUtility.ProgressLogLevel.Information);
                    Hashtable properties = new Hashtable();
                    properties.Add("CheckDate", DateUtility.LastDayOfMonth(thisCheckDate).ToShortDateString());
                    // Queued runs do not look for missing months themselves, so they cannot queue
                    // more runs.
                    properties.Add(JobProps.CheckForMissingMonths.ToString(), false);
                    //Set Job steps
                    var newJob = KYSSEntities.Entity.SJob.QueueJob(JobEntity.Co, "ACACoverage.Net", properties, previousJob, "active");
                    previousJob = newJob.Job;
                }

            }
        }

        #endregion
    }

}
