using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CShiftCodes rows.
    /// </summary>
    public class M3_CShiftCodes : M3EntityBase<M3_CShiftCodes, CShiftCodes>
    {
    }
}
