using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's company record.
    /// </summary>
    public class M3_CInfo : M3EntityBase<M3_CInfo, CInfo>
    {
    }
}
