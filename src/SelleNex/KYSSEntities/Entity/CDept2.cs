namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's level 2 cost center.
    /// </summary>
    public class CDept2 : RPEntityBase
    {
        public enum DBFieldName
        {
            Dept2
        }

        public static string GetEntityName()
        {
            return nameof(CDept2);
        }
    }
}
