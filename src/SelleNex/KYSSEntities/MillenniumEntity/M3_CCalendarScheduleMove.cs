using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CCalendarScheduleMove rows.
    /// </summary>
    public class M3_CCalendarScheduleMove : M3EntityBase<M3_CCalendarScheduleMove, CCalendarScheduleMove>
    {
    }
}
