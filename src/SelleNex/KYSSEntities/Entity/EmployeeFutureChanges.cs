using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelleNex.KYSSSQL;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A requested change of one field of an employee, due from its EffectiveDate, applied only
    /// while the field still holds PriorValue. RequestComplete ("True" once handled) closes it.
    /// </summary>
    public class EmployeeFutureChanges : RPEntityBase
    {
        /// <summary>
        /// Selects the changes whose effective date has come and that are not complete.
        /// </summary>
        private const string DueAndPending = "date(EffectiveDate) <= date(@today) AND lower(IFNULL(RequestComplete, '')) NOT IN ('1', 'true', 'y', 'yes')";

        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string FieldName { get; set; }
        public string FieldValue { get; set; }
        public string PriorValue { get; set; }
        public string EffectiveDate { get; set; }
        public string RequestComplete { get; set; }
        public string RequestUser { get; set; }
        public string LastChange { get; set; }
        public string LastChangeUser { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The companies that have due, pending changes.
        /// </summary>
        public static List<string> GetCompanies()
        {
            return Values("SELECT DISTINCT Co FROM EmployeeFutureChanges WHERE " + DueAndPending + " ORDER BY Co", new Hashtable { { "today", DateTime.Today } });
        }

        /// <summary>
        /// The employees of the company that have due, pending changes.
        /// </summary>
        public static List<string> GetEmployees(string co)
        {
            return Values("SELECT DISTINCT Id FROM EmployeeFutureChanges WHERE Co = @co COLLATE NOCASE AND " + DueAndPending + " ORDER BY Id", new Hashtable { { "co", co }, { "today", DateTime.Today } });
        }

        /// <summary>
        /// The employee's due changes in effective-date order; completed ones only when asked.
        /// </summary>
        public static List<EmployeeFutureChanges> GetList(string co, string id, bool includeCompleted)
        {
            var where = includeCompleted ? "date(EffectiveDate) <= date(@today)" : DueAndPending;
            return GetList<EmployeeFutureChanges>("Co = @co COLLATE NOCASE AND Id = @id AND " + where, new Hashtable { { "co", co }, { "id", id }, { "today", DateTime.Today } }, "datetime(EffectiveDate), rowid");
        }

        private static List<string> Values(string sql, Hashtable parameters)
        {
            return CommonDataProvider.Instance.GetDataTable(sql, parameters, false, CommonDataProvider.DefaultConnectionName).Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToList();
        }

        #endregion Methods
    }
}
