using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EPrevEmpl rows.
    /// </summary>
    public class M3_EPrevEmpl : M3EntityBase<M3_EPrevEmpl, EPrevEmpl>
    {
    }
}
