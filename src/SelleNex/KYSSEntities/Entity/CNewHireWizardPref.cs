using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The New Hire Wizard preferences of a company.
    /// </summary>
    public class CNewHireWizardPref : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }

        #endregion Properties

        #region Methods

        public static CNewHireWizardPref GetByCo(string co)
        {
            return GetByColumn<CNewHireWizardPref>(nameof(Co), co);
        }

        /// <summary>
        /// The company's fields of the section ("" for all); with requiredOnly, those required.
        /// </summary>
        public List<CNewHireWizardPrefField> GetFields(string section, bool requiredOnly)
        {
            return GetList<CNewHireWizardPrefField>("Co = @co AND (@section = '' OR Section = @section)", new Hashtable { { "co", Co }, { "section", section ?? "" } })
                .Where(f => !requiredOnly || f.Required.ToBool()).ToList();
        }

        #endregion Methods
    }
}
