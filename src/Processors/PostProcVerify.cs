/*
 * Runs a company's post-process payroll verification tests for one calendar, builds an HTML audit
 * report, and records the outcome for the job runner and for email. PerformTask reads CalendarId,
 * Attempts and Failed from JobProperties, runs each test through PayrollVerificationUtility,
 * writes the report to a temp file, and stores the Failed, Attempts and DetailFileName values
 * back. FinishTask reloads the job row, packs the properties into it, sets its state and result
 * code from the error and warning collections, and copies the logs into SJobResults and the event
 * log. SendNotifications emails the saved report, reading the flags and file name that PerformTask
 * set on this instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.JobProcessors.JobHelpers;

namespace SelleNex.JobProcessors.Processors
{
  /// <summary>
  /// Job processor whose state is shared across its overrides through the WeHaveErrors and
  /// WeHaveWarnings flags, OverallStatus and JobProperties.
  /// </summary>
  public class PostProcVerify : JobProcessorBase
  {
    /// <summary>
    /// Set to true by PerformTask when any test returns Fail; SendNotifications uses it to choose
    /// recipients.
    /// </summary>
    private bool _weHaveErrors;
    /// <summary>
    /// Set to true by PerformTask when any test returns Warning; SendNotifications reads it the
    /// same way.
    /// </summary>
    private bool _weHaveWarnings;
    /// <summary>
    /// Keeps "Unknown" until PerformTask runs its tests, and it ends up in the email subject.
    /// </summary>
    private string _overallStatus = "Unknown";
    public PostProcVerify()
    {
    }

    /// <summary>
    /// Class name this processor reports to the job framework.
    /// </summary>
    public override string JobClassName
    {
      get { return "PostProcVerify.Net"; }
    }
    public string OverallStatus
    {
      get { return _overallStatus; }
      set { _overallStatus = value; }
    }
    public bool WeHaveErrors
    {
      get { return _weHaveErrors; }
      set { _weHaveErrors = value; }
    }
    public bool WeHaveWarnings
    {
      get { return _weHaveWarnings; }
      set { _weHaveWarnings = value; }
    }
    /// <summary>
    /// The enum member names, through ToString, are the keys used in the JobProperties hashtable.
    /// </summary>
    public enum JobProps
    {
      CalendarId,
      Attempts,
      Failed,
      DetailFileName
    }
    /// <summary>
    /// Validates inputs, runs each test, writes the report file, and stores the new Attempts,
    /// Failed and DetailFileName values. It returns false only when CalendarId is missing or empty;
    /// in every other case it returns true, whatever the test outcomes.
    /// </summary>
    protected override bool PerformTask()
    {
      var result = true;

      SendJobNotifications = true;
      LogTask("Post Process Verification");
      LogTask(string.Format("Co: {0}", JobEntity.Co));

      // Without a calendar id no calendar can be loaded, so the job fails before any test runs.
      var calendarid = "";
      if (JobProperties.Contains(JobProps.CalendarId.ToString()))
      {
        calendarid = JobProperties[JobProps.CalendarId.ToString()].ToString();
      }
      if (string.IsNullOrEmpty(calendarid))
      {
        LogTask("No calendarID.", JobLoggerUtility.ProgressLogLevel.Error);
        return false;
      }
      LogTask(string.Format("CalendarId: {0}", calendarid));

      // Attempts defaults to 1 when the property is absent. A stored "2" becomes 2 here and is
      // saved as 3 at the end of the method.
      var attempts = 1;
      if (JobProperties.Contains(JobProps.Attempts.ToString()))
      {
        attempts = Convert.ToInt32(JobProperties[JobProps.Attempts.ToString()].ToString());
      }
      if (attempts > 1)
      {
        LogTask(string.Format("Attempt Number {0}", attempts));
      }
      var previousFailure = false;
      if (JobProperties.Contains(JobProps.Failed.ToString()))
      {
        previousFailure = Convert.ToBoolean(JobProperties[JobProps.Failed.ToString()].ToString());
        LogTask(string.Format("Previous Attempt Failed : {0}", previousFailure ? "Yes" : "No"));
      }

      // A company with VerifyPayroll off returns success early, so no report is written and
      // Attempts and Failed stay as they were.
      var company = CInfo.GetByPrimaryKey(JobEntity.Co);
      if (!company.VerifyPayroll.ToBool())
      {
        LogTask(string.Format("Company {0} - {1} is configured to NOT verify payroll.", company.Co, company.Name));
        return true;
      }

      var calendar = CCalendar.GetByPrimaryKey(calendarid);
      // The header, title and summary list go into htmlResults, while the per-test rows are
      // collected separately in htmlTable and appended after the counts, because the counts are
      // only known once the loop ends.
      var htmlResults = new StringBuilder();
      htmlResults.AppendLine("<html>");
      htmlResults.AppendLine("<style>");
      htmlResults.AppendLine(".Pass { color: Green; }");
      htmlResults.AppendLine(".Error { color: Red; }");
      htmlResults.AppendLine(".Warning { color: Yellow; background-color: #ffffff; }");
      htmlResults.AppendLine(".TestDetail { font-size: 8px;}");
      htmlResults.AppendLine("</style>");
      htmlResults.AppendLine("<title>Post Process Payroll Audit</title>");
      htmlResults.AppendLine("<body>");
      htmlResults.AppendLine("<h1>Post Process Payroll Audit</h1>");
      htmlResults.AppendLine(string.Format("<h3>{0} - {1}</h3>", company.Co, company.Name));
      htmlResults.AppendLine("<hr/>");
      htmlResults.AppendLine(string.Format("<h3>Check Date - {0} - {1}</h3>", calendar.CheckDate.ToShortDateString(), calendar.Process));

      var filter = new CPayrollVerifyFilter();
      // Uses the company's active post-process tests and falls back to the required tests only
      // when that list is empty.
      var payrollVerificationTests = CPayrollVerify.GetCompanyPayrollVerifications(company.Co, string.Empty, false, true, true);
      if (payrollVerificationTests.Count == 0)
      {
        LogTask("Found no active post process tests, getting required tests.");
        payrollVerificationTests = CPayrollVerify.GetRequriedPostProcessTests(company.Co);
      }

      // Provisional value, always replaced by the summary text after the loop.
      OverallStatus = "Passed";
      int passedTests = 0;
      int failures = 0;
      int warnings = 0;
      var htmlTable = new StringBuilder();
      htmlTable.AppendLine("<table cellpadding=\"0\" cellspacing=\"0\" border=\"0\">");

      // True if any test reports TestPasses false, and stored as the Failed property for the next
      // attempt.
      var hadFailures = false;
      foreach (CPayrollVerify payrollVerification in payrollVerificationTests)
      {
        var cssClass = "Pass";
        LogTask(string.Format("Executing {0}", payrollVerification.Description));
        var testProcessor = new PayrollVerificationUtility();
        testProcessor.TestEntity = payrollVerification;
        testProcessor.IsPostProcessing = payrollVerification.IsPostProcessing.ToBool();

        testProcessor.ExecuteTest(company, calendar);
        // logLevel starts as Error. A result that matches none of the three cases keeps Error,
        // leaves cssClass as Pass and adds to no counter.
        var logLevel = JobLoggerUtility.ProgressLogLevel.Error;
        if (testProcessor.TestResult == CCalendarVerify.PayrollVerificationResult.Pass)
        {
          logLevel = JobLoggerUtility.ProgressLogLevel.Information;
          passedTests += 1;
        }
        else if (testProcessor.TestResult == CCalendarVerify.PayrollVerificationResult.Warning)
        {
          WeHaveWarnings = true;
          cssClass = "Warning";
          logLevel = JobLoggerUtility.ProgressLogLevel.Warning;
          warnings += 1;
        }
        else if (testProcessor.TestResult == CCalendarVerify.PayrollVerificationResult.Fail)
        {
          WeHaveErrors = true;
          cssClass = "Error";
          logLevel = JobLoggerUtility.ProgressLogLevel.Error;
          failures += 1;
        }

        // The headline and the failure flag follow TestPasses, while the counters, CSS class and
        // log level follow TestResult.
        var headline = string.Format("{0} - {1}", payrollVerification.Description, testProcessor.TestPasses ? "Passes" : "Fails");
        if (testProcessor.TestPasses)
        {
          LogTask(string.Format("{0} - Passes.", payrollVerification.Description));
        }
        else
        {
          LogTask(string.Format("{0} - Fails.", payrollVerification.Description), logLevel);
          hadFailures = true;
        }

        // The row carries the CSS class on the tr and the log level name on the th. Argument 2 is
        // cssClass and argument 0 is logLevel.
        htmlTable.AppendLine(string.Format("<tr class={2}><th colspan=\"2\" class=\"{0}\" align=\"left\">{1}</th></tr>", logLevel.ToString(), headline, cssClass));

        // With PayrollHoldIndicator "0", any returned detail rows get an explanatory line placed
        // before them.
        if (payrollVerification.PayrollHoldIndicator == "0" && testProcessor.ResultDetails.Count > 0)
        {
          htmlTable.AppendLine(string.Format("<tr class=\"TestDetail\"><td colspan=\"2\">We were not expecting records, please review the following details and fix.</td></tr>"));
        }

        // Each detail item becomes its own indented row using the test's CSS class.
        foreach (CCalendarVerifyDetail detail in testProcessor.ResultDetails)
        {
          htmlTable.AppendLine(string.Format("<tr class={1}><td>&nbsp;</td><td>{0}</td></tr>", detail.ItemText, cssClass));
        }

        foreach (var result2 in testProcessor.Results)
        {
          LogTask(result2);
        }
      }
      htmlTable.AppendLine("</table>");


      htmlResults.AppendLine("<ul>");
      htmlResults.AppendLine(string.Format("<li>Passed Tests : {0}</li>", passedTests.ToString()));
      htmlResults.AppendLine(string.Format("<li>Failures : {0}</li>", failures.ToString()));
      htmlResults.AppendLine(string.Format("<li>Warnings : {0}</li>", warnings.ToString()));
      htmlResults.AppendLine("</ul>");

      htmlResults.AppendLine(htmlTable.ToString());
      htmlResults.AppendLine("</body>");
      htmlResults.AppendLine("</html>");

      // Failures take precedence over warnings. For example, 2 failures and 3 warnings give "2
      // Error(s).", 0 failures and 3 warnings give "3 Warning(s).", and an empty test list gives
      // "0 Passed.".
      if (failures > 0)
      {
        OverallStatus = string.Format("{0} Error(s).", failures);
      }
      else if (warnings > 0)
      {
        OverallStatus = string.Format("{0} Warning(s).", warnings);
      }
      else
      {
        OverallStatus = string.Format("{0} Passed.", passedTests);
      }
      var tempPath = SPath.GetByPrimaryKey("Temp");
      // A new GUID name gives each run its own file in the configured Temp path, so earlier
      // reports are not overwritten.
      var htmlFileName = Path.Combine(tempPath.Path, System.Guid.NewGuid().ToString() + ".htm");

      using (StreamWriter htmlFile = new StreamWriter(htmlFileName))
      {
        htmlFile.Write(htmlResults.ToString());
      }

      // Hashtable.Add throws on an existing key, so the three keys are removed before they are
      // added again below.
      if (JobProperties.ContainsKey(JobProps.Failed.ToString()) == true)
      {
        JobProperties.Remove(JobProps.Failed.ToString());
      }
      if (JobProperties.ContainsKey(JobProps.Attempts.ToString()) == true)
      {
        JobProperties.Remove(JobProps.Attempts.ToString());
      }
      if (JobProperties.ContainsKey(JobProps.DetailFileName.ToString()) == true)
      {
        JobProperties.Remove(JobProps.DetailFileName.ToString());
      }

      attempts += 1;
      JobProperties.Add(JobProps.Failed.ToString(), hadFailures);
      JobProperties.Add(JobProps.Attempts.ToString(), attempts);
      JobProperties.Add(JobProps.DetailFileName.ToString(), htmlFileName);

      return result;
    }
    /// <summary>
    /// Saves the job outcome. It reloads the job row, stores the current properties, and sets State
    /// to "error", "warning" or "done" from the errors and warnings collections, with errors taking
    /// precedence. It returns false without saving when the reloaded job is not in the "running"
    /// state.
    /// </summary>
    protected override bool FinishTask()
    {
      // Keeps a reference to the properties before JobEntity is replaced, since the reload on the
      // next lines assigns a new entity.
      Hashtable vProps = JobProperties;

      LogTask("Finishing Task");

      JobEntity = SJob.GetByIdentityField(JobEntity.Job) as SJob;
      // Packs the properties that PerformTask updated into the reloaded row, so the next attempt
      // sees the new Attempts and Failed values.
      JobEntity.Props = StringUtility.PackPropertiesBlockToHashtable(vProps);

      if (JobEntity.State != "running")
      {
        LogTask("Job state is invalid.", JobLoggerUtility.ProgressLogLevel.Error);
        return false;
      }

      string vJobResultCode = "done";
      if (warnings.Count > 0)
        vJobResultCode = "warning";
      if (errors.Count > 0)
        vJobResultCode = "error";

      JobEntity.State = vJobResultCode;
      // "done" maps to "0", and both "warning" and "error" map to "-1".
      JobEntity.ResultCode = (vJobResultCode == "done" ? "0" : "-1"); // 0 = no error - 1 = error

      // Results and event log entries are written only after the job row saves successfully.
      if (JobEntity.Save())
      {
        SJobResults job = SJobResults.GetByPrimaryKey(JobEntity.Job);
        // Creates a results row for this job when none is stored yet.
        if (job == null || job.IsNewEntity)
        {
          job = SJobResults.CreateEntity(true) as SJobResults;
          job.Job = JobEntity.Job;
        }

        StringBuilder vMessage = new StringBuilder();

        foreach (string vItem in messages)
        {
          vMessage.AppendLine(vItem);
        }

        // Messages are only sent to the event log and not stored on the results row. Text under
        // 7000 characters goes out as one entry, and longer text is split into 7000-character
        // pieces; for example, 16,500 characters give entries of 7000, 7000 and 2500.
        if (vMessage.ToString().Length < 7000) // event log has a limit
        {
          JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Information, "Messages Log" + Environment.NewLine + vMessage.ToString());
        }
        else // large message write in chunks
        {
          string vRemainingLog = vMessage.ToString();
          while (!string.IsNullOrEmpty(vRemainingLog))
          {
            string vLogLine = vRemainingLog.Length > 7000 ? vRemainingLog.Substring(0, 7000) : vRemainingLog;
            if (vRemainingLog.Length > 7000)
            {
              vRemainingLog = vRemainingLog.Substring(7000);
            }
            else
            {
              vRemainingLog = string.Empty;
            }
            JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Information, "Messages Log" + Environment.NewLine + vLogLine.ToString());
          }
        }

        // progress log
        vMessage = new StringBuilder();
        foreach (string vItem in ProgressLog)
        {
          vMessage.AppendLine(vItem);
        }
        // The progress log is stored in full on the results row in both branches. Only the event
        // log copy is split, into 30000-character pieces, so 16,500 characters still produce a
        // single event entry.
        if (vMessage.ToString().Length < 7000)
        {
          job.ProgressLog = vMessage.ToString();
          JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Information, "Progress Log" + Environment.NewLine + vMessage.ToString());
        }
        else // large message write in chunks
        {
          job.ProgressLog = vMessage.ToString();
          string vRemainingLog = vMessage.ToString();
          while (!string.IsNullOrEmpty(vRemainingLog))
          {
            string vLogLine = vRemainingLog.Length > 30000 ? vRemainingLog.Substring(0, 30000) : vRemainingLog;
            if (vRemainingLog.Length > 30000)
            {
              vRemainingLog = vRemainingLog.Substring(30000);
            }
            else
            {
              vRemainingLog = string.Empty;
            }
            JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Information, "Progress Log" + Environment.NewLine + vLogLine.ToString());
          }
        }
        // error log

        if (errors.Count > 0)
        {
          vMessage = new StringBuilder();
          foreach (string vItem in errors)
          {
            vMessage.AppendLine(vItem);
          }
          if (vMessage.ToString().Length < 7000)
          {
            job.ErrorLog = vMessage.ToString();
            JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Error, "Error Log" + Environment.NewLine + vMessage.ToString());
          }
          else // large message write in chunks
          {
            job.ErrorLog = vMessage.ToString();
            string vRemainingLog = vMessage.ToString();
            while (!string.IsNullOrEmpty(vRemainingLog))
            {
              string vLogLine = vRemainingLog.Length > 30000 ? vRemainingLog.Substring(0, 30000) : vRemainingLog;
              if (vRemainingLog.Length > 30000)
              {
                vRemainingLog = vRemainingLog.Substring(30000);
              }
              else
              {
                vRemainingLog = string.Empty;
              }
              JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Error, "Error Log" + Environment.NewLine + vLogLine.ToString());
            }
          }
        }

        // warning log

        if (warnings.Count > 0)
        {
          vMessage = new StringBuilder();
          foreach (string vItem in warnings)
          {
            vMessage.AppendLine(vItem);
          }
          if (vMessage.ToString().Length < 7000)
          {
            job.WarningLog = vMessage.ToString();
            JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Warning, "Warning Log" + Environment.NewLine + vMessage.ToString());
          }
          else // large message write in chunks
          {
            job.WarningLog = vMessage.ToString();
            string vRemainingLog = vMessage.ToString();
            while (!string.IsNullOrEmpty(vRemainingLog))
            {
              string vLogLine = vRemainingLog.Length > 30000 ? vRemainingLog.Substring(0, 30000) : vRemainingLog;
              if (vRemainingLog.Length > 30000)
              {
                vRemainingLog = vRemainingLog.Substring(30000);
              }
              else
              {
                vRemainingLog = string.Empty;
              }
              JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Warning, "Warning Log" + Environment.NewLine + vLogLine.ToString());
            }
          }
        }

        job.Save();
      }
      return true;
    }

    /// <summary>
    /// Emails the report file that PerformTask wrote. It always returns true, even when the company
    /// skips verification, no recipients qualify or sending fails.
    /// </summary>
    protected override bool SendNotifications()
    {
      JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Information, "Sending Notifications for PostProcessVerify");

      var company = CInfo.GetByPrimaryKey(JobEntity.Co);
      if (!company.VerifyPayroll.ToBool())
      {
        return true;
      }

      // Each CSR is added only when the run had warnings or errors, and only if their user record
      // has an email. The same address can be added more than once.
      var recipients = new List<string>();

      if (!string.IsNullOrEmpty(company.Csr1))
      {
        if (WeHaveWarnings || WeHaveErrors)
        {
          var csr = SCustomerServiceRep.GetByName(company.Csr1);
          if (!string.IsNullOrEmpty(csr.UserName))
          {
            var user = SUsers.GetByPrimaryKey(csr.UserName);
            if (!string.IsNullOrEmpty(user.Email))
            {
              recipients.Add(user.Email);
            }
          }
        }
      }
      if (!string.IsNullOrEmpty(company.Csr2))
      {
        if (WeHaveWarnings || WeHaveErrors)
        {
          var csr2 = SCustomerServiceRep.GetByName(company.Csr2);
          if (!string.IsNullOrEmpty(csr2.UserName))
          {
            var user = SUsers.GetByPrimaryKey(csr2.UserName);
            if (!string.IsNullOrEmpty(user.Email))
            {
              recipients.Add(user.Email);
            }
          }
        }
      }

      // we send these to people specifically defined in the job.
      if (!string.IsNullOrEmpty(JobClass.ErrorUser) && WeHaveErrors)
      {
        recipients.Add(JobClass.ErrorUser);
      }
      if (!string.IsNullOrEmpty(JobClass.WarningUser) && WeHaveWarnings)
      {
        recipients.Add(JobClass.WarningUser);
      }

      if (recipients.Count > 0)
      {
        var calendarid = "";
        if (JobProperties.Contains(JobProps.CalendarId.ToString()))
        {
          calendarid = JobProperties[JobProps.CalendarId.ToString()].ToString();
        }
        var detailFileName = "";
        if (JobProperties.ContainsKey(JobProps.DetailFileName.ToString()))
        {
          detailFileName = JobProperties[JobProps.DetailFileName.ToString()].ToString();
        }

        // No mail is built without a report file name, which is the case when PerformTask returned
        // before writing one.
        if (!string.IsNullOrEmpty(detailFileName))
        {
          var calendar = CCalendar.GetByPrimaryKey(calendarid);
          // Any failure while building or sending the message is logged as an error event and does
          // not change the method's result.
          try
          {
            var client = new System.Net.Mail.SmtpClient();
            System.Net.Mail.MailMessage objMail = new System.Net.Mail.MailMessage();
            for (int i = 0; i < recipients.Count; i++)
            {
              objMail.To.Add(recipients[i]);
            }

            objMail.Subject = string.Format("Post Process Verification Results - {0} {1} {2} - {3}"
                                          , company.Co
                                          , calendar.CheckDate.ToShortDateString()
                                          , calendar.Process
                                          , this.OverallStatus
                                          );
            // The body is the HTML report read back from the temp file, so IsBodyHtml is set to
            // true to send it as HTML.
            System.IO.StreamReader messageBody = new System.IO.StreamReader(detailFileName);
            objMail.Body = messageBody.ReadToEnd();
            objMail.IsBodyHtml = true;
            client.Send(objMail);
          }
          catch (Exception ex)
          {
            JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Error, "Failed to Send Email: " + ex.Message);
          }
        }
      }
      return true;
    }
  }
}
