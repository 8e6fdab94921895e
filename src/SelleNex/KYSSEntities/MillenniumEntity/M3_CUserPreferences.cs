using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CUserPreferences rows.
    /// </summary>
    public class M3_CUserPreferences : M3EntityBase<M3_CUserPreferences, CUserPreferences>
    {
    }
}
