using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EInsCoveredDep rows.
    /// </summary>
    public class M3_EInsCoveredDep : M3EntityBase<M3_EInsCoveredDep, EInsCoveredDep>
    {
    }
}
