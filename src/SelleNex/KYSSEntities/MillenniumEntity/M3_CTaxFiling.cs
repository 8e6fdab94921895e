using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CTaxFiling rows.
    /// </summary>
    public class M3_CTaxFiling : M3EntityBase<M3_CTaxFiling, CTaxFiling>
    {
    }
}
