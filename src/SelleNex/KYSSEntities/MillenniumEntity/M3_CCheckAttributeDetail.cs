using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CCheckAttributeDetail rows.
    /// </summary>
    public class M3_CCheckAttributeDetail : M3EntityBase<M3_CCheckAttributeDetail, CCheckAttributeDetail>
    {
    }
}
