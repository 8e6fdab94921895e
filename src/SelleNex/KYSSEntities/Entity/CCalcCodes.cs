using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A calculation code of a company.
    /// </summary>
    public class CCalcCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            CalcCode
        }

        #region Properties

        public string Co { get; set; }
        public string Code { get; set; }

        #endregion Properties

        #region Methods

        public static List<CCalcCodes> GetList(string co)
        {
            return GetList<CCalcCodes>("Co = @co", new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CCalcCodes);
        }

        #endregion Methods
    }
}
