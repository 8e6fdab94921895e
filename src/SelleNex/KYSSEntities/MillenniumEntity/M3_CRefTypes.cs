using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CRefTypes rows.
    /// </summary>
    public class M3_CRefTypes : M3EntityBase<M3_CRefTypes, CRefTypes>
    {
    }
}
