using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CCheckAttribute rows.
    /// </summary>
    public class M3_CCheckAttribute : M3EntityBase<M3_CCheckAttribute, CCheckAttribute>
    {
    }
}
