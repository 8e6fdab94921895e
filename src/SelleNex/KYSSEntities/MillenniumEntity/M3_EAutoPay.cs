using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EAutoPay rows.
    /// </summary>
    public class M3_EAutoPay : M3EntityBase<M3_EAutoPay, EAutoPay>
    {
    }
}
