using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CLookup rows.
    /// </summary>
    public class M3_CLookup : M3EntityBase<M3_CLookup, CLookup>
    {
    }
}
