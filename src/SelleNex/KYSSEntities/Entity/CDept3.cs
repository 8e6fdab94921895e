namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's level 3 cost center.
    /// </summary>
    public class CDept3 : RPEntityBase
    {
        public enum DBFieldName
        {
            Dept3
        }

        public static string GetEntityName()
        {
            return nameof(CDept3);
        }
    }
}
