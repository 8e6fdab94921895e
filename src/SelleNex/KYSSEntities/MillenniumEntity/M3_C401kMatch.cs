using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's C401kMatch rows.
    /// </summary>
    public class M3_C401kMatch : M3EntityBase<M3_C401kMatch, C401kMatch>
    {
    }
}
