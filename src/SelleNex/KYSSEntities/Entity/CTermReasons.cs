/*
 * Names the TermReason column in DBFieldName and returns the class name, taken by nameof, as the
 * entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's term reason.
    /// </summary>
    public class CTermReasons : RPEntityBase
    {
        public enum DBFieldName
        {
            TermReason
        }

        public static string GetEntityName()
        {
            return nameof(CTermReasons);
        }
    }
}
