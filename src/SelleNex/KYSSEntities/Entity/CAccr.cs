using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An accrual (benefit) code of a company with its settings.
    /// </summary>
    public class CAccr : RPEntityBase
    {
        public enum DBFieldName
        {
            Type
        }

        #region Properties

        public string Co { get; set; }
        public string Bcode { get; set; }
        public string Frequency { get; set; }

        #endregion Properties

        #region Methods

        public static List<CAccr> GetList(string co)
        {
            return GetList<CAccr>("Co = @co", new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CAccr);
        }

        #endregion Methods
    }
}
