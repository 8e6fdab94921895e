// Shared by the text message stand-ins (TwilioRestClient.cs, ExptTextingAPI.cs), which stand in for
// SMS services that can't be reached here: each message they take is written as a text file into
// the folder that AppSetting SmsOutboxFolder names ("sms" under the current directory by default).
using System;
using System.Configuration;
using System.IO;

namespace SelleNex.JobProcessors.Stubs
{
    public static class SmsOutbox
    {
        public static string Folder => Path.GetFullPath(ConfigurationManager.AppSettings["SmsOutboxFolder"] ?? "sms");

        /// <summary>
        /// Writes the message into the outbox and returns its id.
        /// </summary>
        public static string Write(string service, string from, string to, string body)
        {
            var id = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, id + ".txt"), $"Service: {service}\r\nFrom: {from}\r\nTo: {to}\r\n\r\n{body}");
            return id;
        }
    }
}
