/*
 * Holds an employee's pay rates by code and period, and loads them with optional filters that are
 * applied in memory after all of the employee's rates have been read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A pay rate of an employee for a period.
    /// </summary>
    public class ERate : RPEntityBase
    {
        public enum DBFieldName
        {
            Id,
            RateCode,
            Union
        }

        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string RateCode { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Rate { get; set; }
        public string Salary { get; set; }
        public string RatePer { get; set; }
        public string Union { get; set; }

        #endregion Properties

        #region Methods

        public static ERate CreateEntity(bool isNew = true)
        {
            return new ERate();
        }

        /// <summary>
        /// The employee's rates (of the code, and starting on the date, when given).
        /// </summary>
        public static List<ERate> GetList(string co, string id, string startDate, string rateCode)
        {
            // A null or empty rateCode or startDate drops that filter, so with rateCode given and
            // startDate empty every rate of that code comes back whatever its start. Codes are
            // compared through EqualsIgnoreCase and dates through ToShortDate on both sides, so
            // time parts do not affect the match.
            return GetList<ERate>("Co = @co AND Id = @id", new Hashtable { { "co", co }, { "id", id } })
                .Where(r => (string.IsNullOrEmpty(rateCode) || r.RateCode.EqualsIgnoreCase(rateCode)) && (string.IsNullOrEmpty(startDate) || r.StartDate.ToShortDate() == startDate.ToShortDate())).ToList();
        }

        public static string GetEntityName()
        {
            return nameof(ERate);
        }

        #endregion Methods
    }
}
