using Entities;
using Microsoft.EntityFrameworkCore;
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.KYSSSQL.Reports;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SJob = SelleNex.KYSSEntities.Entity.SJob;

namespace SelleNex.JobProcessors.Processors
{
	/// <summary>
	/// The RevertAccruals JobProcessor reverts one or all accruals to a process, optionally recalculating during the revert and afterwards if requested via a job parameter.
	/// It's meant as a replacement to running reset and recalc bonus and then recalc jobs.
	/// </summary>
	public class RevertAccruals : JobProcessorBase
	{
		/// <summary>
		/// Any job parameters this JobProcessor needs.
		/// </summary>
		public enum JobProps
		{
			RevertToProcess,
			Recalc,
			EmployeeId,
			Bcode,
			IgnoreTransfers
		}

		/// <summary>
		/// The EntityFramework database context
		/// </summary>
		private ReadyPayContext _db = new ReadyPayContext();

		/// <summary>
		/// The name of this JobProcessor.
		/// </summary>
		public override string JobClassName
		{
			get { return "RevertAccruals.Net"; }
		}

		/// <summary>
		/// Reverts one or all accruals as specified.
		/// </summary>
		/// <returns></returns>
		protected override bool PerformTask()
		{
			CInfo company = _db.CInfo.Find(JobEntity.Co);

			if (company == null)
				throw new EntryPointNotFoundException($"Unable to find company with id: {JobEntity.Co}");

			CCalendar calendar = GetCalendar();
			EInfo employee = GetEmployee();
			CAccr accrual = GetAccrual();

			// A job that stops here on transfers still reports success, and nothing has been
			// changed in the database yet.
			if (WarnIfTransfers(accrual))
				return true; //return true because the job completed successfully. We just won't have made any changes to the db without setting the approp job property


			// A null employee or accrual is passed through as is, so the revert covers all
			// employees or all accruals of the company.
			company.RevertAccrualsTo(_db, calendar, employee, accrual);
			// The logs are flushed before SaveChanges so that the revert's log entries are not
			// held in memory for the length of a long save.
			FlushEntityLogs(); //Not flushing the RevertAccruals utilities logger could lead to excess memory consumption.
			LogTask("Saving changes - this may take a minute", JobLoggerUtility.ProgressLogLevel.Information);	
			_db.SaveChanges(); 


			LogTask("Queueing RefreshCache job", JobLoggerUtility.ProgressLogLevel.Information);
			// RefreshCache is queued only after the save, so it reads the reverted data; the
			// optional recalc below depends on this job.
			SJob refreshCacheJob = SJob.QueueJob(JobEntity.Co, "RefreshCache", new Hashtable(), string.Empty, "active");

			if (JobProperties.ContainsKey(JobProps.Recalc.ToString()) == false)
				return true;

			string recalcValue = JobProperties[JobProps.Recalc.ToString()].ToString();
			// Only the exact value "1" enables the recalc; any other value, including "true", ends
			// the job without queueing it.
			if (recalcValue != "1")
				return true;

			LogTask("Queueing RecalcAccruals job", JobLoggerUtility.ProgressLogLevel.Information);

			Hashtable props = new Hashtable();
			// The recalc starts from the same process that the accruals were reverted to and keeps
			// the same employee and accrual filters.
			props.Add("RecalcFromProcess", calendar.process.ToString());
			if (employee != null)
				props.Add("EmployeeId", employee.id);
			if (accrual != null)
				props.Add("Bcode", accrual.bcode);
			
			SJob.QueueJob(JobEntity.Co, "RecalcAccruals.Net", props, refreshCacheJob.Job, "active");
			return true;
		}



		/// <summary>
		/// Retrieves the CCalendar object pointed at by the RevertToProcess job parameter
		/// </summary>
		/// <returns>A CCalendar</returns>
		/// <exception cref="MissingMemberException"></exception>
		/// <exception cref="EntryPointNotFoundException"></exception>
		private CCalendar GetCalendar()
		{
			if (JobProperties.ContainsKey(JobProps.RevertToProcess.ToString()) == false)
				throw new MissingMemberException($"Property {JobProps.RevertToProcess.ToString()} must be specified.");

			string processString = JobProperties[JobProps.RevertToProcess.ToString()].ToString();
			if (String.IsNullOrWhiteSpace(processString))
				throw new MissingMemberException($"Property {JobProps.RevertToProcess.ToString()} cannot be empty.");

			// A non-numeric value throws FormatException here rather than one of the descriptive
			// exceptions above.
			int process = Int32.Parse(processString);
			// SingleOrDefault throws if more than one calendar row has this company and process.
			CCalendar calendar = _db.CCalendar.Where(c => c.co == JobEntity.Co && c.process == process).SingleOrDefault();
			if (calendar == null)
				throw new EntryPointNotFoundException($"Unable to find CCalendar with process={process}");

			return calendar;
		}

		/// <summary>
		/// Retrieves the EInfo object pointed at by the EmployeeId job parameter, or if not present then null
		/// </summary>
		/// <returns>An EInfo object, or null</returns>
		private EInfo GetEmployee()
		{
			if (JobProperties.ContainsKey(JobProps.EmployeeId.ToString()) == false)
				return null;

			string id = JobProperties[JobProps.EmployeeId.ToString()].ToString();
			if (String.IsNullOrWhiteSpace(id))
				return null;

			// Lookup uses the composite key (company, employee id); an id that is given but
			// unknown fails the job instead of widening it to all employees.
			EInfo employee = _db.EInfo.Find(JobEntity.Co, id);
			if (employee == null)
				throw new EntryPointNotFoundException($"Unable to find employee - co={JobEntity.Co}, id={id}");

			return employee;
		}

		/// <summary>
		/// Retrieves the CAccr object pointed at by the Bcode job parameter, or if not present then null
		/// </summary>
		/// <returns>A CAccr object, or null</returns>
		private CAccr GetAccrual()
		{
			if (JobProperties.ContainsKey(JobProps.Bcode.ToString()) == false)
				return null;

			string bcode = JobProperties[JobProps.Bcode.ToString()].ToString();
			if (String.IsNullOrWhiteSpace(bcode))
				return null;

			CAccr accrual = _db.CAccr.Find(JobEntity.Co, bcode);
			if (accrual == null)
				throw new EntryPointNotFoundException($"Unable to find accrual - co={JobEntity.Co}, bcode={bcode}");

			return accrual;
		}
		

		/// <summary>
		/// Returns true if the given accrual is being transfered to/from another accrual. 
		/// Logs a warning detailing the situation and tells the user how to continue if they really want to reset the accrual
		/// </summary>
		/// <param name="accrual">The accrual whose transfers we're checking. May be null, in which case no transfers are checked</param>
		/// <returns></returns>
		private bool WarnIfTransfers(CAccr accrual)
		{
			if (accrual == null)
				return false;

			// IgnoreTransfers set to exactly "1" skips the transfer check; the warning tells the
			// user to requeue with this value.
			if (JobProperties.ContainsKey(JobProps.IgnoreTransfers.ToString()))
				if (JobProperties[JobProps.IgnoreTransfers.ToString()].ToString() == "1")
					return false;

			// The returned transfers are listed in the warning, one accrual code per line.
			List<CAccr> accrualList = accrual.GetTransfers(_db);
			if (accrualList.Count == 0)
				return false;

			string message = string.Empty;
			foreach (var transfer in accrualList)
				message += $"{transfer.bcode}" + Environment.NewLine;

			LogTask($"Accrual {accrual.bcode} tranfers to/receives transfers from the following accruals:" + Environment.NewLine + message +
				"Reverting just this accrual may leave accrual balances in an inaccurate state. " + Environment.NewLine +
				$"To continue, queue another RevertAccruals job with property '{JobProps.IgnoreTransfers}' set to '1'",
				JobLoggerUtility.ProgressLogLevel.Warning);

			return true;
		}
	}
}
