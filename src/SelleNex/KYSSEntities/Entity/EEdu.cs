/*
 * Names the Institute and LastChange columns in DBFieldName and returns the class name, via
 * nameof, as the entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's education.
    /// </summary>
    public class EEdu : RPEntityBase
    {
        public enum DBFieldName
        {
            Institute,
            LastChange
        }

        public static string GetEntityName()
        {
            return nameof(EEdu);
        }
    }
}
