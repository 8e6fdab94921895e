using System.Collections.Generic;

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

        public List<STaxFormField> GetFields()
        {
            return STaxFormField.GetFields(FormCode);
        }
    }
}
