using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CChildEnumFilter rows.
    /// </summary>
    public class M3_CChildEnumFilter : M3EntityBase<M3_CChildEnumFilter, CChildEnumFilter>
    {
    }
}
