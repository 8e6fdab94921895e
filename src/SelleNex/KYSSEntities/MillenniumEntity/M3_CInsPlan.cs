using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CInsPlan rows.
    /// </summary>
    public class M3_CInsPlan : M3EntityBase<M3_CInsPlan, CInsPlan>
    {
    }
}
