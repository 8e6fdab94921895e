namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One message that a service bureau notification sent, or failed to send.
    /// </summary>
    public class ServiceBureauNotificationLog : RPEntityBase
    {
        public string NotificationCode { get; set; }
        public string Co { get; set; }
        public string MessageTo { get; set; }
        public string MessageFrom { get; set; }
        public string MessageSubject { get; set; }
        public string MessageBody { get; set; }
        public string StatusMsg { get; set; }
        public string SMS { get; set; }

        public static ServiceBureauNotificationLog CreateEntity(bool isNew)
        {
            return new ServiceBureauNotificationLog();
        }
    }
}
