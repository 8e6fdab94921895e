/*
 * Tests the EVS return-file job. Line builds fixed-width return lines, AddCompany and AddContact
 * seed companies, employees and EVS subscriptions, and RunJob writes the lines to return.txt and
 * drains the queue. The job stores one EEVS row per matched employee and mails each company's
 * nonzero results to its subscribed contacts and, when asked, to the CSR. Mails selects mail by
 * the subject carrying the company code. The last test parses a single line through
 * EVSReturnFileDataItem.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using SelleNex.JobProcessors.JobHelpers.EVS;
using SelleNex.KYSSEntities.Entity;
using Xunit;

namespace SelleNex.JobProcessors.Tests
{
    public class EvsTests : TestDatabase
    {
        /// <summary>
        /// A return file line in the SSA layout: SSN, last, first and middle name, MMDDYYYY birth
        /// date, confirmation number, user control data (company and id), verification code.
        /// </summary>
        private static string Line(string co, string id, int code, string birthDate = "01021980")
        {
            // Fields sit at fixed offsets. The id is appended unpadded and the code as a single
            // digit, so an id other than six characters or a two-digit code would shift every
            // later field.
            return "123456789" + "SMITH".PadRight(13) + "JOHN".PadRight(10) + "Q".PadRight(7) + birthDate.PadRight(8) + " " + "CONF1".PadRight(35)
                + co.PadRight(8) + id + code + "ABC" + "RQ01" + "NO " + new string(' ', 13) + "N";
        }

        private void AddCompany(string co, params string[] employees)
        {
            // INSERT OR IGNORE lets several companies share the same bureau, CSR and user rows
            // without key conflicts.
            Execute("INSERT OR IGNORE INTO SSbInfo (Id, Name, NotificationEmail) VALUES ('SB1', 'Acme Bureau', 'notices@acme.test')");
            Execute("INSERT OR IGNORE INTO SCustomerServiceRep (Name, UserName) VALUES ('Rep One', 'rep1')");
            Execute("INSERT OR IGNORE INTO SUsers (UserName, Email) VALUES ('rep1', 'rep1@acme.test')");
            Execute("INSERT INTO CInfo (Co, SbGroupID, Csr1) VALUES (@co, 'SB1', 'Rep One')", new Hashtable { { "co", co } });
            foreach (var id in employees)
            {
                // The Guidfield becomes 'G' plus the id, which is what the EEVS row is expected to
                // copy.
                Execute("INSERT INTO EInfo (Co, Id, Guidfield) VALUES (@co, @id, 'G' || @id)", new Hashtable { { "co", co }, { "id", id } });
            }
        }

        private static void AddContact(string co, string contact, string method, int subscribed = 1)
        {
            var values = new Hashtable { { "co", co }, { "id", contact }, { "method", method }, { "subscribed", subscribed } };
            // Each contact gets both a work and an other address, so the subscription's
            // NotificationMethod alone decides which one is mailed.
            Execute("INSERT INTO CompanyContacts (Co, ContactId, WorkEmail, OtherEmail) VALUES (@co, @id, @id || '@work.test', @id || '@home.test')", values);
            Execute("INSERT INTO CompanyContactSubscriptions (Co, ContactId, SubscriptionType, Subscribed, NotificationMethod) VALUES (@co, @id, 'EVS', @subscribed, @method)", values);
        }

        private SJob RunJob(Hashtable props, params string[] lines)
        {
            // This writes into the caller's hashtable, so props carries InputFile afterwards.
            props["InputFile"] = Path.Combine(Folder, "return.txt");
            File.WriteAllLines(props["InputFile"].ToString(), lines);
            var job = SJob.QueueJob("", "EVS.Net", props, "", "active");
            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);
            return SJob.GetByIdentityField(job.Job);
        }

        private static string[] Mails(string co)
        {
            // The trailing space after the code keeps one company's subject from matching a longer
            // code that starts the same way.
            return Directory.GetFiles(MailFolder).Select(File.ReadAllText).Where(m => m.Contains("Subject: Employee Verification Results - " + co + " ")).ToArray();
        }

        [Fact]
        public void EvsJobStoresResultsAndMailsFailures()
        {
            AddCompany("EVA", "000001", "000002");
            AddCompany("EVB", "000003");
            AddContact("EVA", "pat", "WorkEmail");
            AddContact("EVB", "kim", "WorkEmail");

            // The 000099 line has no employee, which turns the job into a warning instead of done.
            var job = RunJob(new Hashtable { { "NotifyClient", "1" }, { "NotifyCSR", "1" } }, Line("EVA", "000001", 0), Line("EVA", "000002", 3), Line("EVB", "000003", 0), Line("EVA", "000099", 1));

            Assert.Equal("warning", job.State);
            Assert.Contains("Invalid Employee Info Found", SJobResults.GetByPrimaryKey(job.Job).WarningLog);
            // Results are stored as text, one per employee line.
            Assert.Equal(new[] { "0", "3" }, EEVS.GetList("EVA", "").OrderBy(e => e.Id).Select(e => e.EVSResult));
            var row = EEVS.GetList("EVB", "000003").Single();
            Assert.Equal(DateTime.Now.ToShortDateString(), row.EVSDate);
            Assert.Equal("G000003", row.Guidfield);
            var mail = Mails("EVA").Single();
            Assert.Contains("From: notices@acme.test", mail);
            // The client's work address comes first, then the CSR's user email because NotifyCSR
            // is set. The sender is the bureau's NotificationEmail.
            Assert.Contains("To: pat@work.test, rep1@acme.test\r\n", mail);
            Assert.Contains("<td>000002</td>", mail);
            Assert.DoesNotContain("<td>000001</td>", mail);
            // EVB's only result is 0, so no mail is sent. Only nonzero results are listed, which
            // is also why 000001 is missing from EVA's table.
            Assert.Empty(Mails("EVB"));
        }

        [Fact]
        public void MissingInputFileFailsTheJob()
        {
            var job = SJob.QueueJob("", "EVS.Net", new Hashtable { { "InputFile", Path.Combine(Folder, "none.txt") } }, "", "active");

            JobRunner.JobRunner.RunQueue(null, TextWriter.Null);

            Assert.Equal("error", SJob.GetByIdentityField(job.Job).State);
            Assert.Contains("Failed to locate input file, does not exist.", SJobResults.GetByPrimaryKey(job.Job).ErrorLog);
        }

        [Fact]
        public void ClientsAreMailedByTheirSubscribedMethodOnly()
        {
            AddCompany("EVC", "000001");
            AddContact("EVC", "oth", "OtherEmail");
            AddContact("EVC", "txt", "Text");
            // Text and unsubscribed contacts get no mail, leaving only the OtherEmail contact.
            AddContact("EVC", "off", "WorkEmail", 0);
            AddCompany("EVD", "000001");

            RunJob(new Hashtable { { "NotifyClient", "1" } }, Line("EVC", "000001", 5), Line("EVD", "000001", 5));

            Assert.Contains("To: oth@home.test\r\n", Mails("EVC").Single());
            // EVD has a failing result but no subscribed contact, so nothing is sent.
            Assert.Empty(Mails("EVD"));
        }

        [Fact]
        public void ReturnLineFieldsComeFromTheirColumns()
        {
            var item = new EVSReturnFileDataItem(Line("EVA", "000042", 3, "12311975"));
            var blankDate = new EVSReturnFileDataItem(Line("EVLONGCO", "000001", 9, ""));

            // FirstName keeps its padding. Code 3 maps to a message, and MMDDYYYY 12311975 parses
            // to 1975-12-31.
            Assert.Equal(new object[] { "EVA", "000042", 3, "Name matches; DOB does not match", new DateTime(1975, 12, 31), "JOHN      ", "N" },
                new object[] { item.Co, item.Id, item.VerificationCode, item.VerificationMessage, item.BirthDate, item.FirstName, item.DeathIndicator });
            Assert.Equal("EVLONGCO", blankDate.Co);
            // A blank birth date yields DateTime.MinValue, and code 9 has no message.
            Assert.Equal(DateTime.MinValue, blankDate.BirthDate);
            Assert.Null(blankDate.VerificationMessage);
        }
    }
}
