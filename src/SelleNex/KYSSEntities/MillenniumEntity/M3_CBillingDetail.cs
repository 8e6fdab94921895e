using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CBillingDetail rows.
    /// </summary>
    public class M3_CBillingDetail : M3EntityBase<M3_CBillingDetail, CBillingDetail>
    {
    }
}
