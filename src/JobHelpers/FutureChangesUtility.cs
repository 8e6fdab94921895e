/*
 * Applies pending employee field changes one company at a time. Process lists the companies that
 * have change requests and calls ProcessCompany for each. ProcessCompany loads the company and
 * calls CompleteChange for each listed employee. CompleteChange checks each pending request's
 * prior value against the employee's current value, applies the matching ones, saves the employee
 * and then saves those requests; requests that mismatch or throw are closed as failed and reported
 * by email through ReportErrorMessage. All methods append to the shared Results list, which
 * Process creates, so calling ProcessCompany or CompleteChange directly needs Results set first.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSSQL;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Mail;
using System.Text;

namespace SelleNex.JobProcessors.JobHelpers
{
    public class FutureChangesUtility
    {
        /// <summary>
        /// Backing field for JobClass; stays null until the first read loads the record.
        /// </summary>
        private SJobClass _jobClass = null;
        public string Co { get; set; }

        /// <summary>
        /// Loaded once on first access and reused; ReportErrorMessage reads its ErrorUser to find
        /// the error email recipients.
        /// </summary>
        public SJobClass JobClass
        {
            get
            {
                if (this._jobClass == null)
                {
                    this._jobClass = SJobClass.GetByPrimaryKey("FutureChanges.Net");
                }
                return this._jobClass;
            }
        }

        /// <summary>
        /// Log entries collected across the run; every method here appends to it, so it must be
        /// non-null before any of them is called.
        /// </summary>
        public List<JobLoggerUtility> Results { get; set; }

        /// <summary>
        /// Resets Results and runs each company in turn, so one run's log never carries entries
        /// from an earlier run.
        /// </summary>
        public List<JobLoggerUtility> Process()
        {
            this.Results = new List<JobLoggerUtility>();

            List<string> companies = EmployeeFutureChanges.GetCompanies();
            foreach (string recordCo in companies)
            {
                // A failure in one company is logged as an error and the loop moves on, so the
                // other companies are still processed.
                try
                {
                    this.ProcessCompany(recordCo);
                }
                catch (Exception ex)
                {
                    this.Results.Add(new JobLoggerUtility("Failed to process company " + recordCo + " : " + ex.Message,
                        JobLoggerUtility.ProgressLogLevel.Error));
                }
            }
            return this.Results;
        }

        /// <summary>
        /// Remembers the company code in Co for the rest of the run, and returns false when the
        /// company record cannot be loaded.
        /// </summary>
        public bool ProcessCompany(string co)
        {
            this.Co = co;
            string message = String.Format("ProcessCompany Called for Co: {0}", co);
            this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Information));

            CInfo companyRecord = CInfo.GetByPrimaryKey(this.Co);

            if ((companyRecord != null) && (companyRecord.IsExistingEntity))
            {
                message = "Company Loaded Successfully.";
                this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Information));
            }
            else
            {
                message = "Company failed to load loaded.";
                this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Warning));
                return false;
            }

            message = "Start Processing Co: " + companyRecord.Co + " - " + companyRecord.Name;
            this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Information));

            // Becomes false as soon as any employee's CompleteChange returns false, which happens
            // only when that employee cannot be loaded.
            bool success = true;


            List<string> employeesToProcess = EmployeeFutureChanges.GetEmployees(co);
            // With no employees the method logs that nothing was found and still returns true.
            if (employeesToProcess.Count > 0)
            {
                message = "Found " + employeesToProcess.Count.ToString() + " employees to process.";
                this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Information));
                foreach (string id in employeesToProcess)
                {
                    if (!CompleteChange(co, id))
                    {
                        success = false;
                    }
                }
            }
            else
            {
                message = "No Changes Found.";
                this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Information));
            }
            message = "Completed Processing Co: " + companyRecord.Co + " - " + companyRecord.Name;
            this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Information));
            message = "ProcessCompany.Success = " + success.ToString() + ".";
            this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Information));

            return success;

        }

        /// <summary>
        /// Returns false only when the employee is missing; once the employee is loaded it returns
        /// true even if saves fail or changes are rejected, and those outcomes appear only in
        /// Results and the error email.
        /// </summary>
        public bool CompleteChange(string co, string id)
        {
            string message = String.Format("Complete Change Called for Co: {0} ID: {1}", co, id);
            this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Debug));


            EInfo empMaster = EInfo.GetEmployee(co, id);

            if ((empMaster != null) && (empMaster.IsExistingEntity))
            {
                message = String.Format("Processing Employee {0}, {1} - {2}", empMaster.LastName, empMaster.FirstName, empMaster.Id);
                this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Information));
            }
            else
            {
                message = String.Format("Could not find employee Change Called for Co: {0} ID: {1}", co, id);
                this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Warning));
                return false;
            }

            // These two counts decide whether anything is saved or reported after the loop; with
            // both at zero the method just logs and returns.
            long NbrOfValidChanges = 0;
            long NbrOfInValidChanges = 0;


            message = "Getting Employee Future Changes.";
            this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Debug));
            List<EmployeeFutureChanges> futureChanges = EmployeeFutureChanges.GetList(co, id, includeCompleted: false);
            message = "Found " + futureChanges.Count.ToString() + " possible changes to make.";
            this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Debug));
            // invalidPriorValueDesc holds one message per entry in invalidPriorValues, in the same
            // order, for the log and the email.
            List<EmployeeFutureChanges> invalidPriorValues = new List<EmployeeFutureChanges>();
            List<string> invalidPriorValueDesc = new List<string>();
            List<EmployeeFutureChanges> validPriorValues = new List<EmployeeFutureChanges>();
            // Requests applied in memory; they are saved only after the employee save succeeds.
            List<EmployeeFutureChanges> saveActions = new List<EmployeeFutureChanges>();

            foreach (EmployeeFutureChanges rec in futureChanges)
            {
                // Skips requests already flagged complete, so a request is never applied twice
                // within a run.
                if (!rec.RequestComplete.ToBool())
                {

                    try
                    {
                        // Reading or typing an unknown field name throws, which sends this request
                        // to the catch block below.
                        string currentFieldValue = empMaster.GetProperty(rec.FieldName);
                        CommonDataProvider.FieldTypes FieldType = empMaster.GetPropertyType(rec.FieldName);
                        message = String.Format("Evaluating Field {0} as {1}", rec.FieldName, FieldType.ToString());
                        this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Debug));

                        bool validPriorValue = false;

                        // The prior value must equal the current value for the change to apply.
                        // Each field type is compared in its own converted form, so text that
                        // differs only in format can still match.
                        switch (FieldType)
                        {
                            case CommonDataProvider.FieldTypes.Boolean:
                                if (currentFieldValue.ToBool() == rec.PriorValue.ToBool())
                                { validPriorValue = true; }
                                // Normalises the new value to the text form of a bool before it is
                                // set on the employee.
                                if (rec.FieldValue.ToBool())
                                {
                                    rec.FieldValue = true.ToString();
                                }
                                else
                                {
                                    rec.FieldValue = false.ToString();
                                }
                                break;
                            case CommonDataProvider.FieldTypes.Date:
                                if (currentFieldValue.ToDate() == rec.PriorValue.ToDate())
                                { validPriorValue = true; }
                                break;
                            case CommonDataProvider.FieldTypes.Decimal:
                            case CommonDataProvider.FieldTypes.Money:
                                if ((currentFieldValue.ToDouble()) == (rec.PriorValue.ToDouble()))
                                { validPriorValue = true; }
                                break;
                            case CommonDataProvider.FieldTypes.Integer:
                            case CommonDataProvider.FieldTypes.Long:
                                if ((currentFieldValue.ToInt()) == (rec.PriorValue.ToInt()))
                                { validPriorValue = true; }
                                break;
                            // Any other field type is compared as text: two null or empty values
                            // match, and otherwise the compare ignores case, so "abc" matches
                            // "ABC".
                            default:
                                if (String.IsNullOrEmpty(currentFieldValue) && String.IsNullOrEmpty(rec.PriorValue))
                                {
                                    validPriorValue = true;
                                }
                                if (currentFieldValue.EqualsIgnoreCase(rec.PriorValue))
                                { validPriorValue = true; }
                                break;

                        }

                        if (validPriorValue)
                        {
                            message = String.Format("Prior Value Check : Valid"); ;
                            this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Debug));
                            message = "Setting Property Value: " + rec.FieldName + " to " + rec.FieldValue + ".";
                            this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Information));

                            // Changes the employee only in memory; nothing is stored until the
                            // employee save after the loop.
                            empMaster.SetProperty(rec.FieldName, rec.FieldValue);
                            message = String.Format("Set Property Value Successful.");
                            this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Debug));
                            message = String.Format("Marking change request complete (still requires saving).");
                            this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Debug));
                            if (!rec.RequestComplete.ToBool())
                            {
                                rec.RequestComplete = true.ToString();
                            }
                            // The request is flagged complete now but saved only after the
                            // employee save succeeds.
                            rec.LastChange = DateTime.Now.ToString();
                            rec.LastChangeUser = "ReadyPayFutureChanges";
                            empMaster.LastChange = DateTime.Now.ToString();
                            // The employee's last-change user becomes the requester, so when
                            // several changes apply the last one processed wins.
                            empMaster.LastChangeUser = rec.RequestUser;
                            NbrOfValidChanges++;
                            saveActions.Add(rec);
                        }
                        else
                        {
                            message = String.Format("Prior Value Check : InValid"); ;
                            this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Debug));
                            NbrOfInValidChanges++;
                            // Logs the mismatch now; the same text also goes into
                            // invalidPriorValueDesc for the summary email.
                            message = String.Format("Could not make change to {0}: Prior Value ({1}) does not match current value ({2}). ", rec.FieldName, rec.PriorValue, currentFieldValue);
                            this.Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Debug));

                            invalidPriorValueDesc.Add(String.Format("Could not make change to {0}: Prior Value ({1}) does not match current value ({2}). ", rec.FieldName, rec.PriorValue, currentFieldValue));

                            invalidPriorValues.Add(rec);
                        }
                    }
                    catch (Exception ex)
                    {
                        //In case the field name doesn't exist just skip it.
                        string exMessage = String.Format("Error Updating Employee {0} {1} {2}, {3}.  Could not set {4} to {5} : {6}. ", co, empMaster.Id, empMaster.LastName, empMaster.FirstName, rec.FieldName, rec.FieldValue, ex.Message);
                        // A request that throws is logged, emailed at once, flagged complete and
                        // saved on its own, apart from the employee save that follows.
                        this.Results.Add(new JobLoggerUtility(exMessage, JobLoggerUtility.ProgressLogLevel.Error));
                        this.Results.Add(new JobLoggerUtility("Exception processing employee change request.", JobLoggerUtility.ProgressLogLevel.Error));
                        this.Results.Add(new JobLoggerUtility("Exception Message: " + ex.Message, JobLoggerUtility.ProgressLogLevel.Error));
                        this.Results.Add(new JobLoggerUtility("Stack Trace: " + ex.StackTrace, JobLoggerUtility.ProgressLogLevel.Error));
                        this.ReportErrorMessage(
                            "Error Updating Employee " + co + " : " + empMaster.Id + " " + empMaster.LastName + "," + empMaster.FirstName,
                            exMessage);

                        if (!rec.RequestComplete.ToBool())
                        {
                            rec.RequestComplete = true.ToString();
                        }
                        rec.LastChange = DateTime.Now.ToString();
                        rec.LastChangeUser = "FailedReadyPayFutureChanges";
                        rec.Save();
                    }
                }
            }

            this.Results.Add(new JobLoggerUtility("ChangeCount = " + NbrOfValidChanges.ToString() + ".", JobLoggerUtility.ProgressLogLevel.Debug));

            // The save and report block runs only when at least one request was either applied or
            // rejected; requests that threw are not counted.
            if ((NbrOfValidChanges > 0) || (NbrOfInValidChanges > 0))
            {
                // Stays false when no change was applied, so the report below also runs for
                // employees that only have rejected changes.
                bool isValidEmpMasterSave = false;
                if (NbrOfValidChanges > 0)
                {
                    this.Results.Add(new JobLoggerUtility("Saving Employee/Changes.", JobLoggerUtility.ProgressLogLevel.Debug));
                    this.Results.Add(new JobLoggerUtility("Pre Save Employee.", JobLoggerUtility.ProgressLogLevel.Debug));
                    // The employee is saved once for all applied changes. If that save fails, the
                    // applied requests are never saved, so they keep their stored state while the
                    // failure is reported.
                    isValidEmpMasterSave = empMaster.Save();
                    if (isValidEmpMasterSave)
                    {
                        this.Results.Add(new JobLoggerUtility("Save Changes Successful on Employee.", JobLoggerUtility.ProgressLogLevel.Information));
                        // Each applied request is saved one at a time; a failed save is logged
                        // with its error details and the loop moves on to the next request.
                        foreach (EmployeeFutureChanges dr in saveActions)
                        {
                            this.Results.Add(new JobLoggerUtility("Marking change request for " + dr.FieldName + " as complete.", JobLoggerUtility.ProgressLogLevel.Information));

                            if (dr.RequestComplete.ToBool())
                            {
                                if (dr.Save())
                                {
                                    this.Results.Add(new JobLoggerUtility("Successfully saved " + dr.FieldName + " request as complete.", JobLoggerUtility.ProgressLogLevel.Debug));
                                    this.Results.Add(new JobLoggerUtility(String.Format("Updated {0} from '{1}' to '{2}'. ", dr.FieldName, dr.PriorValue, dr.FieldValue), JobLoggerUtility.ProgressLogLevel.Information));
                                }
                                else
                                {
                                    this.Results.Add(new JobLoggerUtility("Failed to save " + dr.FieldName + " request as complete.", JobLoggerUtility.ProgressLogLevel.Error));
                                    if ((dr.Errors != null) && dr.Errors.Count > 0)
                                    {
                                        foreach (string errorStr in dr.Errors)
                                        {
                                            this.Results.Add(new JobLoggerUtility("Error Detail: " + errorStr, JobLoggerUtility.ProgressLogLevel.Error));
                                        }
                                    }
                                }
                            }

                        }

                    }
                    else
                    {
                        this.Results.Add(new JobLoggerUtility("Failed to save employee.", JobLoggerUtility.ProgressLogLevel.Error));

                        foreach (string errorStr in empMaster.Errors)
                        {
                            this.Results.Add(new JobLoggerUtility(errorStr, JobLoggerUtility.ProgressLogLevel.Error));
                        }
                    }
                }

                // Reports when the employee save failed or was never made, or when any request was
                // rejected; the email gathers employee errors and the mismatch messages.
                if (!isValidEmpMasterSave || invalidPriorValues.Count > 0)
                {
                    StringBuilder detail = new StringBuilder();
                    detail.AppendLine("Save Employee/Changes Failed.");
                    detail.AppendLine("Company: " + empMaster.Co);
                    detail.AppendLine("Employee: " + empMaster.Id + " " + empMaster.FirstName + " " + empMaster.LastName);
                    if ((empMaster.Errors != null) && (empMaster.Errors.Count > 0))
                    {
                        foreach (string strError in empMaster.Errors)
                        {
                            detail.AppendLine(strError);
                        }
                    }
                    if (invalidPriorValues.Count > 0)
                    {
                        this.Results.Add(new JobLoggerUtility(invalidPriorValues.Count.ToString() + " Changes could not be made due to prior values not lining up.", JobLoggerUtility.ProgressLogLevel.Debug));
                        detail.AppendLine("The following changes were not made due to the prior value not matching employee current value:");
                        this.Results.Add(new JobLoggerUtility("The following changes were not made due to the prior value not matching employee current value:", JobLoggerUtility.ProgressLogLevel.Error));

                        foreach (string invalidStr in invalidPriorValueDesc)
                        {
                            this.Results.Add(new JobLoggerUtility(invalidStr, JobLoggerUtility.ProgressLogLevel.Error));
                            detail.AppendLine(invalidStr);
                        }
                        this.Results.Add(new JobLoggerUtility("Marking PriorValue Issues as Complete.", JobLoggerUtility.ProgressLogLevel.Warning));
                        // Rejected requests are flagged complete, stamped with the failure user
                        // and saved, so they are closed as failed rather than left pending.
                        foreach (EmployeeFutureChanges rec in invalidPriorValues)
                        {
                            if (!rec.RequestComplete.ToBool())
                            {
                                rec.RequestComplete = true.ToString();
                            }
                            rec.LastChange = DateTime.Now.ToString();
                            rec.LastChangeUser = "FailedReadyPayFutureChanges";
                            rec.Save();
                        }
                        this.Results.Add(new JobLoggerUtility("Finished Marking PriorValue Issues as Complete.", JobLoggerUtility.ProgressLogLevel.Debug));
                    }
                    this.Results.Add(new JobLoggerUtility("Emailing Employee Error Messaging", JobLoggerUtility.ProgressLogLevel.Debug));
                    // One email per employee sums up the save failure and the rejected changes.
                    this.ReportErrorMessage(
                        String.Format("ReadyPay Future Changes {0} {1} - {2}, {3}", co, empMaster.Id, empMaster.LastName, empMaster.FirstName),
                        detail.ToString());
                }
            }
            this.Results.Add(new JobLoggerUtility("Finished CompleteChange", JobLoggerUtility.ProgressLogLevel.Debug));
            this.Results.Add(new JobLoggerUtility(String.Format("Finish Complete Change for {0} {1},{2} - {3}", empMaster.Co, empMaster.LastName, empMaster.FirstName, empMaster.Id), JobLoggerUtility.ProgressLogLevel.Information));
            return true;
        }

        /// <summary>
        /// Writes the subject and body into Results between banner lines, then emails them only
        /// when the job has an error recipient.
        /// </summary>
        public void ReportErrorMessage(string subject, string msg)
        {
            this.Results.Add(new JobLoggerUtility("########################################################################################", JobLoggerUtility.ProgressLogLevel.Debug));
            this.Results.Add(new JobLoggerUtility("Failure Message Details", JobLoggerUtility.ProgressLogLevel.Debug));
            this.Results.Add(new JobLoggerUtility(subject, JobLoggerUtility.ProgressLogLevel.Debug));
            this.Results.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Debug));
            this.Results.Add(new JobLoggerUtility("########################################################################################", JobLoggerUtility.ProgressLogLevel.Debug));
            if (!String.IsNullOrEmpty(this.JobClass.ErrorUser))
            {
                try
                {
                    // The SMTP host and sender are not set here, so they come from the
                    // application's mail settings in its configuration.
                    SmtpClient smtpMailer = new SmtpClient();
                    MailMessage msgMail = new MailMessage();

                    // ErrorUser may hold several addresses separated by commas; each part is added
                    // as a separate recipient.
                    if (this.JobClass.ErrorUser.Contains(","))
                    {
                        string[] recipents = this.JobClass.ErrorUser.Split(',');
                        for (int nbr = 0; nbr < recipents.Length; nbr++)
                        {
                            msgMail.To.Add(recipents[nbr]);
                        }
                    }
                    else
                    {
                        msgMail.To.Add(this.JobClass.ErrorUser);
                    }

                    msgMail.Subject = subject;
                    msgMail.Body = msg;
                    smtpMailer.Send(msgMail);
                }
                catch (Exception ex)
                {
                    this.Results.Add(new JobLoggerUtility("Error sending error message", JobLoggerUtility.ProgressLogLevel.Error));
                    this.Results.Add(new JobLoggerUtility(ex.Message, JobLoggerUtility.ProgressLogLevel.Error));
                }
            }

        }


    }
}
