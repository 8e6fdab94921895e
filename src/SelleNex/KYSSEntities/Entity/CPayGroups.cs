/*
 * Holds a company's pay groups in Co and Paygroup, and loads all of one company's groups by
 * passing a filter and its named parameter to the base GetList.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A pay group of a company.
    /// </summary>
    public class CPayGroups : RPEntityBase
    {
        public enum DBFieldName
        {
            PayGroup
        }

        #region Properties

        public string Co { get; set; }
        public string Paygroup { get; set; }

        #endregion Properties

        #region Methods

        public static List<CPayGroups> GetList(string co)
        {
            return GetList<CPayGroups>("Co = @co", new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CPayGroups);
        }

        #endregion Methods
    }
}
