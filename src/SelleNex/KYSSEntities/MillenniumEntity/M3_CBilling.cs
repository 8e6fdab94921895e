using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CBilling rows.
    /// </summary>
    public class M3_CBilling : M3EntityBase<M3_CBilling, CBilling>
    {
    }
}
