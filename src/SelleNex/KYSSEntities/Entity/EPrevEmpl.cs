/*
 * Names the PrevGuid column in DBFieldName and returns the class name, taken by nameof, as the
 * entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's previous employment.
    /// </summary>
    public class EPrevEmpl : RPEntityBase
    {
        public enum DBFieldName
        {
            PrevGuid
        }

        public static string GetEntityName()
        {
            return nameof(EPrevEmpl);
        }
    }
}
