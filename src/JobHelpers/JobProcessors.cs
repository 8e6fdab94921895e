/*
 * Queues payroll and report jobs and returns a log of progress and error entries.
 * AutoRunUtility.Process finds the companies scheduled in a one-day window. For each company it
 * moves the payroll calendar entry forward, either by queuing a start job or by closing open
 * batches and the entry, and then queues a submit job. ScheduledReportUtility.Process takes one
 * report schedule, works out which companies it covers, queues the report once per company or once
 * for all of them, and then advances the schedule's dates. Each Process call replaces Results, so
 * the list holds only the latest run's entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSSQL.Reports;

using System.Net.Mime;
using System.Data.SqlClient;
using System.Data;
using System.Security.Cryptography;

namespace SelleNex.JobProcessors.JobHelpers
{
	public class AutoRunUtility
	{
		#region properties
		public List<JobLoggerUtility> Results {get; set;} // Log of results and errors

		private SJobClass _jobClass;
		/// <summary>
		/// Loaded on first read and cached for the instance's lifetime; a null lookup result is
		/// retried on the next read.
		/// </summary>
		public SJobClass JobClass
		{ 
			get
			{
				if (_jobClass == null)
				{
					_jobClass = SJobClass.GetByPrimaryKey("AutoRun.Net");
				}
				return _jobClass;
			}
		}
		
		#endregion

		#region methods
		public List<JobLoggerUtility> Process(string inputType, DateTime scheduledDate)
		{
			Results = new List<JobLoggerUtility>();

			// The lookup window runs from scheduledDate to exactly one day later.
			DateTime toDateTime = scheduledDate.AddDays(1);
			List<CInfo> companiesList = CInfo.GetCompaniesScheduledForProcessing(inputType,scheduledDate,toDateTime);
			foreach(CInfo company in companiesList)
			{
				// A failing company is logged as an error and the loop moves on, so one bad
				// company does not stop the others.
				try
				{
					this.ProcessCompany(company);
				}
				catch(Exception ex)
				{
					Results.Add(new JobLoggerUtility("Failed to process company " + company + " : " + ex.Message,
						JobLoggerUtility.ProgressLogLevel.Error));
				}
			}
			return Results;
		}

		/// <summary>
		/// Expects Results to have been created by Process. It returns true whenever it completes;
		/// failures reach the caller as exceptions.
		/// </summary>
		public bool ProcessCompany(CInfo company)
		{
			string progress = $"ProcessCompany Called for Co: {company.Co}";
			Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));
			 
			progress = "Start Processing Co: " + company.Co + " - " + company.Name;
			Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));

			// Get calendar dates
			CCalendar calendar = CCalendar.GetByIdentityField(company.CalendarId);
			progress = $"Check Date {calendar.CheckDate.ToShortDateString()} is scheduled to process.";
			Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));

			bool success = true;

			// Hashtable keys are case-sensitive, so "calendarId" here and "CalendarId" in the
			// submit parameters below are distinct keys.
			Hashtable values = new Hashtable();
			values.Add("calendarId", calendar.CalendarId);

			// Stays empty when no start job is queued and is passed as the submit job's fourth
			// argument either way.
			string startPayrollJobId = "";
			// The two status branches cannot both run; any other status, such as Closed, skips
			// both and only the submit job is queued.
			if (calendar.Status.EqualsIgnoreCase("Scheduled"))
			{
				// Start the payroll (queue the job)
				progress = $"Queuing Start Payroll Job.";
				Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));
				SJob job = SJob.QueueJob(company.Co, "StartPayroll", values, "", "active");
				startPayrollJobId = job.Job;
			}

			if (calendar.Status.EqualsIgnoreCase("Open"))
			{ // Close open batches and Calendar Entry
				// Close Payroll Batches
				progress = $"Closing Open Batches";
				Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));
				List<CCalendarDetail> payrollBatches = CCalendarDetail.GetPayrollBatchesList(calendar.CalendarId);
				foreach (CCalendarDetail batch in payrollBatches)
				{
					// Only batches whose status matches the Open enum name, compared
					// case-insensitively, are changed; all other batches are left as they are.
					if (batch.Status.EqualsIgnoreCase(CCalendarDetail.PayrollStatus.Open.ToString()))
					{
						batch.Status = CCalendarDetail.PayrollStatus.Closed.ToString();
						batch.Save();
					}
				}
				// Close Calendar Entry
				progress = $"Closing Calendar Entry";
				Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));
				// The calendar entry is closed only after every open batch has been saved as
				// Closed.
				calendar.Status = "Closed";
				calendar.Save();
			}


		   // Queue Job for Submit Payroll
			progress = $"Queuing Submit Payroll Job.";
			Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));
			// A fresh table is used so the start job's "calendarId" entry is not sent with the
			// submit job.
			values = new Hashtable();

			values.Add("CalendarId", company.CalendarId);
			values.Add("Local", "1");
			values.Add("AutoRun", "1");

			SJob submitJob = SJob.QueueJob(company.Co, "SubmitPayroll", values, startPayrollJobId, "active");

			progress = "Completed Processing Co: " + company.Co + " - " + company.Name;
			Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));
			
			progress = "ProcessCompany.Success = " + success.ToString() + ".";
			Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));

			return success;
		}

		#endregion

	} // end of autoRunUtility

	public class ScheduledReportUtility
	{
		#region properties
		public List<JobLoggerUtility> Results {get; set;} // Log of results and errors

		private List<SUsers> _users;
		public List<SUsers> Users
		{ 
			get
			{
				// An empty cached list counts as not loaded and triggers another fetch.
				if (_users == null || _users.Count == 0) 
				{
					_users = SUsers.GetList();
				}
				return _users;
			}
		}

		private SJobClass _jobClass;
		public SJobClass JobClass
		{ 
			get
			{
				if (_jobClass == null)
				{
					_jobClass = SJobClass.GetByPrimaryKey("ScheduledReports.Net");
				}
				return _jobClass;
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// Cache shared by GetCompany and GetCompanyByGuid. Both check it first, so a company
		/// fetched by one key is found by the other without another lookup. It is never cleared
		/// between Process calls.
		/// </summary>
		private List<CInfo> _companies = new List<CInfo>();

		/// <summary>
		/// An in-memory lookup of company data selected by co
		/// </summary>
		public CInfo GetCompany(string co)
		{
			// Take(1) before SingleOrDefault gives the first case-insensitive match or null,
			// without throwing on duplicates.
			CInfo c = this._companies.Where(comp => comp.Co.EqualsIgnoreCase(co)).Take(1).SingleOrDefault();
			if (c == null)
			{
				c = CInfo.GetByPrimaryKey(co);
				// Companies that are not found or are new entities return null and are not cached,
				// so a later call looks them up again.
				if (c == null || c.IsNewEntity)
				{
					return null;
				}
				this._companies.Add(c);
			}
			return c;
		}

		/// <summary>
		/// An in-memory lookup of company data selected by guid
		/// </summary>
		public CInfo GetCompanyByGuid(string guid)
		{
			CInfo c = this._companies.Where(comp => comp.Guidfield.EqualsIgnoreCase(guid)).Take(1).SingleOrDefault();
			if (c == null)
			{
				c = CInfo.GetByIdentityField(guid);
				if (c == null || c.IsNewEntity)
				{
					return null;
				}
				this._companies.Add(c);
			}
			return c;
		}

		/// <summary>
		/// Passed to every RunScheduledReport call made by Process.
		/// </summary>
		public string TopCreator {get; set;}

		/// <summary>
		/// Takes a schedule and attempts to runn all the associated reports
		/// </summary>
		public List<JobLoggerUtility> Process(SReportSchedule entity)
		{
			Results = new List<JobLoggerUtility>();
			string progress = $"Executing schedule: {entity.Schedule}";
			Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));
			
			progress = $"Selected report: {entity.ReportID}";
			Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));
			
			// Only last-run values later than 1 January 2016 are logged.
			if (entity.LastRun.ToDate() > new DateTime(2016, 1, 1))
			{
				progress = $"Last Run {entity.LastRun.ToShortDateString()}";
				Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));
			}

			// When no companies are listed, the report node's ContextID is tried as a company
			// guid, and a match becomes the sole entry.
			List<SReportScheduleCompanyList> clist = entity.GetCompanyList();
			if (clist.Count == 0)
			{
				// Check if report is associated with a company in f_Node
				TNode report = TNode.GetByPrimaryKey(entity.ReportID);
				if (report != null && report.IsExistingEntity && !string.IsNullOrEmpty(report.ContextID))
				{
					CInfo company = this.GetCompanyByGuid(report.ContextID);
					if (company != null && company.IsExistingEntity)
					{
						SReportScheduleCompanyList item = new SReportScheduleCompanyList();
						item.Co = company.Co;
						clist.Add(item);
					}
				}
			}

			// With companies A and B and Collate false, two jobs are queued, one per company. With
			// Collate true, one job is queued with CompanyList "A,B". With an empty list, one job
			// is queued and CompanyList is left unset.
			if (!entity.Collate.ToBool() && clist.Count > 0)
			{
				// run per company
				foreach (SReportScheduleCompanyList co in clist)
				{
					// The report is fetched again on each pass, so each company gets its own
					// report object and error list.
					RReport rep = RReport.GetByIdentityField(entity.ReportID);
					if (rep != null && rep.IsExistingEntity)
					{
						// GetCompany returns null for an unknown co, and that null is passed
						// straight to RunScheduledReport.
						CInfo c = this.GetCompany(co.Co);
						SJob job = rep.RunScheduledReport( c, entity, string.Empty, this.TopCreator);
						// Log the results
						if (job != null)
						{
							progress = $"Queued {job.Job} for company {job.Co}";
							Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));
						}
						else if (rep.Errors.Count > 0)
						{
							progress = $"Error queueing report for {co.Co}";
							Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Error));
							foreach (string msg in rep.Errors)
							{
								Results.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Error));
							}
						}
					}
				} // end of foreach

			}
			else
			{
				// run once all companies
				string cos = "";
				// Joins codes with commas and no trailing separator, for example A then B gives
				// "A,B".
				foreach (SReportScheduleCompanyList co in clist)
				{
					if (!string.IsNullOrEmpty(cos))
					{
						cos += ",";
					}
					cos += co.Co;
				} // end of foreach
				RReport rep = RReport.GetByIdentityField(entity.ReportID);
				if (rep != null && rep.IsExistingEntity)
				{
					if (!string.IsNullOrEmpty(cos))
					{
						rep.ReportProperties.CompanyList = cos;
					}
					// A null company is passed here, which leaves the companies to the CompanyList
					// set above when one was built.
					SJob job = rep.RunScheduledReport(null, entity, string.Empty, this.TopCreator);
					// Log the results
					if (job != null)
					{
						progress = $"Queued {job.Job} for company {job.Co}";
						Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));
					}
					else if (rep.Errors.Count > 0)
					{
						progress = $"Error queueing report";
						Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Error));
						foreach (string msg in rep.Errors)
						{
							Results.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Error));
						}
					}
				}
			}

			// increment dates
			if (entity.IncrementDates())
			{
				progress = $"Updated next run to {entity.NextRun}";
				Results.Add(new JobLoggerUtility(progress, JobLoggerUtility.ProgressLogLevel.Information));
			}

			return Results;
		}
		#endregion

	}
}
