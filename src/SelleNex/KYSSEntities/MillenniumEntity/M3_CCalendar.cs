using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CCalendar rows.
    /// </summary>
    public class M3_CCalendar : M3EntityBase<M3_CCalendar, CCalendar>
    {
    }
}
