using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A cost center of level 2 of a company.
    /// </summary>
    public class CDept2 : RPEntityBase
    {
        public enum DBFieldName
        {
            Dept2
        }

        #region Properties

        public string Co { get; set; }

        /// <summary>
        /// The level 2 cost center code (column Dept2).
        /// </summary>
        [NotMapped]
        public string Cc2
        {
            get => GetPropertySafe(DBFieldName.Dept2.ToString());
            set => SetProperty(DBFieldName.Dept2.ToString(), value);
        }

        public string Active { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The company's codes; with activeOnly, those not marked inactive (Active "0").
        /// </summary>
        public static List<CDept2> GetList(string co, bool activeOnly)
        {
            return GetList<CDept2>("Co = @co" + (activeOnly ? " AND IFNULL(Active, '1') <> '0'" : ""), new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CDept2);
        }

        #endregion Methods
    }
}
