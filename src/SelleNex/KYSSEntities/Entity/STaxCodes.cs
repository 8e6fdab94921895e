using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A tax code, with the defaults a company's tax of that code starts from, and the code it
    /// goes with (RelatedTcode).
    /// </summary>
    public class STaxCodes : RPEntityBase
    {
        /// <summary>
        /// The kinds of tax that an employee's setup names.
        /// </summary>
        public enum TaxTypes
        {
            Federal,
            SIT,
            Unemployment
        }

        public string Tcode { get; set; }
        public string Description { get; set; }
        public string TaxType { get; set; }
        public string DepositWith { get; set; }
        public string EeTax { get; set; }
        public string Priority { get; set; }
        public string RelatedTcode { get; set; }

        public static STaxCodes GetByPrimaryKey(string tcode)
        {
            return GetByColumn<STaxCodes>(nameof(Tcode), tcode);
        }

        /// <summary>
        /// This code and the codes that go with it, those with settings in effect on the date.
        /// </summary>
        public List<STaxCodes> GetRelatedTaxes(string date)
        {
            return GetList<STaxCodes>("Tcode = @tcode OR RelatedTcode = @tcode", new Hashtable { { "tcode", Tcode } })
                .Where(t => STaxCodeDetails.GetByTCode(t.Tcode, date).IsExistingEntity).ToList();
        }
    }
}
