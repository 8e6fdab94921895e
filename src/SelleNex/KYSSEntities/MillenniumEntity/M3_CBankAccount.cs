using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CBankAccount rows.
    /// </summary>
    public class M3_CBankAccount : M3EntityBase<M3_CBankAccount, CBankAccount>
    {
    }
}
