using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CDed rows.
    /// </summary>
    public class M3_CDed : M3EntityBase<M3_CDed, CDed>
    {
    }
}
