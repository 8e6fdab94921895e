using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's CPayrollNotes rows, which become CNotes.
    /// </summary>
    public class M3_CPayrollNotes : M3EntityBase<M3_CPayrollNotes, CNotes>
    {
    }
}
