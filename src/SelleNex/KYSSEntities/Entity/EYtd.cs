using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's year-to-date totals of one earning, deduction or tax (Det E, D or T and its
    /// DetCode), with the hours and taxable wages of each month (mhours1…12, mtaxable1…12).
    /// </summary>
    public class EYtd : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string Year { get; set; }
        public string Det { get; set; }
        public string DetCode { get; set; }
        public string mhours1 { get; set; }
        public string mhours2 { get; set; }
        public string mhours3 { get; set; }
        public string mhours4 { get; set; }
        public string mhours5 { get; set; }
        public string mhours6 { get; set; }
        public string mhours7 { get; set; }
        public string mhours8 { get; set; }
        public string mhours9 { get; set; }
        public string mhours10 { get; set; }
        public string mhours11 { get; set; }
        public string mhours12 { get; set; }
        public string mtaxable1 { get; set; }
        public string mtaxable2 { get; set; }
        public string mtaxable3 { get; set; }
        public string mtaxable4 { get; set; }
        public string mtaxable5 { get; set; }
        public string mtaxable6 { get; set; }
        public string mtaxable7 { get; set; }
        public string mtaxable8 { get; set; }
        public string mtaxable9 { get; set; }
        public string mtaxable10 { get; set; }
        public string mtaxable11 { get; set; }
        public string mtaxable12 { get; set; }

        #endregion Properties

        /// <summary>
        /// The company's totals of the year, of one employee or of all ("").
        /// </summary>
        public static List<EYtd> GetYTDs(string co, string id, int year)
        {
            var parameters = new Hashtable { { "co", co }, { "id", id ?? "" }, { "year", year.ToString() } };
            return GetList<EYtd>("Co = @co COLLATE NOCASE AND (@id = '' OR Id = @id) AND Year = @year", parameters);
        }
    }
}
