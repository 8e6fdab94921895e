using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EFringe rows.
    /// </summary>
    public class M3_EFringe : M3EntityBase<M3_EFringe, EFringe>
    {
    }
}
