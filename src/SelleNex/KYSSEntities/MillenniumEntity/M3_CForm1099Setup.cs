using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CForm1099Setup rows.
    /// </summary>
    public class M3_CForm1099Setup : M3EntityBase<M3_CForm1099Setup, CForm1099Setup>
    {
    }
}
