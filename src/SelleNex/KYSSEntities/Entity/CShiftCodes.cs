namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's shift code.
    /// </summary>
    public class CShiftCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            ShiftCode
        }

        public static string GetEntityName()
        {
            return nameof(CShiftCodes);
        }
    }
}
