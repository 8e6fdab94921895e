using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Configuration;
using SelleNex.JobProcessors;
using SelleNex.JobProcessors.Stubs;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSSQL;

namespace SelleNex.JobRunner
{
    /// <summary>
    /// The host's part: opens the database named by connection string GalteTec, brings it up to
    /// date with the version scripts, checks the processors, then runs the queued .Net jobs until
    /// none can run. An optional argument names the one job to run.
    /// </summary>
    public class JobRunner
    {
        private const string NetSuffix = ".Net";

        public static int Main(string[] args)
        {
            var output = Console.Out;
            StartMailOutbox(ConfigurationManager.AppSettings["SmtpOutboxFolder"]);
            OpenDatabase(output);
            RunVersionScripts(output);
            CheckProcessors(output);
            var count = RunQueue(args.Length > 0 ? args[0] : null, output);
            output.WriteLine($"{count} job(s) run.");
            return 0;
        }

        /// <summary>
        /// Starts the mail server stand-in on the port of system.net/mailSettings when a folder
        /// (AppSetting SmtpOutboxFolder) is named to take the mail.
        /// </summary>
        public static void StartMailOutbox(string folder)
        {
            if (!string.IsNullOrEmpty(folder))
            {
                var smtp = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                SmtpOutbox.Start(Path.GetFullPath(folder), smtp.Network.Port);
            }
        }

        /// <summary>
        /// Applies Schema.sql when the database has no tables.
        /// </summary>
        public static void OpenDatabase(TextWriter output)
        {
            var tables = Query("SELECT count(*) FROM sqlite_master WHERE type = 'table'", new Hashtable());
            if (Convert.ToInt64(tables.Rows[0][0]) == 0)
            {
                var schema = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "Schema.sql");
                CommonDataProvider.Instance.ExecuteQuery(File.ReadAllText(schema), new Hashtable(), false, CommonDataProvider.DefaultConnectionName);
                output.WriteLine("Created the schema.");
            }
        }

        /// <summary>
        /// Runs the scripts above the stored version in DbVersion order and prints each result.
        /// </summary>
        public static void RunVersionScripts(TextWriter output)
        {
            var column = dboptions.DBFieldName.DBVersionNumber.ToString();
            var current = Convert.ToInt32(Query($"SELECT {column} FROM dboptions", new Hashtable()).Rows[0][0]);
            foreach (var script in DatabaseVersionFactory.GetVersionScripts().Where(s => s != null && s.DbVersion > current).OrderBy(s => s.DbVersion))
            {
                string result;
                try
                {
                    result = script.ExecuteDbScript() ? "applied" : "failed";
                }
                catch (Exception ex)
                {
                    result = "failed: " + ex.Message;
                }
                output.WriteLine($"Database version {script.DbVersion} ({script.GetType().Name}): {result}");
            }
        }

        /// <summary>
        /// Prints the processors whose IsValid() is false.
        /// </summary>
        public static void CheckProcessors(TextWriter output)
        {
            foreach (var processor in JobProcessorFactory.GetProcessors().Where(p => p != null && !p.IsValid()))
            {
                output.WriteLine($"Invalid processor: {processor.JobClassName}");
            }
        }

        /// <summary>
        /// Runs each active .Net job (or only the named one) whose predecessors, if any (one job id
        /// or a comma list), are all done, until none is left; returns how many ran.
        /// </summary>
        public static int RunQueue(string jobId, TextWriter output)
        {
            var count = 0;
            SJob job;
            while ((job = NextJob(jobId)) != null)
            {
                count++;
                job.State = "running";
                job.Save();

                var processor = JobProcessorFactory.CreateJobProcessor(job.JobClass.Substring(0, job.JobClass.Length - NetSuffix.Length));
                if (processor == null)
                {
                    job.State = "error";
                    job.Save();
                    output.WriteLine($"Job {job.Job} ({job.JobClass}): no processor");
                }
                else
                {
                    try
                    {
                        processor.DoTask(job);
                    }
                    catch (Exception ex)
                    {
                        job = SJob.GetByIdentityField(job.Job);
                        job.State = "error";
                        job.Save();
                        output.WriteLine($"Job {job.Job} ({job.JobClass}) failed: {ex}");
                    }
                    output.WriteLine($"Job {job.Job} ({job.JobClass}): {SJob.GetByIdentityField(job.Job).State}");
                }

                if (jobId != null)
                {
                    break;
                }
            }
            return count;
        }

        private static SJob NextJob(string jobId)
        {
            var parameters = new Hashtable { { "suffix", "%" + NetSuffix }, { "job", jobId ?? "" } };
            var rows = Query(@"SELECT j.Job FROM SJob j
                WHERE j.JobClass LIKE @suffix
                AND (j.Job = @job OR (@job = '' AND j.State = 'active'))
                AND (IFNULL(j.PredecessorJob, '') = '' OR (SELECT count(*) FROM SJob p WHERE p.State = 'done'
                    AND instr(',' || j.PredecessorJob || ',', ',' || p.Job || ',') > 0) = length(j.PredecessorJob) - length(replace(j.PredecessorJob, ',', '')) + 1)
                ORDER BY j.rowid LIMIT 1", parameters);
            return rows.Rows.Count == 0 ? null : SJob.GetByIdentityField(rows.Rows[0][0].ToString());
        }

        private static System.Data.DataTable Query(string sql, Hashtable parameters)
        {
            return CommonDataProvider.Instance.GetDataTable(sql, parameters, false, CommonDataProvider.DefaultConnectionName);
        }
    }
}
