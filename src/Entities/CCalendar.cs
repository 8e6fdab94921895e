using System;
using System.Linq;

namespace Entities
{
    /// <summary>
    /// One payroll calendar entry of a company (table CCalendar).
    /// </summary>
    public class CCalendar
    {
        /// <summary>
        /// The status of an entry whose payroll has been processed.
        /// </summary>
        public const string ProcessedStatus = "Processed";

        public const string Accrual = "Accrual";
        public const string AccrualProbation = "Accrual Probation";

        public Guid calendarId { get; set; }
        public string co { get; set; }
        public DateTime checkDate { get; set; }
        public int process { get; set; }
        public string status { get; set; }

        /// <summary>
        /// The company's accrual history recorded by this entry's process.
        /// </summary>
        public IQueryable<EAccrHist> GetEAccrHist(ReadyPayContext db)
        {
            return db.EAccrHist.Where(h => h.co == co && h.process == process);
        }

        /// <summary>
        /// The company's accrual balances as this entry left them.
        /// </summary>
        public IQueryable<EAccrBalanceHistory> GetEAccrBalanceHistory(ReadyPayContext db)
        {
            return db.EAccrBalanceHistory.Where(b => b.co == co && b.calendarId == calendarId);
        }

        /// <summary>
        /// The accrual eligibility changes made for this entry that are not reverted.
        /// </summary>
        public IQueryable<EEmployeeEligibilityLog> GetAccrualEligibilityChanges(ReadyPayContext db)
        {
            return GetAccrualEligibilityChanges(db, false);
        }

        /// <summary>
        /// As above; with probation the accrual probation releases are included.
        /// </summary>
        public IQueryable<EEmployeeEligibilityLog> GetAccrualEligibilityChanges(ReadyPayContext db, bool probation)
        {
            return db.EEmployeeEligibilityLog.Where(l => l.co == co && l.calendarId == calendarId && !l.IsReverted
                && (l.EligibilityType == Accrual || probation && l.EligibilityType == AccrualProbation));
        }
    }
}
