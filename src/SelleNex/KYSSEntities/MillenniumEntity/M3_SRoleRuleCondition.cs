using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's SRoleRuleCondition rows.
    /// </summary>
    public class M3_SRoleRuleCondition : M3EntityBase<M3_SRoleRuleCondition, SRoleRuleCondition>
    {
    }
}
