/*
 * Names the RaiseReason column in DBFieldName and returns the class name, taken by nameof, as the
 * entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's raise reason.
    /// </summary>
    public class CRaiseReasons : RPEntityBase
    {
        public enum DBFieldName
        {
            RaiseReason
        }

        public static string GetEntityName()
        {
            return nameof(CRaiseReasons);
        }
    }
}
