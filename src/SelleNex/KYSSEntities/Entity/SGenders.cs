/*
 * Maps gender code rows and lists every code.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A gender code.
    /// </summary>
    public class SGenders : RPEntityBase
    {
        #region Properties

        public string Gender { get; set; }

        #endregion Properties

        #region Methods

        public static List<SGenders> GetList()
        {
            // The empty filter and the empty parameter table put no condition on the rows.
            return GetList<SGenders>("", new Hashtable());
        }

        #endregion Methods
    }
}
