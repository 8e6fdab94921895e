using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CGLRules rows.
    /// </summary>
    public class M3_CGLRules : M3EntityBase<M3_CGLRules, CGLRules>
    {
    }
}
