/*
 * Names a table for import processing with optional logging text; the two-argument constructor
 * marks tables whose names start with "E" as employee tables.
 */
using System;
using System.Data.SqlClient;
using SelleNex.JobProcessors.JobHelpers;

namespace SelleNex.JobProcessors.Import
{
    public class TableInfoSettings
    {
        public TableInfoSettings()
        {
        }
        
        public TableInfoSettings(string tableName, string loggingText = "")
        {
            this.TableName = tableName;
            this.LoggingText = loggingText;
            // StartsWith with a string argument is case-sensitive, so only an uppercase E sets the
            // flag. A null name throws here, and the parameterless constructor leaves
            // IsEmployeeTable false.
            if (this.TableName.StartsWith("E"))
            {
                this.IsEmployeeTable = true;
            }
        }

        public string TableName { get; set; }
        public string LoggingText { get; set; }
        public bool IsEmployeeTable { get; set; }
    }
}
