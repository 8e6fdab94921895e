using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CDept3 rows.
    /// </summary>
    public class M3_CDept3 : M3EntityBase<M3_CDept3, CDept3>
    {
    }
}
