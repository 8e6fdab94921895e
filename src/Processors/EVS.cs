/*
 * Reads a return file of employee verification results, one record per line, and records each
 * result on the employee's EEVS row for its company. Records are grouped by company code. For each
 * known company, every matched employee is stamped with today's date and the verification code,
 * and the employees with a code above zero go into an HTML table. When at least one such code
 * exists, the table is mailed to subscribed company contacts and/or the company's CSRs, as the
 * NotifyClient and NotifyCSR properties allow. Unknown companies are logged and skipped, and after
 * the file checks the result turns false only when an EEVS save fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.IO;
using System.Net.Mail;

using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.JobProcessors.JobHelpers;

using SelleNex.JobProcessors.JobHelpers.EVS;



namespace SelleNex.JobProcessors.Processors
{
    public class EVS :JobProcessorBase
    {
        /// <summary>
        /// InputFile is required, while NotifyClient and NotifyCSR are optional and default to
        /// false.
        /// </summary>
        public enum JobProps
        {
            InputFile,
            NotifyClient,
            NotifyCSR
        }

        public override string JobClassName { get { return "EVS.Net"; } }

        protected override bool PerformTask()
        {

            // Stays true unless some EEVS save fails, and later saves and companies still run
            // after such a failure.
            bool Results=true;
            LogTask("Processing EVS Return File", JobLoggerUtility.ProgressLogLevel.Information);
            string inputFile = JobProperties[JobProps.InputFile.ToString()].ToString();

            if (String.IsNullOrEmpty(inputFile))
            {
                LogTask("No path found to process acknowledgement files.", JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }

            if (!File.Exists(inputFile))
            {
                LogTask("Failed to locate input file, does not exist.", JobLoggerUtility.ProgressLogLevel.Error);
                return false;
            }

            // Each flag is parsed with the ToBool string extension only when its key is present,
            // so an absent key means no mail goes to that group.
            bool NotifyClient = false;
            if (JobProperties.ContainsKey(JobProps.NotifyClient.ToString()))
            {
                NotifyClient = JobProperties[JobProps.NotifyClient.ToString()].ToString().ToBool();
            }

            bool NotifyCSR = false;
            if (JobProperties.ContainsKey(JobProps.NotifyCSR.ToString()))
            {
                NotifyCSR = JobProperties[JobProps.NotifyCSR.ToString()].ToString().ToBool();
            }

            LogTask("Return File: " + inputFile, JobLoggerUtility.ProgressLogLevel.Information);
            LogTask("Reading Return File", JobLoggerUtility.ProgressLogLevel.Information);

            List<EVSReturnFileDataItem> ReturnItems = new List<EVSReturnFileDataItem>();

            // The whole file is read into memory, and every line, blank ones included, is passed
            // as-is to the EVSReturnFileDataItem constructor.
            string[] lines = File.ReadAllLines(inputFile);
            foreach (string dataLine in lines)
            {
                LogTask(dataLine, JobLoggerUtility.ProgressLogLevel.Debug);
                ReturnItems.Add(new EVSReturnFileDataItem(dataLine));
            }

            LogTask("Finished Reading Return File", JobLoggerUtility.ProgressLogLevel.Information);


            // Sort by Company and Verification Code
            ReturnItems = ReturnItems.OrderBy(e => e.Co).ThenBy(e => e.VerificationCode).ToList();

            LogTask($"Processing {ReturnItems.Count} Return Item Records.", JobLoggerUtility.ProgressLogLevel.Information);
            var ciEntity = new CInfo();

            // Get distinct company codes, and process in code order
            List<string> companyCodes = ReturnItems.Select(i => i.Co).Distinct().ToList();
            foreach (var co in companyCodes)
            {
                // Sort by code so we send any good and bad results at the same time
                List<EVSReturnFileDataItem> coReturnItems = ReturnItems.Where(i => i.Co == co).OrderByDescending(v => v.VerificationCode).ToList<EVSReturnFileDataItem>();

                // ciEntity is reloaded for each company. When the code is unknown, it is reset to
                // an empty CInfo, and none of that company's records are saved or mailed.
                ciEntity = CInfo.GetByPrimaryKey(co);
                if (ciEntity == null || ciEntity.IsNewEntity)
                {
                    LogTask("Invalid Company : " + co, JobLoggerUtility.ProgressLogLevel.Error);
                    ciEntity = new CInfo();
                }
                else
                {
                    LogTask("Processing Employees in " + ciEntity.Co + " - " + ciEntity.Name, JobLoggerUtility.ProgressLogLevel.Information);

                    /// Get contacts
                    List<CompanyContacts> contacts = CompanyContacts.GetContactsWithSubscription(co, "EVS");

                    /// Generate email 
                    StringBuilder email = new StringBuilder();

                    // The body is built for every known company but sent only when badResults ends
                    // up true.
                    email.Append("<html>");
                    email.AppendLine("<body>");
                    email.AppendLine("<h3>Employee Verification Notification</h3>");
                    email.AppendLine("<p> We have received notification from the S.S.A. that the following employees have invalid social security numbers.  Please check the employee compliance tab for the results.</p>");
                    email.AppendLine("<table cellpadding=0 cellspacing=0 border=0>");
                    email.AppendLine("<tr>");
                    email.AppendLine("<th>Id #</th>");
                    email.AppendLine("<th>First Name</th>");
                    email.AppendLine("<th>Middle Name</th>");
                    email.AppendLine("<th>Last Name</th>");
                    email.AppendLine("<th>Status Message</th>");
                    email.AppendLine("</tr>");

                    bool badResults = false;
                    // All EEVS rows for the company are loaded once and searched in memory for
                    // each return record.
                    List<EEVS> employees = EEVS.GetList(co, "");
                    foreach (EVSReturnFileDataItem item in coReturnItems)
                    {
                        // Check for negative results
                        if (item.VerificationCode > 0)
                        {
                            // Negative results, set flag for notification emails
                            badResults = true;
                        }


                        // Find Employee
                        EEVS emplRec = employees.Where(r => r.Id == item.Id).Take(1).SingleOrDefault();
                        if (emplRec == null || emplRec.IsNewEntity)
                        {
                            // Employee not in our system, check for Info Record
                            emplRec = EEVS.CreateEntity(true);
                            emplRec.Co = ciEntity.Co;
                            emplRec.Id = item.Id;
                            EInfo employeeInfo = EInfo.GetByPrimaryKey(ciEntity.Co, item.Id);
                            if (employeeInfo == null || employeeInfo.IsNewEntity)
                            {
                                // There is no employee record in our system for this employee
                                // Log it and skip to the next.
                                LogTask(string.Format("Invalid Employee Info Found: {0} ({1},{2})", item.UserControlData, item.Co, item.Id), JobLoggerUtility.ProgressLogLevel.Warning);
                                continue;
                            }
                            emplRec.Guidfield = employeeInfo.Guidfield;
                        }

                        // The date is stored as a short date string in the current culture, and
                        // the result as the code's text, e.g. code 3 becomes "3".
                        emplRec.EVSDate = DateTime.Now.ToShortDateString();
                        emplRec.EVSResult = item.VerificationCode.ToString();
                        // A failed save marks the job result false but does not skip the log line
                        // or the email row that follow.
                        if (!emplRec.Save())
                        {
                            LogTask(string.Format("Failed to Save EEVS Record: {0}", emplRec.LastError), JobLoggerUtility.ProgressLogLevel.Error);
                            Results = false;
                        }

                        LogTask(string.Format("Employee {0} {1} {2}", item.FirstName, item.LastName, item.VerificationMessage), JobLoggerUtility.ProgressLogLevel.Information);
                        // Only codes above zero get a table row, the same test that sets
                        // badResults.
                        if (item.VerificationCode > 0)
                        {
                            email.AppendLine("<tr>");
                            email.AppendLine("<td>" + item.Id + "</td>");
                            email.AppendLine("<td>" + item.FirstName + "</td>");
                            email.AppendLine("<td>" + item.MiddleName + "</td>");
                            email.AppendLine("<td>" + item.LastName + "</td>");
                            email.AppendLine("<td>" + item.VerificationMessage + "</td>");
                            email.AppendLine("</tr>");
                        }
                    }   // end foreach ReturnItem in list

                    email.AppendLine("</table>");
                    email.AppendLine("<p>Please review each employee listed above and correct any issues. By correcting the issues, the system will automatically re-verify each employee.</p>");

                    // Get Footer Information
                    SSbInfo sbEntity = SSbInfo.GetByPrimaryKey(ciEntity.SbGroupID);
                    email.AppendLine("<p>For more information please contact your Account Manager.</p>");
                    email.AppendLine("<p>Regards,<BR/>");
                    email.AppendLine(sbEntity.Name + "<BR/>");
                    email.AppendLine(sbEntity.ContactEmail + "<BR/>");
                    email.AppendLine(sbEntity.Phone + "<BR/>");
                    email.AppendLine("</p>");
                    email.AppendLine("</body>");
                    email.AppendLine("</html>");

                    // Send Email
                    if (badResults)
                    {
                        LogTask("Sending Emails to Known Contacts", JobLoggerUtility.ProgressLogLevel.Information);
                        List<string> toAddresses = new List<string>();
                        // A contact's address is added only when its EVS subscription is on and
                        // its method is exactly OtherEmail or WorkEmail. Any other method adds
                        // nothing, and addresses are not de-duplicated.
                        if (NotifyClient)
                        {
                            foreach (CompanyContacts c in contacts)
                            {
                                CompanyContactSubscriptions sub = c.GetSubscription("EVS");
                                if (sub.Subscribed.ToBool())
                                {
                                    if (sub.NotificationMethod == "OtherEmail")
                                    {
                                        toAddresses.Add(c.OtherEmail);
                                    }
                                    else if(sub.NotificationMethod == "WorkEmail")
                                    {
                                        toAddresses.Add(c.WorkEmail);
                                    }
                                }
                            }
                        }
                        if (NotifyCSR)
                        {
                            // find CSRs if needed
                            if (!string.IsNullOrEmpty(ciEntity.Csr1))
                            {
                                SCustomerServiceRep csrRec = SCustomerServiceRep.GetByName(ciEntity.Csr1);
                                if (!string.IsNullOrEmpty(csrRec.UserName))
                                {
                                    SUsers userRec = SUsers.GetByPrimaryKey(csrRec.UserName);
                                    if (!String.IsNullOrEmpty(userRec.Email))
                                    {
                                        toAddresses.Add(userRec.Email);
                                    }
                                }
                            }

                            if (!string.IsNullOrEmpty(ciEntity.Csr2))
                            {
                                SCustomerServiceRep csrRec = SCustomerServiceRep.GetByName(ciEntity.Csr2);
                                if (!string.IsNullOrEmpty(csrRec.UserName))
                                {
                                    SUsers userRec = SUsers.GetByPrimaryKey(csrRec.UserName);
                                    if (!String.IsNullOrEmpty(userRec.Email))
                                    {
                                        toAddresses.Add(userRec.Email);
                                    }
                                }
                            }
                        }

                        // With no recipients, nothing is sent and nothing is logged for this
                        // company.
                        if (toAddresses.Count > 0)
                        {
                            try
                            {

                                // Setup email message
                                SmtpClient client = new SmtpClient();
                                MailMessage message = new MailMessage();
                                for (int i = 0; i < toAddresses.Count; i++)
                                {
                                    LogTask($"Sending to {toAddresses[i]}", JobLoggerUtility.ProgressLogLevel.Debug);
                                    message.To.Add(toAddresses[i]);
                                }
                                
                                // All recipients share one message's To line, and the subject
                                // holds the company code and today's short date, e.g. company ABC
                                // gives "Employee Verification Results - ABC " followed by the
                                // date.
                                message.From = new MailAddress(sbEntity.NotificationEmail);
                                message.Subject = $"Employee Verification Results - {ciEntity.Co} {DateTime.Now.ToShortDateString()}";
                                message.Body = email.ToString();
                                message.IsBodyHtml = true;
                                client.Send(message);

                            }
                            catch (Exception ex)
                            {
                                LogTask("Failed to Send Email", JobLoggerUtility.ProgressLogLevel.Error);
                                LogTask(ex.Message, JobLoggerUtility.ProgressLogLevel.Error);
                                JobLoggerUtility.LogEvent(JobEntity, EventLogEntryType.Error, "Failed to Send Email: " + ex.Message);
                            }
                        }
                    } // end send email for company

                }

            }   // end loop unique company codes from file

            return Results;
        }
    }
}
