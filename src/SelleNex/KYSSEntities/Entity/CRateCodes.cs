namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's rate code.
    /// </summary>
    public class CRateCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            RateCode
        }

        public static string GetEntityName()
        {
            return nameof(CRateCodes);
        }
    }
}
