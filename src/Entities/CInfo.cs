using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace Entities
{
    /// <summary>
    /// A client company (table CInfo).
    /// </summary>
    public class CInfo
    {
        public string co { get; set; }

        /// <summary>
        /// The calendar entry that the company is processing.
        /// </summary>
        public Guid? calendarId { get; set; }

        /// <summary>
        /// The company's calendar entries whose payroll has been processed.
        /// </summary>
        public IQueryable<CCalendar> ProcessedCalendars(ReadyPayContext db)
        {
            return db.CCalendar.Where(c => c.co == co && c.status == CCalendar.ProcessedStatus);
        }

        /// <summary>
        /// Undoes the accrual changes that the system recorded after the given calendar entry for
        /// the employee and accrual (null for all): removes the later accrual and balance history,
        /// marks the later accrual eligibility changes reverted (ended accruals get their prior end
        /// date back, accruals started by eligibility are removed, released probations go back to
        /// their prior status) and sets the balances back to the entry's balance history. Changes
        /// stay in the context until it is saved.
        /// </summary>
        public void RevertAccrualsTo(ReadyPayContext db, CCalendar calendar, EInfo employee, CAccr accrual)
        {
            var logger = AmbientLogger.Current;
            var later = db.CCalendar.Where(c => c.co == co && c.process > calendar.process).Order().ToList();
            var accruals = db.EAccr.Where(a => a.co == co).FilterByEmployee(employee).FilterByAccrual(accrual).ToList();

            foreach (var entry in later)
            {
                foreach (var log in entry.GetAccrualEligibilityChanges(db, true).FilterByEmployee(employee).FilterByAccrual(accrual).ToList())
                {
                    var matching = accruals.Where(a => a.id == log.id && a.bcode == log.itemCode).ToList();
                    if (log.EligibilityType == CCalendar.AccrualProbation)
                    {
                        matching.ForEach(a => a.itemStatus = log.priorStatus);
                    }
                    else if (log.itemStatus == "Eligible")
                    {
                        foreach (var started in matching.Where(a => a.startDate == log.effectiveDate))
                        {
                            db.EAccr.Remove(started);
                            accruals.Remove(started);
                        }
                    }
                    else
                    {
                        matching.Where(a => a.endDate == log.effectiveDate).ToList().ForEach(a => a.endDate = log.priorDate);
                    }
                    log.IsReverted = true;
                    log.RevertedTimestamp = DateTime.Now;
                    logger?.LogInformation($"Reverted {log.EligibilityType} change of {log.itemCode} for employee {log.id} in process {entry.process}");
                }

                var history = entry.GetEAccrHist(db).FilterByEmployee(employee).FilterByAccrual(accrual).ToList();
                db.EAccrHist.RemoveRange(history);
                var balances = entry.GetEAccrBalanceHistory(db).FilterByEmployee(employee).FilterByAccrual(accrual).ToList();
                db.EAccrBalanceHistory.RemoveRange(balances);
                logger?.LogInformation($"Removed {history.Count} accrual history and {balances.Count} balance history rows of process {entry.process}");
            }

            var snapshot = calendar.GetEAccrBalanceHistory(db).FilterByEmployee(employee).FilterByAccrual(accrual).ToList();
            foreach (var eaccr in accruals)
            {
                var balance = snapshot.FirstOrDefault(b => b.id == eaccr.id && b.bcode == eaccr.bcode);
                if (balance == null)
                {
                    logger?.LogWarning($"No balance history of process {calendar.process} for accrual {eaccr.bcode} of employee {eaccr.id}: its balance is left as it is");
                    continue;
                }
                eaccr.availableHours = balance.availableHours;
                eaccr.availableDollars = balance.availableDollars;
                eaccr.probationHours = balance.probationHours;
                eaccr.probationDollars = balance.probationDollars;
            }
        }
    }
}
