using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EAccrHist rows.
    /// </summary>
    public class M3_EAccrHist : M3EntityBase<M3_EAccrHist, EAccrHist>
    {
    }
}
