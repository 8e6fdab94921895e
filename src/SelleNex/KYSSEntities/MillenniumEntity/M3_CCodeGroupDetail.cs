using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CCodeGroupDetail rows.
    /// </summary>
    public class M3_CCodeGroupDetail : M3EntityBase<M3_CCodeGroupDetail, CCodeGroupDetail>
    {
    }
}
