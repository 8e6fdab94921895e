using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CDept2 rows.
    /// </summary>
    public class M3_CDept2 : M3EntityBase<M3_CDept2, CDept2>
    {
    }
}
