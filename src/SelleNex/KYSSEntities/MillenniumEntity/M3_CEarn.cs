using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CEarn rows.
    /// </summary>
    public class M3_CEarn : M3EntityBase<M3_CEarn, CEarn>
    {
    }
}
