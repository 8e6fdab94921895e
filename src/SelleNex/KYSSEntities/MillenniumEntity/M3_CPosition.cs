using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CPosition rows.
    /// </summary>
    public class M3_CPosition : M3EntityBase<M3_CPosition, CPosition>
    {
    }
}
