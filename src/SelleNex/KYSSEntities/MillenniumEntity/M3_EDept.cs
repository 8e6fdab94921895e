using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EDept rows.
    /// </summary>
    public class M3_EDept : M3EntityBase<M3_EDept, EDept>
    {
    }
}
