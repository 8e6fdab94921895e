namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An invoice line.
    /// </summary>
    public class SInvoiceDetail : RPEntityBase
    {
        public enum DBFieldName
        {
            BatchNumber,
            Skills
        }
    }
}
