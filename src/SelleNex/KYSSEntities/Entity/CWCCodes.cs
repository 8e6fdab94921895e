namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's workers comp code.
    /// </summary>
    public class CWCCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            WCCode
        }

        public static string GetEntityName()
        {
            return nameof(CWCCodes);
        }
    }
}
