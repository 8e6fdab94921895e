using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EWorkComp rows.
    /// </summary>
    public class M3_EWorkComp : M3EntityBase<M3_EWorkComp, EWorkComp>
    {
    }
}
