namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's level 4 cost center.
    /// </summary>
    public class CDept4 : RPEntityBase
    {
        public enum DBFieldName
        {
            Dept4
        }

        public static string GetEntityName()
        {
            return nameof(CDept4);
        }
    }
}
