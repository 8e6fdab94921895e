using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EAccr rows.
    /// </summary>
    public class M3_EAccr : M3EntityBase<M3_EAccr, EAccr>
    {
    }
}
