namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's user preference.
    /// </summary>
    public class CUserPreferences : RPEntityBase
    {
        public enum DBFieldName
        {
            UserName
        }
    }
}
