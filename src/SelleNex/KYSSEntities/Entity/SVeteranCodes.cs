/*
 * Maps veteran status code rows and lists them all.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A veteran status code.
    /// </summary>
    public class SVeteranCodes : RPEntityBase
    {
        #region Properties

        public string VeteranCode { get; set; }

        #endregion Properties

        #region Methods

        public static List<SVeteranCodes> GetList()
        {
            // The empty filter and the empty parameter table put no condition on the query.
            return GetList<SVeteranCodes>("", new Hashtable());
        }

        #endregion Methods
    }
}
