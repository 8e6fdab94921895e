using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSSQL;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An accrual (benefit) code of a company with its settings.
    /// </summary>
    public class CAccr : RPEntityBase
    {
        public enum DBFieldName
        {
            Type
        }

        /// <summary>
        /// What an accrual's probation days count from: the employee's service date or the
        /// accrual's start.
        /// </summary>
        public enum ProbationSettings
        {
            HireDate,
            StartDate
        }

        #region Properties

        public string Co { get; set; }
        public string Bcode { get; set; }
        public string Frequency { get; set; }
        public string ProbationSetting { get; set; }
        public string ProbationDays { get; set; }
        public string FrontLoadHours { get; set; }
        public string FrontLoadDollars { get; set; }

        /// <summary>
        /// The accrual that an ended accrual's balance goes to; "Lv Balance" or its own code keeps it.
        /// </summary>
        public string EndingBalanceBehavior { get; set; }

        /// <summary>
        /// The CEmployeeEligibility rule that starts the accrual.
        /// </summary>
        public string EligibilityCode { get; set; }

        #endregion Properties

        #region Methods

        public static List<CAccr> GetList(string co)
        {
            return GetList<CAccr>("Co = @co", new Hashtable { { "co", co } });
        }

        /// <summary>
        /// The company's accruals that the named eligibility rule starts.
        /// </summary>
        public static List<CAccr> GetAccrualsByEligibilityRules(string co, string eligibilityCode)
        {
            return GetList<CAccr>("Co = @co COLLATE NOCASE AND EligibilityCode = @code COLLATE NOCASE", new Hashtable { { "co", co }, { "code", eligibilityCode } });
        }

        /// <summary>
        /// The employees' accruals of this code still on probation ("P") whose probation has ended
        /// by the check date: the EAccr (or EAccrPrecalc) columns with the employee's LNAME and FNAME.
        /// </summary>
        public static DataTable GetEmployeeAccrualsReadyToComeOffProbation(CAccr accrual, DateTime checkDate, bool precalc)
        {
            var table = CommonDataProvider.Instance.GetDataTable($@"SELECT a.rowid AS __rowid, a.*, e.LastName AS {EInfo.DBFieldName.LNAME}, e.FirstName AS {EInfo.DBFieldName.FNAME}
                FROM {(precalc ? "EAccrPrecalc" : "EAccr")} a JOIN EInfo e ON e.Co = a.Co AND e.Id = a.Id
                WHERE a.Co = @co COLLATE NOCASE AND a.Bcode = @bcode COLLATE NOCASE AND a.ItemStatus = 'P' ORDER BY a.Id",
                new Hashtable { { "co", accrual.Co }, { "bcode", accrual.Bcode } }, false, CommonDataProvider.DefaultConnectionName);
            foreach (var row in table.Rows.Cast<DataRow>().Where(r => !(r["ProbationEndDate"].ToString().ToDate() <= checkDate && r["EndDate"].ToString().ToDate() >= checkDate)).ToList())
            {
                table.Rows.Remove(row);
            }
            return table;
        }

        public static string GetEntityName()
        {
            return nameof(CAccr);
        }

        #endregion Methods
    }
}
