using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EPayEntryDetail rows.
    /// </summary>
    public class M3_EPayEntryDetail : M3EntityBase<M3_EPayEntryDetail, EPayEntryDetail>
    {
    }
}
