/*
 * Queues ACA affordability recalculation jobs for a single year across a chosen set of companies.
 * PerformTask reads the CompanySet, SBGroupID, Co and Year job properties. Each non-empty value of
 * the first three becomes a company search filter. The job stops with failure when Year is zero or
 * non-numeric, or when no filter was given. Each company found with the ACA service as of December
 * 31 of that year gets twelve ACAAffordability.Net jobs, one per month. Every queued job lists the
 * jobs queued before it as dependencies, chained across companies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;

using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSSQL.Reports;
using SelleNex.KYSSSQL;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System.Linq;

namespace SelleNex.JobProcessors.Processors
{
    /// <summary>
    /// ACARecalc
    /// </summary>
    public class ACARecalc : JobProcessorBase
    {

        #region Job Parameters

        /// <summary>
        /// Job Property Keys
        /// </summary>
        public enum JobProps
        {
            /// <summary>
            /// The company set
            /// </summary>
            CompanySet,
            /// <summary>
            /// The service bureau group identifier
            /// </summary>
            SBGroupID,
            /// <summary>
            /// The year
            /// </summary>
            Year,
            /// <summary>
            /// The co
            /// </summary>
            Co
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the Name of this Job Processor.
        /// </summary>
        public override string JobClassName
        {
            get { return "ACARecalc.Net"; }
        }

        #endregion

        #region JobProcessor Task Overrides

        /// <summary>
        /// The Actual Process/Task that is performed as part of this JobProcessor.
        /// </summary>
        /// <returns></returns>
        protected override bool PerformTask()
        {
            LogTask("Starting ACA Recalc Processing", JobLoggerUtility.ProgressLogLevel.Information);

            // Look through job props to get params
            string CompanySet = "";
            // Each property is optional; a missing key leaves the empty string, which later counts
            // as not supplied.
            if (JobProperties.ContainsKey(JobProps.CompanySet.ToString()))
            {
                CompanySet = JobProperties[JobProps.CompanySet.ToString()].ToString();
            }

            string SBGroupID = "";
            if (JobProperties.ContainsKey(JobProps.SBGroupID.ToString()))
            {
                SBGroupID = JobProperties[JobProps.SBGroupID.ToString()].ToString();
            }

            string Year = "";
            if (JobProperties.ContainsKey(JobProps.Year.ToString()))
            {
                Year = JobProperties[JobProps.Year.ToString()].ToString();
            }

            string Co = "";
            if (JobProperties.ContainsKey(JobProps.Co.ToString()))
            {
                Co = JobProperties[JobProps.Co.ToString()].ToString();
            }

            // UseParams records whether at least one company filter was added; searchParams maps
            // database field names to filter values and is handed to the company search.
            bool UseParams = false;
            Hashtable searchParams = new Hashtable();

            if (!string.IsNullOrEmpty(CompanySet))
            {
                LogTask("CompanySet: " + CompanySet, JobLoggerUtility.ProgressLogLevel.Information);
                // nameof yields only the member name, so the key is the string "CompanySet";
                // filters can be combined because each key differs.
                searchParams.Add(nameof(SCompanySet.DBFieldName.CompanySet), CompanySet);
                UseParams = true;
            }
            if (!string.IsNullOrEmpty(SBGroupID))
            {
                LogTask("SB Group Id: " + SBGroupID, JobLoggerUtility.ProgressLogLevel.Information);
                // The filter key is "SBGroupId" (lower-case d), not the job property name
                // "SBGroupID".
                searchParams.Add(nameof(CInfo.DBFieldName.SBGroupId), SBGroupID);
                UseParams = true;
            }
            if (!string.IsNullOrEmpty(Co))
            {
                LogTask("Parent Company: " + Co, JobLoggerUtility.ProgressLogLevel.Information);
                // The Co job property is filed under the key "ParentCompany".
                searchParams.Add(nameof(CInfo.DBFieldName.ParentCompany), Co);
                UseParams = true;
            }

            // A missing, empty or non-numeric Year converts to 0 and ends the job here, before any
            // company is searched; it reports failure since nothing is queued.
            if (StringExtensionsClass.ToInt(Year) == 0)
            {
                LogTask("You can only recalculate one year at a time.", JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }

            // Year is tested first, so a job missing both the year and every filter logs only the
            // year error.
            if (!UseParams)
            {
                LogTask("Please supply either Co (ParentCompany), SBGroupID or CompanySet job parameter to queue up the recalc.", JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }

            //-----------------------------------------------------------------------------------------------------------------
            // Find companies to recalc
            //-----------------------------------------------------------------------------------------------------------------
            List<CInfo> Companies = CInfo.SearchCompaniesWithService(searchParams, false, "ACA", new DateTime(StringExtensionsClass.ToInt(Year), 12, 31));

            // PrevJobId holds the id of the last job queued for the previous company, so the next
            // company's first month waits on it.
            string PrevJobId = "";

            foreach (CInfo tCompany in Companies)
            {
                LogTask(string.Format("Queueing recalculate jobs for {0}", tCompany.Co), JobLoggerUtility.ProgressLogLevel.Information);
                // Re-parsed for every company; it is the value already checked above, so it is
                // never 0 here.
                int iYear = StringExtensionsClass.ToInt(Year);
                // For each company the dependency list restarts from just the previous company's
                // last job and then grows month by month.
                string dependJob = PrevJobId;

                // Months 1 to 12 each get one job, so a search returning three companies queues 36
                // jobs.
                for (int i = 1; i <= 12; i++)
                {
                    DateTime processDate = DateUtility.FirstOfNextMonth(new DateTime(iYear, i, 1));
                    // The check date is one day before what DateUtility.FirstOfNextMonth returns
                    // for the first of month i.
                    processDate = processDate.AddDays(-1);

                    Hashtable Props = new Hashtable();
                    Props.Add(nameof(CCalendar.DBFieldName.CheckDate), processDate);
                    // IsRecalc is passed as the string "True", which is what true.ToString()
                    // produces, not as a bool.
                    Props.Add("IsRecalc", true.ToString());
                    // The job is queued for the company with status "active" and the current
                    // comma-separated dependency list; its Job id feeds the chain.
                    SJob archiveJob = SJob.QueueJob(tCompany.Co, "ACAAffordability.Net", Props, dependJob, "active");

                    // A comma is added only after the list has an entry. For company A the lists
                    // run "", "J1", "J1,J2" and so on; company B then starts from "J12", then
                    // "J12,B1".
                    if (!string.IsNullOrEmpty(dependJob))
                    {
                        dependJob += ",";
                    }
                    dependJob += archiveJob.Job;

                    PrevJobId = archiveJob.Job;
                }
            }

            // Print logs from additional job queue
            AutoRunUtility automationUtil = new AutoRunUtility();
            List<JobLoggerUtility> loggers = new List<JobLoggerUtility>();
            foreach (JobLoggerUtility logger in loggers)
            {
                LogTask(logger);
            }

            LogTask("Finished AutoRun Processing", JobLoggerUtility.ProgressLogLevel.Information);
            // True is returned even when the search finds no companies and nothing is queued.
            return true;
        }

        #endregion
    }
}
