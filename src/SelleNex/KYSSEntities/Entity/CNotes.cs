/*
 * Names the CompanyLevel column in DBFieldName and gives the class name, from nameof, as the
 * entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's note.
    /// </summary>
    public class CNotes : RPEntityBase
    {
        public enum DBFieldName
        {
            CompanyLevel
        }

        public static string GetEntityName()
        {
            return nameof(CNotes);
        }
    }
}
