namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A client company.
    /// </summary>
    public class CInfo : RPEntityBase
    {
        public string Co { get; set; }
        public string Name { get; set; }
    }
}
