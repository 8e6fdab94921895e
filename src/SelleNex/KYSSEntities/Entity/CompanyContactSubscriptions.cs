namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// Whether a company contact receives one kind of notification (SubscriptionType), and how:
    /// NotificationMethod WorkEmail, OtherEmail, Text or CellPhone.
    /// </summary>
    public class CompanyContactSubscriptions : RPEntityBase
    {
        public string Co { get; set; }
        public string ContactId { get; set; }
        public string SubscriptionType { get; set; }
        public string Subscribed { get; set; }
        public string NotificationMethod { get; set; }
    }
}
