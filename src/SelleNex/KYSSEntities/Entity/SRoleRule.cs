namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A rule of a user role.
    /// </summary>
    public class SRoleRule : RPEntityBase
    {
        public enum DBFieldName
        {
            RoleGuid,
            RuleGuid
        }
    }
}
