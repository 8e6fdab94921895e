/*
 * Maps invoice rows; the enum names two of their columns, PayrollGroup and UserName.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An invoice.
    /// </summary>
    public class SInvoices : RPEntityBase
    {
        public enum DBFieldName
        {
            PayrollGroup,
            UserName
        }
    }
}
