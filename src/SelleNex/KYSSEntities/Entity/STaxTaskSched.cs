using System;
using System.Collections;
using System.Linq;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The set of forms (TaxFormSchedId) that a tax task files from its effective date on.
    /// </summary>
    public class STaxTaskSched : RPEntityBase
    {
        public string TaskCode { get; set; }
        public string TaxFormSchedId { get; set; }
        public string EffectiveDate { get; set; }

        /// <summary>
        /// The task's schedule in effect on the period's end date: the one of latest effective date
        /// not after it, or a new entity when there is none.
        /// </summary>
        public static STaxTaskSched GetSchedule(string taskCode, DateTime endDate)
        {
            var parameters = new Hashtable { { "task", taskCode }, { "end", endDate } };
            return GetList<STaxTaskSched>("TaskCode = @task COLLATE NOCASE AND datetime(EffectiveDate) <= datetime(@end)", parameters, "datetime(EffectiveDate) DESC").FirstOrDefault() ?? new STaxTaskSched();
        }
    }
}
