using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's ELaborDist rows.
    /// </summary>
    public class M3_ELaborDist : M3EntityBase<M3_ELaborDist, ELaborDist>
    {
    }
}
