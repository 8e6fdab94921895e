using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CGeoPref rows.
    /// </summary>
    public class M3_CGeoPref : M3EntityBase<M3_CGeoPref, CGeoPref>
    {
    }
}
