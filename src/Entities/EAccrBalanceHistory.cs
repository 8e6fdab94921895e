using System;

namespace Entities
{
    /// <summary>
    /// An employee's accrual balances as a calendar entry left them (table EAccrBalanceHistory).
    /// </summary>
    public class EAccrBalanceHistory
    {
        public string Guidfield { get; set; }
        public string co { get; set; }
        public string id { get; set; }
        public string bcode { get; set; }
        public Guid? calendarId { get; set; }
        public double? availableHours { get; set; }
        public double? availableDollars { get; set; }
        public double? probationHours { get; set; }
        public double? probationDollars { get; set; }
    }
}
