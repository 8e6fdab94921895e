using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CEventCodes rows.
    /// </summary>
    public class M3_CEventCodes : M3EntityBase<M3_CEventCodes, CEventCodes>
    {
    }
}
