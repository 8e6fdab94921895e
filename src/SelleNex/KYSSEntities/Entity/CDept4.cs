using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A cost center of level 4 of a company.
    /// </summary>
    public class CDept4 : RPEntityBase
    {
        public enum DBFieldName
        {
            Dept4
        }

        #region Properties

        public string Co { get; set; }

        /// <summary>
        /// The level 4 cost center code (column Dept4).
        /// </summary>
        [NotMapped]
        public string Cc4
        {
            get => GetPropertySafe(DBFieldName.Dept4.ToString());
            set => SetProperty(DBFieldName.Dept4.ToString(), value);
        }

        public string Active { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The company's codes; with activeOnly, those not marked inactive (Active "0").
        /// </summary>
        public static List<CDept4> GetList(string co, bool activeOnly)
        {
            return GetList<CDept4>("Co = @co" + (activeOnly ? " AND IFNULL(Active, '1') <> '0'" : ""), new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CDept4);
        }

        #endregion Methods
    }
}
