using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CCalendarScheduleDetail rows.
    /// </summary>
    public class M3_CCalendarScheduleDetail : M3EntityBase<M3_CCalendarScheduleDetail, CCalendarScheduleDetail>
    {
    }
}
