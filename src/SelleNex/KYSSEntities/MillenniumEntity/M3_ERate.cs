using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's ERate rows.
    /// </summary>
    public class M3_ERate : M3EntityBase<M3_ERate, ERate>
    {
    }
}
