using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CInsPlanRate rows.
    /// </summary>
    public class M3_CInsPlanRate : M3EntityBase<M3_CInsPlanRate, CInsPlanRate>
    {
    }
}
