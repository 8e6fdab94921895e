
/*
 * Holds a company's shift code in Co and ShiftCode, names the ShiftCode column in DBFieldName, and
 * returns the class name, via nameof, as the entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A shift code of a company.
    /// </summary>
    public class CShiftCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            ShiftCode
        }

        #region Properties

        public string Co { get; set; }
        public string ShiftCode { get; set; }

        #endregion Properties

        public static string GetEntityName()
        {
            return nameof(CShiftCodes);
        }
    }
}
