/*
 * One eligibility change per row, keyed by Guidfield, with prior and new status and date. The
 * accrual filter compares its itemCode with an accrual's bcode, and the context stores calendarId
 * as text.
 */
using System;

namespace Entities
{
    /// <summary>
    /// One eligibility change of an employee (table EEmployeeEligibilityLog).
    /// </summary>
    public class EEmployeeEligibilityLog
    {
        public string Guidfield { get; set; }
        public string co { get; set; }
        public string id { get; set; }
        public string EligibilityType { get; set; }
        public string itemCode { get; set; }
        public string priorStatus { get; set; }
        public string itemStatus { get; set; }
        public DateTime? effectiveDate { get; set; }
        public DateTime? priorDate { get; set; }
        public Guid? calendarId { get; set; }
        public bool IsReverted { get; set; }
        public DateTime? RevertedTimestamp { get; set; }
    }
}
