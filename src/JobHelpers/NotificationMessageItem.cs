/*
 * Holds one outgoing notification built from a service-bureau notification record: its recipient
 * addresses, phone numbers, message text and a table of placeholder replacements. The constructor
 * seeds recipients from the record. AddEmail and AddCellPhone add more without duplicates,
 * AddDateReplacements fills the date placeholders, ProcessMessageContent substitutes placeholders
 * into text, and CreateLogEntity copies the finished message into a new log entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSSQL;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System.Collections.Specialized;

namespace SelleNex.JobProcessors.JobHelpers
{
    public class NotificationMessageItem
    {
        /// <summary>
        /// Cache for MessageTo; once it is non-empty it is not rebuilt.
        /// </summary>
        private string _messageTo = "";

        /// <summary>
        /// Other-contact addresses are added unless AutoAddOtherContacts is false.
        /// RecipientTypeValue is read as email addresses only when RecipientType is empty. Comma
        /// lists are split without trimming, so "a@x, b@x" adds " b@x" with its leading space.
        /// </summary>
        public NotificationMessageItem(ServiceBureauNotifications entity, bool AutoAddOtherContacts = true)
        {
            this.IsCollated = entity.Collate.ToBool();
            this.EmailAddresses = new List<string>();
            this.PhoneNumbers = new List<string>();
            this.CellProviders = new List<string>();
            this.Company = null;
            this.NotificationCode = entity.NotificationCode;
            this.Replacements = new ListDictionary();

            //Lets automatically assign the other contact.
            if ((AutoAddOtherContacts) && !string.IsNullOrEmpty(entity.OtherContactEmail))
            {
                if (entity.OtherContactEmail.Contains(','))
                {
                    string[] emailSplit = entity.OtherContactEmail.Split(',');
                    foreach (string emailValue in emailSplit)
                    { this.AddEmail(emailValue); }
                }
                else
                {
                    this.AddEmail(entity.OtherContactEmail);
                }

            }

            if ((string.IsNullOrEmpty(entity.RecipientType)) && !string.IsNullOrEmpty(entity.RecipientTypeValue))
            {
                if (entity.RecipientTypeValue.Contains(','))
                {
                    string[] emailSplit = entity.RecipientTypeValue.Split(',');
                    foreach (string emailValue in emailSplit)
                    { this.AddEmail(emailValue); }
                }
                else
                {
                    this.AddEmail(entity.RecipientTypeValue);
                }
            }

        }

        public string NotificationCode { get; set; }
        public List<string> EmailAddresses { get; set; }
        /// <summary>
        /// Joins the non-empty addresses with commas on first read, for example "a@x,b@x".
        /// Addresses added after a non-empty value is built do not appear in it.
        /// </summary>
        public string MessageTo 
        {
            get 
            {
                if (string.IsNullOrEmpty(_messageTo))
                {
                    foreach (string emailValue in this.EmailAddresses)
                    {
                        if (!string.IsNullOrEmpty(emailValue))
                        {
                            if (!string.IsNullOrEmpty(_messageTo))
                            { _messageTo += ","; }
                            _messageTo += emailValue;
                        }
                    }
                }

                return _messageTo;
            }
        }
        public List<string> PhoneNumbers { get; set; }
        public List<string> CellProviders { get; set; }
        public CInfo Company { get; set; }
        public SSbInfo ServiceBureau { get; set; }
        public string MessageFrom { get; set; }
        public string MessageSubject { get; set; }
        public string MessageBody { get; set; }
        public string SMSMessageSubject { get; set; }
        public string SMSMessageBody { get; set; }
        public bool IsCollated { get; set; }
        public ListDictionary Replacements { get; set; }
        public string DetailContent { get; set; }

        /// <summary>
        /// Replaces every occurrence of each key, case-insensitively, continuing the search just
        /// after each inserted value, so text inside a replacement value is not searched again.
        /// </summary>
        public string ProcessMessageContent(ListDictionary replacements, string msgContent)
        {
            // Each value must be non-null, since it is turned into text with ToString. Keys are
            // replaced in the dictionary's order, so a value inserted for an earlier key can be
            // matched by a later key.
            foreach (string replacementKey in replacements.Keys)
            {
                int start = 0;
                while (msgContent.IndexOf(replacementKey, start, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    int index = msgContent.IndexOf(replacementKey, start, StringComparison.CurrentCultureIgnoreCase);
                    // Moves the search past the inserted value. For example, key "<%X%>" with
                    // value "ab" in "1<%X%>2<%X%>" gives "1ab2<%X%>" with start 3, and then
                    // "1ab2ab".
                    start = index + replacements[replacementKey].ToString().Length;
                    msgContent = String.Format("{0}{1}{2}",
                        msgContent.Substring(0, index),
                        replacements[replacementKey].ToString(),
                        (msgContent.Length >= index + replacementKey.Length) ? msgContent.Substring(index + replacementKey.Length) : string.Empty);

                }
            }
            return msgContent;
        }

        public void AddEmail(string email)
        {
            // Empty addresses are ignored and duplicates are found without regard to case, so
            // "A@x" is not added after "a@x".
            if (!string.IsNullOrEmpty(email) && (!this.EmailAddresses.Contains(email, StringComparer.CurrentCultureIgnoreCase)))
            { this.EmailAddresses.Add(email); }
        }

        public void AddCellPhone(string phoneNumber, string cellProvider)
        {
            // PhoneNumbers and CellProviders are parallel lists, so a provider shares its phone
            // number's index. A duplicate number is skipped together with its provider.
            if (!this.PhoneNumbers.Contains(phoneNumber, StringComparer.CurrentCultureIgnoreCase))
            {

                this.PhoneNumbers.Add(phoneNumber);
                this.CellProviders.Add(cellProvider);
            }
        }

        public void AddDateReplacements()
        {
            // Month bounds come from the current month; the quarter is 1 for January to March. For
            // example, month 8 is not in 4 to 6 but is in 7 to 9, so quarter becomes 3.
            DateTime end = DateUtility.LastDayOfMonth(DateTime.Now);
            DateTime begin = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            int quarter = 1;
            if (begin.Month >= 4 && begin.Month <= 6)
            {
                quarter = 2;
            }
            if (begin.Month >= 7 && begin.Month <= 9)
            {
                quarter = 3;
            }
            if (begin.Month >= 10 && begin.Month <= 12)
            {
                quarter = 4;
            }
            // Placeholders already in Replacements are kept, so values set earlier override these
            // defaults.
            if (!this.Replacements.Contains("<%TODAY%>"))
            { this.Replacements.Add("<%TODAY%>", DateTime.Now.ToShortDateString()); }


            if (!this.Replacements.Contains("<%FIRSTOFMONTH%>"))
            { this.Replacements.Add("<%FIRSTOFMONTH%>", begin.ToShortDateString()); }

            if (!this.Replacements.Contains("<%LASTOFMONTH%>"))
            { this.Replacements.Add("<%LASTOFMONTH%>", end.ToShortDateString()); }

            if (!this.Replacements.Contains("<%YEAR%>"))
            { this.Replacements.Add("<%YEAR%>", DateTime.Now.Year.ToString()); }
            if (!this.Replacements.Contains("<%MONTH%>"))
            { this.Replacements.Add("<%MONTH%>", DateTime.Now.Month.ToString()); }
            if (!this.Replacements.Contains("<%QUARTER%>"))
            { this.Replacements.Add("<%QUARTER%>", quarter.ToString()); }

        }

        /// <summary>
        /// Copies the message fields into a new log entity; Co is set only when Company is
        /// assigned. MessageTo is built here if it was not read before.
        /// </summary>
        public ServiceBureauNotificationLog CreateLogEntity()
        {
            ServiceBureauNotificationLog entity = ServiceBureauNotificationLog.CreateEntity(true);
            entity.NotificationCode = this.NotificationCode;
            entity.MessageTo = this.MessageTo;
            entity.MessageFrom = this.MessageFrom;
            entity.MessageSubject = this.MessageSubject;
            entity.MessageBody = this.MessageBody;
            if (this.Company != null)
            {
                entity.Co = this.Company.Co;
            }

            return entity;

        }
    }
}
