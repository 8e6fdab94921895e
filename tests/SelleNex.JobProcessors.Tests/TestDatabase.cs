using System;
using System.Collections;
using System.IO;
using SelleNex.KYSSSQL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelleNex.JobProcessors.Tests
{
    /// <summary>
    /// A fresh database file in a folder of its own, made as the runner makes it.
    /// </summary>
    public abstract class TestDatabase
    {
        /// <summary>
        /// Where the mail server stand-in puts the mail that the jobs send, as the runner starts it.
        /// </summary>
        protected static readonly string MailFolder = Path.Combine(Path.GetTempPath(), "jobtests-mail-" + Guid.NewGuid().ToString("N"));

        static TestDatabase()
        {
            JobRunner.JobRunner.StartMailOutbox(MailFolder);
        }

        protected TestDatabase()
        {
            Folder = Path.Combine(Path.GetTempPath(), "jobtests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            AppDomain.CurrentDomain.SetData("DataDirectory", Folder);
            JobRunner.JobRunner.OpenDatabase(TextWriter.Null);
        }

        protected string Folder { get; }

        protected static void Execute(string sql, Hashtable parameters = null)
        {
            CommonDataProvider.Instance.ExecuteQuery(sql, parameters ?? new Hashtable(), false, CommonDataProvider.DefaultConnectionName);
        }

        protected static object Scalar(string sql, Hashtable parameters = null)
        {
            var table = CommonDataProvider.Instance.GetDataTable(sql, parameters ?? new Hashtable(), false, CommonDataProvider.DefaultConnectionName);
            return table.Rows.Count == 0 ? null : table.Rows[0][0];
        }
    }
}
