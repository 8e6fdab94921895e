/*
 * Holds an employee's deduction rows and loads them by company and employee, then narrows them in
 * memory by code and start day or by whether they are still running on a date. Each narrowing
 * overload first calls GetList(co, id), so every call reads all of the employee's rows.
 * ApplyCompanyLevelSettings fills blank fields from the company's CDed record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A deduction of an employee for a period.
    /// </summary>
    public class EDed : RPEntityBase
    {
        public enum DBFieldName
        {
            Co,
            Id,
            Dcode,
            StartDate,
            EndDate,
            Arrear,
            ArrearPriority,
            CalcCode,
            Class,
            EmpStatus,
            Goal,
            HireDate,
            LastDate,
            PaidTowardsGoal,
            PlanType
        }

        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string Dcode { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Amount { get; set; }
        public string AnnualMaximum { get; set; }
        public string Arrear { get; set; }
        public string CalcCode { get; set; }
        public string Goal { get; set; }
        public string LastDate { get; set; }
        public string Maximum { get; set; }
        public string Minimum { get; set; }
        public string MiscInfo { get; set; }
        public string PaidTowardsGoal { get; set; }
        public string Rate { get; set; }
        public string Units { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Builds the instance with the constructor rather than through the base CreateEntity.
        /// </summary>
        public static EDed CreateEntity(bool isNew = true)
        {
            return new EDed();
        }

        public static List<EDed> GetList(string co, string id)
        {
            return GetList<EDed>("Co = @co AND Id = @id", new Hashtable { { "co", co }, { "id", id } });
        }

        /// <summary>
        /// The employee's Dcode records that start on the date (its date part).
        /// </summary>
        public static List<EDed> GetList(string co, string id, string code, DateTime startDate)
        {
            // Compares Dcode through EqualsIgnoreCase, and the stored StartDate, cut by
            // ToShortDate, with startDate.Date, so a startDate that carries a time of day still
            // matches that day's records.
            return GetList(co, id).Where(e => e.Dcode.EqualsIgnoreCase(code) && e.StartDate.ToShortDate() == startDate.Date).ToList();
        }

        /// <summary>
        /// The employee's deductions that have not ended before the date.
        /// </summary>
        public static List<EDed> GetDeductions(string co, string id, DateTime date)
        {
            // A null or empty EndDate counts as open-ended and is kept; otherwise the test is >=
            // against the full date argument, time part included, so a deduction ending at that
            // moment is kept.
            return GetList(co, id).Where(i => string.IsNullOrEmpty(i.EndDate) || i.EndDate.ToDate() >= date).ToList();
        }

        /// <summary>
        /// Takes the company's settings of the deduction code into the fields left blank.
        /// </summary>
        public void ApplyCompanyLevelSettings(CDed companyDeduction)
        {
            // Delegates to the base CopyBlankFieldsFrom with the company-level record as the
            // source.
            CopyBlankFieldsFrom(companyDeduction);
        }

        public static string GetEntityName()
        {
            return nameof(EDed);
        }

        #endregion Methods
    }
}
