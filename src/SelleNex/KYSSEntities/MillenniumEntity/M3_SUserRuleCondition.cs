using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's SUserRuleCondition rows.
    /// </summary>
    public class M3_SUserRuleCondition : M3EntityBase<M3_SUserRuleCondition, SUserRuleCondition>
    {
    }
}
