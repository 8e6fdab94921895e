namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A wireless carrier and the mail domain that turns mail into text messages to its phones.
    /// </summary>
    public class SystemCellPhoneProvider : RPEntityBase
    {
        public string Provider { get; set; }
        public string EmailSuffix { get; set; }

        public static SystemCellPhoneProvider GetByPrimaryKey(string provider)
        {
            return GetByColumn<SystemCellPhoneProvider>(nameof(Provider), provider);
        }
    }
}
