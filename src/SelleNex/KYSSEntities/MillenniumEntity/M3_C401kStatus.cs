using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's C401kStatus rows.
    /// </summary>
    public class M3_C401kStatus : M3EntityBase<M3_C401kStatus, C401kStatus>
    {
    }
}
