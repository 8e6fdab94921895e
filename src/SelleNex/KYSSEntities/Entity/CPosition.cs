using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A position code of a company.
    /// </summary>
    public class CPosition : RPEntityBase
    {
        public enum DBFieldName
        {
            Position
        }

        #region Properties

        public string Co { get; set; }
        public string PositionCode { get; set; }

        #endregion Properties

        #region Methods

        public static List<CPosition> GetList(string co)
        {
            return GetList<CPosition>("Co = @co", new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CPosition);
        }

        #endregion Methods
    }
}
