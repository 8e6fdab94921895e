using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CTaxLiability rows.
    /// </summary>
    public class M3_CTaxLiability : M3EntityBase<M3_CTaxLiability, CTaxLiability>
    {
    }
}
