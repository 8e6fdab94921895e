namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's level 5 cost center.
    /// </summary>
    public class CDept5 : RPEntityBase
    {
        public enum DBFieldName
        {
            Dept5
        }

        public static string GetEntityName()
        {
            return nameof(CDept5);
        }
    }
}
