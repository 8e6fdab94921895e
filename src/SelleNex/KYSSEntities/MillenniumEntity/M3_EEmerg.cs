using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EEmerg rows.
    /// </summary>
    public class M3_EEmerg : M3EntityBase<M3_EEmerg, EEmerg>
    {
    }
}
