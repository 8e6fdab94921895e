namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A user role.
    /// </summary>
    public class SRole : RPEntityBase
    {
        public enum DBFieldName
        {
            Company,
            RoleName
        }
    }
}
