using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CTaxFilingConfig rows.
    /// </summary>
    public class M3_CTaxFilingConfig : M3EntityBase<M3_CTaxFilingConfig, CTaxFilingConfig>
    {
    }
}
