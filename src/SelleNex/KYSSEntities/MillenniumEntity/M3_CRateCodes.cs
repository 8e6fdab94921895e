using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CRateCodes rows.
    /// </summary>
    public class M3_CRateCodes : M3EntityBase<M3_CRateCodes, CRateCodes>
    {
    }
}
