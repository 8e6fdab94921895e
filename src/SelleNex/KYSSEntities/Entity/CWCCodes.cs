/*
 * Holds a company's workers' compensation codes, exposes the WCCode column as Wcc through the base
 * property store, and loads all of one company's codes with a parameterised filter passed to the
 * base GetList.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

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

        /// <summary>
        /// The workers' compensation code (column WCCode).
        /// </summary>
        [NotMapped]
        public string Wcc
        {
            // Both accessors use the key "WCCode" from DBFieldName, so Wcc and the WCCode column
            // share one stored value; reads go through GetPropertySafe.
            get => GetPropertySafe(DBFieldName.WCCode.ToString());
            set => SetProperty(DBFieldName.WCCode.ToString(), value);
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Co is matched without COLLATE NOCASE, so letter case follows the column's own collation.
        /// </summary>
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
