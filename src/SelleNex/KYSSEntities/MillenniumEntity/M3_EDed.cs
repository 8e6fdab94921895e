using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EDed rows.
    /// </summary>
    public class M3_EDed : M3EntityBase<M3_EDed, EDed>
    {
    }
}
