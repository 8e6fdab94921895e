using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CInterviewType rows.
    /// </summary>
    public class M3_CInterviewType : M3EntityBase<M3_CInterviewType, CInterviewType>
    {
    }
}
