using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One change to an employee's accrual, recorded by a process: its transaction type (7A
    /// probation released, 0C balance cleared, 0T balance transferred in), date and amounts.
    /// With Precalc it is a row of EAccrHistPrecalc.
    /// </summary>
    public class EAccrHist : RPEntityBase
    {
        public string Co { get; set; }
        public string Id { get; set; }
        public string Bcode { get; set; }
        public string Process { get; set; }
        public string TransactionType { get; set; }
        public string TransactionDate { get; set; }
        public string Hours { get; set; }
        public string Dollars { get; set; }
        public string CheckSequence { get; set; }

        [NotMapped]
        public bool Precalc { get; set; }

        public override string GetTypeName()
        {
            return Precalc ? "EAccrHistPrecalc" : "EAccrHist";
        }

        /// <summary>
        /// Records a change to the accrual (in the precalc history when the accrual is precalc);
        /// tells whether it was saved.
        /// </summary>
        public static bool AddAccrualHistory(EAccr accrual, string transactionType, DateTime date, string process, double hours, double dollars, int checkSequence)
        {
            var history = new EAccrHist
            {
                Co = accrual.Co,
                Id = accrual.Id,
                Bcode = accrual.Bcode,
                Process = process,
                TransactionType = transactionType,
                TransactionDate = date.ToShortDateString(),
                Hours = hours.ToString(),
                Dollars = dollars.ToString(),
                CheckSequence = checkSequence.ToString(),
                Precalc = accrual.Precalc
            };
            return history.Save();
        }

        public static string GetEntityName()
        {
            return nameof(EAccrHist);
        }
    }
}
