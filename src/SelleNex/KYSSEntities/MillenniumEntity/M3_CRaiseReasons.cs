using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CRaiseReasons rows.
    /// </summary>
    public class M3_CRaiseReasons : M3EntityBase<M3_CRaiseReasons, CRaiseReasons>
    {
    }
}
