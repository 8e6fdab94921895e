using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SelleNex.KYSSSQL;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One form of a task schedule, in filing order, with the query (parameters @Co, @BeginDate,
    /// @EndDate) that tells whether a company files it for a period; no query means always.
    /// </summary>
    public class STaxTaskSchedForm : RPEntityBase
    {
        public string TaxFormSchedId { get; set; }
        public string FormCode { get; set; }
        public string DoesFormApplyQuery { get; set; }

        public static List<STaxTaskSchedForm> GetForms(string taxFormSchedId)
        {
            return GetList<STaxTaskSchedForm>("TaxFormSchedId = @sched COLLATE NOCASE", new Hashtable { { "sched", taxFormSchedId } });
        }

        /// <summary>
        /// True when there is no query, or when its first value for the company and period is a
        /// nonzero number.
        /// </summary>
        public bool Applies(CInfo company, DateTime beginDate, DateTime endDate)
        {
            if (string.IsNullOrEmpty(DoesFormApplyQuery))
            {
                return true;
            }
            var parameters = new Hashtable { { "Co", company.Co }, { "BeginDate", beginDate }, { "EndDate", endDate } };
            var table = CommonDataProvider.Instance.GetDataTable(DoesFormApplyQuery, parameters, false, CommonDataProvider.DefaultConnectionName);
            return table.Rows.Count > 0 && Convert.ToDecimal(table.Rows[0][0], CultureInfo.InvariantCulture) != 0;
        }

        /// <summary>
        /// The query with the company's and period's values written in, for the log.
        /// </summary>
        public string GetDoesFormApplyQuery(CInfo company, DateTime beginDate, DateTime endDate)
        {
            return (DoesFormApplyQuery ?? "").Replace("@Co", $"'{company.Co}'").Replace("@BeginDate", $"'{beginDate:yyyy-MM-dd}'").Replace("@EndDate", $"'{endDate:yyyy-MM-dd}'");
        }
    }
}
