using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's SRole rows.
    /// </summary>
    public class M3_SRole : M3EntityBase<M3_SRole, SRole>
    {
    }
}
