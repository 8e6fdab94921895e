using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's SUserRule rows.
    /// </summary>
    public class M3_SUserRule : M3EntityBase<M3_SUserRule, SUserRule>
    {
    }
}
