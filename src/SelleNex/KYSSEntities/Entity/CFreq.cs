using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A pay frequency of a company.
    /// </summary>
    public class CFreq : RPEntityBase
    {
        public enum DBFieldName
        {
            FreqCode
        }

        #region Properties

        public string Co { get; set; }
        public string Frequency { get; set; }

        #endregion Properties

        #region Methods

        public static List<CFreq> GetList(string co)
        {
            return GetList<CFreq>("Co = @co", new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CFreq);
        }

        #endregion Methods
    }
}
