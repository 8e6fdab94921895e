/*
 * Holds an employee's emergency contacts and picks one as primary or secondary by reading
 * IsPrimaryContact through ToBool. Both lookups run the same query over all of the employee's
 * contacts and take the first match in the order GetList returns them.
 */
using System.Collections;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An emergency contact of an employee.
    /// </summary>
    public class EEmerg : RPEntityBase
    {
        public enum DBFieldName
        {
            EmpContact,
            Priority
        }

        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string IsPrimaryContact { get; set; }
        public string Name { get; set; }
        public string Relationship { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string County { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public string HomePhone { get; set; }
        public string WorkPhone { get; set; }
        public string CellPhone { get; set; }
        public string EmailAddress { get; set; }

        #endregion Properties

        #region Methods

        public static EEmerg CreateEntity(bool isNew = true)
        {
            return new EEmerg();
        }

        public static EEmerg GetPrimaryContact(string co, string id)
        {
            // Returns a new blank EEmerg rather than null when no contact reads as primary; when
            // several do, the one that comes first wins.
            return GetList<EEmerg>("Co = @co AND Id = @id", new Hashtable { { "co", co }, { "id", id } }).FirstOrDefault(c => c.IsPrimaryContact.ToBool()) ?? new EEmerg();
        }

        public static EEmerg GetFirstSecondaryContact(string co, string id)
        {
            // Takes the first contact whose IsPrimaryContact ToBool does not read as true, and
            // returns a new blank EEmerg when every contact is primary or the employee has none.
            return GetList<EEmerg>("Co = @co AND Id = @id", new Hashtable { { "co", co }, { "id", id } }).FirstOrDefault(c => !c.IsPrimaryContact.ToBool()) ?? new EEmerg();
        }

        public static string GetEntityName()
        {
            return nameof(EEmerg);
        }

        #endregion Methods
    }
}
