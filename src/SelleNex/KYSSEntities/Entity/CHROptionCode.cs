namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's HR option code: one value of an option type (AddressType, …).
    /// </summary>
    public class CHROptionCode : RPEntityBase
    {
        public string Co { get; set; }
        public string OptionType { get; set; }
        public string OptionValue { get; set; }
        public string Description { get; set; }
        public string Guidfield { get; set; }

        public static CHROptionCode CreateEntity(bool isNew)
        {
            return new CHROptionCode();
        }
    }
}
