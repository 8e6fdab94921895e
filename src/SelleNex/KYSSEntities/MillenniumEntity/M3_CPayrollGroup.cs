using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CPayrollGroup rows.
    /// </summary>
    public class M3_CPayrollGroup : M3EntityBase<M3_CPayrollGroup, CPayrollGroup>
    {
    }
}
