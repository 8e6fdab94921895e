using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EEdu rows.
    /// </summary>
    public class M3_EEdu : M3EntityBase<M3_EEdu, EEdu>
    {
    }
}
