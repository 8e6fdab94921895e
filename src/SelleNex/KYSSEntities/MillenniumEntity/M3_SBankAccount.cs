using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's SBankAccount rows.
    /// </summary>
    public class M3_SBankAccount : M3EntityBase<M3_SBankAccount, SBankAccount>
    {
    }
}
