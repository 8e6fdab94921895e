namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A customer service rep, named on companies (CInfo.Csr1, Csr2), and the user that is that
    /// rep.
    /// </summary>
    public class SCustomerServiceRep : RPEntityBase
    {
        #region Properties

        public string CsrId { get; set; }
        public string Name { get; set; }
        public string UserName { get; set; }
        public string LastChange { get; set; }

        #endregion Properties

        #region Methods

        public static string GetEntityName()
        {
            return nameof(SCustomerServiceRep);
        }

        public static SCustomerServiceRep GetByName(string name)
        {
            return GetByColumn<SCustomerServiceRep>(nameof(Name), name);
        }

        public static SCustomerServiceRep CreateEntity(bool isNew)
        {
            return new SCustomerServiceRep();
        }

        #endregion Methods
    }
}
