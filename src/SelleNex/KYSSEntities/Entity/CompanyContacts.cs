using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A contact person of a company, with the addresses and cell phone that notifications reach;
    /// Attributes lists what the contact is for, comma separated ("ACA,Payroll"), and IsPrimary
    /// marks the company's main contact.
    /// </summary>
    public class CompanyContacts : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string ContactId { get; set; }
        public string Active { get; set; }
        public string WorkEmail { get; set; }
        public string OtherEmail { get; set; }
        public string CellPhone { get; set; }
        public string CellPhoneProvider { get; set; }
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
        public string WorkPhone { get; set; }
        public string Attributes { get; set; }
        public string IsPrimary { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The company's contacts subscribed to the given kind of notification.
        /// </summary>
        public static List<CompanyContacts> GetContactsWithSubscription(string co, string subscriptionType)
        {
            return GetList<CompanyContacts>(@"Co = @co COLLATE NOCASE AND EXISTS (SELECT 1 FROM CompanyContactSubscriptions s
                WHERE s.Co = CompanyContacts.Co COLLATE NOCASE AND s.ContactId = CompanyContacts.ContactId
                AND s.SubscriptionType = @type COLLATE NOCASE AND s.Subscribed = 1)", new Hashtable { { "co", co }, { "type", subscriptionType } });
        }

        /// <summary>
        /// The contact's subscription to the given kind of notification; a new one when there is
        /// none.
        /// </summary>
        public CompanyContactSubscriptions GetSubscription(string subscriptionType)
        {
            var parameters = new Hashtable { { "co", Co }, { "id", ContactId }, { "type", subscriptionType } };
            return GetList<CompanyContactSubscriptions>("Co = @co COLLATE NOCASE AND ContactId = @id AND SubscriptionType = @type COLLATE NOCASE", parameters).FirstOrDefault()
                ?? new CompanyContactSubscriptions();
        }

        /// <summary>
        /// The company's contacts that carry the attribute.
        /// </summary>
        public static List<CompanyContacts> GetContactsWithAttribute(string co, string attribute)
        {
            return GetList<CompanyContacts>("Co = @co COLLATE NOCASE", new Hashtable { { "co", co } })
                .Where(c => (c.Attributes ?? "").Split(',').Any(a => a.Trim().EqualsIgnoreCase(attribute)))
                .ToList();
        }

        /// <summary>
        /// The company's primary contact, else one made of the company's own contact and phone.
        /// </summary>
        public static CompanyContacts GetPrimaryContact(CInfo company)
        {
            return GetList<CompanyContacts>("Co = @co COLLATE NOCASE", new Hashtable { { "co", company.Co } })
                .FirstOrDefault(c => c.IsPrimary.ToBool())
                ?? new CompanyContacts { Co = company.Co, FullName = company.Contact1, WorkPhone = company.Phone };
        }

        #endregion Methods
    }
}
