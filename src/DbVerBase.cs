/*
 * Runs a SQL update script against the connection named by ConnectionName and, only when every
 * statement succeeds, writes DbVersion into the version field of dboptions. Sql is split on the
 * "GO -- Script Break" marker into separate batches, and each batch is executed in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSSQL;

namespace SelleNex.JobProcessors
{
    public class DbVerBase
    {
        public int _dbVersion = -1;
        public string _sql = "";

        public virtual string ConnectionName => "GalteTec";
        /// <summary>
        /// Any stored value of zero or less reads back as -1, so an unset or invalid version is
        /// always reported as -1.
        /// </summary>
        public virtual int DbVersion { get => _dbVersion > 0 ? _dbVersion : -1; set { _dbVersion = value; } }

        public virtual string Sql { get { return _sql; } set { _sql = value; } }

        public virtual bool ExecuteDbScript()
        {
            var cmdTest = new List<string>();
            if(Sql.Contains("GO -- Script Break"))
            {
                var curSql = Sql;
                bool done = true;
                while (done)
                {
                    if(curSql.Contains("GO -- Script Break"))
                    {
                        // Text before the marker becomes one batch, and 18 is the marker's length,
                        // so the slice skips it. For example, "A GO -- Script Break B" yields "A "
                        // and then "B".
                        var cmdTxt = curSql.Substring(0, curSql.IndexOf("GO -- Script Break", 0));
                        cmdTest.Add(cmdTxt);

                        curSql = curSql.Substring(curSql.IndexOf("GO -- Script Break", 0) + 18);
                        // Only the remainder is trimmed, and splitting stops once it is empty, so
                        // a script that ends with the marker adds no empty final batch.
                        curSql = curSql.TrimSafe();
                        if (string.IsNullOrEmpty(curSql))
                        {
                            done = false;
                        }
                    }
                    else
                    {
                        cmdTest.Add(curSql);
                        done = false;
                    }
                }
            }
            else
            {
                cmdTest.Add(Sql);
            }

            bool retVal = true;
            foreach(var cmdTxt in cmdTest)
            {
                try
                {
                    var hast = new Hashtable();
                    CommonDataProvider.Instance.ExecuteQuery(cmdTxt, hast, false, ConnectionName);
                }
                catch(Exception)
                {
                    // A failed batch does not stop the loop: the later batches still run, but the
                    // version update below is skipped.
                    retVal = false;
                }
            }

            if(retVal)
            {
                var sql = string.Format("UPDATE dboptions set {0} = {1}", dboptions.DBFieldName.DBVersionNumber.ToString(), DbVersion);
                var upd = new Hashtable();
                CommonDataProvider.Instance.ExecuteQuery(sql, upd, false, ConnectionName);
            }

            return retVal;

            
        }
    }
}
