using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A cost center of level 5 of a company.
    /// </summary>
    public class CDept5 : RPEntityBase
    {
        public enum DBFieldName
        {
            Dept5
        }

        #region Properties

        public string Co { get; set; }

        /// <summary>
        /// The level 5 cost center code (column Dept5).
        /// </summary>
        [NotMapped]
        public string Cc5
        {
            get => GetPropertySafe(DBFieldName.Dept5.ToString());
            set => SetProperty(DBFieldName.Dept5.ToString(), value);
        }

        public string Active { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The company's codes; with activeOnly, those not marked inactive (Active "0").
        /// </summary>
        public static List<CDept5> GetList(string co, bool activeOnly)
        {
            return GetList<CDept5>("Co = @co" + (activeOnly ? " AND IFNULL(Active, '1') <> '0'" : ""), new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CDept5);
        }

        #endregion Methods
    }
}
