using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CDept5 rows.
    /// </summary>
    public class M3_CDept5 : M3EntityBase<M3_CDept5, CDept5>
    {
    }
}
