/*
 * Types the generic M3EntityBase with this class and EIns, and its enum names two EIns columns,
 * CoveragePeriodStartDateTime and EmployeeOtherInsuranceGuid.
 */
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EIns rows.
    /// </summary>
    public class M3_EIns : M3EntityBase<M3_EIns, EIns>
    {
        public enum DBFieldName
        {
            CoveragePeriodStartDateTime,
            EmployeeOtherInsuranceGuid
        }
    }
}
