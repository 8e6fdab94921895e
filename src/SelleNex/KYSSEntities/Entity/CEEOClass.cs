namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's EEOClass.
    /// </summary>
    public class CEEOClass : RPEntityBase
    {
        public enum DBFieldName
        {
            EEOClass
        }

        public static string GetEntityName()
        {
            return nameof(CEEOClass);
        }
    }
}
