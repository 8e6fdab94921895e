using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace SelleNex.KYSSSQL
{
    /// <summary>
    /// Runs SQL on the database named by a connection string of the configuration file. SQLite
    /// stands in for SQL Server here; a relative Data Source resolves against the AppDomain's
    /// DataDirectory, or the current directory when none is set.
    /// </summary>
    public class CommonDataProvider
    {
        /// <summary>
        /// The kinds of value an entity column holds.
        /// </summary>
        public enum FieldTypes
        {
            String,
            Boolean,
            Date,
            Decimal,
            Money,
            Integer,
            Long
        }

        public const string DefaultConnectionName = "GalteTec";

        static CommonDataProvider()
        {
            // Debian's libsqlite3, reached through Mono's dllmap for "sqlite3".
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
        }

        public static CommonDataProvider Instance { get; } = new CommonDataProvider();

        /// <summary>
        /// The connection string stored under the given name.
        /// </summary>
        public string GetConnectionString(string connectionName)
        {
            var setting = ConfigurationManager.ConnectionStrings[connectionName];
            if (setting == null)
            {
                throw new ConfigurationErrorsException("No connection string named " + connectionName + ".");
            }
            return setting.ConnectionString;
        }

        /// <summary>
        /// Runs a statement, or several separated by semicolons, and returns the rows changed.
        /// Each key of the parameters table is one named parameter ("@co" or "co").
        /// </summary>
        public int ExecuteQuery(string sql, Hashtable parameters, bool isStoredProcedure, string connectionName)
        {
            using (var connection = Open(connectionName))
            using (var command = CreateCommand(connection, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs a query and returns its rows.
        /// </summary>
        public DataTable GetDataTable(string sql, Hashtable parameters, bool isStoredProcedure, string connectionName)
        {
            using (var connection = Open(connectionName))
            using (var command = CreateCommand(connection, sql, parameters))
            using (var reader = command.ExecuteReader())
            {
                var table = new DataTable();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i), typeof(object));
                }
                while (reader.Read())
                {
                    var values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }
                return table;
            }
        }

        private SqliteConnection Open(string connectionName)
        {
            var connection = new SqliteConnection(GetConnectionString(string.IsNullOrEmpty(connectionName) ? DefaultConnectionName : connectionName));
            connection.Open();
            // Dates are kept as text in more than one form (the entity code writes them as short
            // dates, parameters go in sortable form): date(x) and datetime(x) read either.
            connection.CreateFunction("date", (string value) => SortableDate(value, "yyyy-MM-dd"));
            connection.CreateFunction("datetime", (string value) => SortableDate(value, "yyyy-MM-dd HH:mm:ss"));
            return connection;
        }

        private static string SortableDate(string value, string format)
        {
            if (string.Equals(value, "now", StringComparison.OrdinalIgnoreCase))
            {
                return DateTime.UtcNow.ToString(format, CultureInfo.InvariantCulture);
            }
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date.ToString(format, CultureInfo.InvariantCulture) : null;
        }

        private static SqliteCommand CreateCommand(SqliteConnection connection, string sql, Hashtable parameters)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            if (parameters != null)
            {
                foreach (DictionaryEntry item in parameters)
                {
                    var name = item.Key.ToString();
                    // Dates are stored as sortable text, so that they compare in order.
                    var value = item.Value is DateTime date ? date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : item.Value;
                    command.Parameters.AddWithValue(name.StartsWith("@") ? name : "@" + name, value ?? DBNull.Value);
                }
            }
            return command;
        }
    }
}
