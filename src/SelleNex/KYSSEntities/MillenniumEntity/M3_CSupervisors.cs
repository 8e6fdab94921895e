using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CSupervisors rows.
    /// </summary>
    public class M3_CSupervisors : M3EntityBase<M3_CSupervisors, CSupervisors>
    {
    }
}
