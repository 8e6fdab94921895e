using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CEmpType rows.
    /// </summary>
    public class M3_CEmpType : M3EntityBase<M3_CEmpType, CEmpType>
    {
    }
}
