namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A customer service rep, named on companies (CInfo.Csr1, Csr2), and the user that is that
    /// rep.
    /// </summary>
    public class SCustomerServiceRep : RPEntityBase
    {
        public string Name { get; set; }
        public string UserName { get; set; }

        public static SCustomerServiceRep GetByName(string name)
        {
            return GetByColumn<SCustomerServiceRep>(nameof(Name), name);
        }
    }
}
