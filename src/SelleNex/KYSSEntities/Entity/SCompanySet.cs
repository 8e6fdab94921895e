namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's membership of a named set of companies.
    /// </summary>
    public class SCompanySet : RPEntityBase
    {
        public enum DBFieldName
        {
            CompanySet
        }

        public string CompanySet { get; set; }
        public string Co { get; set; }
    }
}
