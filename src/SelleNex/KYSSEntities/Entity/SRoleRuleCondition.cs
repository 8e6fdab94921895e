namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A condition of a role rule.
    /// </summary>
    public class SRoleRuleCondition : RPEntityBase
    {
        public enum DBFieldName
        {
            RoleRuleGuid,
            RuleConditionGuid
        }
    }
}
