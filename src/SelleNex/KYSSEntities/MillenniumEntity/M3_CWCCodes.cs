using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CWCCodes rows.
    /// </summary>
    public class M3_CWCCodes : M3EntityBase<M3_CWCCodes, CWCCodes>
    {
    }
}
