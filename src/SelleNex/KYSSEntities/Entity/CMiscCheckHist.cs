namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's miscellaneous check history line.
    /// </summary>
    public class CMiscCheckHist : RPEntityBase
    {
        public static string GetEntityName()
        {
            return nameof(CMiscCheckHist);
        }
    }
}
