/*
 * Maps a company's agency row onto the shared entity base. It exposes the agency code under the
 * name Id and can list every agency of one company.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An agency that a company pays on its employees' behalf.
    /// </summary>
    public class CAgency : RPEntityBase
    {
        public enum DBFieldName
        {
            Agency,
            State
        }

        #region Properties

        public string Co { get; set; }

        /// <summary>
        /// The agency code (column Agency).
        /// </summary>
        [NotMapped]
        public string Id
        {
            // Get and set both go through the base under the name "Agency" from DBFieldName, so Id
            // and the Agency column hold one value. NotMapped keeps Id from being treated as a
            // column of its own.
            get => GetPropertySafe(DBFieldName.Agency.ToString());
            set => SetProperty(DBFieldName.Agency.ToString(), value);
        }

        #endregion Properties

        #region Methods

        public static List<CAgency> GetList(string co)
        {
            // There is no COLLATE NOCASE here, so co is matched under the column's default
            // collation.
            return GetList<CAgency>("Co = @co", new Hashtable { { "co", co } });
        }

        public static string GetEntityName()
        {
            return nameof(CAgency);
        }

        #endregion Methods
    }
}
