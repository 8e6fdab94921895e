using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CJob rows.
    /// </summary>
    public class M3_CJob : M3EntityBase<M3_CJob, CJob>
    {
    }
}
