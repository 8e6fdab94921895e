using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CAutoPost rows.
    /// </summary>
    public class M3_CAutoPost : M3EntityBase<M3_CAutoPost, CAutoPost>
    {
    }
}
