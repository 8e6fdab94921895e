/*
 * Runs the service bureau notifications. Each ServiceBureauNotifications row holds a record
 * selection query, recipient rules and subject, message and text templates with <%...%>
 * placeholders. NotificationUtility runs the query and builds a NotificationMessageItem for each
 * row it returns. It fills in the placeholders and sends mail or a text, then logs the send and
 * moves NextCheck forward. The constructor seeds one bureau and two companies, and AddNotification
 * makes a row due an hour ago unless it is given another NextCheck.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SelleNex.JobProcessors.JobHelpers;
using SelleNex.JobProcessors.Stubs;
using SelleNex.KYSSEntities.Entity;
using Xunit;

namespace SelleNex.JobProcessors.Tests
{
    public class NotificationTests : TestDatabase
    {
        /// <summary>
        /// Static, so it is computed once for the class. Every row added with the default and the
        /// unchanged-NextCheck assertion compare against the same text.
        /// </summary>
        private static readonly string Due = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// xUnit builds a new instance for each test, so these rows are inserted before every test.
        /// </summary>
        public NotificationTests()
        {
            Execute("INSERT INTO SSbInfo (Id, Name, NotificationEmail) VALUES ('SB1', 'Acme Bureau', 'notices@acme.test')");
            // B2 has no CSR and no contact email, so lookups that depend on those add nothing for
            // it.
            Execute("INSERT INTO CInfo (Co, Name, SbGroupID, Csr1, Contact1Email) VALUES ('A1', 'Alpha', 'SB1', 'Rep One', 'boss@alpha.test'), ('B2', 'Beta', 'SB1', '', '')");
        }

        private static void AddNotification(string code, string query, string recipientType, string recipientValue, string nextCheck = null)
        {
            // Putting the code in the subject lets Mails pick out one notification's messages, and
            // <%CO%> makes one subject per company row.
            Execute(@"INSERT INTO ServiceBureauNotifications (NotificationCode, NextCheck, RecordSelectionQuery, RecipientType, RecipientTypeValue, NotificationSubject, NotificationMessage, AllowTextMessage, SMSMessageBody)
                VALUES (@code, @next, @query, @type, @value, 'Notice ' || @code || ' <%CO%>', 'Company <%CO%> on <%TODAY%>', 1, 'Text for <%CO%>')",
                new Hashtable { { "code", code }, { "next", nextCheck ?? Due }, { "query", query }, { "type", recipientType }, { "value", recipientValue } });
        }

        private static ServiceBureauNotifications Notification(string code)
        {
            // Looking a year ahead makes even rows whose NextCheck is in the future eligible, so
            // any added notification can be fetched by code.
            return ServiceBureauNotifications.GetNotifications(DateTime.Now.AddYears(1)).Single(n => n.NotificationCode == code);
        }

        private static string[] Mails(string subject)
        {
            // Matches on the Subject header text in every file of MailFolder.
            return Directory.GetFiles(MailFolder).Select(File.ReadAllText).Where(m => m.Contains("Subject: " + subject)).ToArray();
        }

        [Fact]
        public void NotificationJobMailsEachRowOfDueNotifications()
        {
            // The query returns A1 and B2, so two mails are sent to the comma-separated
            // RecipientTypeValue addresses.
            AddNotification("N1", "SELECT Co FROM CInfo ORDER BY Co", "", "ops@bureau.test,audit@bureau.test");
            // N2 is due tomorrow, so this run must leave it alone.
            AddNotification("N2", "SELECT Co FROM CInfo", "", "ops@bureau.test", DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"));
            var job = SJob.QueueJob("", "SBNotifications.Net", new Hashtable(), "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("done", SJob.GetByIdentityField(job.Job).State);
            foreach (var co in new[] { "A1", "B2" })
            {
                var mail = Mails("Notice N1 " + co).Single();
                Assert.Contains("From: notices@acme.test", mail);
                // The address list is written into the To header joined by ", ".
                Assert.Contains("To: ops@bureau.test, audit@bureau.test", mail);
                Assert.Contains($"Company {co} on {DateTime.Now.ToShortDateString()}", mail);
            }
            // One log row is written per message sent.
            Assert.Equal(2L, Scalar("SELECT count(*) FROM ServiceBureauNotificationLog WHERE NotificationCode = 'N1' AND StatusMsg = 'Message Sent'"));
            Assert.True(DateTime.Parse(Scalar("SELECT NextCheck FROM ServiceBureauNotifications WHERE NotificationCode = 'N1'").ToString()) > DateTime.Now);
            Assert.Empty(Mails("Notice N2"));
            // A notification that was not due keeps its LastCheck null.
            Assert.Null(Scalar("SELECT LastCheck FROM ServiceBureauNotifications WHERE NotificationCode = 'N2'") as string);
        }

        [Fact]
        public void BadQueryLogsTheErrorAndSendsNothing()
        {
            // The query is not valid SQL.
            AddNotification("BAD", "SELEC Co FROM Nowhere", "", "ops@bureau.test");

            var results = new NotificationUtility().Process(Notification("BAD"));

            // The failure is returned as an Error result instead of being thrown, and no mail or
            // log row is produced.
            Assert.Contains(results, r => r.LogLevel == JobLoggerUtility.ProgressLogLevel.Error && r.MsgText.StartsWith("Error executing SQL query"));
            Assert.Empty(Mails("Notice BAD"));
            Assert.Equal(0L, Scalar("SELECT count(*) FROM ServiceBureauNotificationLog"));
        }

        [Fact]
        public void SubscribersGetMailOrTextByTheirMethod()
        {
            // C1 wants texts, C2 wants work email, and C3 is not subscribed.
            Execute(@"INSERT INTO CompanyContacts (Co, ContactId, WorkEmail, CellPhone) VALUES ('A1', 'C1', 'pat@alpha.test', '5551230001'),
                ('A1', 'C2', 'lee@alpha.test', ''), ('A1', 'C3', 'off@alpha.test', '')");
            Execute(@"INSERT INTO CompanyContactSubscriptions (Co, ContactId, SubscriptionType, Subscribed, NotificationMethod)
                VALUES ('A1', 'C1', 'Payroll', 1, 'Text'), ('A1', 'C2', 'Payroll', 1, 'WorkEmail'), ('A1', 'C3', 'Payroll', 0, 'WorkEmail')");
            // An enabled SMS provider and gateway for group '0' are needed before any text is
            // sent.
            Execute("INSERT INTO SMessageProvider (SBGroupID, Type, Enabled) VALUES ('0', 'SMS', 1)");
            Execute("INSERT INTO SSMSGateway (SBGroupID, Provider, Enabled, AuthField1, AuthField2, AuthField3) VALUES ('0', 'twilio', 1, '+15550001111', 'AC1', 'token')");
            AddNotification("SUB", "SELECT Co FROM CInfo WHERE Co = 'A1'", "Subscription", "Payroll");
            // Taken a second early, so file times can separate this test's texts from older files
            // in the outbox.
            var started = DateTime.Now.AddSeconds(-1);

            new NotificationUtility().Process(Notification("SUB"));

            // The trailing \r\n shows lee is the only mail recipient: C1 gets a text instead and
            // C3 gets nothing.
            Assert.Contains("To: lee@alpha.test\r\n", Mails("Notice SUB A1").Single());
            var text = Directory.GetFiles(SmsOutbox.Folder).Where(f => File.GetLastWriteTime(f) >= started).Select(File.ReadAllText).Single(t => t.Contains("To: 5551230001"));
            // The text body comes from SMSMessageBody with <%CO%> filled in.
            Assert.EndsWith("Text for A1", text);
            Assert.Equal("True", Scalar("SELECT SMS FROM ServiceBureauNotificationLog WHERE NotificationCode = 'SUB'"));
        }

        [Fact]
        public void RecipientsFollowTheRecipientType()
        {
            // The rep's Name matches A1's Csr1, which is how the CSR's user and email are found.
            Execute("INSERT INTO SCustomerServiceRep (Name, UserName) VALUES ('Rep One', 'rep1')");
            Execute(@"INSERT INTO SUsers (UserName, Email, UserType, Co) VALUES ('rep1', 'rep1@acme.test', 'CSR', ''),
                ('ca', 'admin@alpha.test', 'CompanyAdmin', 'A1'), ('cb', 'admin@beta.test', 'CompanyAdmin', 'B2')");
            // The list repeats one address in another case.
            AddNotification("R", "", "", "a@x.test,A@X.test,b@x.test");
            Execute("UPDATE ServiceBureauNotifications SET OtherContactEmail = 'other@x.test'");
            var entity = Notification("R");
            var utility = new NotificationUtility();
            var item = new NotificationMessageItem(entity) { Company = CInfo.GetByPrimaryKey("A1") };

            utility.AddCSRToMessageItem(ref item, item.Company);
            utility.AddUsersBasedOnType(ref item, "CompanyAdmin");
            utility.AddCompanyPrimaryContacts(ref item, item.Company);

            // Order of the result: OtherContactEmail first, then the value list with the
            // case-insensitive duplicate dropped, then the CSR, then only A1's CompanyAdmin, then
            // A1's Contact1Email.
            Assert.Equal("other@x.test,a@x.test,b@x.test,rep1@acme.test,admin@alpha.test,boss@alpha.test", item.MessageTo);
            entity.RecipientType = "CSR";
            // With RecipientType set to CSR and false passed, the new item starts with no
            // addresses.
            Assert.Empty(new NotificationMessageItem(entity, false).EmailAddresses);
        }

        [Fact]
        public void ReplacementsFillBureauColumnAndDateFields()
        {
            AddNotification("T", "", "", "");
            // The bureau is set so <%SB_NAME%> can be filled.
            var item = new NotificationMessageItem(Notification("T")) { ServiceBureau = SSbInfo.GetByPrimaryKey("SB1") };
            var table = new DataTable();
            table.Columns.Add("co");
            table.Columns.Add("CheckDate");
            table.Columns.Add("Note");
            // A midnight CheckDate and a DBNull Note test date formatting and missing values.
            table.Rows.Add("A1", "2026-03-05 00:00:00", DBNull.Value);
            var utility = new NotificationUtility();

            // Column names become placeholders: the CheckDate column fills <%CHECKDATE%>, and the
            // lower-case <%co%> is matched as well.
            item.Replacements = utility.GetReplacements(item, "", new[] { "co", "CheckDate", "Note" }.ToList(), table.Rows[0]);
            // The expected text still says A1, so a key that is already present keeps its first
            // value when the second row adds B2.
            item.Replacements = utility.GetReplacements(item, "", new[] { "co" }.ToList(), table.Rows.Add("B2", null, null));
            // Adds the date placeholders, such as <%YEAR%>.
            item.AddDateReplacements();

            // The null Note gives no replacement, so <%NOTE%> stays in the output. The midnight
            // CheckDate is printed as a short date.
            Assert.Equal($"A1 of Acme Bureau paid {new DateTime(2026, 3, 5).ToShortDateString()}, <%NOTE%>, {DateTime.Now.Year}",
                item.ProcessMessageContent(item.Replacements, "<%co%> of <%SB_NAME%> paid <%CHECKDATE%>, <%NOTE%>, <%YEAR%>"));
            // A value that holds its own placeholder is put in once, not searched again.
            var selfNamed = Task.Run(() => item.ProcessMessageContent(new ListDictionary { { "<%CO%>", "<%co%> A1" } }, "Co <%CO%>"));
            // The five-second wait makes a replacement that never ends fail the test instead of
            // hanging the run.
            Assert.True(selfNamed.Wait(5000));
            Assert.Equal("Co <%co%> A1", selfNamed.Result);
        }

        [Fact]
        public void NextCheckStepsByFrequencyUntilAhead()
        {
            // NextCheck is two months ago plus one day and the frequency is monthly, so two
            // monthly steps bring it to tomorrow, the first date ahead of now.
            AddNotification("M", "", "", "", DateTime.Today.AddMonths(-2).AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"));
            // An empty NextCheck with weekly frequency ends a week from today, so only the date
            // part is compared.
            AddNotification("E", "", "", "", "");
            AddNotification("X", "", "", "");
            // Z is not a known frequency, so IncrementDates returns false for X and leaves
            // NextCheck at Due.
            Execute("UPDATE ServiceBureauNotifications SET Frequency = CASE NotificationCode WHEN 'M' THEN 'M' WHEN 'E' THEN 'W' ELSE 'Z' END");

            Assert.True(Notification("M").IncrementDates());
            Assert.True(Notification("E").IncrementDates());
            Assert.False(Notification("X").IncrementDates());

            Assert.Equal(DateTime.Today.AddDays(1), DateTime.Parse(Scalar("SELECT NextCheck FROM ServiceBureauNotifications WHERE NotificationCode = 'M'").ToString()));
            Assert.Equal(DateTime.Today.AddDays(7), DateTime.Parse(Scalar("SELECT NextCheck FROM ServiceBureauNotifications WHERE NotificationCode = 'E'").ToString()).Date);
            Assert.Equal(Due, Scalar("SELECT NextCheck FROM ServiceBureauNotifications WHERE NotificationCode = 'X'"));
        }
    }
}
