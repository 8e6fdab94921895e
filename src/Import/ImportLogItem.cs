/*
 * Holds one import log entry: the entity and record keys it concerns, a list of messages, a
 * severity, and the local time when it was created.
 */
using SelleNex.JobProcessors.JobHelpers;
using System;
using System.Collections.Generic;

namespace SelleNex.JobProcessors.Import
{
    public class ImportLogItem
    {
        public ImportLogItem()
        {
            // Defaults an empty entry to Information severity with no messages.
            this.LogLevel = JobLoggerUtility.ProgressLogLevel.Information;
            this.Messages = new List<string>();
            this.EventDateTime = DateTime.Now;
        }

        /// <summary>
        /// keyfield2 comes before employeeID in the parameter list. The single message becomes the
        /// first list element even when it is null or empty.
        /// </summary>
        public ImportLogItem(string entity, string itemGuid, string keyField, string keyfield2,
            string employeeID, string message, JobLoggerUtility.ProgressLogLevel logLevel)
        {
            this.LogLevel = JobLoggerUtility.ProgressLogLevel.Information;
            this.Messages = new List<string>();
            this.Entity = entity;
            this.ItemGuid = itemGuid;
            this.KeyField = keyField;
            this.EmployeeID = employeeID;
            this.Messages.Add(message);
            // Overrides the Information default set above, so the level that was passed in wins.
            this.LogLevel = logLevel;
            this.KeyField2 = keyfield2;
            this.EventDateTime = DateTime.Now;
        }

        public string Entity { get; set; }
        public string ItemGuid { get; set; }
        public List<string> Messages { get; set; }
        public string KeyField { get; set; }
        public string KeyField2 { get; set; }
        public string EmployeeID { get; set; }
        public DateTime EventDateTime { get; set; }

        public JobLoggerUtility.ProgressLogLevel LogLevel { get; set; }
    }
}
