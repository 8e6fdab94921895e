using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CAgency rows.
    /// </summary>
    public class M3_CAgency : M3EntityBase<M3_CAgency, CAgency>
    {
    }
}
