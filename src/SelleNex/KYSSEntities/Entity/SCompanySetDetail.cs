namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's membership of a company set, which reports run against.
    /// </summary>
    public class SCompanySetDetail : RPEntityBase
    {
        public string CompanySet { get; set; }
        public string Co { get; set; }

        /// <summary>
        /// Adds the company to the set unless it is in it already; false when that save fails.
        /// </summary>
        public static bool AddCompanyToCompanySet(string companySet, string co)
        {
            var parameters = new System.Collections.Hashtable { { "set", companySet }, { "co", co } };
            if (GetList<SCompanySetDetail>("CompanySet = @set COLLATE NOCASE AND Co = @co COLLATE NOCASE", parameters).Count > 0)
            {
                return true;
            }
            return new SCompanySetDetail { CompanySet = companySet, Co = co }.Save();
        }
    }
}
