using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's ECheckAttribute rows.
    /// </summary>
    public class M3_ECheckAttribute : M3EntityBase<M3_ECheckAttribute, ECheckAttribute>
    {
    }
}
