namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's insurance rate.
    /// </summary>
    public class CInsPlanRate : RPEntityBase
    {
        public enum DBFieldName
        {
            Description
        }

        public static string GetEntityName()
        {
            return nameof(CInsPlanRate);
        }
    }
}
