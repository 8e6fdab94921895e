namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's pay group.
    /// </summary>
    public class CPayGroups : RPEntityBase
    {
        public enum DBFieldName
        {
            PayGroup
        }

        public static string GetEntityName()
        {
            return nameof(CPayGroups);
        }
    }
}
