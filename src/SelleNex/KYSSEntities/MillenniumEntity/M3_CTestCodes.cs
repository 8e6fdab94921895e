using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CTestCodes rows.
    /// </summary>
    public class M3_CTestCodes : M3EntityBase<M3_CTestCodes, CTestCodes>
    {
    }
}
