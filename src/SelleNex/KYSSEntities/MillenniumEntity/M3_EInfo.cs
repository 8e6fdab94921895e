using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EInfo rows.
    /// </summary>
    public class M3_EInfo : M3EntityBase<M3_EInfo, EInfo>
    {
    }
}
