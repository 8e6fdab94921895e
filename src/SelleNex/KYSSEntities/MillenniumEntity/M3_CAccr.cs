using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CAccr rows.
    /// </summary>
    public class M3_CAccr : M3EntityBase<M3_CAccr, CAccr>
    {
    }
}
