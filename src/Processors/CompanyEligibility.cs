/*
 * Runs an eligibility check for the job's company. It reads the eligibility type, item code,
 * employee, calendar, effective date and payroll-timing flags from job properties and sets them on
 * a CompanyEligibilityUtility. It then calls Process and copies the returned logs into the job
 * log. Missing string parameters are passed as empty strings, while missing flags and dates leave
 * the utility's own values.
 */
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections.Generic;

namespace SelleNex.JobProcessors.Processors
{
    public class CompanyEligibility : JobProcessorBase
    {
        public enum JobProps { EligibilityType, IsBeforePayroll, IsAfterPayroll, ItemCode, CalendarId, EffectiveDate, EmployeeId, Precalc }

        public override string JobClassName
        {
            get { return "CompanyEligibility.Net"; }
        }

        protected override bool PerformTask()
        {
            LogTask("Starting CompanyEligibility Processing", JobLoggerUtility.ProgressLogLevel.Information);

            string eligibilityType = "";
            if (JobProperties.ContainsKey(JobProps.EligibilityType.ToString()))
            {
                eligibilityType = JobProperties[JobProps.EligibilityType.ToString()].ToString();
            }
            if (!string.IsNullOrEmpty(eligibilityType))
            {
                LogTask(string.Format("Processing {0} Eligibility Type", eligibilityType), JobLoggerUtility.ProgressLogLevel.Information);
            }
            string itemCd = "";
            if (JobProperties.ContainsKey(JobProps.ItemCode.ToString()))
            {
                itemCd = JobProperties[JobProps.ItemCode.ToString()].ToString();
            }
            string employeeId = "";
            if (JobProperties.ContainsKey(JobProps.EmployeeId.ToString()))
            {
                employeeId = JobProperties[JobProps.EmployeeId.ToString()].ToString();
            }
            string calendarId = "";
            if (JobProperties.ContainsKey(JobProps.CalendarId.ToString()))
            {
                calendarId = JobProperties[JobProps.CalendarId.ToString()].ToString();
            }
            CompanyEligibilityUtility pro = new CompanyEligibilityUtility();
            pro.CalendarID = calendarId;
            #region Calculation/Process Date
            string effectiveDate = "";
            if (JobProperties.ContainsKey(JobProps.EffectiveDate.ToString()))
            {
                effectiveDate = JobProperties[JobProps.EffectiveDate.ToString()].ToString();
                // The effective date is applied only when it parses to a date after MinValue;
                // otherwise the utility keeps its own value.
                if (StringExtensionsClass.ToDate(effectiveDate) > DateTime.MinValue)
                {
                    pro.EffectiveDate = StringExtensionsClass.ToDate(effectiveDate);
                }
            }
            if (JobProperties.ContainsKey(JobProps.IsBeforePayroll.ToString()))
            {
                pro.IsBeforePayrollCalc = StringExtensionsClass.ToBool(JobProperties[JobProps.IsBeforePayroll.ToString()].ToString());
            }
            if (JobProperties.ContainsKey(JobProps.IsAfterPayroll.ToString()))
            {
                pro.IsAfterPayrollCalc = StringExtensionsClass.ToBool(JobProperties[JobProps.IsAfterPayroll.ToString()].ToString());
            }
            if (JobProperties.ContainsKey(JobProps.Precalc.ToString()))
            {
                pro.Precalc = StringExtensionsClass.ToBool(JobProperties[JobProps.Precalc.ToString()].ToString());
            }
            // Both flags can be set at once, and each one logs its own line.
            if (pro.IsBeforePayrollCalc)
            {
                LogTask("Pre-Payroll Calc Eligibility Check", JobLoggerUtility.ProgressLogLevel.Information);
            }
            if (pro.IsAfterPayrollCalc)
            {
                LogTask("Post-Payroll Calc Eligibility Check", JobLoggerUtility.ProgressLogLevel.Information);
            }
            #endregion
            // The company comes from the job entity, not from a job property.
            pro.Co = JobEntity.Co;
            // This is logged whenever the text is non-empty, even if it did not parse and was not
            // applied above.
            if (!string.IsNullOrEmpty(effectiveDate))
            {
                LogTask("Effective Date: " + StringExtensionsClass.ToShortDateString(effectiveDate), JobLoggerUtility.ProgressLogLevel.Information);
            }
            List<JobLoggerUtility> loggers = pro.Process(eligibilityType, itemCd, employeeId);
            foreach (JobLoggerUtility logger in loggers)
            {
                LogTask(logger);
            }
            LogTask("Finished CompanyEligibility Processing", JobLoggerUtility.ProgressLogLevel.Information);
            // Returns true regardless of what Process reported.
            return true;
        }
    }
}
