/*
 * Builds and sends scheduled notifications described by a ServiceBureauNotifications entity.
 * Process advances the entity's check dates, picks a stylesheet and fills date placeholders in the
 * selection query. It runs the query and turns the rows into NotificationMessageItem objects: one
 * per row, one collated item, or one per recipient address for each service bureau. Recipients
 * come from the CSR, subscription, user-type or primary-contact helpers, and the sender comes from
 * the company's service bureau. Each item is emailed through GetTemplatedEmail and the shared
 * SmtpClient, texted through ProcessTextMessage when allowed, and logged. Lookup lists are cached
 * on the instance, and Process must run first because it creates MailClient and Results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Web.UI;
using System.Web.UI.WebControls;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.JobProcessors.com.experttexting.www;
using Twilio;

namespace SelleNex.JobProcessors.JobHelpers
{
    /// <summary>
    /// Holds per-instance caches of service bureaus, message providers, SMS gateways, users and
    /// companies, so one instance reused across several notifications queries each list only once
    /// while it stays non-empty.
    /// </summary>
    public class NotificationUtility
    {
        /// <summary>
        /// Created anew at the start of each Process call. Besides normal notification mail, the
        /// email gateway branch of ProcessTextMessage also sends through it, so that path depends
        /// on Process having run first.
        /// </summary>
        private SmtpClient MailClient ;

        /// <summary>
        /// Backing caches for the lazy properties below; each is filled on first access from the
        /// matching entity's GetList.
        /// </summary>
        private List<SSbInfo> _serviceBureaus;
        private List<SMessageProvider> _messageProviders;
        private List<SSMSGateway> _textMessagingGateways;
        private List<SUsers> _users;

        private SJobClass _jobClass;

        /// <summary>
        /// Log lines collected during one Process call and returned to the caller; Process replaces
        /// the list each time, so results from an earlier call are dropped.
        /// </summary>
        public List<JobLoggerUtility> Results { get; set; }
        /// <summary>
        /// Reloads when the cached list is null or empty, so an empty bureau table is queried again
        /// on every access rather than cached.
        /// </summary>
        public List<SSbInfo> ServiceBureaus
        {
            get
            {
                if (_serviceBureaus == null || _serviceBureaus.Count == 0)
                {
                    _serviceBureaus = SSbInfo.GetList();
                }
                return _serviceBureaus;
            }
        }

        /// <summary>
        /// Unlike ServiceBureaus and Users, this reloads only when null, so an empty list returned
        /// once stays cached for the life of the instance.
        /// </summary>
        public List<SMessageProvider> MessageProviders
        {
            get
            {
                if (_messageProviders == null)
                {
                    _messageProviders = SMessageProvider.GetList();
                }
                return _messageProviders;
            }
        }
        /// <summary>
        /// Also reloads only when null; ProcessTextMessage filters this cached list by SBGroupID on
        /// each text message.
        /// </summary>
        public List<SSMSGateway> TextMessagingGateways
        {
            get
            {
                if (_textMessagingGateways == null)
                {
                    _textMessagingGateways = SSMSGateway.GetList();
                }
                return _textMessagingGateways;
            }
        }
        /// <summary>
        /// Reloads whenever the cache is null or empty, the same rule as ServiceBureaus;
        /// AddCSRToMessageItem and AddUsersBasedOnType both filter this list.
        /// </summary>
        public List<SUsers> Users
        {
            get
            {
                if (_users == null || _users.Count == 0)
                {
                    _users = SUsers.GetList();
                }
                return _users;
            }
        }
        /// <summary>
        /// Loaded once by a fixed primary key and cached until the instance is discarded.
        /// </summary>
        public SJobClass JobClass
        {
            get
            {
                if (_jobClass == null)
                {
                    _jobClass = SJobClass.GetByPrimaryKey("SBNotifications.Net");
                }
                return _jobClass;
            }
        }
        
        /// <summary>
        /// Only companies that were found are cached, so a code with no matching record is queried
        /// again each time GetCompany sees it.
        /// </summary>
        private List<CInfo> _companies = new List<CInfo>();

        /// <summary>
        /// Looks in the cache first with a case-insensitive match on Co, then loads by primary key.
        /// It returns null when the record is missing or reports IsNewEntity, and only companies
        /// that exist are cached.
        /// </summary>
        public CInfo GetCompany(string co)
        {
            CInfo company = _companies.Where(c => c.Co.EqualsIgnoreCase(co)).Take(1).SingleOrDefault();
            if(company == null)
            {
                company = CInfo.GetByPrimaryKey(co);
                if(company == null || company.IsNewEntity)
                {
                    return null;
                }

                _companies.Add(company);
            }

            return company;
        }

        /// <summary>
        /// Path of the stylesheet to inline into outgoing mail. Process assigns it only when a file
        /// is found, so otherwise the value from an earlier call on the same instance stays.
        /// </summary>
        public string CssFile { get; set; }

        /// <summary>
        /// Runs one notification from start to finish and returns the log lines. A failed record
        /// query returns early, and so does an empty result or a missing company column when
        /// IncludeRecordSet is true. Failures while sending are logged per message and do not stop
        /// the loop.
        /// </summary>
        public List<JobLoggerUtility> Process(ServiceBureauNotifications entity)
        {
            // A parameterless SmtpClient takes its host and credentials from the application's
            // mail settings.
            MailClient = new SmtpClient();
            Results = new List<JobLoggerUtility>();
            string resultsText = string.Format("Processing notification {0}", entity.NotificationCode);
            Results.Add(new JobLoggerUtility(resultsText, JobLoggerUtility.ProgressLogLevel.Information));

            // Empty values become empty strings so the later recipient-type comparisons have a
            // value to test. AddUsersBasedOnType calls StartsWith on RecipientTypeValue and would
            // fail on null.
            if (string.IsNullOrEmpty(entity.RecipientTypeValue))
                entity.RecipientTypeValue = "";
            if (string.IsNullOrEmpty(entity.RecipientType))
                entity.RecipientType = "";

            // The last check date is logged only when it falls after a fixed cutoff.
            if (entity.LastCheck.ToDate() > new DateTime(2016, 1, 1))
            {
                resultsText = string.Format("Last Check {0}", entity.LastCheck.ToShortDateString());
                Results.Add(new JobLoggerUtility(resultsText, JobLoggerUtility.ProgressLogLevel.Information));
            }

            // Dates are advanced before any query or send, so the next run is rescheduled even if
            // the rest of this call fails. A failed update only logs a warning, and processing
            // carries on.
            if(entity.IncrementDates())
            {
                resultsText = string.Format("Updated next run to {0}", entity.NextCheck);
                Results.Add(new JobLoggerUtility(resultsText, JobLoggerUtility.ProgressLogLevel.Information));
            }
            else
            {
                resultsText = string.Format("Failed to update Next Check for {0}", entity.Description);
                Results.Add(new JobLoggerUtility(resultsText, JobLoggerUtility.ProgressLogLevel.Warning));
            }
            SPath reportPath = SPath.GetByPrimaryKey("Reports");

            // Path is joined by plain concatenation, so it must end with a separator. A
            // NotificationType of "Invoice" looks for "<Path>Invoice.css" and, if that is missing,
            // for "<Path>SBNotifications.css".
            string cssPath = string.Format("{0}{1}.css", reportPath.Path, entity.NotificationType);
            if (File.Exists(cssPath))
            {
                CssFile = cssPath;
            }
            else
            {
                cssPath = string.Format("{0}SBNotifications.css", reportPath.Path);
                if (File.Exists(cssPath))
                {
                    CssFile = cssPath;
                }
            }
            string recordSelectionQuery = entity.GetRecordSelectionQuery();

            //Fill any parameters
            recordSelectionQuery = ApplyParameters(recordSelectionQuery);

            // The query is logged at Debug level after placeholder substitution, so the log shows
            // the exact SQL that was run.
            resultsText = recordSelectionQuery;
            Results.Add(new JobLoggerUtility(resultsText, JobLoggerUtility.ProgressLogLevel.Debug));

            // Stays null when GetRecordSet returns no table; a thrown query error logs an Error
            // and ends the call before any message is built, though the dates are already
            // advanced.
            DataTable results = null;
            try
            {
                results = entity.GetRecordSet(recordSelectionQuery);   
            }
            catch(Exception ex)
            {
                resultsText = string.Format("Error executing SQL query for record set: {0}", ex.Message);
                Results.Add(new JobLoggerUtility(resultsText, JobLoggerUtility.ProgressLogLevel.Error));
                return Results;
            }
            if (results != null)
            {
                Results.Add(new JobLoggerUtility(string.Format("GetRecordSet returned {0} rows.", results.Rows.Count), JobLoggerUtility.ProgressLogLevel.Information));
            }

            // With no rows, IncludeRecordSet true skips the notification. Otherwise processing
            // goes on with an empty table. The per-row branch then builds nothing, the
            // recipient-type collated branch finds no companies, and the other collated branch
            // still builds one message with no data rows.
            if(results == null || results.Rows.Count == 0)
            {
                if(entity.IncludeRecordSet.ToBool())
                {
                    Results.Add(new JobLoggerUtility("Notification skipped! No records returned and 'IncludeRecordSet' is set to 'True'.", JobLoggerUtility.ProgressLogLevel.Information));
                    return Results;
                }
                if (results == null)
                {
                    results = new DataTable();
                }
            }

            // The HTML table header is built only when the record set is included in the mail, so
            // it stays empty otherwise and the per-row branch can prepend it unconditionally.
            string tableHeader = "";
            if (entity.IncludeRecordSet.ToBool())
            {
                tableHeader = "<table>" + Environment.NewLine + "<tr>";
            }

            // Set to the name of a column called "co" or "company" in any case; if both exist, the
            // one later in column order wins. Every column name is also kept in columns for
            // placeholder replacement.
            string CoColumnName = "";
            List<string> columns = new List<string>();
            // When GetRecordSet returns null and IncludeRecordSet is false, the table is empty
            // here, so this loop adds no columns.
            foreach (DataColumn dc in results.Columns)
            {
                if (dc.ColumnName.EqualsIgnoreCase("co") || dc.ColumnName.EqualsIgnoreCase("company"))
                {
                    CoColumnName = dc.ColumnName;
                }

                if (entity.IncludeRecordSet.ToBool())
                {
                    tableHeader += "<th>" + dc.ColumnName + "</th>";
                }
                columns.Add(dc.ColumnName);
            }
            if (entity.IncludeRecordSet.ToBool())
            {
                tableHeader += "</tr>" + Environment.NewLine;
            }

            // Including rows without a company column is refused. Without IncludeRecordSet the job
            // can run without one, and then no company, service bureau or CSR lookup happens per
            // row.
            if (CoColumnName == "" && entity.IncludeRecordSet.ToBool())
            {
                Results.Add(new JobLoggerUtility("Notification skipped! The 'co' column was not found in the record set. This is required for security purposes.", JobLoggerUtility.ProgressLogLevel.Error));
                return Results;
            }

            // A template file, when named, replaces NotificationMessage entirely; File.ReadAllText
            // throws if the file is missing, and that exception leaves Process because it is not
            // caught here.
            string messageContent = entity.NotificationMessage;
            if (!string.IsNullOrEmpty(entity.NotificationTemplate))
            {
                messageContent = File.ReadAllText(entity.NotificationTemplate);
            }

            List<NotificationMessageItem> messages = new List<NotificationMessageItem>();

            // Collate true builds either one message per recipient address (for the four recipient
            // types below) or one combined message; Collate false builds one message per row.
            if (entity.Collate.ToBool())
            {
                Results.Add(new JobLoggerUtility("Processing Collated Message", JobLoggerUtility.ProgressLogLevel.Debug));
                // These recipient types resolve addresses per company, so rows are grouped by
                // company and then regrouped by service bureau and recipient address.
                if (entity.RecipientType.EqualsIgnoreCase("CSR") || entity.RecipientType.EqualsIgnoreCase("Subscription")
                    || entity.RecipientType.EqualsIgnoreCase("UserType") || entity.RecipientType.EqualsIgnoreCase("CompanyPrimaryContacts"))
                {
                    var rows = results.AsEnumerable();

                    // Collated rows are grouped by the company column found in the header check
                    // through Field<string>, so a query that returns a non-string type for it
                    // fails here.
                    var companies = rows.OrderBy(r => r.Field<string>(CoColumnName)).Select(r => r.Field<string>(CoColumnName)).Distinct().ToList();

                    // Acts as an in-memory join of service bureau id, company code and recipient
                    // address, because no stored table links bureaus, subscribed users and
                    // companies.
                    DataTable emailsList = new DataTable();
                    emailsList.Columns.Add(new DataColumn("sbGroupID", typeof(string)));
                    emailsList.Columns.Add(new DataColumn("co", typeof(string)));
                    emailsList.Columns.Add(new DataColumn("emailAddress", typeof(string)));

                    // Each distinct company gets a scratch item used only to resolve its service
                    // bureau and recipients; these items are never added to messages.
                    foreach (string co in companies)
                    {
                        NotificationMessageItem msgItem = new NotificationMessageItem(entity, true);
                        // GetCompany may return null. SetServiceBureau then leaves ServiceBureau
                        // null, so the company is skipped below after its recipients have been
                        // looked up.
                        msgItem.Company = GetCompany(co);

                        SetServiceBureau(ref msgItem);

                        if (entity.RecipientType.EqualsIgnoreCase("CSR"))
                        {
                            AddCSRToMessageItem(ref msgItem, msgItem.Company);
                        }
                        if (entity.RecipientType.EqualsIgnoreCase("Subscription"))
                        {
                            AddCompanyContactsBasedOnSubscription(ref msgItem, co, entity.RecipientTypeValue, entity.AllowTextMessage.ToBool());
                        }
                        if (entity.RecipientType.EqualsIgnoreCase("UserType"))
                        {
                            AddUsersBasedOnType(ref msgItem, entity.RecipientTypeValue);
                        }
                        if (entity.RecipientType.EqualsIgnoreCase("CompanyPrimaryContacts"))
                        {
                            AddCompanyPrimaryContacts(ref msgItem, msgItem.Company);
                        }

                        // A company without a resolvable bureau contributes nothing to emailsList,
                        // so no message later covers its rows unless another company shares the
                        // same recipient address.
                        if (msgItem.ServiceBureau == null)
                        {
                            Results.Add(new JobLoggerUtility(string.Format("Notifications for this company have been skipped: {0}! No service bureau was found for the company.", co), JobLoggerUtility.ProgressLogLevel.Warning));
                            continue;
                        }

                        //After we loop through all the associated users and CSRS - add the records
                        //of distinct email addresses to the emailsList table
                        foreach (string email in msgItem.EmailAddresses.Distinct().ToList())
                        {
                            // One row per distinct address for this company. For example, x@
                            // subscribed to companies A and B, both in bureau 5, gives rows (5, A,
                            // x@) and (5, B, x@).
                            DataRow emailListsRow = emailsList.NewRow();
                            emailListsRow["sbGroupID"] = msgItem.ServiceBureau.Id;
                            emailListsRow["co"] = co;
                            emailListsRow["emailAddress"] = email;
                            emailsList.Rows.Add(emailListsRow);
                        }
                    }

                    // Distinct bureau ids present in emailsList, in sorted order; each bureau is
                    // handled separately so its own NotificationEmail becomes the sender.
                    var groupedBySB = emailsList.AsEnumerable().OrderBy(r => r.Field<string>("sbGroupId")).Select(r => r.Field<string>("sbGroupId")).Distinct().ToList();
                    //send an email to each Service Bureau for each grouping
                    foreach (string distinctSB in groupedBySB)
                    {
                        // GetServiceBureau returns null when no bureau matches the id, and the
                        // next line reads a property of the result, so companies without a known
                        // service bureau are left out of emailsList above.
                        SSbInfo sbInfo = GetServiceBureau(distinctSB);

                        // A bureau without a sender address is skipped whole, so none of its
                        // recipients get this notification.
                        if(string.IsNullOrEmpty(sbInfo.NotificationEmail))
                        {
                            Results.Add(new JobLoggerUtility(string.Format("Notifications for this Service Bureau have been skipped: {0}! The 'Notification Email From' field is not set up on the service bureau.", sbInfo.Id), JobLoggerUtility.ProgressLogLevel.Warning));
                            continue;
                        }

                        //get all the users from the email list or related companies for a specific group of SB 
                        var userEmails = emailsList.AsEnumerable().Where(t => t.Field<string>("sbGroupId") == distinctSB).Select(r => r.Field<string>("emailAddress")).Distinct().ToList();

                        // Each address gets its own message that carries the rows of every company
                        // that address was paired with.
                        foreach (string emailAddress in userEmails)
                        {
                            NotificationMessageItem msgItem = new NotificationMessageItem(entity, false);
                            // Date placeholders are added before GetReplacements runs. Because
                            // GetReplacements only adds missing keys, entries already present take
                            // precedence over row values with the same key.
                            msgItem.AddDateReplacements();
                            msgItem.ServiceBureau = sbInfo;

                            List<string> distinctEmailAddresses = new List<string>();

                            resultsText = string.Format("Processing Collated Message for SB: {0}", distinctSB);
                            Results.Add(new JobLoggerUtility(resultsText, JobLoggerUtility.ProgressLogLevel.Debug));

                            if (entity.IncludeRecordSet.ToBool())
                            {
                                msgItem.DetailContent = tableHeader;
                            }

                            //get all the companies related to this user - there is no table
                            //holding the SB->SubscriptionUsers->Company relation
                            var userCompanies = emailsList.AsEnumerable().Where(t => t.Field<string>("emailAddress") == emailAddress).OrderBy(t => t.Field<string>("co")).Select(t => t.Field<string>("co")).Distinct().ToList();
                            // Drives the alternating row style: rows written while counter is even
                            // get class 'even'. It advances only when a table line is written.
                            int counter = 0;

                            // Filters the original query rows, not emailsList, by the company
                            // column, so the mail table keeps the query's columns and row order.
                            var msgItemData = rows.Where(t => userCompanies.Contains(t.Field<string>(CoColumnName))).ToList();

                            foreach (DataRow dr in msgItemData)
                            {
                                if (entity.IncludeRecordSet.ToBool())
                                {
                                    string tableLine = "<tr>";
                                    foreach (DataColumn dc in results.Columns)
                                    {
                                        string displayText = "&nbsp;";
                                        if (dr[dc.ColumnName] != DBNull.Value)
                                        {
                                            displayText = dr[dc.ColumnName].ToString();

                                            // Columns whose name contains "date" but not "time"
                                            // are shortened with ToShortDateString, so
                                            // "InvoiceDate" loses its time part while
                                            // "DueDateTime" keeps it.
                                            if (dc.ColumnName.ContainsIgnoreCase("date") && !dc.ColumnName.ContainsIgnoreCase("time"))
                                            {
                                                displayText = displayText.ToShortDateString();
                                            }
                                        }
                                        if (counter % 2 == 0)
                                        {
                                            tableLine += "<td class='even'>" + displayText + "</td>";
                                        }
                                        else
                                        {
                                            tableLine += "<td>" + displayText + "</td>";
                                        }

                                    }
                                    tableLine += "</tr>" + Environment.NewLine;
                                    msgItem.DetailContent += tableLine;

                                    counter++;
                                }
                                // Each row adds to the same Replacements dictionary, and existing
                                // keys are never overwritten. So a column placeholder holds the
                                // first non-null value seen: rows with AMOUNT 10 then 20 give
                                // <%AMOUNT%> = "10".
                                msgItem.Replacements = GetReplacements(msgItem, messageContent, columns, dr);
                            }

                            if (entity.IncludeRecordSet.ToBool())
                            {
                                msgItem.DetailContent += "</table>";
                            }

                            // The recipient is added only after all rows are processed; the sender
                            // is always the bureau's NotificationEmail, which was checked as
                            // non-empty above.
                            msgItem.AddEmail(emailAddress);
                            msgItem.MessageFrom = msgItem.ServiceBureau.NotificationEmail;

                            // Subject and body are rendered from the same accumulated
                            // replacements, so both reflect the first-row values described above.
                            msgItem.MessageSubject = msgItem.ProcessMessageContent(msgItem.Replacements, entity.NotificationSubject);

                            msgItem.MessageBody = msgItem.ProcessMessageContent(msgItem.Replacements, messageContent);

                            // SMS text is rendered only when texting is allowed and a template is
                            // set; an empty template leaves the item's SMS fields untouched.
                            if (entity.AllowTextMessage.ToBool())
                            {
                                if (!string.IsNullOrEmpty(entity.SMSMessageBody))
                                {
                                    msgItem.SMSMessageBody = msgItem.ProcessMessageContent(msgItem.Replacements, entity.SMSMessageBody);
                                }
                                if (!string.IsNullOrEmpty(entity.SMSMessageSubject))
                                {
                                    msgItem.SMSMessageSubject = msgItem.ProcessMessageContent(msgItem.Replacements, entity.SMSMessageSubject);
                                }
                            }

                            messages.Add(msgItem);
                        }

                    }


                }
                else
                {
                    // Else Not Subscription or CSR
                    NotificationMessageItem msgItem = new NotificationMessageItem(entity, true);

                    // All rows are folded into this single item, and recipients from every row's
                    // company accumulate on it.
                    msgItem.AddDateReplacements();
                    if (entity.IncludeRecordSet.ToBool())
                    {
                        msgItem.DetailContent = tableHeader;
                    }

                    int counter = 0;
                    foreach (DataRow dr in results.Rows)
                    {
                        if (entity.IncludeRecordSet.ToBool())
                        {
                            string tableLine = "<tr>";
                            foreach (DataColumn dc in results.Columns)
                            {
                                string displayText = "&nbsp;";
                                if (dr[dc.ColumnName] != DBNull.Value)
                                {
                                    displayText = dr[dc.ColumnName].ToString();

                                    if (dc.ColumnName.ContainsIgnoreCase("date") && !dc.ColumnName.ContainsIgnoreCase("time"))
                                    {
                                        displayText = displayText.ToShortDateString();
                                    }
                                }
                                if (counter % 2 == 0)
                                {
                                    tableLine += "<td class='even'>" + displayText + "</td>";
                                }
                                else
                                {
                                    tableLine += "<td>" + displayText + "</td>";
                                }
                                counter++;
                            }
                            tableLine += "</tr>" + Environment.NewLine;
                            msgItem.DetailContent += tableLine;
                        }

                        // When the record set has no company column, co stays empty and the
                        // company, bureau and CSR steps are skipped for the row.
                        string co = "";
                        if (!string.IsNullOrEmpty(CoColumnName))
                        {
                            co = dr[CoColumnName].ToString();
                        }

                        if (!string.IsNullOrEmpty(co))
                        {
                            // Company is replaced on each row that has a company. SetServiceBureau
                            // can then replace the bureau, or reset it to null when the new
                            // company has none.
                            msgItem.Company = GetCompany(co);
                            SetServiceBureau(ref msgItem);
                        }

                        if (!string.IsNullOrEmpty(co) && entity.RecipientType.EqualsIgnoreCase("CSR"))
                        {
                            AddCSRToMessageItem(ref msgItem, msgItem.Company);
                        }
                        // Unlike the CSR case, this runs even when co is empty, passing the empty
                        // code to the subscription lookup.
                        if (entity.RecipientType.EqualsIgnoreCase("Subscription"))
                        {
                            AddCompanyContactsBasedOnSubscription(ref msgItem, co, entity.RecipientTypeValue, entity.AllowTextMessage.ToBool());
                        }
                        if (entity.RecipientType.EqualsIgnoreCase("UserType"))
                        {
                            AddUsersBasedOnType(ref msgItem, entity.RecipientTypeValue);
                        }
                        if (entity.RecipientType.EqualsIgnoreCase("CompanyPrimaryContacts"))
                        {
                            AddCompanyPrimaryContacts(ref msgItem, msgItem.Company);
                        }

                        // The sender is set once, from the first row whose bureau has a
                        // NotificationEmail, so later rows cannot change it.
                        if (!string.IsNullOrEmpty(co) && string.IsNullOrEmpty(msgItem.MessageFrom)
                            && msgItem.ServiceBureau != null && !string.IsNullOrEmpty(msgItem.ServiceBureau.NotificationEmail))
                        {
                            msgItem.MessageFrom = msgItem.ServiceBureau.NotificationEmail;
                        }

                        // Rows accumulate into one dictionary where existing keys win, so column
                        // placeholders take their values from the earliest row that has them.
                        msgItem.Replacements = GetReplacements(msgItem, messageContent, columns, dr);

                    }

                    if (entity.IncludeRecordSet.ToBool())
                    {
                        msgItem.DetailContent += "</table>";
                    }

                    // Subject and body are rendered once, after every row has been folded in.
                    msgItem.MessageSubject = msgItem.ProcessMessageContent(msgItem.Replacements, entity.NotificationSubject);

                    msgItem.MessageBody = msgItem.ProcessMessageContent(msgItem.Replacements, messageContent);

                    if (entity.AllowTextMessage.ToBool())
                    {
                        if (!string.IsNullOrEmpty(entity.SMSMessageBody))
                        {
                            msgItem.SMSMessageBody = msgItem.ProcessMessageContent(msgItem.Replacements, entity.SMSMessageBody);
                        }
                        if (!string.IsNullOrEmpty(entity.SMSMessageSubject))
                        {
                            msgItem.SMSMessageSubject = msgItem.ProcessMessageContent(msgItem.Replacements, entity.SMSMessageSubject);
                        }
                    }

                    messages.Add(msgItem);
                }
            }
            else
            {
                //Process each row individually, versus collated output
                int counter = 0;
                // Each row becomes an independent message with its own recipients, sender and
                // replacements; tableHeader is empty when the record set is not included.
                foreach (DataRow dr in results.Rows)
                {
                    NotificationMessageItem msgItem = new NotificationMessageItem(entity, true);
                    msgItem.DetailContent = tableHeader;

                    if (entity.IncludeRecordSet.ToBool())
                    {
                        string tableLine = "<tr>";
                        foreach (DataColumn dc in results.Columns)
                        {
                            string displayText = "&nbsp;";
                            if (dr[dc.ColumnName] != DBNull.Value)
                            {
                                displayText = dr[dc.ColumnName].ToString();

                                if (dc.ColumnName.ContainsIgnoreCase("date") && !dc.ColumnName.ContainsIgnoreCase("time"))
                                {
                                    displayText = displayText.ToShortDateString();
                                }
                            }
                            if (counter % 2 == 0)
                            {
                                tableLine += "<td class='even'>" + displayText + "</td>";
                            }
                            else
                            {
                                tableLine += "<td>" + displayText + "</td>";
                            }
                        }
                        tableLine += "</tr>" + Environment.NewLine;
                        msgItem.DetailContent += tableLine;
                        counter++;
                    }

                    string co = "";
                    if (!string.IsNullOrEmpty(CoColumnName))
                    {
                        co = dr[CoColumnName].ToString();
                    }

                    if (!string.IsNullOrEmpty(co))
                    {
                        msgItem.Company = GetCompany(co);
                        SetServiceBureau(ref msgItem);
                    }


                    if (!string.IsNullOrEmpty(co) && entity.RecipientType.EqualsIgnoreCase("CSR"))
                    {
                        AddCSRToMessageItem(ref msgItem, msgItem.Company);
                    }
                    if (entity.RecipientType.EqualsIgnoreCase("Subscription"))
                    {
                        AddCompanyContactsBasedOnSubscription(ref msgItem, co, entity.RecipientTypeValue, entity.AllowTextMessage.ToBool());
                    }
                    if (entity.RecipientType.EqualsIgnoreCase("UserType"))
                    {
                        AddUsersBasedOnType(ref msgItem, entity.RecipientTypeValue);
                    }
                    if (entity.RecipientType.EqualsIgnoreCase("CompanyPrimaryContacts"))
                    {
                        AddCompanyPrimaryContacts(ref msgItem, msgItem.Company);
                    }
                    // Unlike the collated branch, the sender is taken from this row's bureau
                    // whenever it has a NotificationEmail.
                    if (msgItem.ServiceBureau != null && !string.IsNullOrEmpty(msgItem.ServiceBureau.NotificationEmail))
                    {
                        msgItem.MessageFrom = msgItem.ServiceBureau.NotificationEmail;
                    }

                    if (entity.IncludeRecordSet.ToBool())
                    {
                        msgItem.DetailContent += "</table>";
                    }

                    // Here row values are gathered before the date placeholders are added, the
                    // reverse of the collated branches.
                    msgItem.Replacements = GetReplacements(msgItem, messageContent, columns, dr);
                    msgItem.AddDateReplacements();

                    msgItem.MessageBody = msgItem.ProcessMessageContent(msgItem.Replacements, messageContent);
                    msgItem.MessageSubject = msgItem.ProcessMessageContent(msgItem.Replacements, entity.NotificationSubject);

                    if (entity.AllowTextMessage.ToBool())
                    {
                        if (!string.IsNullOrEmpty(entity.SMSMessageBody))
                        {
                            msgItem.SMSMessageBody = msgItem.ProcessMessageContent(msgItem.Replacements, entity.SMSMessageBody);
                        }
                        if (!string.IsNullOrEmpty(entity.SMSMessageSubject))
                        {
                            msgItem.SMSMessageSubject = msgItem.ProcessMessageContent(msgItem.Replacements, entity.SMSMessageSubject);
                        }
                    }

                    messages.Add(msgItem);
                }
            }

            // Every built item gets a log entity, which is saved in the finally block whether
            // sending succeeded, failed or threw.
            foreach (NotificationMessageItem msgItem in messages)
            {
                ServiceBureauNotificationLog log = msgItem.CreateLogEntity();
                try
                {
                    // Email goes out only when the item has addresses, so an item reached only by
                    // text skips straight to SMS.
                    if (msgItem.EmailAddresses.Count > 0)
                    {
                        resultsText = string.Format("Sending message to {0}: {1}", msgItem.EmailAddresses.Count, msgItem.MessageTo);
                        Results.Add(new JobLoggerUtility(resultsText, JobLoggerUtility.ProgressLogLevel.Debug));
                        resultsText = string.Format("Sending message from {0}", msgItem.MessageFrom);
                        Results.Add(new JobLoggerUtility(resultsText, JobLoggerUtility.ProgressLogLevel.Debug));
                        resultsText = string.Format("Subject : {0}", msgItem.MessageSubject);
                        Results.Add(new JobLoggerUtility(resultsText, JobLoggerUtility.ProgressLogLevel.Debug));
                        resultsText = string.Format("Body : {0}", msgItem.MessageBody);
                        Results.Add(new JobLoggerUtility(resultsText, JobLoggerUtility.ProgressLogLevel.Debug));
                        if (!string.IsNullOrEmpty(CssFile))
                        {
                            resultsText = string.Format("Using CSS File: {0} ", CssFile);
                            Results.Add(new JobLoggerUtility(resultsText, JobLoggerUtility.ProgressLogLevel.Information));
                        }

                        MailMessage mail = null;
                        try
                        {
                            // A failure building or sending the mail is recorded on the log and in
                            // Results but does not stop the SMS attempt below.
                            mail = GetTemplatedEmail(entity, msgItem);
                            MailClient.Send(mail);
                            log.StatusMsg = "Message Sent";
                        }
                        catch (Exception exception)
                        {
                            log.StatusMsg = string.Format("Encountered error during SmtpClient.SendMail : {0}", exception.Message);
                            resultsText = string.Format("Encountered error during SmtpClient.SendMail : {0}", exception.Message);
                            Results.Add(new JobLoggerUtility(resultsText, JobLoggerUtility.ProgressLogLevel.Warning));
                        }
                    }
                    // PhoneNumbers and CellProviders are read at the same index, so the two lists
                    // must stay the same length and order.
                    if (entity.AllowTextMessage.ToBool() && msgItem.PhoneNumbers.Count > 0)
                    {
                        log.SMS = true.ToString();
                        for (int i = 0; i < msgItem.PhoneNumbers.Count; i++)
                        {
                            List<JobLoggerUtility> resultLogging = ProcessTextMessage(msgItem, msgItem.PhoneNumbers[i], msgItem.CellProviders[i]);

                            foreach (JobLoggerUtility jlu in resultLogging)
                            {
                                // Each SMS log line is appended to the status on its own line,
                                // after any email status already set.
                                if (!string.IsNullOrEmpty(log.StatusMsg))
                                {
                                    log.StatusMsg += Environment.NewLine;
                                }
                                log.StatusMsg += jlu.MessageText;
                                Results.Add(jlu);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    resultsText = string.Format("Encountered error during message processing: {0}", ex.Message);
                    Results.Add(new JobLoggerUtility(resultsText, JobLoggerUtility.ProgressLogLevel.Warning));
                    log.StatusMsg = string.Format("Encountered error during message processing: {0}", ex.Message);
                }
                finally
                {
                    log.Save();
                }
            }
            return Results;
        }

        /// <summary>
        /// Replaces the bracketed date placeholders case-insensitively with current-culture short
        /// date strings or numbers. In May, "[QUARTER]" becomes "2" and "[FIRSTOFMONTH]" becomes
        /// the first day of May.
        /// </summary>
        public string ApplyParameters(string query)
        {
            string columnModifiedQuery = query;
            Hashtable parameters = new Hashtable();
            DateTime lastDayOfMonth = DateUtility.LastDayOfMonth(DateTime.Now);
            DateTime firstDayOfMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            parameters.Add("[FIRSTOFMONTH]", firstDayOfMonth.ToShortDateString());
            parameters.Add("[LASTOFMONTH]", lastDayOfMonth.ToShortDateString());
            parameters.Add("[TODAY]", DateTime.Now.ToShortDateString());
            parameters.Add("[PROCESSDATE]", DateTime.Now.ToShortDateString());
            parameters.Add("[TOMORROW]", DateTime.Now.AddDays(1).ToShortDateString());
            parameters.Add("[YESTERDAY]", DateTime.Now.AddDays(-1).ToShortDateString());
            parameters.Add("[YEAR]", DateTime.Now.Year.ToString());
            int quarter = 1;
            // Quarter is derived from the month: 1 to 3 stays 1, 4 to 6 gives 2, 7 to 9 gives 3
            // and 10 to 12 gives 4.
            if (firstDayOfMonth.Month >= 4 && firstDayOfMonth.Month <= 6) quarter = 2;
            if (firstDayOfMonth.Month >= 7 && firstDayOfMonth.Month <= 9) quarter = 3;
            if (firstDayOfMonth.Month >= 10 && firstDayOfMonth.Month <= 12) quarter = 4;
            parameters.Add("[QUARTER]", quarter.ToString());

            foreach (string key in parameters.Keys)
            {
                // Replaces all occurrences by repeatedly splicing the first match; the search is
                // repeated from the start each time, and the suffix after the key may be empty.
                while (columnModifiedQuery.IndexOf(key, 0, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    int pos = columnModifiedQuery.IndexOf(key, 0, StringComparison.CurrentCultureIgnoreCase);
                    columnModifiedQuery = string.Format("{0}{1}{2}",
                        columnModifiedQuery.Substring(0, pos),
                        parameters[key].ToString(),
                        (columnModifiedQuery.Length >= (pos + key.Length)) ? columnModifiedQuery.Substring(pos + key.Length) : string.Empty);
                }
            }

            return columnModifiedQuery;
        }

        /// <summary>
        /// Wraps the item's subject, body and detail table in an HTML layout and inlines the
        /// stylesheet. When there is no recipient it returns an empty MailMessage rather than
        /// throwing.
        /// </summary>
        public MailMessage GetTemplatedEmail(ServiceBureauNotifications entity, NotificationMessageItem messageItem)
        {
            if (string.IsNullOrEmpty(messageItem.MessageTo))
            {
                Exception ex = new Exception("No To Email Address specified - cannot send an email.");
                return new MailMessage();
            }
            //create our mail definition object, 
            MailDefinition md = new MailDefinition();

            //Set some basic properties of the mail definition
            //NOTE - the Bcc and Cc need to be done as a property of the msg - not here
            md.IsBodyHtml = true;
            md.Subject = messageItem.MessageSubject;
            md.From = messageItem.MessageFrom;

            string msgContent = messageItem.MessageBody;

            // For items flagged as collated, every replacement key is spliced into the subject and
            // body again, case-insensitively, and the rewritten body is stored back on the item.
            if (messageItem.IsCollated)
            {
                foreach (string key in messageItem.Replacements.Keys)
                {
                    // Only md.Subject gets the rewritten subject; the subject div built below
                    // still reads messageItem.MessageSubject.
                    while (md.Subject.IndexOf(key, 0, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        int pos = md.Subject.IndexOf(key, 0, StringComparison.CurrentCultureIgnoreCase);
                        md.Subject = string.Format("{0}{1}{2}", 
                                    md.Subject.Substring(0, pos), 
                                    messageItem.Replacements[key].ToString(), 
                                    (md.Subject.Length >= (pos + key.Length)) ? md.Subject.Substring(pos + key.Length) : string.Empty );
                    }
                    while (msgContent.IndexOf(key, 0, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        int pos = msgContent.IndexOf(key, 0, StringComparison.CurrentCultureIgnoreCase);
                        msgContent = string.Format("{0}{1}{2}",
                                    msgContent.Substring(0, pos),
                                    messageItem.Replacements[key].ToString(),
                                    (msgContent.Length >= (pos + key.Length)) ? msgContent.Substring(pos + key.Length) : string.Empty);
                    }
                }
                messageItem.MessageBody = msgContent;
            }

            // Layout order is the subject div, a spacer, the message div, another spacer, the
            // optional detail table and a footer with the run time.
            string subjectBody = "<div class='subject'>" + messageItem.MessageSubject + "</div>"
                        + Environment.NewLine + "<div style='height:10px;'>&nbsp;</div>" + Environment.NewLine;

            string messageBody = subjectBody + "<div class='message'>" + messageItem.MessageBody + "</div>"
                + Environment.NewLine + "<div style='height:20px;'>&nbsp;</div>" + Environment.NewLine;

            if (!string.IsNullOrEmpty(messageItem.DetailContent))
            {
                messageBody += messageItem.DetailContent;
            }

            messageBody += Environment.NewLine + string.Format("<br /><br /><div class='footer'>Run Date/Time: {0} </div>",
                DateTime.Now.ToString());

            // The body that CreateMailMessage produces from msgContent is replaced on the next
            // line by messageBody, so the HTML layout is what is sent.
            MailMessage mail = md.CreateMailMessage(messageItem.MessageTo, messageItem.Replacements, msgContent, new LiteralControl());
            mail.Body = messageBody;

            // The stylesheet text is placed in a style element ahead of the body; GetFileData
            // returns an empty string when the file is gone, leaving an empty style block.
            if (md.IsBodyHtml && !string.IsNullOrEmpty(CssFile ))
            {
                string css = CssFile;
                mail.Body = "<style type=\"text/css\">" + GetFileData(css) + "</style>" + Environment.NewLine + mail.Body;
            }
            return mail;
        }

        /// <summary>
        /// Adds to and returns the item's own Replacements dictionary, never overwriting keys
        /// already present. Bureau fields become "&lt;%SB_FIELD%&gt;" keys and columns become
        /// "&lt;%COLUMN%&gt;" keys, so "InvoiceDate" gives "&lt;%INVOICEDATE%&gt;" holding its
        /// short date.
        /// </summary>
        public ListDictionary GetReplacements(NotificationMessageItem msg, string messageContent, List<string> columns, DataRow dr)
        {
            SSbInfo serviceBureau = msg.ServiceBureau;
            ListDictionary replacements = msg.Replacements;

            if(serviceBureau != null)
            {
                Hashtable sbInfoValues = serviceBureau.ToHashtable();
                foreach (string key in sbInfoValues.Keys)
                {
                    if (!replacements.Contains(string.Format("<%SB_{0}%>", key.ToUpper())))
                    {
                        replacements.Add(string.Format("<%SB_{0}%>", key.ToUpper()), sbInfoValues[key].ToString());
                    }
                }
            }

            foreach (string colName in columns)
            {
                // Null column values add no key, so a later row with a value for that column can
                // still fill the placeholder.
                if (dr[colName] != DBNull.Value)
                {
                    string colValue = dr[colName].ToString();
                    if (colName.ToString().ContainsIgnoreCase("date") && !colName.ToString().ContainsIgnoreCase("time"))
                        colValue = colValue.ToShortDateString();
                    if(!replacements.Contains("<%" + colName.ToUpper() + "%>"))
                    {
                        replacements.Add("<%" + colName.ToUpper() + "%>", colValue);
                    }
                }
            }
            return replacements;
        }

        /// <summary>
        /// Returns the whole file text, or an empty string when the name is empty or the file does
        /// not exist.
        /// </summary>
        public virtual string GetFileData(string filename)
        {
            string filedata = string.Empty;
            if(!string.IsNullOrEmpty(filename) && File.Exists(filename))
            {
                using( StreamReader sr = new StreamReader(filename))
                {
                    filedata = sr.ReadToEnd();
                }
            }
            return filedata;
        }
        /// <summary>
        /// Looks up the bureau by the company's SbGroupID and falls back to DeliverySBGroupID when
        /// that finds nothing. When Company is null the item's existing ServiceBureau is left as it
        /// was.
        /// </summary>
        public void SetServiceBureau(ref NotificationMessageItem msgItem)
        {
            if(msgItem.Company != null)
            {
                string sbGroupID = msgItem.Company.SbGroupID;
                msgItem.ServiceBureau = ServiceBureaus.Where(s => s.Id == sbGroupID).Take(1).SingleOrDefault();
                if (msgItem.ServiceBureau == null)
                {
                    sbGroupID = msgItem.Company.DeliverySBGroupID;
                    if (!string.IsNullOrEmpty(sbGroupID))
                    {
                        msgItem.ServiceBureau = ServiceBureaus.Where(s => s.Id == sbGroupID).Take(1).SingleOrDefault();
                    }
                }
            }
        }
        /// <summary>
        /// Returns null for an empty id or when no bureau matches; the id comparison here is exact
        /// and case-sensitive.
        /// </summary>
        public SSbInfo GetServiceBureau(string sbGroupID)
        {
            SSbInfo serviceBureau = null;
            if (!string.IsNullOrEmpty(sbGroupID))
            {
                serviceBureau = ServiceBureaus.Where(s => s.Id == sbGroupID).Take(1).SingleOrDefault();
            }
            return serviceBureau;
        }

        /// <summary>
        /// Each of the two CSR names is resolved to a rep, then to a user by case-insensitive user
        /// name, then to that user's email. A blank name or a failed step at any point adds nothing
        /// for that slot.
        /// </summary>
        public void AddCSRToMessageItem(ref NotificationMessageItem msgItem, CInfo company)
        {
            if (company == null)
                return;

            if (!string.IsNullOrWhiteSpace(company.Csr1) )
            {
                SCustomerServiceRep rep = SCustomerServiceRep.GetByName(company.Csr1);
                if (rep != null && !string.IsNullOrEmpty(rep.UserName))
                {
                    SUsers usr = Users.Where(u => u.UserName.EqualsIgnoreCase(rep.UserName)).FirstOrDefault();
                    if (usr != null)
                    {
                        msgItem.AddEmail(usr.Email);
                    }
                }
            }
            if (!string.IsNullOrWhiteSpace(company.Csr2) )
            {
                SCustomerServiceRep rep = SCustomerServiceRep.GetByName(company.Csr2);
                if( rep != null && !string.IsNullOrEmpty(rep.UserName) )
                {
                    SUsers usr = Users.Where(u => u.UserName.EqualsIgnoreCase(rep.UserName)).FirstOrDefault();
                    if (usr != null)
                    {
                        msgItem.AddEmail(usr.Email);
                    }
                }
            }
        }

        /// <summary>
        /// Adds all three primary contact addresses as stored, without checking them here.
        /// </summary>
        public void AddCompanyPrimaryContacts(ref NotificationMessageItem msgItem, CInfo company)
        {
            if (company == null)
                return;

            msgItem.AddEmail(company.Contact1Email);
            msgItem.AddEmail(company.Contact2Email);
            msgItem.AddEmail(company.Contact3Email);
        }

        /// <summary>
        /// Walks active contacts subscribed to the given type. Each contact's fields become
        /// "&lt;%CONTACT_FIELD%&gt;" placeholders, and the first contact to supply a key keeps it.
        /// The subscription's NotificationMethod then picks a phone number, a work email or another
        /// email.
        /// </summary>
        public void AddCompanyContactsBasedOnSubscription(ref NotificationMessageItem msgItem, string co, string subscriptionType, bool allowSMS)
        {
            
            List<CompanyContacts> contacts = CompanyContacts.GetContactsWithSubscription(co, subscriptionType);
            foreach(CompanyContacts contact in contacts)
            {
                if(contact.Active.ToBool())
                {
                    CompanyContactSubscriptions subscription = contact.GetSubscription(subscriptionType);

                    Hashtable contactFields = contact.ToHashtable();
                    foreach (string key in contactFields.Keys)
                    {
                        if(!msgItem.Replacements.Contains(string.Format("<%CONTACT_{0}%>", key.ToUpper())))
                        {
                            msgItem.Replacements.Add(string.Format("<%CONTACT_{0}%>", key.ToUpper()), contactFields[key].ToString());
                        }
                    }

                    if(subscription.NotificationMethod.EqualsIgnoreCase("text") ||
                        subscription.NotificationMethod.EqualsIgnoreCase("cellphone"))
                    {
                        if(allowSMS)
                        {
                            msgItem.AddCellPhone(contact.CellPhone, contact.CellPhoneProvider);
                        }
                    }
                    if (subscription.NotificationMethod.EqualsIgnoreCase("otheremail") && !string.IsNullOrEmpty(contact.OtherEmail))
                    {
                        msgItem.AddEmail(contact.OtherEmail);
                    }
                    if (subscription.NotificationMethod.EqualsIgnoreCase("workemail") && !string.IsNullOrEmpty(contact.WorkEmail))
                    {
                        msgItem.AddEmail(contact.WorkEmail);
                    }

                    // Text or cellphone subscribers fall back to email when SMS is not allowed,
                    // preferring WorkEmail and then OtherEmail. For example, with WorkEmail empty
                    // and OtherEmail set, OtherEmail is added.
                    if (subscription.NotificationMethod.EqualsIgnoreCase("text") ||
                        subscription.NotificationMethod.EqualsIgnoreCase("cellphone"))
                    {
                        if (!allowSMS)
                        {
                            if(!string.IsNullOrEmpty(contact.WorkEmail))
                            {
                                msgItem.AddEmail(contact.WorkEmail);
                            }
                            else if(!string.IsNullOrEmpty(contact.OtherEmail))
                            {
                                msgItem.AddEmail(contact.OtherEmail);
                            }
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Adds the email of every cached user whose UserType matches case-insensitively.
        /// </summary>
        public void AddUsersBasedOnType(ref NotificationMessageItem msgItem, string userType)
        {
            string co = "";
            List<SUsers> users = Users.Where(s => s.UserType.EqualsIgnoreCase(userType)).ToList();

            // User types that begin with "Company" are limited to users of the message's company;
            // when no company is set on the item, no users are added.
            if (userType.StartsWith("Company", StringComparison.CurrentCultureIgnoreCase))
            {
                //can't be on a company notification untill we check to see if it's in a collated
                //message already
                co = msgItem.Company != null ? msgItem.Company.Co : "";
                // Types beginning with "Company" keep only users of the item's company; with no
                // company set, co is empty and normally no user matches.
                users = users.Where(c => c.Co.EqualsIgnoreCase(co)).ToList();
            }

            foreach (SUsers user in users)
            {
                msgItem.AddEmail(user.Email);
            }
        }

        /// <summary>
        /// Prefers a provider configured for the given bureau and type, then falls back to one
        /// whose SBGroupID is "0". It returns null when neither exists.
        /// </summary>
        private SMessageProvider GetMessagingProvider(string serviceBureauID, string providerType)
        {
            SMessageProvider provider = MessageProviders.Where(s => s.SBGroupID.EqualsIgnoreCase(serviceBureauID) && s.Type.EqualsIgnoreCase(providerType)).Take(1).SingleOrDefault();
            if (provider == null)
            {
                provider = MessageProviders.Where(s => s.SBGroupID.EqualsIgnoreCase("0") && s.Type.EqualsIgnoreCase(providerType)).Take(1).SingleOrDefault();
            }
            return provider;
        }

        /// <summary>
        /// Sends one text to one number through the bureau's enabled gateways, trying them in list
        /// order until one reports success. It returns only the log lines it produced.
        /// </summary>
        private List<JobLoggerUtility> ProcessTextMessage(NotificationMessageItem msg
            , string mobileNumber, string wirelessCarrier)
        {
            List<JobLoggerUtility> resultLogging = new List<JobLoggerUtility>();

            bool messageSent = false;

            // Items without a bureau use the "0" id for both the provider and the gateway lookups.
            string serviceBureauID = msg.ServiceBureau != null ? msg.ServiceBureau.Id : "0";

            SMessageProvider provider = GetMessagingProvider(serviceBureauID, "SMS");
            // When the SMS provider is missing an existing record or disabled, nothing is sent and
            // an empty log list is returned, so the caller records nothing for this number.
            if (provider.IsExistingEntity && provider.Enabled.ToBool())
            {
                List<SSMSGateway> list = TextMessagingGateways.Where(s => s.SBGroupID.EqualsIgnoreCase(serviceBureauID)).ToList();
                if (list == null)
                    list = new List<SSMSGateway>();

                // Gateways for the item's bureau are used when any exist; otherwise the "0"
                // gateways are used, and finding none is logged as an error.
                if(list.Count == 0)
                {
                    list = TextMessagingGateways.Where(s => s.SBGroupID.EqualsIgnoreCase("0")).ToList();
                }

                if (list.Count == 0)
                {
                    resultLogging.Add(new JobLoggerUtility("SMS Providers are not configured", JobLoggerUtility.ProgressLogLevel.Error));
                    return resultLogging;
                }
                foreach (SSMSGateway gateway in list)
                {
                    if (gateway.Enabled.ToBool())
                    {
                        // The provider name is matched in lower case; a name other than the three
                        // handled here does nothing and the loop moves on.
                        switch (gateway.Provider.ToLower())
                        {
                            case "twilio":
                                try
                                {
                                    // AuthField2 and AuthField3 are the client credentials and
                                    // AuthField1 is the sending number. A RestException is logged
                                    // only when its ErrorCode is 400 or above, and either way the
                                    // message counts as not sent.
                                    TwilioRestClient twilio = new TwilioRestClient(gateway.AuthField2, gateway.AuthField3);
                                    Message message1 = twilio.SendMessage(gateway.AuthField1, mobileNumber, msg.SMSMessageBody);

                                    if (message1.RestException != null)
                                    {
                                        if (message1.ErrorCode >= 400)
                                            resultLogging.Add(new JobLoggerUtility(string.Format("Failed to send message via Twilio. Error Code: {0}. Message: {1}.", message1.ErrorCode, message1.ErrorMessage), JobLoggerUtility.ProgressLogLevel.Error));
                                    }
                                    else
                                    {
                                        messageSent = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    resultLogging.Add(new JobLoggerUtility(string.Format("Failed to send message via Twilio to {0}. {1}.", mobileNumber, ex.Message), JobLoggerUtility.ProgressLogLevel.Error));
                                }
                                break;
                            case "expert":
                                string validMobileNumber = mobileNumber;
                                // The number is left-padded with '1' to eleven characters: a
                                // ten-digit number gains one leading '1', a nine-digit number two,
                                // and numbers of eleven or more digits are unchanged.
                                validMobileNumber = validMobileNumber.PadLeft(11, '1');

                                try
                                {
                                    ExptTextingAPI eSMS = new ExptTextingAPI();
                                    System.Xml.XmlNode resultNode = eSMS.SendSMS(gateway.AuthField1,
                                                                gateway.Passcode,
                                                                gateway.AuthField2,
                                                                "DEFAULT",
                                                                validMobileNumber,
                                                                msg.SMSMessageBody);

                                    // The call counts as sent only when the Status node's text is
                                    // "SUCCESS" in any case; any other status is logged with its
                                    // text.
                                    string result = resultNode.SelectSingleNode("Status").InnerText;
                                    messageSent = (result.ToUpper() == "SUCCESS");
                                    if (!messageSent)
                                        resultLogging.Add(new JobLoggerUtility(string.Format("Failed to send message via ExpertTexting. {0}.", result), JobLoggerUtility.ProgressLogLevel.Error));
                                }
                                catch (Exception ex)
                                {
                                    resultLogging.Add(new JobLoggerUtility(string.Format("Failed to send message via ExpertTexting {0}. {1}.",validMobileNumber, ex.Message), JobLoggerUtility.ProgressLogLevel.Error));
                                }
                                break;
                            case "email":
                                string fromAddress = gateway.AuthField1;

                                // Sends the text as an email to the carrier's gateway address
                                // "<number>@<EmailSuffix>". An unknown carrier key logs a warning
                                // and skips this gateway.
                                SystemCellPhoneProvider carrier = SystemCellPhoneProvider.GetByPrimaryKey(wirelessCarrier);

                                if (carrier == null || carrier.IsNewEntity)
                                {
                                    resultLogging.Add(new JobLoggerUtility("Failed to send message via email provider - Invalid Wireless Carrier", JobLoggerUtility.ProgressLogLevel.Warning));
                                    break;
                                }

                                string toEmail = string.Format("{0}@{1}", mobileNumber, carrier.EmailSuffix);

                                MailMessage mesg = new MailMessage(fromAddress,
                                                                    toEmail,
                                                                    msg.SMSMessageSubject,
                                                                    msg.SMSMessageBody);
                                try
                                {
                                    MailClient.Send(mesg);
                                }
                                catch (Exception ex)
                                {
                                    resultLogging.Add(new JobLoggerUtility(string.Format("Failed to send txt message via email provider. {0}",
                                        ex.Message), JobLoggerUtility.ProgressLogLevel.Error));
                                    messageSent = false;
                                }
                                break;
                        }
                        // Stops at the first gateway that reports success, so later gateways are
                        // tried only after a failure.
                        if(messageSent) break;
                    }
                }
            } // if provider enabled
            return resultLogging;
        }
    }
}
