using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's ESkill rows.
    /// </summary>
    public class M3_ESkill : M3EntityBase<M3_ESkill, ESkill>
    {
    }
}
