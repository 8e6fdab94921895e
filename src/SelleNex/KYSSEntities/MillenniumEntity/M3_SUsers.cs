using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's SUsers rows.
    /// </summary>
    public class M3_SUsers : M3EntityBase<M3_SUsers, SUsers>
    {
    }
}
