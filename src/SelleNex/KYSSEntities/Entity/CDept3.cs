using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A cost center of level 3 of a company.
    /// </summary>
    public class CDept3 : RPEntityBase
    {
        public enum DBFieldName
        {
            Dept3
        }

        #region Properties

        public string Co { get; set; }

        /// <summary>
        /// The level 3 cost center code (column Dept3).
        /// </summary>
        [NotMapped]
        public string Cc3
        {
            get => GetPropertySafe(DBFieldName.Dept3.ToString());
            set => SetProperty(DBFieldName.Dept3.ToString(), value);
        }

        public string Active { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The company's codes; with activeOnly, those not marked inactive (Active "0").
        /// </summary>
        public static List<CDept3> GetList(string co, bool activeOnly)
        {
            return GetList<CDept3>("Co = @co" + (activeOnly ? " AND IFNULL(Active, '1') <> '0'" : ""), new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CDept3);
        }

        #endregion Methods
    }
}
