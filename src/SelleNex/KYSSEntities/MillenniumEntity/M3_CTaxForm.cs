using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CTaxForm rows.
    /// </summary>
    public class M3_CTaxForm : M3EntityBase<M3_CTaxForm, CTaxForm>
    {
    }
}
