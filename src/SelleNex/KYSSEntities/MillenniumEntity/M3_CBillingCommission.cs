using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CBillingCommission rows.
    /// </summary>
    public class M3_CBillingCommission : M3EntityBase<M3_CBillingCommission, CBillingCommission>
    {
    }
}
