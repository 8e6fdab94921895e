using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's E401k rows.
    /// </summary>
    public class M3_E401k : M3EntityBase<M3_E401k, E401k>
    {
    }
}
