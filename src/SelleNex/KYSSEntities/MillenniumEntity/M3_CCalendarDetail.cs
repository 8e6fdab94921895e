using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CCalendarDetail rows.
    /// </summary>
    public class M3_CCalendarDetail : M3EntityBase<M3_CCalendarDetail, CCalendarDetail>
    {
    }
}
