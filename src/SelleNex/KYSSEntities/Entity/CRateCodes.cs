/*
 * Holds a company's rate codes in Co and RateCode, and loads all of one company's codes by passing
 * a filter and its named parameter to the base GetList.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A rate code of a company.
    /// </summary>
    public class CRateCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            RateCode
        }

        #region Properties

        public string Co { get; set; }
        public string RateCode { get; set; }

        #endregion Properties

        #region Methods

        public static List<CRateCodes> GetList(string co)
        {
            // Co is matched without COLLATE NOCASE, so letter case follows the column's own
            // collation, and the value goes in as the parameter @co.
            return GetList<CRateCodes>("Co = @co", new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CRateCodes);
        }

        #endregion Methods
    }
}
