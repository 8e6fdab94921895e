using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CScripting rows.
    /// </summary>
    public class M3_CScripting : M3EntityBase<M3_CScripting, CScripting>
    {
    }
}
