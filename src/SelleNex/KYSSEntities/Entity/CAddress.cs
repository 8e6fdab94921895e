/*
 * Maps one company address row onto the shared entity base, holding every column as a string,
 * dates and the default flag included. Lookups use the base's generic queries: one fetches a
 * single row by its Guidfield value, and the other lists one company's addresses of one type,
 * ignoring case on both keys.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An address of a company, of a type (ACA, …), in use from its start to its end date.
    /// </summary>
    public class CAddress : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string AddressType { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string IsDefault { get; set; }
        public string Guidfield { get; set; }
        public string Other1 { get; set; }
        public string Other2 { get; set; }
        public string Notes { get; set; }
        public string LastChange { get; set; }

        #endregion Properties

        #region Methods

        public static string GetEntityName()
        {
            return nameof(CAddress);
        }

        public static CAddress CreateEntity(bool isNew)
        {
            return new CAddress();
        }

        public static CAddress GetByIdentityField(string guid)
        {
            // nameof(Guidfield) passes the column name "Guidfield", so guid is matched against
            // that column.
            return GetByColumn<CAddress>(nameof(Guidfield), guid);
        }

        public static List<CAddress> GetAddressesByType(string co, string addressType)
        {
            // COLLATE NOCASE makes both tests case-insensitive, so co "abc" with type "aca" also
            // finds rows stored as "ABC" and "ACA". The Hashtable keys co and type must match the
            // @co and @type placeholders.
            return GetList<CAddress>("Co = @co COLLATE NOCASE AND AddressType = @type COLLATE NOCASE", new Hashtable { { "co", co }, { "type", addressType } });
        }

        #endregion Methods
    }
}
