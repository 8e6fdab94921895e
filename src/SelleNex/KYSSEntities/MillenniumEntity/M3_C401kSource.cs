using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's C401kSource rows.
    /// </summary>
    public class M3_C401kSource : M3EntityBase<M3_C401kSource, C401kSource>
    {
    }
}
