/*
 * One accrual record per row, keyed by Guidfield. Id and bcode are the columns the employee and
 * accrual filters match, and every date and amount is nullable, so an unset value reads as null.
 */
using System;

namespace Entities
{
    /// <summary>
    /// An employee's accrual (table EAccr).
    /// </summary>
    public class EAccr
    {
        public string Guidfield { get; set; }
        public string co { get; set; }
        public string id { get; set; }
        public string bcode { get; set; }
        public DateTime? startDate { get; set; }
        public DateTime? endDate { get; set; }
        public string itemStatus { get; set; }
        public double? availableHours { get; set; }
        public double? availableDollars { get; set; }
        public double? probationHours { get; set; }
        public double? probationDollars { get; set; }
    }
}
