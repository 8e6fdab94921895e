using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CDept4 rows.
    /// </summary>
    public class M3_CDept4 : M3EntityBase<M3_CDept4, CDept4>
    {
    }
}
