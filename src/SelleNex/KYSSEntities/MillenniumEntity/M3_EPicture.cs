using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EPicture rows.
    /// </summary>
    public class M3_EPicture : M3EntityBase<M3_EPicture, EPicture>
    {
    }
}
