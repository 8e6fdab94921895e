using System;
using System.Collections.Generic;
using System.Linq;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A tax form: its PDF templates in the TaxForms folder (FormName1, FormName2 for the agency
    /// copy), whether it is landscape or runs over several pages, and how many employees one page
    /// lists (MaxEmps, 0 for a form without a listing).
    /// </summary>
    public class STaxFormDef : RPEntityBase
    {
        public string FormCode { get; set; }
        public string FormName1 { get; set; }
        public string FormName2 { get; set; }
        public string Landscape { get; set; }
        public string MultiPage { get; set; }
        public string MaxEmps { get; set; }

        public static STaxFormDef GetForm(string formCode)
        {
            return GetByColumn<STaxFormDef>(nameof(FormCode), formCode);
        }

        /// <summary>
        /// The page forms of an ACA form (such as 1094-C) for the year ending on the date, in
        /// their order: the company's pages, or the employee's (isEmployeeForm).
        /// </summary>
        public static List<STaxFormDef> GetAcaForms(string formCode, DateTime yearEnd, bool isEmployeeForm)
        {
            if (string.IsNullOrEmpty(formCode))
            {
                throw new ArgumentException($"No ACA form code: the company has no ACA form row for the year ending {yearEnd.ToShortDateString()}.", nameof(formCode));
            }
            return SAffordableCareActFormOptionDetails.GetDetails(formCode, yearEnd, isEmployeeForm)
                .Select(d => GetForm(d.FormCode))
                .Where(f => f.IsExistingEntity)
                .ToList();
        }

        public List<STaxFormField> GetFields()
        {
            return STaxFormField.GetFields(FormCode);
        }
    }
}
