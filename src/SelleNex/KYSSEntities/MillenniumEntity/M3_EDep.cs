using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EDep rows.
    /// </summary>
    public class M3_EDep : M3EntityBase<M3_EDep, EDep>
    {
    }
}
