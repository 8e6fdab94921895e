namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A link of a schedule batch to a payroll group.
    /// </summary>
    public class LScheduleBatchPayrollGroup : RPEntityBase
    {
        public enum DBFieldName
        {
            CScheduleBatchGuid
        }
    }
}
