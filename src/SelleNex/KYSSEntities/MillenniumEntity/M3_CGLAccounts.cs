using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CGLAccounts rows.
    /// </summary>
    public class M3_CGLAccounts : M3EntityBase<M3_CGLAccounts, CGLAccounts>
    {
    }
}
