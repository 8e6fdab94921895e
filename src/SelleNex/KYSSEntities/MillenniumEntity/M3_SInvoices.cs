using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's SInvoices rows.
    /// </summary>
    public class M3_SInvoices : M3EntityBase<M3_SInvoices, SInvoices>
    {
    }
}
