using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CEEOClass rows.
    /// </summary>
    public class M3_CEEOClass : M3EntityBase<M3_CEEOClass, CEEOClass>
    {
    }
}
