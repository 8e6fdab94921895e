using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CTermReasons rows.
    /// </summary>
    public class M3_CTermReasons : M3EntityBase<M3_CTermReasons, CTermReasons>
    {
    }
}
