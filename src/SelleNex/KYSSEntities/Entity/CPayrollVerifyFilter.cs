namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// Criteria for choosing payroll verification tests.
    /// </summary>
    public class CPayrollVerifyFilter
    {
    }
}
