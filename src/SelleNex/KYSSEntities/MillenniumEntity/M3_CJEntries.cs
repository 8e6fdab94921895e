using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CJEntries rows.
    /// </summary>
    public class M3_CJEntries : M3EntityBase<M3_CJEntries, CJEntries>
    {
    }
}
