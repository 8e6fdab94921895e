using System.Collections;
using System.Linq;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's settings for one kind of tax form, such as the address printed on it.
    /// </summary>
    public class CompanyTaxFormSettings : RPEntityBase
    {
        public const string TaxForm_ACA = "ACA";

        public string Co { get; set; }
        public string TaxForm { get; set; }
        public string FormAddressGuid { get; set; }

        /// <summary>
        /// The return address (CAddress) of pressure-sealed forms; empty takes the form's.
        /// </summary>
        public string MailingAddressGuid { get; set; }

        /// <summary>
        /// Print no forms for the employees who chose to receive them online.
        /// </summary>
        public string SkipElectedOnlineEmployees { get; set; }

        public static CompanyTaxFormSettings GetByPrimaryKey(string co, string taxForm)
        {
            return GetList<CompanyTaxFormSettings>("Co = @co COLLATE NOCASE AND TaxForm = @form COLLATE NOCASE", new Hashtable { { "co", co }, { "form", taxForm } }).FirstOrDefault() ?? new CompanyTaxFormSettings();
        }
    }
}
