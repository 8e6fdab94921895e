using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's SRoleRule rows.
    /// </summary>
    public class M3_SRoleRule : M3EntityBase<M3_SRoleRule, SRoleRule>
    {
    }
}
