/*
 * Maps a company's EEO class row onto the shared entity base and lists all classes of one company.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An EEO class of a company.
    /// </summary>
    public class CEEOClass : RPEntityBase
    {
        public enum DBFieldName
        {
            EEOClass
        }

        #region Properties

        public string Co { get; set; }
        public string EeoClass { get; set; }

        #endregion Properties

        #region Methods

        public static List<CEEOClass> GetList(string co)
        {
            // Co is compared without COLLATE NOCASE, unlike the case-insensitive lookups elsewhere
            // in these entities.
            return GetList<CEEOClass>("Co = @co", new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CEEOClass);
        }

        #endregion Methods
    }
}
