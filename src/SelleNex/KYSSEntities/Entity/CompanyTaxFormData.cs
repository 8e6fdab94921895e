using System;
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One value (FieldCode, FieldValue) of a company's tax task for the period ending PeriodEnd:
    /// the company's own when Employee is empty, else one employee's line of the wage listing
    /// (SpecialWage "1" for the lines listed apart, on pages of their own).
    /// </summary>
    public class CompanyTaxFormData : RPEntityBase
    {
        public string Co { get; set; }
        public string TaskCode { get; set; }
        public string PeriodEnd { get; set; }
        public string Employee { get; set; }
        public string FieldCode { get; set; }
        public string FieldValue { get; set; }
        public string SpecialWage { get; set; }

        /// <summary>
        /// The form fields that this value fills on the page being made.
        /// </summary>
        public List<STaxFormField> FormFieldPlacements { get; set; } = new List<STaxFormField>();

        /// <summary>
        /// The employees' values of the company's task for the period, as stored.
        /// </summary>
        public static List<CompanyTaxFormData> GetEmployeeData(string co, string taskCode, DateTime periodEnd)
        {
            var parameters = new Hashtable { { "co", co }, { "task", taskCode }, { "end", periodEnd } };
            return GetList<CompanyTaxFormData>("Co = @co COLLATE NOCASE AND TaskCode = @task COLLATE NOCASE AND date(PeriodEnd) = date(@end) AND IFNULL(Employee, '') <> ''", parameters);
        }
    }
}
