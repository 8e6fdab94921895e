using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A workers' compensation code of a company.
    /// </summary>
    public class CWCCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            WCCode
        }

        #region Properties

        public string Co { get; set; }
        public string Wcc { get; set; }

        #endregion Properties

        #region Methods

        public static List<CWCCodes> GetList(string co)
        {
            return GetList<CWCCodes>("Co = @co", new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CWCCodes);
        }

        #endregion Methods
    }
}
