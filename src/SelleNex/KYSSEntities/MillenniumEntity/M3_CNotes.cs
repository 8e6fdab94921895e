using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CNotes rows.
    /// </summary>
    public class M3_CNotes : M3EntityBase<M3_CNotes, CNotes>
    {
    }
}
