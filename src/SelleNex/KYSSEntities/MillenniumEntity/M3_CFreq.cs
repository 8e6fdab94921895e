using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CFreq rows.
    /// </summary>
    public class M3_CFreq : M3EntityBase<M3_CFreq, CFreq>
    {
    }
}
