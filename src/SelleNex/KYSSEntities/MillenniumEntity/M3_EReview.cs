using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EReview rows.
    /// </summary>
    public class M3_EReview : M3EntityBase<M3_EReview, EReview>
    {
    }
}
