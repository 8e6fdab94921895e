namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A condition of a user rule.
    /// </summary>
    public class SUserRuleCondition : RPEntityBase
    {
        public enum DBFieldName
        {
            UserRuleId,
            Value
        }
    }
}
