namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A rule of a user.
    /// </summary>
    public class SUserRule : RPEntityBase
    {
        public enum DBFieldName
        {
            Company,
            UserId
        }
    }
}
