using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CEmpStatus rows.
    /// </summary>
    public class M3_CEmpStatus : M3EntityBase<M3_CEmpStatus, CEmpStatus>
    {
    }
}
