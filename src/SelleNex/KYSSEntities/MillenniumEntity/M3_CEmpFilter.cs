using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CEmpFilter rows.
    /// </summary>
    public class M3_CEmpFilter : M3EntityBase<M3_CEmpFilter, CEmpFilter>
    {
    }
}
