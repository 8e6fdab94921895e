using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CTransfer rows.
    /// </summary>
    public class M3_CTransfer : M3EntityBase<M3_CTransfer, CTransfer>
    {
    }
}
