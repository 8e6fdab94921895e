using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSSQL;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A notification of the service bureau: when it is checked next and how often (Frequency D
    /// daily, W weekly, M monthly, Q quarterly, Y yearly), the query that selects its records,
    /// who receives it and the message sent.
    /// </summary>
    public class ServiceBureauNotifications : RPEntityBase
    {
        #region Properties

        public string NotificationCode { get; set; }
        public string Description { get; set; }
        public string NotificationType { get; set; }
        public string Frequency { get; set; }
        public string LastCheck { get; set; }
        public string NextCheck { get; set; }
        public string RecordSelectionQuery { get; set; }
        public string IncludeRecordSet { get; set; }
        public string Collate { get; set; }
        public string RecipientType { get; set; }
        public string RecipientTypeValue { get; set; }
        public string OtherContactEmail { get; set; }
        public string NotificationSubject { get; set; }
        public string NotificationMessage { get; set; }
        public string NotificationTemplate { get; set; }
        public string AllowTextMessage { get; set; }
        public string SMSMessageSubject { get; set; }
        public string SMSMessageBody { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The active notifications whose next check is due at the given time, or that have no
        /// next check yet.
        /// </summary>
        public static List<ServiceBureauNotifications> GetNotifications(DateTime now)
        {
            return GetList<ServiceBureauNotifications>("Active = 1 AND (datetime(NextCheck) IS NULL OR datetime(NextCheck) <= datetime(@now))", new Hashtable { { "now", now } }, "datetime(NextCheck)");
        }

        /// <summary>
        /// Sets LastCheck to now and steps NextCheck (now when it holds no date) on by the
        /// frequency until it lies ahead, then saves. False, with nothing changed, when the
        /// frequency is not known.
        /// </summary>
        public bool IncrementDates()
        {
            var now = DateTime.Now;
            var next = NextCheck.ToDate();
            next = DateUtility.StepPast(next == DateTime.MinValue ? now : next, Frequency, now);
            if (next == DateTime.MinValue)
            {
                return false;
            }
            LastCheck = now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            NextCheck = next.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return Save();
        }

        public string GetRecordSelectionQuery()
        {
            return RecordSelectionQuery ?? "";
        }

        /// <summary>
        /// Runs the record selection query on the database.
        /// </summary>
        public DataTable GetRecordSet(string sql)
        {
            return CommonDataProvider.Instance.GetDataTable(sql, new Hashtable(), false, CommonDataProvider.DefaultConnectionName);
        }

        #endregion Methods
    }
}
