using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CEthnicity rows.
    /// </summary>
    public class M3_CEthnicity : M3EntityBase<M3_CEthnicity, CEthnicity>
    {
    }
}
