/*
 * Maps military service category rows and lists every category code.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A category of military service.
    /// </summary>
    public class SVeteranServiceCategory : RPEntityBase
    {
        #region Properties

        public string ServiceCategoryCode { get; set; }

        #endregion Properties

        #region Methods

        public static List<SVeteranServiceCategory> GetList()
        {
            // The empty filter and the empty parameter table put no condition on the query, so all
            // categories come back.
            return GetList<SVeteranServiceCategory>("", new Hashtable());
        }

        #endregion Methods
    }
}
