namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's level 1 cost center.
    /// </summary>
    public class CDept1 : RPEntityBase
    {
        public enum DBFieldName
        {
            Dept1
        }

        public static string GetEntityName()
        {
            return nameof(CDept1);
        }
    }
}
