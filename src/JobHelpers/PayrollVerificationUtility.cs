/*
 * Runs one configured payroll verification query for a company and calendar. It decides the
 * outcome from whether rows came back, the test's hold indicator and its reporting level, then
 * records that outcome. ExecuteTest first deletes earlier detail records for the calendar and test
 * and substitutes company and calendar parameters into the SQL. For each returned row it builds a
 * detail record whose message has its [column] placeholders filled from that row. Finally it
 * creates or updates the master verification record, resets its approval, and stores the outcome
 * in TestPasses and TestResult. TestEntity must be set before ExecuteTest is called.
 */
using System;
using System.Collections.Generic;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Entity.Data;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using static SelleNex.KYSSEntities.Entity.EInfo;

namespace SelleNex.JobProcessors.JobHelpers
{
    public class PayrollVerificationUtility
    {
        public PayrollVerificationUtility()
        {
            this.Results = new List<JobLoggerUtility>();
        }
        public List<JobLoggerUtility> Results { get; set; }

        public CPayrollVerify TestEntity { get ; set ; }
        public bool TestPasses { get; set; }
        public String TestResult { get; set; }
        public bool IsPostProcessing { get; set; }
        
        public List<CCalendarVerifyDetail> ResultDetails { get; set; }

        //Execute the test with the specified parameters
        public bool ExecuteTest(CInfo company, CCalendar calendar)
        {
            // Both lists are replaced rather than cleared, so a caller holding a list from an
            // earlier run keeps that run's entries.
            Results = new List<JobLoggerUtility>();
            ResultDetails = new List<CCalendarVerifyDetail>();
    
            // An inactive test, or one with no SQL, returns false before anything is deleted or
            // saved. TestPasses, TestResult and any stored records from an earlier run are left as
            // they were.
            if(TestEntity.Active.ToBool() == false) { return false; }
            if (String.IsNullOrEmpty(TestEntity.Sql)) { return false; }

            var details = CCalendarVerifyDetail.GetVerificationDetails(calendar.CalendarId, TestEntity.TestId);
            if ((details != null) && (details.Count > 0))
            {
                // Earlier detail rows for this calendar and test are removed, so the rows saved
                // below are the only ones for this run.
                foreach(var d in details) { d.Delete(); }
            }
            // The result starts as Pass and only becomes Fail or Warning when the test fails and
            // ReportingLevel is Error or Warning. A failed test with any other reporting level
            // still records Pass while testPassed stays false.
            var testResult = CCalendarVerify.PayrollVerificationResult.Pass;
            bool testPassed = false;
            
            // get the query and test it
            var processedSQL = ParameterMapUtility.ReplaceCompanyCalendarParameters(TestEntity.Sql, company, calendar);
            var provider = new CCalendarVerifyDataProvider();
            var queryResults = provider.ExecuteSQLTest(processedSQL);
            // A null result is treated as an empty table, so it takes the no-rows branch.
            if (queryResults == null) { queryResults = new System.Data.DataTable();  }
            if (queryResults.Rows.Count == 0)
            {
                // the query returned no rows, if PayrollHoldIndicator is
                // set to 1 (hold payroll if Error), by definition we failed
                if (TestEntity.PayrollHoldIndicator == "1")
                {
                    testPassed = false;
                    // reporting level tells us how to display the result
                    if (TestEntity.ReportingLevel == CCalendarVerify.ReportingLevelResult.Error)
                    {
                        testResult = CCalendarVerify.PayrollVerificationResult.Fail;
                    } else if (TestEntity.ReportingLevel == CCalendarVerify.ReportingLevelResult.Warning)
                    {
                        testResult = CCalendarVerify.PayrollVerificationResult.Warning;
                    }
                } else if (TestEntity.PayrollHoldIndicator == "0") { 
                    // PayrollHoldIndicator is 0, ignore the reporting level
                    testPassed = true;
                }
            } else if (queryResults.Rows.Count > 0)
            {
                // the query returned rows, if PayrollHoldIndicator is
                // set to 1 (hold payroll if Error), by definition we passed
                if (TestEntity.PayrollHoldIndicator == "1")
                {
                    testPassed = true;
                    // we ignore the reporting level since we by definition pass
                } else
                {
                    // Here any hold indicator other than "1" counts as a failure. The no-rows
                    // branch, by contrast, needs exactly "0" to pass.
                    testPassed = false;
                    // reporting level tells us how to display the result
                    if (TestEntity.ReportingLevel == CCalendarVerify.ReportingLevelResult.Error)
                    {
                        testResult = CCalendarVerify.PayrollVerificationResult.Fail;
                    }
                    else if (TestEntity.ReportingLevel == CCalendarVerify.ReportingLevelResult.Warning)
                    {
                        testResult = CCalendarVerify.PayrollVerificationResult.Warning;
                    }
                }
                // log the messages if appropriate
                if ((!String.IsNullOrEmpty(TestEntity.LogMessageFailure)) || (!String.IsNullOrEmpty(TestEntity.LogMessageSuccess)))
                {
                    // One detail record is saved per returned row, and only when at least one of
                    // the two message templates is set.
                    foreach (System.Data.DataRow r in queryResults.Rows)
                    {
                        // create a CCalendarVerifyDetails record and populate with information
                        var detail = CCalendarVerifyDetail.CreateEntity(true);
                        detail.VerificationId = TestEntity.TestId;
                        detail.Co = company.Co;
                        detail.CalendarId = calendar.CalendarId;
                        detail.Result = testResult;
                        string message = TestEntity.LogMessageFailure;
                        // If the chosen template is null, the null-conditional IndexOf below
                        // yields -1. No substitution happens, ItemText stays null and nothing is
                        // added to Results.
                        if (testPassed) { message = TestEntity.LogMessageSuccess; }
                        // see matching message format names and perfore substitution
                        bool allConsumed;
                        // Each column replaces only the first case-insensitive match of its [name]
                        // with the row's value. For example, the template "Employee [emp] missing"
                        // with column Emp = 42 gives "Employee 42 missing".
                        foreach(System.Data.DataColumn c in queryResults.Columns)
                        {
                            // find the [column_name] within the message
                            var templateName = String.Format("[{0}]",c.ColumnName);
                            var tid = message?.IndexOf(templateName, StringComparison.OrdinalIgnoreCase) ?? -1;
                            if (tid >= 0)
                            {
                                var originalMessage = message;
                                if (tid == 0)
                                {
                                    // With the placeholder at the very start, the prefix is empty,
                                    // so the result is the value followed by the rest of the
                                    // message.
                                    message = r[c.ColumnName] + originalMessage.Substring(tid + templateName.Length);
                                } else
                                {
                                    message = message.Substring(0, tid) + r[c.ColumnName] + originalMessage.Substring(tid + templateName.Length);
                                }
                            }
                            // store information
                            if (c.ColumnName.Equals(DBFieldName.GUID.ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                detail.LinkGuid = r[c.ColumnName].ToString();
                            }
                        }
                        detail.ItemText = message;
                        if (!String.IsNullOrEmpty(message))
                        {
                            // log the message
                            Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Information));
                        }
                        // save the record
                        allConsumed = detail.Save();
                        ResultDetails.Add(detail);
                    }
                }
            }
            // update the master verification record with the current status of the test
            var master = CCalendarVerify.GetByCalendarIdAndVerificationId(calendar.CalendarId, TestEntity.TestId, true);
            if (master==null)
            {
                master = CCalendarVerify.CreateEntity(true);
            }
            master.Co = company.Co;
            // Approval is cleared on each run, so a result approved earlier has to be approved
            // again after the test is re-run.
            master.Approved = "0";
            master.ApprovedUser = String.Empty;
            master.Result = testResult;
            master.CalendarId = calendar.CalendarId;
            master.VerificationId = TestEntity.TestId;
            // set the PostProcessing flag  (for this test)
            master.IsPostProcessing = IsPostProcessing.ToString();
            master.Save();

            // clean up
            TestPasses = testPassed;
            TestResult = testResult;

            return testPassed;
        }
    }
}
