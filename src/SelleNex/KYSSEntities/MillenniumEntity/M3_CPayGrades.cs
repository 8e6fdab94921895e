using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CPayGrades rows.
    /// </summary>
    public class M3_CPayGrades : M3EntityBase<M3_CPayGrades, CPayGrades>
    {
    }
}
