using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A direct deposit of an employee for a period.
    /// </summary>
    public class EDirDep : RPEntityBase
    {
        public enum DBFieldName
        {
            Account,
            Co,
            EndDate,
            Id,
            StartDate,
            Transit,
            Priority
        }

        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string Account { get; set; }
        public string Transit { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Amount { get; set; }
        public string AmountCode { get; set; }
        public string Checking { get; set; }
        public string ExcludeSpecial { get; set; }
        public string NameOnAccount { get; set; }
        public string PrenoteDate { get; set; }
        public string Sequence { get; set; }

        #endregion Properties

        #region Methods

        public static EDirDep CreateEntity(bool isNew = true)
        {
            return new EDirDep();
        }

        /// <summary>
        /// The sequence of an employee's primary deposit, which takes the remainder of the pay.
        /// </summary>
        public const string Primary_Sequence_Value = "99";
        public const string Secondary_Sequence_Value = "1";

        /// <summary>
        /// The first deposit whose fields (the keys) hold the values; a new entity when none does.
        /// </summary>
        public static EDirDep GetEntity(Hashtable values)
        {
            return GetListByValues<EDirDep>(values).FirstOrDefault() ?? new EDirDep();
        }

        /// <summary>
        /// The employee's deposits in effect on the date.
        /// </summary>
        public static List<EDirDep> GetActiveList(string co, string id, string date)
        {
            return GetList<EDirDep>("Co = @co AND Id = @id", new Hashtable { { "co", co }, { "id", id } })
                .Where(d => d.StartDate.ToDate() <= date.ToDate() && (string.IsNullOrEmpty(d.EndDate) || d.EndDate.ToDate() >= date.ToDate())).ToList();
        }

        /// <summary>
        /// The employee's deposit to the account in effect on the date; a new entity when none is.
        /// </summary>
        public static EDirDep GetActiveByAccountAndTransit(string co, string id, string account, string transit, string date)
        {
            return GetActiveList(co, id, date).FirstOrDefault(d => d.Account.EqualsIgnoreCase(account) && d.Transit.EqualsIgnoreCase(transit)) ?? new EDirDep();
        }

        /// <summary>
        /// The sequence after the highest of the employee's deposits in effect on the date, below
        /// the primary's.
        /// </summary>
        public static int GetNextSequence(string co, string id, string date)
        {
            return GetActiveList(co, id, date).Where(d => d.Sequence != Primary_Sequence_Value).Select(d => d.Sequence.ToInt()).DefaultIfEmpty(0).Max() + 1;
        }

        public static string GetEntityName()
        {
            return nameof(EDirDep);
        }

        #endregion Methods
    }
}
