namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's calc code.
    /// </summary>
    public class CCalcCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            CalcCode
        }

        public static string GetEntityName()
        {
            return nameof(CCalcCodes);
        }
    }
}
