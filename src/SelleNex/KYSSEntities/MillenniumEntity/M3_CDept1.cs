using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CDept1 rows.
    /// </summary>
    public class M3_CDept1 : M3EntityBase<M3_CDept1, CDept1>
    {
    }
}
