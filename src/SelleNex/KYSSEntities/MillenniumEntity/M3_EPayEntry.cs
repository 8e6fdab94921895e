using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EPayEntry rows.
    /// </summary>
    public class M3_EPayEntry : M3EntityBase<M3_EPayEntry, EPayEntry>
    {
    }
}
