using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CPayGroups rows.
    /// </summary>
    public class M3_CPayGroups : M3EntityBase<M3_CPayGroups, CPayGroups>
    {
    }
}
