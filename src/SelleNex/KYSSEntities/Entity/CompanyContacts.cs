using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A contact person of a company, with the addresses and cell phone that notifications reach.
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

        #endregion Methods
    }
}
