namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's check attribute detail.
    /// </summary>
    public class CCheckAttributeDetail : RPEntityBase
    {
        public enum DBFieldName
        {
            Company
        }

        public static string GetEntityName()
        {
            return nameof(CCheckAttributeDetail);
        }
    }
}
