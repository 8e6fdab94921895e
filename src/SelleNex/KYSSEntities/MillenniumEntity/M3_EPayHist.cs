using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EPayHist rows.
    /// </summary>
    public class M3_EPayHist : M3EntityBase<M3_EPayHist, EPayHist>
    {
    }
}
