using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An accrual (benefit) balance of an employee for a period.
    /// </summary>
    public class EAccr : RPEntityBase
    {
        public enum DBFieldName
        {
            Co,
            Id,
            Bcode,
            EndDate,
            AllowNegativeOverride,
            OverrideAmount,
            OverrideHours,
            OverrideRate,
            UseDollars
        }

        #region Properties

        public string Bcode { get; set; }
        public string Co { get; set; }
        public string EndDate { get; set; }
        public string Id { get; set; }
        public string StartDate { get; set; }
        public string AllowNegativeOverride { get; set; }
        public string Amount { get; set; }
        public string AvailableDollars { get; set; }
        public string AvailableHours { get; set; }
        public string CarryOverMaximum { get; set; }
        public string ItemStatus { get; set; }
        public string Hours { get; set; }
        public string LastAccrueDate { get; set; }
        public string LastClearDate { get; set; }
        public string LengthOfService { get; set; }
        public string MaxNegativeAllowedOverride { get; set; }
        public string Maximum { get; set; }
        public string OverrideAmount { get; set; }
        public string OverrideHours { get; set; }
        public string OverrideRate { get; set; }
        public string ProbationDollars { get; set; }
        public string ProbationHours { get; set; }

        /// <summary>
        /// When the accrual's probation ends (ProbationDays after the date its ProbationSetting names).
        /// </summary>
        public string ProbationEndDate { get; set; }
        public string Rate { get; set; }
        public string TotalDollars { get; set; }
        public string TotalHours { get; set; }
        public string UseDollars { get; set; }
        public string UsedDollars { get; set; }
        public string UsedHours { get; set; }


        /// <summary>
        /// A row of EAccrPrecalc instead of EAccr.
        /// </summary>
        [NotMapped]
        public bool Precalc { get; set; }

        #endregion Properties

        #region Methods

        public static EAccr CreateEntity(bool isNew = true)
        {
            return new EAccr();
        }

        public static List<EAccr> GetList(string co, string id)
        {
            return GetList<EAccr>("Co = @co AND Id = @id", new Hashtable { { "co", co }, { "id", id } });
        }

        /// <summary>
        /// The employee's Bcode records that start on the date (its date part).
        /// </summary>
        public static List<EAccr> GetList(string co, string id, string code, DateTime startDate)
        {
            return GetList(co, id).Where(e => e.Bcode.EqualsIgnoreCase(code) && e.StartDate.ToShortDate() == startDate.Date).ToList();
        }

        /// <summary>
        /// The employee's ("" for every employee) accruals of the code that are open on the date,
        /// from EAccrPrecalc when precalc.
        /// </summary>
        public static List<EAccr> GetList(string co, string id, string bcode, DateTime activeOn, bool precalc)
        {
            var accruals = Query<EAccr>($"SELECT rowid AS __rowid, * FROM {(precalc ? "EAccrPrecalc" : "EAccr")} WHERE Co = @co COLLATE NOCASE AND (@id = '' OR Id = @id COLLATE NOCASE) AND Bcode = @bcode COLLATE NOCASE ORDER BY Id, rowid",
                new Hashtable { { "co", co }, { "id", id ?? "" }, { "bcode", bcode } });
            accruals = accruals.Where(a => a.StartDate.ToDate() <= activeOn && (a.EndDate.ToDate() == DateTime.MinValue || a.EndDate.ToDate() >= activeOn)).ToList();
            accruals.ForEach(a => a.Precalc = precalc);
            return accruals;
        }

        public static EAccr DataBind(DataRow row)
        {
            return DataBind<EAccr>(row);
        }

        public override string GetTypeName()
        {
            return Precalc ? "EAccrPrecalc" : "EAccr";
        }

        /// <summary>
        /// Takes the company's settings of the accrual code into the fields left blank.
        /// </summary>
        public void ApplyCompanyLevelSettings(CAccr companyAccrual)
        {
            CopyBlankFieldsFrom(companyAccrual);
        }

        /// <summary>
        /// Dates an accrual new to the employee: it accrues from the current check date, was last
        /// cleared at hire (else at the current check date), counts its service from the
        /// employee's service date and ends its probation ProbationDays after the date that the
        /// company accrual's ProbationSetting names.
        /// </summary>
        public void SetImportantDates(EInfo employee, DateTime currentCheckDate, CAccr companyAccrual, CFreq frequency)
        {
            if (string.IsNullOrEmpty(LastAccrueDate))
            {
                LastAccrueDate = currentCheckDate.ToShortDateString();
            }
            if (string.IsNullOrEmpty(LastClearDate))
            {
                LastClearDate = string.IsNullOrEmpty(employee.HireDate) ? currentCheckDate.ToShortDateString() : employee.HireDate.ToShortDateString();
            }
            LengthOfService = employee.LOSDate.ToShortDateString();
            var probationFrom = companyAccrual.ProbationSetting.EqualsIgnoreCase(CAccr.ProbationSettings.HireDate.ToString()) ? employee.LOSDate : StartDate.ToDate();
            ProbationEndDate = probationFrom.AddDays(companyAccrual.ProbationDays.ToInt()).ToShortDateString();
        }

        public static string GetEntityName()
        {
            return nameof(EAccr);
        }

        #endregion Methods
    }
}
