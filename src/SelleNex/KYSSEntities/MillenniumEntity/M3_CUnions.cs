using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CUnions rows.
    /// </summary>
    public class M3_CUnions : M3EntityBase<M3_CUnions, CUnions>
    {
    }
}
