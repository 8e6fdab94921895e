using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CWCRates rows.
    /// </summary>
    public class M3_CWCRates : M3EntityBase<M3_CWCRates, CWCRates>
    {
    }
}
