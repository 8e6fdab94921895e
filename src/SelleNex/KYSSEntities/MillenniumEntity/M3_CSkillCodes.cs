using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CSkillCodes rows.
    /// </summary>
    public class M3_CSkillCodes : M3EntityBase<M3_CSkillCodes, CSkillCodes>
    {
    }
}
