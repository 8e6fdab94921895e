using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CReviewCodes rows.
    /// </summary>
    public class M3_CReviewCodes : M3EntityBase<M3_CReviewCodes, CReviewCodes>
    {
    }
}
