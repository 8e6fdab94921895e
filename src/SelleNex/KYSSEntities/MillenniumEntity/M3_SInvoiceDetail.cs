using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's SInvoiceDetail rows.
    /// </summary>
    public class M3_SInvoiceDetail : M3EntityBase<M3_SInvoiceDetail, SInvoiceDetail>
    {
    }
}
