using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's LScheduleBatchPayrollGroup rows.
    /// </summary>
    public class M3_LScheduleBatchPayrollGroup : M3EntityBase<M3_LScheduleBatchPayrollGroup, LScheduleBatchPayrollGroup>
    {
    }
}
