using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A cost center of level 1 of a company.
    /// </summary>
    public class CDept1 : RPEntityBase
    {
        public enum DBFieldName
        {
            Dept1
        }

        #region Properties

        public string Co { get; set; }

        /// <summary>
        /// The level 1 cost center code (column Dept1).
        /// </summary>
        [NotMapped]
        public string Cc1
        {
            get => GetPropertySafe(DBFieldName.Dept1.ToString());
            set => SetProperty(DBFieldName.Dept1.ToString(), value);
        }

        public string Active { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The company's codes; with activeOnly, those not marked inactive (Active "0").
        /// </summary>
        public static List<CDept1> GetList(string co, bool activeOnly)
        {
            return GetList<CDept1>("Co = @co" + (activeOnly ? " AND IFNULL(Active, '1') <> '0'" : ""), new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CDept1);
        }

        #endregion Methods
    }
}
