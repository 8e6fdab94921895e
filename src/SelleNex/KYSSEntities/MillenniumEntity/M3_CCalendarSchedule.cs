using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CCalendarSchedule rows.
    /// </summary>
    public class M3_CCalendarSchedule : M3EntityBase<M3_CCalendarSchedule, CCalendarSchedule>
    {
    }
}
