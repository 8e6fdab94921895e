using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CCodeGroup rows.
    /// </summary>
    public class M3_CCodeGroup : M3EntityBase<M3_CCodeGroup, CCodeGroup>
    {
    }
}
