/*
 * Prepares a precalc run of the accrual calculation for one company. It resolves the calendar for
 * the run and clears, then refills, the EAccrPrecalc and EAccrBankBalancePrecalc tables from the
 * live EAccr and EAccrBankBalance rows, and clears EAccrHistPrecalc. It then queues one job for
 * each matching SServiceDetail row, each carrying Precalc=1 and the calendar's id, check date and
 * process. The jobs form one chain in seq order, each depending on the one before. Failures are
 * reported by throwing, not by returning false.
 */
using Entities;
using Microsoft.EntityFrameworkCore;
using SelleNex.KYSSEntities.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SelleNex.JobProcessors.Processors
{
    public class PrecalcAccruals : JobProcessorBase
    {
        public override string JobClassName => "PrecalcAccruals.Net";

        private ReadyPayContext _db = new ReadyPayContext();
        public enum JobProps
        {
            CheckDate
        }

        protected override bool PerformTask()
        {
            var companyEntity = _db.CInfo.Find(JobEntity.Co);
            if (companyEntity == null)
            {
                throw new EntryPointNotFoundException("Unable to find company with id: " + JobEntity.Co);
            }

            // The company's own calendarId, when set, decides the calendar. Otherwise GetCalendar
            // matches on the CheckDate property.
            Guid? calendarId = _db.CInfo.Find(JobEntity.Co).calendarId;
            var calendarEntity = GetCalendar(calendarId);

            //Add new clear table data
            var sqlDeleteEAccrPrecalc = "DELETE FROM EAccrPrecalc WHERE co = {0}";
            // ExecuteSqlCommand with a FormattableString sends the company id as a parameter, not
            // as text in the SQL. Each delete runs before its insert so repeated runs do not pile
            // up copies.
            _db.Database.ExecuteSqlCommand(FormattableStringFactory.Create(sqlDeleteEAccrPrecalc, companyEntity.co));

            var sqlInsertEAccrPrecalc = "INSERT INTO EAccrPrecalc SELECT * FROM EAccr WHERE co = {0}";
            // SELECT * with no column list needs the Precalc table to have the same columns, in
            // the same order, as the live table.
            _db.Database.ExecuteSqlCommand(FormattableStringFactory.Create(sqlInsertEAccrPrecalc, companyEntity.co));

            //Add new clear table data
            var sqlDeleteEAccrBankBalancePrecalc = "DELETE FROM EAccrBankBalancePrecalc WHERE co = {0}";
            _db.Database.ExecuteSqlCommand(FormattableStringFactory.Create(sqlDeleteEAccrBankBalancePrecalc, companyEntity.co));

            var sqlInsertEAccrBankBalancePrecalc = "INSERT INTO EAccrBankBalancePrecalc SELECT * FROM EAccrBankBalance WHERE co = {0}";
            _db.Database.ExecuteSqlCommand(FormattableStringFactory.Create(sqlInsertEAccrBankBalancePrecalc, companyEntity.co));

            //Add new clear table data
            var sqlDeleteEAccrHistPrecalc = "DELETE FROM EAccrHistPrecalc WHERE co = {0}";
            // EAccrHistPrecalc is only emptied here, not filled.
            _db.Database.ExecuteSqlCommand(FormattableStringFactory.Create(sqlDeleteEAccrHistPrecalc, companyEntity.co));

            //Queue all the accrual jobs for this process
            var PrecalcAccrualsJobClasses = new string[] { "CompanyEligibility.Net", "CalcAccruals" };
            var serviceDetails = _db.SServiceDetail.Where(d => PrecalcAccrualsJobClasses.Contains(d.jobClass)).OrderBy(d => d.seq);

            string previousJob = string.Empty;
            foreach (var job in serviceDetails)
            {
                //Convert the properties block to a Hashtable
                Hashtable properties = StringUtility.UnpackPropertiesBlockToHashtable(job.props);

                //Add to the properties
                properties.Add("Precalc", "1");
                // Hashtable.Add throws on an existing key. A props block that already holds
                // Precalc, CalendarId, CheckDate, Process or EligibilityType therefore makes this
                // job fail.
                properties.Add("CalendarId", calendarEntity.calendarId.ToString());
                properties.Add("CheckDate", calendarEntity.checkDate.ToShortDateString());
                properties.Add("Process", calendarEntity.process.ToString());

                if (job.jobClass == "CompanyEligibility.Net")
                {
                    //Set the property for CompanyEligibility
                    properties.Add("EligibilityType", "Accrual");
                }

                //Set Job steps
                var newJob = KYSSEntities.Entity.SJob.QueueJob(JobEntity.Co, job.jobClass, properties, previousJob, "active");
                // The first job gets an empty previous id, and each later job waits on the one
                // queued just before it.
                previousJob = newJob.Job;
            }

            //If we got all the way through then it was successful.
            return true;
        }

        private CCalendar GetCalendar(Guid? calendarId)
        {
            // CheckDate must be present and parseable even when the company's calendarId decides
            // the calendar.
            if (!JobProperties.ContainsKey(JobProps.CheckDate.ToString()))
            {
                throw new MissingMemberException("Property " + JobProps.CheckDate.ToString() + " must be specified.");
            }

            string strCheckDate = JobProperties[JobProps.CheckDate.ToString()].ToString();
            if (String.IsNullOrWhiteSpace(strCheckDate))
            {
                throw new MissingMemberException("Property " + JobProps.CheckDate.ToString() + " cannot be empty.");
            }

            DateTime checkDate;
            bool isDate = DateTime.TryParse(strCheckDate, out checkDate);
            if (!isDate)
            {
                throw new InvalidCastException($"Unable to parse check date: {strCheckDate}");
            }

            CCalendar calendarEntity;
            if (calendarId.HasValue)
            {
                //Load the correct calendar
                calendarEntity = _db.CCalendar.Where(c => c.co == JobEntity.Co && c.calendarId == calendarId).SingleOrDefault();
            }
            else
            {
                try
                {
                    //Load the calendar based on the check date, compared as read: it may be stored as a short or a sortable date
                    calendarEntity = _db.CCalendar.Where(c => c.co == JobEntity.Co).AsEnumerable().Where(c => c.checkDate == checkDate).SingleOrDefault();
                }
                catch
                {
                    // SingleOrDefault throws when two or more calendars share the check date, and
                    // any failure in this lookup is reported with this message.
                    throw new EntryPointNotFoundException($"Calendar is not set on the company and there is more than one calendar check date: {checkDate}");
                }
            }

            if (calendarEntity == null)
            {
                throw new EntryPointNotFoundException($"Unable to find calendar with check date: {checkDate}");
            }

            return calendarEntity;
        }
    }

}
