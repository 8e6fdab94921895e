using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CAccrChart rows.
    /// </summary>
    public class M3_CAccrChart : M3EntityBase<M3_CAccrChart, CAccrChart>
    {
    }
}
