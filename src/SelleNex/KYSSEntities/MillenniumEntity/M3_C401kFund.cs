using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's C401kFund rows.
    /// </summary>
    public class M3_C401kFund : M3EntityBase<M3_C401kFund, C401kFund>
    {
    }
}
