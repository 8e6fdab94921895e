/*
 * Builds filtered and ordered queries over the accrual tables for callers that may or may not have
 * an employee or accrual chosen. Each method returns a new IQueryable that adds one Where or
 * OrderBy to the query it was given, so the calls chain in any order and nothing runs until the
 * query is enumerated.
 */
using System.Linq;

namespace Entities
{
    /// <summary>
    /// Narrows the accrual queries to one employee or one accrual; null leaves a query as it is.
    /// </summary>
    public static class AccrualQueryExtensions
    {
        /// <summary>
        /// Calendar entries sequential by process number.
        /// </summary>
        public static IQueryable<CCalendar> Order(this IQueryable<CCalendar> calendars)
        {
            // OrderBy starts a fresh primary sort, so any order set earlier on the query is
            // replaced, and rows with equal process values have no defined order among themselves.
            return calendars.OrderBy(c => c.process);
        }

        /// <summary>
        /// Matches on the employee id alone. Co is not compared, so rows with the same id under
        /// another company also pass.
        /// </summary>
        public static IQueryable<EAccr> FilterByEmployee(this IQueryable<EAccr> query, EInfo employee)
        {
            return employee == null ? query : query.Where(r => r.id == employee.id);
        }

        public static IQueryable<EAccr> FilterByAccrual(this IQueryable<EAccr> query, CAccr accrual)
        {
            return accrual == null ? query : query.Where(r => r.bcode == accrual.bcode);
        }

        public static IQueryable<EAccrHist> FilterByEmployee(this IQueryable<EAccrHist> query, EInfo employee)
        {
            return employee == null ? query : query.Where(r => r.id == employee.id);
        }

        public static IQueryable<EAccrHist> FilterByAccrual(this IQueryable<EAccrHist> query, CAccr accrual)
        {
            return accrual == null ? query : query.Where(r => r.bcode == accrual.bcode);
        }

        public static IQueryable<EAccrBalanceHistory> FilterByEmployee(this IQueryable<EAccrBalanceHistory> query, EInfo employee)
        {
            return employee == null ? query : query.Where(r => r.id == employee.id);
        }

        public static IQueryable<EAccrBalanceHistory> FilterByAccrual(this IQueryable<EAccrBalanceHistory> query, CAccr accrual)
        {
            return accrual == null ? query : query.Where(r => r.bcode == accrual.bcode);
        }

        public static IQueryable<EEmployeeEligibilityLog> FilterByEmployee(this IQueryable<EEmployeeEligibilityLog> query, EInfo employee)
        {
            return employee == null ? query : query.Where(r => r.id == employee.id);
        }

        public static IQueryable<EEmployeeEligibilityLog> FilterByAccrual(this IQueryable<EEmployeeEligibilityLog> query, CAccr accrual)
        {
            // The eligibility log keeps the accrual code in itemCode, so that column, not bcode,
            // is compared with the accrual's bcode.
            return accrual == null ? query : query.Where(r => r.itemCode == accrual.bcode);
        }
    }
}
