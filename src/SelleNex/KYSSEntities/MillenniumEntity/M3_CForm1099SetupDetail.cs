using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CForm1099SetupDetail rows.
    /// </summary>
    public class M3_CForm1099SetupDetail : M3EntityBase<M3_CForm1099SetupDetail, CForm1099SetupDetail>
    {
    }
}
