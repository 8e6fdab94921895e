namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's address of one type (AddressType), valid from StartDate to EndDate.
    /// </summary>
    public class CAddress : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string AddressType { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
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

        #endregion Methods
    }
}
