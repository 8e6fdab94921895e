using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CCalcCodes rows.
    /// </summary>
    public class M3_CCalcCodes : M3EntityBase<M3_CCalcCodes, CCalcCodes>
    {
    }
}
