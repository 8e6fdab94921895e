using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EEvent rows.
    /// </summary>
    public class M3_EEvent : M3EntityBase<M3_EEvent, EEvent>
    {
    }
}
