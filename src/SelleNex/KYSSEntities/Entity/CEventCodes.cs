namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's event code.
    /// </summary>
    public class CEventCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            Eventcode
        }

        public static string GetEntityName()
        {
            return nameof(CEventCodes);
        }
    }
}
