using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CMiscCheckHist rows.
    /// </summary>
    public class M3_CMiscCheckHist : M3EntityBase<M3_CMiscCheckHist, CMiscCheckHist>
    {
    }
}
