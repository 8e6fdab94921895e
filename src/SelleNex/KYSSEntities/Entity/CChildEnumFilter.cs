namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's child enum filter.
    /// </summary>
    public class CChildEnumFilter : RPEntityBase
    {
        public enum DBFieldName
        {
            CFEGuid
        }

        public static string GetEntityName()
        {
            return nameof(CChildEnumFilter);
        }
    }
}
