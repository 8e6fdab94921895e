using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EPayHistDetail rows.
    /// </summary>
    public class M3_EPayHistDetail : M3EntityBase<M3_EPayHistDetail, EPayHistDetail>
    {
    }
}
