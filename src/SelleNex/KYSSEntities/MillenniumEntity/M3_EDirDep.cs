using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's EDirDep rows.
    /// </summary>
    public class M3_EDirDep : M3EntityBase<M3_EDirDep, EDirDep>
    {
    }
}
